/*
 * Moves this object between a rear resting position and a forward one while a popup or loading
 * screen shows; only popups set the shared dialog flag.
 */
using UnityEngine;

public class csStickState : MonoBehaviour {

	private Vector3 m_vtOriPos = new Vector3(0f,0f,20f);
	private Vector3 m_vtPopupPos = new Vector3(0f,0f,-10.8f);

	// Use this for initialization
	void Start () 
    {
        transform.localPosition = m_vtOriPos;
	}
	
	public void ShowPopup(bool bShow)
	{
        transform.localPosition = bShow ? m_vtPopupPos : m_vtOriPos;

		if(bShow)
			DataBundle.bDialogBox = true;
		else
			DataBundle.bDialogBox = false;
	}
	
	public void ShowLoading(bool bShow)
	{
		transform.localPosition = bShow ? m_vtPopupPos : m_vtOriPos;
	}
}
