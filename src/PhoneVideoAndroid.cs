/*
 * Gaze button that switches the viewer to local videos on an Android phone. Gazing for 0.6 seconds
 * runs the same three quickening blinks as the other buttons. It then plays the click, shows the
 * loading animation and resets the view through Control. After that it sets DataBundle to the
 * AndroidLocal source with LOCAL data, sends LoadMediaMovies and focuses the PhoneVideoAndroid
 * object. Leaving the collider cancels the dwell.
 */
using UnityEngine;

public class PhoneVideoAndroid : MonoBehaviour {

	private bool isLookButton; // 바라보고 있는지
	
	private float lookTime; // 버튼을 바라본 시간
	
	private float limitTime; // 버턴을 바라보고 있어야 하는 시간

	private float cosXVal; // 현재 진행비율

	private Color tempColor; // 버튼 투명도 조정을 위한 임시 컬러값
	
	private Color firstColor; // 버튼의 기본 컬러값


	private GameObject Control;

	// Use this for initialization
	void Start () {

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

			// Example: lookTime 0.225 gives ratio 0.375 and alpha (1 - cos 1.5π)/2 = 0.5, on the
			// threshold, so the button is hidden for that step.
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
			
			// The reset is sent before the DataBundle fields are set and before LoadMediaMovies.
			Control.SendMessage("CallReset");

			DataBundle.NowMain = EMain.PhoneVideo;
			DataBundle.NowPhoneNum = EMyPhone.AndroidLocal;
			DataBundle.NowOnlieNum = 0;
			DataBundle.NowMyNum  = EMypage.None;

			MovieBar.movieNow = 0;

			DataBundle.DataType = EDataType.LOCAL;
			Control.SendMessage("LoadMediaMovies");
			// Replacing the colour makes focusColor's alpha decide the visibility check below.
			tempColor = DataBundle.focusColor;

			VideoMediaPlayer.instance.SetTopFocus(true, GameObject.Find("PhoneVideoAndroid").transform);
		}

		
		if(tempColor.a > 0.5f)	GetComponent<Renderer>().enabled = true ;
		else					GetComponent<Renderer>().enabled = false; 
		}
		
	}


	void OnTriggerEnter(Collider other) {

		// No dwell starts while AndroidLocal is already the current source.
		if( other.gameObject.tag == "Stick" && !(DataBundle.NowPhoneNum == EMyPhone.AndroidLocal)){

			isLookButton = true;
			tempColor.a = 1;
			// Starts from white, discarding the focus colour from the last fire.
			tempColor = Color.white;
			GetComponent<Renderer>().enabled = true ;

		}
	}

	void OnTriggerExit(Collider other) {

		if( other.gameObject.tag == "Stick"){
			// Leaving resets the dwell so a broken gaze starts over.
			lookTime = 0.0f;
			
			isLookButton = false;
			
			tempColor.a = 1;
			GetComponent<Renderer>().enabled = true ;
		}

	}

}
