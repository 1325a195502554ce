/*
 * Gaze button that switches the viewer to the phone's camera roll. After 0.6 seconds of gaze and
 * three quickening blinks, it plays the click, shows the loading animation and resets the view
 * through Control. It then sets DataBundle to the IOSCamera source with CAMERA data, sends
 * ReLoadCamera and moves the top focus to the CameraRoll object. Leaving the collider cancels the
 * dwell.
 */
using UnityEngine;

public class PhoneCamera : MonoBehaviour {
	
	private bool isLookButton; // 바라보고 있는지
	
	private float lookTime; // 버튼을 바라본 시간
	
	private float limitTime; // 버턴을 바라보고 있어야 하는 시간
	
	private float cosXVal; // 현재 진행비율
	
	private Color tempColor; // 버튼 투명도 조정을 위한 임시 컬러값
	
	private Color firstColor; // 버튼의 기본 컬러값
	
	
	private GameObject Control;
	
	// Use this for initialization
	void Start () {
		Destroy(gameObject);
		isLookButton = false;
		lookTime = 0.0f;
		limitTime = 0.6f;
		tempColor = Color.white;
		
		Control = GameObject.Find("Control");
	}
	
	
	
	void FixedUpdate() {
		
		// 바라보는 시간 측정
		if(isLookButton == true){
			
			lookTime += Time.deltaTime;
			
			cosXVal = lookTime/limitTime;
			
			// Example: lookTime 0.075 gives ratio 0.125 and alpha (1 - cos 0.5π)/2 = 0.5, exactly
			// at the visibility threshold, where the button is still hidden.
			if(cosXVal<0.5f)
				tempColor.a = ( 1 - Mathf.Cos(cosXVal*Mathf.PI*4))/2;
			else if(cosXVal<0.75f)
				tempColor.a = ( 1 - Mathf.Cos((cosXVal-0.5f)*Mathf.PI*8))/2;
			else if(cosXVal<1.0f)
				tempColor.a = ( 1 - Mathf.Cos((cosXVal-0.75f)*Mathf.PI*16))/2;
		
		
		if(lookTime >= limitTime){
			
			GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
			VideoMediaPlayer.isunLoading = false;
			GameObject.Find("LoadingAim").SendMessage("LoadingShow");
			
			lookTime = 0.0f;
			isLookButton = false;
			tempColor.a = 1f;
			
			// The reset comes first, so the new source fields set next are not cleared by it.
			Control.SendMessage("CallReset");
			
			DataBundle.NowMain = EMain.PhoneVideo;
			DataBundle.NowPhoneNum = EMyPhone.IOSCamera;
			DataBundle.NowOnlieNum = 0;
			DataBundle.NowMyNum  = EMypage.None;

			DataBundle.DataType = EDataType.CAMERA;
			MovieBar.movieNow = 0;
			Control.SendMessage("ReLoadCamera");
			// The whole colour is replaced, so focusColor's alpha decides visibility below.
			tempColor = DataBundle.focusColor;
			
			VideoMediaPlayer.instance.SetTopFocus(true, GameObject.Find("CameraRoll").transform);
		}
		
		
		if(tempColor.a > 0.5f)	GetComponent<Renderer>().enabled = true ;
		else					GetComponent<Renderer>().enabled = false; 
		}
		
	}
	
	
	void OnTriggerEnter(Collider other) {
		
		// No dwell starts while the camera roll is already the current source.
		if( other.gameObject.tag == "Stick" && !(DataBundle.NowPhoneNum == EMyPhone.IOSCamera)){
			
			isLookButton = true;
			tempColor.a = 1;
			// Starts each blink from white, whatever colour the previous fire left.
			tempColor = Color.white;
			GetComponent<Renderer>().enabled = true ;
			
		}
	}
	
	void OnTriggerExit(Collider other) {
		
		if( other.gameObject.tag == "Stick"){
			// Leaving resets the timer and leaves the button fully shown.
			lookTime = 0.0f;
			
			isLookButton = false;
			
			tempColor.a = 1;
			GetComponent<Renderer>().enabled = true ;
		}
		
	}
	
}
