/*
 * Gaze button that switches the viewer to the phone's own video library. It uses the same
 * 0.6-second dwell and three accelerating blinks as the other buttons. On firing it plays the
 * click, shows the loading animation and resets through Control. It then sets DataBundle to the
 * IOSVideo source with IVIDEO data, sends ReLoadIVideo and focuses the VideoStorage object.
 * Leaving the collider cancels the dwell.
 */
using UnityEngine;

public class PhoneVideo : MonoBehaviour {
	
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
			
			// Example: lookTime 0.5 gives ratio about 0.83; the third branch gives (1 - cos(0.0833
			// × 16π))/2 = 0.75, so the button shows.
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
			
			// The view is reset before the new source is recorded in DataBundle and before
			// ReLoadIVideo is sent.
			Control.SendMessage("CallReset");
			
			DataBundle.NowMain = EMain.PhoneVideo;
			DataBundle.NowPhoneNum = EMyPhone.IOSVideo;
			DataBundle.NowOnlieNum = 0;
			DataBundle.NowMyNum  = EMypage.None;
			DataBundle.DataType = EDataType.IVIDEO;
			MovieBar.movieNow = 0;
			Control.SendMessage("ReLoadIVideo");
			// The alpha tested next comes from focusColor, because the whole colour is replaced.
			tempColor = DataBundle.focusColor;
			
			VideoMediaPlayer.instance.SetTopFocus(true, GameObject.Find("VideoStorage").transform);
		}
		
		
		if(tempColor.a > 0.5f)	GetComponent<Renderer>().enabled = true ;
		else					GetComponent<Renderer>().enabled = false; 
		}
		
	}
	
	
	void OnTriggerEnter(Collider other) {
		
		// Ignored while the video library is already the current source.
		if( other.gameObject.tag == "Stick" && !(DataBundle.NowPhoneNum == EMyPhone.IOSVideo)){
			
			isLookButton = true;
			tempColor.a = 1;
			// Resets to white so the blink does not start from the focus colour.
			tempColor = Color.white;
			GetComponent<Renderer>().enabled = true ;
			
		}
	}
	
	void OnTriggerExit(Collider other) {
		
		if( other.gameObject.tag == "Stick"){
			// Leaving zeroes the dwell and leaves the renderer on.
			lookTime = 0.0f;
			
			isLookButton = false;
			
			tempColor.a = 1;
			GetComponent<Renderer>().enabled = true ;
		}
		
	}
	
}
