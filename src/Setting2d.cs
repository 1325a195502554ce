/*
 * Dwell button: 0.6 seconds of Stick gaze tints the Point object with DataBundle.focusColor and
 * opens a dialog box with Call2d as its callback. Call2d closes the settings and menu, then 0.2
 * seconds later Play2d turns quality off, resumes a video that was paused automatically and turns
 * the VR object off.
 */
using UnityEngine;

public class Setting2d : MonoBehaviour {
	bool isLookButton;
	float lookTime;
	float limitTime;
	float cosXVal;
	Color tempColor;
	Color firstColor;
	
	GameObject Control;
    GameObject Controlpoint;
	
	void Start () {
		isLookButton = false;
		lookTime = 0;
		limitTime = 0.6f;
		
		tempColor = Color.white;

		Control = GameObject.Find ("Control");
		Controlpoint = GameObject.Find ("Point");
	}

    void Play2d(){
        AllObjectAction.isShowSetting = false;
        VideoMediaPlayer.instance.Quality(false);
        if (DataBundle.isVideoPlay && DataBundle.bPauseByAuto) {
			// Resume only when the video was paused automatically, and clear that flag once it is
			// resumed.
			Control.SendMessage("MediaPlay");
			DataBundle.bPauseByAuto = false;
		}
		VideoMediaPlayer.instance.SetVRObject(false);
    }

	void Call2d(){
		Control.SendMessage("HideObject","Setting");
		Control.SendMessage("HideObject","SplashBack");
		Control.SendMessage("MenuOff");
		// Play2d runs 0.2 seconds after the hide messages, not within the same call.
		Invoke("Play2d", 0.2f);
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
				lookTime = 0;
				isLookButton = false;
				tempColor.a = 1;
                // This overwrites the alpha just set, so visibility below then follows
                // focusColor's alpha; unlike the other dwell buttons, no click sound is played
                // here.
                tempColor = DataBundle.focusColor;
                Controlpoint.GetComponent<Renderer>().material.color = tempColor;
				VideoMediaPlayer.instance.SetDialogBox(true, Call2d, null, string.Empty, LanguageChange.instance.LookupByIndex("150"), string.Empty);
			}
			
			if(tempColor.a > 0.5f){
				GetComponent<Renderer>().enabled = true;
			}else{
				GetComponent<Renderer>().enabled = false;
			}
			
		}
	}
	
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Stick") {
			isLookButton = true;	
			tempColor.a = 1;
			GetComponent<Renderer>().enabled = true;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.gameObject.tag == "Stick") {
			lookTime = 0;
			isLookButton = false;				
			tempColor.a = 1;
			GetComponent<Renderer>().enabled = true;
		}
	}
}
