/*
 * Quality choice button: Refresh places the shared QualityFocus marker on the button whose
 * QualityNum matches DataBundle.VideoQuality, and a 0.6-second Stick dwell moves the marker here,
 * stores QualityNum and sends ChangeQuality to Control.
 */
using UnityEngine;

public class SettingQuality : MonoBehaviour {
    private bool enable;
	public int QualityNum;
    GameObject Focus;
	
	bool isLookButton;
	float lookTime;
	float limitTime;
	float cosXVal;
	Color tempColor;
	Color firstColor;
	
	GameObject Control;
	
	void Start () {
        enable = false;
		isLookButton = false;
		lookTime = 0;
		limitTime = 0.6f;
		
		tempColor = Color.white;

		Control = GameObject.Find ("Control");
        Focus = GameObject.Find("QualityFocus");
	}

	/// <summary>
	/// Focus is found in Start, so calling Refresh before Start throws; for a non-matching button
	/// it does nothing.
	/// </summary>
	public void Refresh(){
		if(QualityNum == DataBundle.VideoQuality){
			Focus.transform.position = transform.position;
		}
	}

    void FixedUpdate()
    {
        if (isLookButton) { // when focus is on
						
			lookTime += Time.deltaTime;
			
			cosXVal = lookTime / limitTime;
			
			if(cosXVal < 0.5f){
				tempColor.a = (1 - Mathf.Cos(cosXVal*Mathf.PI*4))/2;
				
			}else if(cosXVal < 0.75f){
				tempColor.a = (1 - Mathf.Cos((cosXVal-0.5f)*Mathf.PI*8))/2;
				
			}else if(cosXVal < 1f){
				tempColor.a = (1 - Mathf.Cos((cosXVal-0.75f)*Mathf.PI*16))/2;
				
			}
						
			if(lookTime >= limitTime){ // complete focus, event
				GameObject.Find ("soundclick").GetComponent<AudioSource> ().Play ();
				
                lookTime = 0;
                isLookButton = false;
                tempColor.a = 1;
                Focus.transform.position = transform.position;
				// Stored before the message; SendMessage runs the handler at once, so the handler
				// sees the new quality.
				DataBundle.VideoQuality = QualityNum;
				Control.SendMessage("ChangeQuality");
			}
			
			if(tempColor.a > 0.5f){
				GetComponent<Renderer>().enabled = true;
			}else{
				GetComponent<Renderer>().enabled = false;
			}
			
        }
    }





	void OnTriggerEnter(Collider other) {
		// A dwell starts only for a quality other than the current one, when the URL list has more
		// than three entries and enable is set.
		if (other.gameObject.tag == "Stick" && DataBundle.VideoQuality != QualityNum && DataBundle.NowPlayVideoURLList.Count > 3 && enable) {
			isLookButton = true;	
			tempColor.a = 1;
            GetComponent<Renderer>().enabled = true;
		}
	}
	
	void OnTriggerExit(Collider other) {
		// Exit uses the same guard, so once this button holds the current quality an exit leaves
		// its state untouched.
		if (other.gameObject.tag == "Stick" && DataBundle.VideoQuality != QualityNum && DataBundle.NowPlayVideoURLList.Count > 3 && enable) {
			lookTime = 0;
			isLookButton = false;				
			tempColor.a = 1;
            GetComponent<Renderer>().enabled = true;
		}
	}
}
