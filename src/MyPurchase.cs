/*
 * Gaze button that opens the purchased-video list of the online section. A trigger collider tagged
 * Stick starts a dwell timer in OnTriggerEnter. FixedUpdate advances the timer and blinks the
 * renderer faster and faster. After 0.6 seconds it either shows a login dialog, or it rewrites the
 * shared DataBundle, MovieJSON and OnlineBundle state and asks Control to load the first My-page
 * category. OnTriggerExit cancels the dwell.
 */
using UnityEngine;

public class MyPurchase : MonoBehaviour {

	private bool isLookButton; // 바라보고 있는지

	private float lookTime; // 버튼을 바라본 시간

	/// <summary>
	/// Dwell time in seconds, set to 0.6 in Start; the blink phases below are fractions of it.
	/// </summary>
	private float limitTime; // 버턴을 바라보고 있어야 하는 시간

	/// <summary>
	/// lookTime divided by limitTime: 0 when the gaze starts and 1 when the button fires.
	/// </summary>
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

		this.Control = GameObject.Find("Control");

	}
	

	/// <summary>
	/// Given to the dialog as its confirm callback; Control receives SendNativeLogin.
	/// </summary>
	void CallLogin(){
		GameObject.Find("Control").SendMessage("SendNativeLogin");
	}

	void FixedUpdate() {
		
		// 바라보는 시간 측정
		if(this.isLookButton==true){
			
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so the dwell counts physics
			// time.
			lookTime += Time.deltaTime;
			
			cosXVal = lookTime/limitTime;

			// Three blinks that double in speed: one cosine pulse over ratio 0 to 0.5, one over
			// 0.5 to 0.75 and one over 0.75 to 1. Example: lookTime 0.15 gives ratio 0.25 and
			// alpha (1 - cos π)/2 = 1. lookTime 0.3 gives ratio 0.5, takes the second branch and
			// gives alpha 0.
			if(cosXVal<0.5f)
				tempColor.a = ( 1 - Mathf.Cos(cosXVal*Mathf.PI*4))/2;
			else if(cosXVal<0.75f)
				tempColor.a = ( 1 - Mathf.Cos((cosXVal-0.5f)*Mathf.PI*8))/2;
			else if(cosXVal<1.0f)
				tempColor.a = ( 1 - Mathf.Cos((cosXVal-0.75f)*Mathf.PI*16))/2;
		
		
		if(lookTime >= limitTime){
			lookTime = 0.0f;
			isLookButton = false;

			MovieJSON movieJSON = FindObjectOfType<MovieJSON>();
			movieJSON.StopProc();

			if(DataBundle.isNonNetwork()) return;
			// A UserID of "0", empty or null counts as logged out: the dialog opens and nothing
			// else changes.
			if( 
			(DataBundle.UserID == "0") ||
			(DataBundle.UserID == string.Empty) ||
			(DataBundle.UserID == null)
			)
			{
				VideoMediaPlayer.instance.SetDialogBox(true, CallLogin, null, LanguageChange.instance.LookupByIndex("53"), LanguageChange.instance.LookupByIndex("54"), LanguageChange.instance.LookupByIndex("55"));
				return;
			}
			
			VideoMediaPlayer.instance.SetMovieBox(1);
			// The category arrays must be rebuilt before the URL below, which reads index 0 of
			// categoryUrl and categoryCode, so the My-page JSON needs at least one entry.
			OnlineBundle.ResetCategoryMenu(CategoryMenu.My);
			OnlineBundle.instance.SerieseBundle.SetOnlineSeries(false);
			MovieJSON.catagoryStartIndex = 0;
			OnlineBundle.ResetCatagories();
			Control.SendMessage("CallReset");
			
			MovieBar.movieNow = 0;
			GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
			
			lookTime = 0.0f;
			isLookButton = false;
			tempColor.a = 1f;
			// This replaces the whole colour, so the visibility test below uses focusColor's
			// alpha.
			tempColor = DataBundle.focusColor;
			
			DataBundle.NowMain = EMain.OnlineVideo;
			DataBundle.NowOnlieNum = 0;
			
			
			
			DataBundle.NowMyNum = EMypage.BuyList;

			DataBundle.DataType = EDataType.ONLINE;
			
			// 전체 리셋
			Control.SendMessage("CallReset");

			Control.SendMessage("HideObject", "Phone");
			Control.SendMessage("HideObject", "Language");
			Control.SendMessage("ShowObject", "Online");
			Control.SendMessage("ShowObject", "Movie");
			
			MovieBar.movieNow = 0;
			DataBundle.vMd = MovieJSON.MakeKeyMD5();
			DataBundle.dataIndex = 0;
			
			DataBundle.NowJSONURL = MovieJSON.categoryUrl[DataBundle.NowOnlieNum]+
				"?vm_idx="+DataBundle.UserID+
					"&cate_code="+MovieJSON.categoryCode[DataBundle.NowOnlieNum]+"&orderby=2"+
					"&limit="+DataBundle.dataIndex+"&offset="+DataBundle.count+
					"&device_id="+DataBundle.uniqueDeviceID + // 디바이스 아이디
					"&vMd="+DataBundle.vMd + // return md_key
					"&vSt="+DataBundle.vSt+ // true  vr 페이지 여부
					"&vrAgent="+DataBundle.UserAgent+ // user-agent  
					"&lang="+DataBundle.MyLanguage;
			
			Control.SendMessage("CallMovies");
			
			VideoMediaPlayer.instance.SetTextCover(true, this.transform);
			VideoMediaPlayer.instance.SetTopFocus(true, OnlineBundle.instance.CatGoList[0].transform);
			
		}
		
		
		// Alpha above 0.5 shows the button and anything lower hides it, which turns the smooth
		// pulse into on/off blinks.
		if(tempColor.a > 0.5f)	GetComponent<Renderer>().enabled = true ;
		else					GetComponent<Renderer>().enabled = false; 
		}
		
	}
	
	
	void OnTriggerEnter(Collider other) {
		// Gaze is ignored while the online section is already current, so this button cannot fire
		// again there.
		if( other.gameObject.tag == "Stick" && !(DataBundle.NowMain == EMain.OnlineVideo)){
			
			isLookButton = true;
			tempColor.a = 1;
			GetComponent<Renderer>().enabled = true ;
			
		}
	}
	
	void OnTriggerExit(Collider other) {

		if( other.gameObject.tag == "Stick"){
			// Leaving resets the dwell, so the next look starts from zero and the button stays
			// visible.
			lookTime = 0.0f;
			
			isLookButton = false;
			
			tempColor.a = 1;
			GetComponent<Renderer>().enabled = true ;
		}
		
	}
}
