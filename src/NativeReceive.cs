/*
 * Handles launch and exit commands passed between the Android side and the Unity VR player, and
 * keeps shared state in the static DataBundle, MovieJSON and OnlineBundle fields. Each entry
 * method (NativeNone, NativeVRIn, NativeVRBig, NativeIntent) takes one comma-separated string and
 * works in the same order. If bAlive is already set, it first resets the earlier session through
 * InitNative. It then parses the user, language and quality fields, switches VR mode, and either
 * opens the menu or starts playback. Playback paths register a MovieJSON.afterPlayMovie callback
 * that returns to SetMenu, which chooses the landing screen from MenuID. Exit paths hide the UI,
 * wait 0.1 s through Invoke, tear down playback in BackNative, and then call the Java CloseUnity
 * method with a reason string.
 */
using UnityEngine;
using SimpleJSON;
using System;

/// <summary>
/// Most UI changes go through Control.SendMessage with a method name as a string. Renaming a
/// receiving method therefore breaks these calls silently at runtime rather than at compile time.
/// </summary>
public class NativeReceive : MonoBehaviour {

	/// <summary>
	/// Both objects are looked up by name in Start, and every later method assumes both lookups
	/// succeeded. Objects named Control and Point must therefore exist in the scene before Start
	/// runs.
	/// </summary>
	private GameObject Control;
	private GameObject Controlpoint;
	/// <summary>
	/// HideColor is white with alpha 0. It is applied to the pointer material to make the pointer
	/// invisible while a video loads.
	/// </summary>
	private Color HideColor, defaultColor;
	private int op1 = 0;
	private int op2 = 0;

	/// <summary>
	/// Forces the screen back to landscape-left orientation.
	/// </summary>
	private void NativeResume() {
		Resolution[] resolutions = Screen.resolutions;
		foreach(Resolution res in resolutions) {
		}
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}

	/// <summary>
	/// Clears the launch flags so no session counts as active until an entry method arrives, and
	/// turns off the GvrViewer settings button.
	/// </summary>
	private void Start () {
        DataBundle.bEnterVR = false;
        DataBundle.m_startWithTwoD = false;
		DataBundle.m_ePlayerMode = EPLAYERMODE.VR;
		Control = GameObject.Find("Control");
		Controlpoint = GameObject.Find("Point");
		HideColor = Color.white;
		HideColor.a = 0.0f;
		defaultColor = Color.white;
		defaultColor.a = 0.5f;
		DataBundle.UnityIntent = EStart.NONE;
		DataBundle.bStart = false;
		GvrViewer.Instance.EnableSettingsButton = false;
	}

	/// <summary>
	/// Null or empty input is ignored. Otherwise the string must be JSON with a numeric "code"
	/// field, and int.Parse throws if that field is not numeric. Only code 0 stores "data", and it
	/// stores it as both the my-page and the downloaded category list.
	/// </summary>
	private void NativeCategory(string jsonString) { // save categorylist
		if (jsonString == null) {
			return;
		}
		if (jsonString.Length == 0) {
			return;
		}

		JSONNode node = JSON.Parse(jsonString);
		
		int code = int.Parse(node["code"]);
		if (code == 0) {
			JSONNode item = node["data"];
			MovieJSON.CategoryJsonMyPage = item;
			MovieJSON.CategoryJsonDown = item;
			OnlineBundle.ResetCategoryMenu(CategoryMenu.My, null);
			// Categories are rebuilt here only once language data is loaded. isCategoryLoad
			// records that category data has arrived.
			if (LanguageChange.isLanguageLoad)
				OnlineBundle.ResetCatagories();
			LanguageChange.isCategoryLoad = true;
		}
	}

	/// <summary>
	/// Payload layout: index 0 is the language passed to LanguageSet and index 1 is the video
	/// quality. For example, "lang,2" sets VideoQuality to 2. There is no user field, so UserID is
	/// forced to "0".
	/// </summary>
	private void NativeNone(string data) { // none mode
		// While bEnterVR is set, the whole command is dropped. The other entry methods follow the
		// same rule.
		if (DataBundle.bEnterVR) {
			return;
		}

        DataBundle.m_startWithTwoD = false;
		// A second entry while bAlive is still true first tears down the earlier session through
		// InitNative. InitNative clears bAlive, and the next line sets it again.
		if(DataBundle.bAlive) {
			InitNative();
		}
		DataBundle.bAlive = true;
		DataBundle.UnityIntent = EStart.NONE;
		Control.SendMessage("HideObject", "Setting" );
		Control.SendMessage("HideObject", "SplashBack" );
		AllObjectAction.isShowSetting = false;
		Control.SendMessage("HideObject", "Lock" );
		DataBundle.LockType = "NONE";
		DataBundle.NativeData = data;
		string[] allData = DataBundle.NativeData.Split(',');
		DataBundle.UserID = "0";
		// Throws if fewer than two fields arrive or if the quality is not an integer.
		DataBundle.VideoQuality = int.Parse (allData [1]);
		GameObject.Find ("SettingSubtitle").SendMessage ("HideSubtitle");
		Control.SendMessage ("LanguageSet", allData [0]);
		SetVRMode(true);
		VideoMediaPlayer.instance.InitVideos();
		Control.SendMessage("MenuOff");
	}

	/// <summary>
	/// Expects "userId;textId". For example, "42;abc" gives UserID "42" and UserTextId "abc", and a
	/// string without ';' throws on index 1. MenuID starts from the plugin value but drops to 0
	/// when isNonNetwork(true) holds, when the user id is "0" or empty, or when bMainMenu is false.
	/// </summary>
	private void SetUserID(string data) { // setting user id
		DataBundle.bStart = false;
		string[] allData = data.Split(';');
		DataBundle.UserID = allData[0];
		DataBundle.UserTextId = allData [1];
		DataBundle.MenuID = VideoPluginManager.Instance.GetMenuID ();
		if (DataBundle.isNonNetwork (true)) {
			DataBundle.MenuID = 0;
		}

		if (DataBundle.UserID == "0" || DataBundle.UserID == string.Empty || DataBundle.UserID == null) {
			DataBundle.MenuID = 0;
		}
		// When the main menu is allowed, the Downloaded and OnlineVideo buttons get their
		// colliders and full scale back. Otherwise they are scaled to zero and made unclickable,
		// and RightMenu is scaled to zero as well.
		if (DataBundle.bMainMenu) {
			GameObject menu = GameObject.Find ("Downloaded");
			menu.GetComponent<BoxCollider> ().enabled = true;
			menu.transform.localScale = Vector3.one;
			menu = GameObject.Find ("OnlineVideo");
			menu.GetComponent<BoxCollider> ().enabled = true;
			menu.transform.localScale = Vector3.one;
			menu = GameObject.Find ("RightMenu");
			menu.transform.localScale = Vector3.one;
		} else {
			DataBundle.MenuID = 0;
			GameObject menu = GameObject.Find ("Downloaded");
			menu.GetComponent<BoxCollider> ().enabled = false;
			menu.transform.localScale = Vector3.zero;
			menu = GameObject.Find ("OnlineVideo");
			menu.GetComponent<BoxCollider> ().enabled = false;
			menu.transform.localScale = Vector3.zero;
			menu = GameObject.Find ("RightMenu");
			menu.transform.localScale = Vector3.zero;
		}
	}

	/// <summary>
	/// Payload layout: index 0 is the user field for SetUserID, 1 the language, 2 the quality, and
	/// an optional 4 is "gyro". For example, "42;abc,lang,3,x,gyro" sets user 42 and quality 3 and
	/// then opens the sensor calibration panel.
	/// </summary>
	private void NativeVRIn(string data) {
		if (DataBundle.bEnterVR) {
			return;
		}

        DataBundle.m_startWithTwoD = false;
		if(DataBundle.bAlive) {
			InitNative();
		}
		DataBundle.bAlive = true;
		DataBundle.UnityIntent = EStart.Menu;
		Control.SendMessage("HideObject", "Setting" );
		Control.SendMessage("HideObject", "SplashBack" );
		AllObjectAction.isShowSetting = false;
		Control.SendMessage("HideObject", "Lock" );
		DataBundle.LockType = "VR";
		DataBundle.NativeData = data;
		
		string[] allData = DataBundle.NativeData.Split(',');
		
		SetUserID(allData[0]);
		DataBundle.VideoQuality = int.Parse (allData [2]);

		Control.SendMessage ("LanguageSet", allData [1]);
		SetVRMode(true);
		VideoMediaPlayer.instance.InitVideos();
		// The length check keeps payloads with four or fewer fields from throwing. calibrationMode
		// is set to 0 before the panel is shown.
		if (allData.Length >= 5 && allData[4].Equals ("gyro")) {
			DataBundle.calibrationMode = 0;
			GameObject.Find("Calibration").SendMessage ("ShowPanelSensor");
		}

		Control.SendMessage("MenuOff");
	}

	/// <summary>
	/// Payload layout: 0 is the display mode ("2d", compared case-insensitively), 1 the user field,
	/// 2 the language and 3 the open flag. PlayVRBig reads further fields: 4 is the category code
	/// or parent index, 5 the start index, 6 the series title and an optional 7 the resume flag.
	/// Open flag 0 targets online playback and any other integer targets the menu; a non-integer
	/// flag throws.
	/// </summary>
	private void NativeVRBig(string data) {
		if (DataBundle.bEnterVR) {
			return;
		}

        DataBundle.m_startWithTwoD = false;
		if(DataBundle.bAlive) {
			InitNative();
		}
		DataBundle.bAlive = true;
		Control.SendMessage("HideObject", "Setting" );
		Control.SendMessage("HideObject", "SplashBack" );
		AllObjectAction.isShowSetting = false;
		Control.SendMessage("HideObject", "Lock" );
		DataBundle.LockType = "BIG";
		DataBundle.NativeData = data;
		
		string[] allData = DataBundle.NativeData.Split(',');
		
		SetUserID(allData[1]);
		
		Control.SendMessage ("LanguageSet", allData [2]);
		SetVRMode(true);
		VideoMediaPlayer.instance.InitVideos();
		int open = int.Parse (allData [3]);
		if (open == 0) {
			DataBundle.UnityIntent = EStart.Online;
		} else {
			DataBundle.UnityIntent = EStart.Menu;
		}
		// Only "2d" together with open flag 0 starts straight into 2D playback. In that case
		// bVRMode is cleared and the menu, public and movie layers are shown before PlayVRBig
		// runs. Any other combination just turns the menu off.
		if (allData [0].ToLower ().CompareTo ("2d") == 0 && open == 0) {
            DataBundle.m_startWithTwoD = true;

			Control.SendMessage ("MenuOff");
			DataBundle.bVRMode = false;
			Control.SendMessage ("ShowObject", "Menu");
			OnlineBundle.instance.SerieseBundle.SetOnlineSeries (false, null);
			VideoMediaPlayer.instance.SetBottomCenterMen (true);
			Control.SendMessage ("HideObject", "Lock");
			Control.SendMessage ("ShowObject", "Public");
			Control.SendMessage ("ShowObject", "Movie");
			Control.SendMessage ("ShowObject", "MovieOut");
			// Clears any earlier callback. OnPlay2D sets a new one once CheckContent reports
			// success.
			MovieJSON.afterPlayMovie = null;
			LanguageBundle.instance.init ();
			LanguageBundle.instance.show ();
			PlayVRBig ();
		} else {
			Control.SendMessage("MenuOff");
		}
	}

	/// <summary>
	/// Payload layout: 0 is the display mode, 1 the user field, 2 the language and 3 the video URL.
	/// An optional 4 is the display name and an optional 5 is the title for SetOPByTitle. UserID is
	/// set to "0" first, and SetUserID then replaces it with the parsed value.
	/// </summary>
	private void NativeIntent(string data) { // intent
		if (DataBundle.bEnterVR) {
			return;
		}

        DataBundle.m_startWithTwoD = false;
		if(DataBundle.bAlive) {
			InitNative();
		}
		DataBundle.bAlive = true;
		DataBundle.UnityIntent = EStart.Intent;
		Control.SendMessage("HideObject", "Setting" );
		Control.SendMessage("HideObject", "SplashBack" );
		AllObjectAction.isShowSetting = false;
		Control.SendMessage("HideObject", "Lock" );
		DataBundle.LockType = "Intent";
		DataBundle.NativeData = data;
		DataBundle.UnityIntent = EStart.Intent;
		DataBundle.UserID = "0";
		DataBundle.DataType = EDataType.INTENT;
		string[] allData = DataBundle.NativeData.Split(',');
		SetUserID(allData[1]);
		Control.SendMessage ("LanguageSet", allData [2]);
		GameObject.Find ("SettingSubtitle").SendMessage ("HideSubtitle");
		SetVRMode(true);
		VideoMediaPlayer.instance.InitVideos();
		// Only 2D mode starts playback at once through PlayIntentVideo. Otherwise the menu is
		// simply turned off.
		if (allData [0].ToLower ().CompareTo ("2d") == 0) {
            DataBundle.m_startWithTwoD = true;

			DataBundle.bVRMode = false;
			Control.SendMessage ("MenuOff");
			Control.SendMessage ("ShowObject", "Menu");
			OnlineBundle.instance.SerieseBundle.SetOnlineSeries (false, null);
			VideoMediaPlayer.instance.SetBottomCenterMen (true);
			Control.SendMessage ("HideObject", "Lock");
			Control.SendMessage ("ShowObject", "Public");
			Control.SendMessage ("ShowObject", "Movie");
			Control.SendMessage ("ShowObject", "MovieOut");
			MovieJSON.afterPlayMovie = null;
			LanguageBundle.instance.init ();
			LanguageBundle.instance.show ();
			PlayIntentVideo ();
		} else {
			Control.SendMessage("MenuOff");
		}
	}

	/// <summary>
	/// Chooses the landing screen from MenuID, and values above 5 wrap to 1. 2 opens downloaded
	/// videos. 3 to 5 open online category MenuID minus 3, so 4 gives category 1. Any other value,
	/// including 0, 1 and negatives, opens phone videos. It runs after playback through the
	/// afterPlayMovie callbacks and from GoToVRNone.
	/// </summary>
	private void SetMenu() {
		if (DataBundle.MenuID > 5) {
			DataBundle.MenuID = 1;
		}
		switch (DataBundle.MenuID) {
		case 2:
			VideoMediaPlayer.instance.SetMovieBox (1);
			OnlineBundle.ResetCategoryMenu (CategoryMenu.None, "14");
			OnlineBundle.instance.SerieseBundle.SetOnlineSeries (false, null);
			MovieJSON.catagoryStartIndex = 0;
			OnlineBundle.ResetCatagories ();
			DataBundle.NowMain = EMain.PhoneDown;
			DataBundle.NowPhoneNum = EMyPhone.None;
			DataBundle.NowOnlieNum = 0;
			DataBundle.DataType = EDataType.DOWN;
			Control.SendMessage("CallReset");
			Control.SendMessage("ShowObject", "Main");
			Control.SendMessage("HideObject", "Phone" );
			Control.SendMessage("HideObject", "Language");
			Control.SendMessage("ShowObject", "Online");
			Control.SendMessage("ShowObject", "Movie");
			MovieBar.movieNow = 0;
			DataBundle.dataIndex = 0;
			Control.SendMessage ("CallPageDown");
			// Focus moves to the first category tab, so CatGoList must hold at least one entry.
			VideoMediaPlayer.instance.SetTextCover (true, GameObject.Find ("Downloaded").transform);
			VideoMediaPlayer.instance.SetTopFocus (true, OnlineBundle.instance.CatGoList [0].transform);
			break;
		case 3:
		case 4:
		case 5:
			VideoMediaPlayer.instance.SetMovieBox (1);
			MovieBar.movieNow = 0;
			DataBundle.NowMain = EMain.OnlineVideo;
			DataBundle.NowOnlieNum = DataBundle.MenuID - 3;
			DataBundle.NowMyNum = EMypage.BuyList;
			DataBundle.DataType = EDataType.ONLINE;
			Control.SendMessage("CallReset");
			Control.SendMessage("ShowObject", "Main");
			Control.SendMessage("HideObject", "Phone" );
			Control.SendMessage("HideObject", "Language" );
			Control.SendMessage("ShowObject", "Movie");
			MovieBar.movieNow = 0;
			OnlineBundle.ResetCategoryMenu (CategoryMenu.My, null);
			MovieJSON.catagoryStartIndex = 0;
			OnlineBundle.ResetCatagories ();
			// VideoType 0 requests the category list for NowOnlieNum. Any other value, such as the
			// 1 set by CallSeriesMoveList, requests the file list of ParentVideoIndex instead.
			if (DataBundle.VideoType == 0) {
				Control.SendMessage ("ShowObject", "Online");
				// A new vMd key is generated before each request URL is built. The URL is stored
				// in NowJSONURL before CallMovies is sent.
				DataBundle.vMd = MovieJSON.MakeKeyMD5();
				DataBundle.dataIndex = 0;
				OnlineBundle.instance.SerieseBundle.SetOnlineSeries (false, null);
                DataBundle.NowJSONURL = MovieJSON.categoryUrl [DataBundle.NowOnlieNum] + "?vm_idx=" + DataBundle.UserID + "&cate_code=" + MovieJSON.categoryCode [DataBundle.NowOnlieNum] + "&orderby=2" + "&limit=" + DataBundle.dataIndex + "&offset=" + DataBundle.count + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent + "&lang=" + DataBundle.MyLanguage;
				Control.SendMessage("CallMovies");
				VideoMediaPlayer.instance.SetTextCover(true, GameObject.Find("OnlineVideo").transform);
				VideoMediaPlayer.instance.SetTopFocus (true, OnlineBundle.instance.CatGoList [DataBundle.NowOnlieNum].transform);
			} else {
				VideoMediaPlayer.instance.SetTopFocus (true, OnlineBundle.instance.CatGoList [DataBundle.NowOnlieNum].transform);
				Control.SendMessage ("HideObject", "Online");
				DataBundle.vMd = MovieJSON.MakeKeyMD5();
				DataBundle.NowJSONURL = DataBundle.MMvrUrl + "/new_unity/my_filelist?vm_idx=" + DataBundle.UserID + "&vv_idx=" + DataBundle.ParentVideoIndex + "&orderby=1" + "&limit=" + DataBundle.dataIndex + "&offset=" + DataBundle.count + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent;
				DataBundle.Where = "NativeReceive-at SetMenu";
				Control.SendMessage ("CallMovies");
			}
			break;
		default:
			VideoMediaPlayer.instance.SetMovieBox (0);
			VideoMediaPlayer.instance.SetTextCover (true, GameObject.Find ("PhoneVideo").transform);
			Control.SendMessage ("CallReset");
			Control.SendMessage ("ShowObject", "Main");
			Control.SendMessage ("ShowObject", "Phone");
			Control.SendMessage ("HideObject", "My");
			Control.SendMessage ("HideObject", "Language");
			Control.SendMessage ("HideObject", "Online");
			Control.SendMessage ("ShowObject", "Movie");
			DataBundle.UnityIntent = EStart.Menu;
			DataBundle.NowMain = EMain.PhoneVideo;
			DataBundle.NowOnlieNum = 0;
			DataBundle.NowMyNum = EMypage.None;
			DataBundle.NowPhoneNum = EMyPhone.AndroidLocal;
			if (DataBundle.NowPhoneNum == EMyPhone.IOSCamera) {
				DataBundle.DataType = EDataType.CAMERA;
				Control.SendMessage ("ReLoadCamera");
				VideoMediaPlayer.instance.SetTopFocus (true, GameObject.Find ("CameraRoll").transform);
			} else if (DataBundle.NowPhoneNum == EMyPhone.AndroidLocal) {
				// Local media: DataType becomes LOCAL, LoadMediaMovies is sent and focus moves to
				// the Android video tab.
				DataBundle.DataType = EDataType.LOCAL;
				Control.SendMessage ("LoadMediaMovies");
				VideoMediaPlayer.instance.SetTopFocus (true, GameObject.Find ("PhoneVideoAndroid").transform);
			}
			break;
		}
	}

	/// <summary>
	/// Clears the unloading flag and the lock type, then leaves the choice of screen to SetMenu.
	/// GoToVRMode does the same thing.
	/// </summary>
	private void GoToVRNone() {
		VideoMediaPlayer.isunLoading = false;
		DataBundle.LockType = "NONE";
		string[] allData = DataBundle.NativeData.Split(',');
		SetMenu();
	}

	/// <summary>
	/// Switches the online list to the episodes of one series. VideoType 1 makes later SetMenu
	/// calls rebuild this same file-list URL. PrevDataIndex keeps the page position from before
	/// dataIndex resets to 0.
	/// </summary>
	private void CallSeriesMoveList(string vv_title, string vv_idx) {
		VideoMediaPlayer.instance.SetMovieBox (1);
		OnlineBundle.instance.SerieseBundle.SetOnlineSeries (true, vv_title);
		DataBundle.VideoType = 1;
		DataBundle.ParentVideoIndex = vv_idx;
		DataBundle.PrevDataIndex = DataBundle.dataIndex;
		DataBundle.dataIndex = 0;
		DataBundle.vMd = MovieJSON.MakeKeyMD5();
		DataBundle.NowJSONURL = DataBundle.MMvrUrl + "/new_unity/my_filelist?vm_idx=" + DataBundle.UserID + "&vv_idx=" + DataBundle.ParentVideoIndex + "&orderby=1" + "&limit=" + DataBundle.dataIndex + "&offset=" + DataBundle.count + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent;
		DataBundle.Where = "NativeReceive-CallSeriesMoveList";
		Control.SendMessage("CallMovies");
	}
	
	private void procAfterPlayMovie() {
		SetMenu ();
	}

	/// <summary>
	/// Success callback for CheckContent. It registers procAfterPlayMovie so SetMenu runs after
	/// playback. For a "2d" payload it also hides the VR objects and marks the 2D start.
	/// </summary>
	private void OnPlay2D() {
		MovieJSON.afterPlayMovie = new MovieJSON.DelegateCallUICB (procAfterPlayMovie);
		string[] allData = DataBundle.NativeData.Split (',');
		if (allData [0].ToLower ().CompareTo ("2d") == 0) { //2d
            DataBundle.m_startWithTwoD = true;
			VideoMediaPlayer.instance.SetVRObject (false);
		}
	}

	/// <summary>
	/// Failure callback for CheckContent. It restores the VR objects, goes straight to SetMenu,
	/// makes the pointer fully opaque again after PlayVRBig hid it, and shows the background.
	/// </summary>
	private void OnPlay2DFail() {
        DataBundle.m_startWithTwoD = false;
        VideoMediaPlayer.instance.SetVRObject(true);
		procAfterPlayMovie ();
		Color c = Color.white;
		c.a = 1.0f;
		Controlpoint.GetComponent<Renderer>().material.color = c;		
		Control.SendMessage("ShowObject", "BG" );
	}

	/// <summary>
	/// Splits NativeData again, so it depends on the layout that NativeVRBig stored. With open flag
	/// 0 it shows the loading aim and asks CheckContent to play the item at start index field 5 in
	/// category code field 4. OnPlay2D and OnPlay2DFail are passed as the callbacks.
	/// </summary>
	private void PlayVRBig() {
		VideoMediaPlayer.isunLoading = false;
		DataBundle.LockType = "NONE";
		string[] allData = DataBundle.NativeData.Split(',');
		int open = int.Parse(allData[3]);
		VideoMediaPlayer.instance.SetTextCover(true, GameObject.Find("OnlineVideo").transform);
		DataBundle.NowOnlieNum = 0;
		VideoMediaPlayer.instance.SetTopFocus(true, GameObject.Find("Catagory1").transform);
		if (open == 0) {	//1 = 전체메뉴 , 0 비디오플레이
			DataBundle.DataType = EDataType.ONLINE;
			VideoMediaPlayer.isunLoading = true;
			VideoMediaPlayer.isUnLoadingTime = 0;
			GameObject.Find("Play").SendMessage("Hide");
			Control.SendMessage ("HideObject", "Main");
			Control.SendMessage ("ShowObject", "Menu");
			Control.SendMessage ("ShowObject", "Player");
			Control.SendMessage ("HideObject", "Screen");
			Control.SendMessage ("HideObject", "Subtitle");
			Controlpoint.GetComponent<Renderer>().material.color = HideColor;
			GameObject.Find ("LoadingAim").SendMessage ("LoadingShow");
			// Moves eight video tiles, indexes 0 to 7, to y 50 in local space. Videos must hold at
			// least eight entries.
			for (int vNum = 0; vNum <= 7; vNum++) {
				VideoMediaPlayer.instance.Videos [vNum].transform.localPosition = new Vector3 (0, 50, 0);
			}
			int currentCategoryCode = int.Parse (allData [4]);
			int startIndex = int.Parse (allData [5]);
			string resume = "N";
			// resume becomes "Y" only when exactly eight fields arrive and the last one is y or Y.
			// Seven or nine fields give "N".
			if (allData.Length == 8) {
				if (allData [7].Equals ("Y") || allData [7].Equals ("y")) {
					resume = "Y";
				}
			}
			MovieJSON movieJson = GameObject.FindObjectOfType<MovieJSON>();
			movieJson.CheckContent(0, currentCategoryCode, startIndex, OnPlay2D, OnPlay2DFail, resume);
		} else {	//전체메뉴
			DataBundle.DataType = EDataType.ONLINE;
			Control.SendMessage ("CallReset");
			Control.SendMessage ("ShowObject", "Main");
			Control.SendMessage ("HideObject", "Phone" );
			Control.SendMessage ("HideObject", "My" );
			Control.SendMessage ("HideObject", "Language" );
			Control.SendMessage ("ShowObject", "Online");
			Control.SendMessage ("ShowObject", "Movie");
			MovieBar.movieNow = 0;
			DataBundle.NowMain = EMain.OnlineVideo;
			// The category index comes from MenuID the same way as in SetMenu, so MenuID 5 gives
			// 2. Series title field 6 and parent index field 4 then open the series list.
			DataBundle.NowOnlieNum = DataBundle.MenuID - 3;
			DataBundle.NowMyNum = EMypage.BuyList;
			DataBundle.DataType = EDataType.ONLINE;
			VideoMediaPlayer.instance.SetTopFocus(true, OnlineBundle.instance.CatGoList[DataBundle.NowOnlieNum].transform);
			Control.SendMessage ("HideObject", "Online");
			CallSeriesMoveList (allData [6], allData [4]);
		}
	}

	private void GoToMenu() {
		GameObject.Find ("LookList").SendMessage("OnLookList");
	}

	private void GoToVRMode() {
		GoToVRNone ();
	}

	/// <summary>
	/// Returns the index of categoryCode among the first catagoryCount codes. For example, codes
	/// {"10","14"} with "14" gives 1. An absent code also gives 0, the same as a match at index 0.
	/// </summary>
	private int FindCategory(string categoryCode) {
		int result = 0;
		for (int n = 0; n < MovieJSON.catagoryCount; n++) {
			if (MovieJSON.categoryCode[n].Equals(categoryCode)) {
				result = n;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Plays the URL at index 3 of the intent payload directly, without CheckContent. It registers
	/// procAfterPlayMovieIntent at the end so SetMenu runs after playback.
	/// </summary>
	private void PlayIntentVideo() {
		string[] allData = DataBundle.NativeData.Split(',');
		DataBundle.UnityIntent = EStart.Intent;
		VideoMediaPlayer.isunLoading = true;
		VideoMediaPlayer.isUnLoadingTime = 0.0f;
		GameObject.Find("Play").SendMessage("Hide");
		Control.SendMessage ("HideObject", "Main");
		Control.SendMessage ("ShowObject", "Menu");
		Control.SendMessage ("ShowObject", "Player");
		Control.SendMessage ("HideObject", "Screen");
		Control.SendMessage ("HideObject", "Subtitle");
		Controlpoint.GetComponent<Renderer>().material.color = HideColor;
		GameObject.Find ("LoadingAim").SendMessage ("LoadingShow");
		for (int vNum = 0; vNum <= 7; vNum++) {
			VideoMediaPlayer.instance.Videos [vNum].transform.localPosition = new Vector3(0,50,0);
		}	
		DialogueManager.isSubtitleExist = false;
		DataBundle.NowVideoURL = allData [3];
		DataBundle.NowVideoName = string.Empty;
		DataBundle.NowVideoUploader = string.Empty;
		DataBundle.isSubtitleOn = false;
		MovieJSON.SubtitleText.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		VideoMediaPlayer.instance.SpriteSetting ("icon_off", GameObject.Find ("SubtitleOnOff"));
		
		MovieJSON movieJson = GameObject.FindObjectOfType<MovieJSON>();
		movieJson.SetMovieOP("1", "1", false);
		Control.SendMessage ("DefaultHideObject", "LoQu" );
		Control.SendMessage ("DefaultHideObject", "MiQu" );
		Control.SendMessage ("DefaultHideObject", "HiQu" );
		Control.SendMessage ("DefaultHideObject", "HDQu" );
		// The name is the last path segment with a known extension removed, so "a/b/clip.mp4"
		// gives "clip". Replace removes every occurrence of the extension. A segment with none of
		// these extensions is kept whole.
		string[] inputURL = DataBundle.NowVideoURL.Split ('/');
		string fileName = inputURL [inputURL.Length - 1];
		if (fileName.Contains (".mp4")) {
			DataBundle.NowVideoName = fileName.Replace (".mp4", string.Empty);
		} else if (fileName.Contains (".mov")) {
			DataBundle.NowVideoName = fileName.Replace (".mov", string.Empty);
		} else if (fileName.Contains (".wmv")) {
			DataBundle.NowVideoName = fileName.Replace (".wmv", string.Empty);
		} else if (fileName.Contains (".avi")) {
			DataBundle.NowVideoName = fileName.Replace (".avi", string.Empty);
		} else if (fileName.Contains (".mpeg")) {
			DataBundle.NowVideoName = fileName.Replace (".mpeg", string.Empty);
		} else if (fileName.Contains (".mkv")) {
			DataBundle.NowVideoName = fileName.Replace (".mkv", string.Empty);
		} else {
			DataBundle.NowVideoName = fileName;
		}
		// An explicit name at index 4 replaces the derived one. Index 5, when present, gives the
		// OP title; otherwise the video name is used.
		if (allData.Length > 4) {
			DataBundle.NowVideoName = allData [4];
		}
		if (allData.Length > 5) {
			Control.SendMessage ("SetOPByTitle", allData [5]);
		} else {
			Control.SendMessage ("SetOPByTitle", DataBundle.NowVideoName);
		}	
	
		if (allData [0].ToLower ().CompareTo ("2d") == 0) { //2d
			VideoMediaPlayer.instance.SetVRObject (false);
		}
		// MediaLoad is sent before MediaPlay, and the after-play callback is set only after both
		// are sent.
		Control.SendMessage("MediaLoad");
		Control.SendMessage("MediaPlay");
		DataBundle.isVideoPlay = true;
		MovieJSON.afterPlayMovie = new MovieJSON.DelegateCallUICB (procAfterPlayMovieIntent);
	}

	private void procAfterPlayMovieIntent() {
		SetMenu ();
	}

	/// <summary>
	/// Calls the static CloseUnity method of the Java class with the message, such as the current
	/// language on a normal exit or "LOGIN". Any exception is swallowed, so callers never see a
	/// failure.
	/// </summary>
	private void SendMessageToNative(string message) {
		string pluginClassName = "jp.unity.NativeInterface";
		try {
			AndroidJavaClass jc = new AndroidJavaClass(pluginClassName);
			jc.CallStatic("CloseUnity", message);
		} catch (Exception) {
		}
	}

	/// <summary>
	/// The check is case-insensitive, so "TRUE" or "true" enables VR, while null or any other text
	/// disables it. The result is applied through the bool overload.
	/// </summary>
	private void SetVRMode(string vrmode = null) {
		if (vrmode == null) {
			DataBundle.bVRMode = false;
		} else if (vrmode.ToLower ().Equals ("true")) {
			DataBundle.bVRMode = true;
		} else {
			DataBundle.bVRMode = false;
		}
		SetVRMode(DataBundle.bVRMode);
	}

	/// <summary>
	/// Keeps bVRMode, the GvrViewer VR flag and the player mode in step. The pointer is opaque in
	/// VR and fully transparent in 2D. In VR the drift sensor is checked again when a
	/// CalibrateDrift object exists.
	/// </summary>
	private void SetVRMode(bool isVR) {
		DataBundle.bVRMode = isVR;
		GvrViewer.Instance.VRModeEnabled = isVR;
		if (isVR) {
			DataBundle.m_ePlayerMode = EPLAYERMODE.VR;
			Color c = Color.white;
			c.a = 1.0f;
			Controlpoint.GetComponent<Renderer>().material.color = c;
			CalibrateDrift calib = GameObject.FindObjectOfType<CalibrateDrift>();
			if(calib != null) {
				calib.CheckSensor();
			}
		} else {
			DataBundle.m_ePlayerMode = EPLAYERMODE.TWOD;
			Color c = Color.white;
			c.a = 0.0f;
			Controlpoint.GetComponent<Renderer>().material.color = c;
		}
	}

	/// <summary>
	/// Entry methods call this when bAlive is already true. It clears the session flags, leaves VR,
	/// closes the list view if a video was playing and unloads media.
	/// </summary>
	private void InitNative() { // native 가 돌지 않을 때 초기화
		MovieJSON.MovieDownloading = DownloadStat.Ready;
		DataBundle.UnityIntent = EStart.NONE;
        DataBundle.bAlive = false;
		DataBundle.bStart = false;
		SetVRMode(false);
		VideoMediaPlayer.instance.SetBottomCenterMen(false);
		// OnLookList runs only if a video was playing or unloading. ShowLookList below is sent
		// either way, so LookList must exist in the scene.
		if(DataBundle.isVideoPlay || VideoMediaPlayer.isunLoading) {
			GameObject lookList = GameObject.Find("LookList");
			if(lookList != null) {
				lookList.SendMessage("OnLookList");
			}
		}
		DataBundle.isVideoPlay = false;
		GameObject.Find("LookList").SendMessage("ShowLookList");
		Control.SendMessage("HideAll");
		Control.SendMessage("MediaUnLoad");
		GameObject.Find("LoadingAim").SendMessage("LoadingHide");
	}

	/// <summary>
	/// Clears bAlive and closes popups at once. After 0.1 s, ProcessExit tears down playback and
	/// sends the language to the Java side. Invoke uses the method name as a string, so renaming
	/// ProcessExit breaks the exit silently.
	/// </summary>
	public void ExitVR() {
		DataBundle.bAlive = false;
		VideoMediaPlayer.instance.SetMovieEndPopup(false);
		VideoMediaPlayer.instance.SetAlertPopup (false);
		VideoMediaPlayer.instance.SetDialogBox(false, null);
		Control.SendMessage("HideAll");
		GameObject.Find("LoadingAim").SendMessage("LoadingHide");
		Invoke("ProcessExit", 0.1f);
	}

	private void Reload() {
	}

	private void ProcessExit() {
		BackNative();
		SendMessageToNative(DataBundle.MyLanguage);
	}

	/// <summary>
	/// Full teardown used by every delayed exit path. It stops MovieJSON work, leaves VR, resets
	/// the flags and NowVideoDRM, unloads media and calls Quality(true). Unlike InitNative, it also
	/// clears isunLoading and bEnterVR.
	/// </summary>
	private void BackNative() {
		MovieJSON movieJson = GameObject.FindObjectOfType<MovieJSON>();
		movieJson.StopProc ();
		DataBundle.bEnterVR = false;
		VideoMediaPlayer.instance.PlayerMainOFF ();
		VideoMediaPlayer.instance.SetVRObject (true);
		VideoMediaPlayer.instance.InitVideos();
        DataBundle.m_startWithTwoD = false;
		DataBundle.bStart = false;
		MovieJSON.MovieDownloading = DownloadStat.Ready;
		DataBundle.UnityIntent = EStart.NONE;
		DataBundle.bAlive = false;
		SetVRMode(false);
		VideoMediaPlayer.instance.SetBottomCenterMen(false);
		if(DataBundle.isVideoPlay || VideoMediaPlayer.isunLoading) {
			GameObject lookList = GameObject.Find("LookList");
			if(lookList != null) {
				lookList.SendMessage("OnLookList");
			}
			VideoMediaPlayer.isunLoading = false;
			DataBundle.isVideoPlay = false;
		}
		DataBundle.isVideoPlay = false;
		DataBundle.NowVideoDRM = 0;
		GameObject.Find("LookList").SendMessage("ShowLookList");
		Control.SendMessage("HideAll");
		Control.SendMessage("MediaUnLoad");
		GameObject.Find("LoadingAim").SendMessage("LoadingHide");
		VideoMediaPlayer.instance.Quality (true);
	}

	/// <summary>
	/// Works like ExitVR but ends by sending "LOGIN" through ProcessExitForLogin.
	/// </summary>
	public void ExitVRForLogin() {
		DataBundle.bAlive = false;
		VideoMediaPlayer.instance.SetMovieEndPopup(false);
		VideoMediaPlayer.instance.SetAlertPopup (false);
		VideoMediaPlayer.instance.SetDialogBox(false, null);
		Control.SendMessage("HideAll");
		GameObject.Find("LoadingAim").SendMessage("LoadingHide");
		Invoke("ProcessExitForLogin", 0.1f);
	}

	private void ProcessExitForLogin() {
		BackNative();
		SendMessageToNative("LOGIN");
	}

	private void SendNativeLogin() {
		ExitVRForLogin ();
	}

	/// <summary>
	/// Sends "LOGOUT" straight to CloseUnity without the BackNative teardown.
	/// </summary>
	private void SendNativeLogout() {
		string pluginClassName = "jp.unity.NativeInterface";
		try {
			AndroidJavaClass jc = new AndroidJavaClass(pluginClassName);
			jc.CallStatic("CloseUnity", "LOGOUT");
		} catch (Exception) {
		}
	}

	private void ProcessExit_MismatchResolution() {
		BackNative();
		SendMessageToNative("REACTIVE_MISMATCHRESOLUTION");
	}

	/// <summary>
	/// Waits 0.1 s, then runs BackNative and sends "REACTIVE_MISMATCHRESOLUTION".
	/// </summary>
	private void NativeMismatchResolution() {
		Invoke("ProcessExit_MismatchResolution", 0.1f);
	}
}
