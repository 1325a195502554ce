/*
 * Gaze button that switches the viewer to the phone's app videos. Looking at it for 0.6 seconds
 * blinks it three times, faster each time. It then plays the click sound, shows the loading
 * animation, resets the view through Control, points DataBundle at the IOSApp source with APP data
 * and sends ReLoadApp. Leaving the collider cancels the dwell.
 */
using UnityEngine;

public class PhoneApp : MonoBehaviour {
	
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
		if(isLookButton==true){
			
			lookTime += Time.deltaTime;
			
			cosXVal = lookTime/limitTime;
			
			// Example: lookTime 0.45 gives ratio 0.75, which starts the third and fastest pulse
			// with alpha 0.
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
			
			// The reset is sent before the DataBundle fields change, and ReLoadApp only after
			// them.
			Control.SendMessage("CallReset");
			
			DataBundle.NowMain = EMain.PhoneVideo;
			DataBundle.NowPhoneNum = EMyPhone.IOSApp;
			DataBundle.NowOnlieNum = 0;
			DataBundle.NowMyNum  = EMypage.None;

			DataBundle.DataType = EDataType.APP;
			MovieBar.movieNow = 0;
			Control.SendMessage("ReLoadApp");
			// Replacing the colour makes the alpha tested below come from focusColor.
			tempColor = DataBundle.focusColor;

			VideoMediaPlayer.instance.SetTopFocus(true, GameObject.Find("AppStorage").transform);
		}
		
		
		if(tempColor.a > 0.5f)	GetComponent<Renderer>().enabled = true ;
		else					GetComponent<Renderer>().enabled = false; 
		}
		
	}
	
	
	void OnTriggerEnter(Collider other) {
		
		// Ignored while IOSApp is already the current source.
		if( other.gameObject.tag == "Stick" && !(DataBundle.NowPhoneNum == EMyPhone.IOSApp)){
			
			isLookButton = true;
			tempColor.a = 1;
			// Overwrites the focus colour left by the last fire, so the blink starts from white.
			tempColor = Color.white;
			GetComponent<Renderer>().enabled = true ;
			
		}
	}
	
	void OnTriggerExit(Collider other) {
		
		if( other.gameObject.tag == "Stick"){
			// Zeroing the dwell here means a broken gaze never carries time into the next look.
			lookTime = 0.0f;
			
			isLookButton = false;
			
			tempColor.a = 1;
			GetComponent<Renderer>().enabled = true ;
		}
		
	}
}
