using UnityEngine;

public class MovieEndBox : MonoBehaviour {
	
	private GameObject Controlpoint;
	private float m_timer;
	
	// Use this for initialization
	void Start () {
		Controlpoint = GameObject.Find("Point");
	}
	
	// Update is called once per frame
	void Update () {
		if(this.gameObject.activeSelf)
		{	
			m_timer += Time.deltaTime;
			if(m_timer > 1)
			{
				m_timer = 0.0f;
				Color point = Color.white;
				point.a = 1;
				Controlpoint.GetComponent<Renderer>().material.color = point;
			}
		}
	}
}
