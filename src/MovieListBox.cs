/*
 * Drives one entry of the movie list, holding its ids, DRM flag, purchase state and clType, and
 * binding the play, keep, like, download and delete EyeButtons in Start. Property setters store a
 * flag and also set the matching button's enable flag, visibility and sprite. A caller resets the
 * entry with SetButton, then sets ids, IsSeries, SetMovieDRM, the name and finally clType, whose
 * setter reads the ids and IsSeries. In the server coroutines, JSON code 0 means success, 3 raises
 * the duplicated-login popup, and anything else toasts the server's msg.
 */
using UnityEngine;
using System.Collections;

public class MovieListBox : MonoBehaviour
{
	/// <summary>
	/// Offset within the shown page. MovieBar.movieNow + ListIndex is the index sent with
	/// "PlayMovie", "GetSeriesMoveList" and CheckContent.
	/// </summary>
	public int ListIndex;

	public EyeButton MoviePlay;
	public EyeButton MovieKeepButton;
	public EyeButton MovieLikeButton;
	public EyeButton MovieDownButton;
	public EyeButton MovieDelButton;
	public GameObject MovieTotalTime;
	public GameObject MovieName;
	public GameObject MovieUploader;
	MovieJSON movieJson;
	GameObject Control;
	private bool _isLike;
	private bool _isKeep;
	private bool _isDownload;
	private bool _isDelete;
	private int _clType;
	private int _vf_idx;
	private int _vv_idx;
	private int _buyok;
	private int daytohave;
	bool isSeries;
	private int isDRMValue;
	/// <summary>
	/// A nonzero value shows m_drmIcon unless DataBundle.NowMain is PhoneDown, and zero hides it.
	/// Without an icon, only the value is stored.
	/// </summary>
	public int _isDRM
	{
		get { return isDRMValue; }
		set { 
			isDRMValue = value; 
			if(m_drmIcon!=null) {
				if(isDRMValue!=0 && DataBundle.NowMain!=EMain.PhoneDown) {
					m_drmIcon.SetActive(true);
				}
					else
				{
					m_drmIcon.SetActive(false);
				}
			}
		}
	}
	private long _fileSize;
	public int price = 0;
	private bool isPlayKey = false;
	private bool isDownKey = false;
	public string vf_title;
	public string vf_size;
	public string cateName;
	public string vf_thumb;
	public string vv_title;
	/// <summary>
	/// Title from SetMovieDRM with ".mp4" removed. It is URL-escaped into the drmcheck request.
	/// </summary>
	private string _fileName = string.Empty;

	/// <summary>
	/// When false, hovering neither lifts the entry nor shows the play icon. SetButton turns it
	/// back on.
	/// </summary>
	private bool bPlayButtonTrigger = true;
	/// <summary>
	/// Resting position captured in Start. Hover lifts the entry from it and exit returns it.
	/// </summary>
	Vector3 m_orgPosition;

	public GameObject m_drmIcon;

	public bool IsSeries
	{
		get { return isSeries; }
		set { 
			isSeries = value;
		}
	}

	public int vf_idx
	{
		get { return _vf_idx; }
		set { _vf_idx = value; }
	}

	public int vv_idx
	{
		get { return _vv_idx; }
		set { _vv_idx = value; }
	}

	public int buyOK
	{
		get { return _buyok; }
		set { _buyok = value; }
	}

	/// <summary>
	/// Values 2 and 3 make the download button follow MovieJSON's download state: 0 means not
	/// downloaded, so bDownload becomes true. Series look up by vv_idx and single files by vf_idx.
	/// Any other value hides the download button outright.
	/// </summary>
	public int clType
	{
		get { return _clType; }
		set { 
			_clType = value;

			if( _clType == 2 || _clType == 3) {
				// The setter can run before Start has cached movieJson, so it fetches the
				// component itself.
				if(movieJson == null) {
					movieJson = FindObjectOfType<MovieJSON>();
				}
				if(isSeries) {
					if(movieJson.GetDownloadStateFiles(vv_idx) == 0) {//! file no download
						bDownload = true;
					} else {
						bDownload = false;
					}
				} else {
					if(movieJson.GetDownloadState(_vf_idx) == 0) {//! file no download
						bDownload = true;
					} else {
						bDownload = false;
					}
				}
			} else {
				MovieDownButton.gameObject.SetActive(false);
			}
		}
	}

	public bool bDelete
	{
		get { return _isDelete; }
		set 
		{ 
			_isDelete = value;
			MovieDelButton.enable = value;
			if(value == true)
			{
				MovieDelButton.gameObject.SetActive(true);
			}
			else
			{
				MovieDelButton.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// True shows an enabled button with "icon_download_sel". False turns enable off: ONLINE mode
	/// keeps it visible with "icon_download_sel2", and other modes hide it. Example: an online
	/// entry already downloaded shows the second sprite with enable off.
	/// </summary>
	public bool bDownload
	{
		get { return _isDownload; }
		set 
		{ 
			_isDownload = value;
			MovieDownButton.enable = value;
			if(value == true)
			{
				MovieDownButton.gameObject.SetActive(true);
				VideoMediaPlayer.instance.SpriteSetting("icon_download_sel", MovieDownButton.gameObject);
			}
			else
			{
				if(DataBundle.DataType == EDataType.ONLINE) {
					MovieDownButton.gameObject.SetActive(true);
					VideoMediaPlayer.instance.SpriteSetting("icon_download_sel2", MovieDownButton.gameObject);
				} else {
					MovieDownButton.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// The enable flag follows DataBundle.VideoType, on only for 0, not the value. The value only
	/// chooses the sprite.
	/// </summary>
	public bool bLike
	{
		get { return _isLike; }
		set 
		{ 
			_isLike = value;
			if(DataBundle.VideoType == 0) {
				MovieLikeButton.enable = true;
			} else {
				MovieLikeButton.enable = false;
			}

			if(value == true)
			{
				VideoMediaPlayer.instance.SpriteSetting("icon_like_sel", MovieLikeButton.gameObject);
			}
			else
			{
				VideoMediaPlayer.instance.SpriteSetting("icon_like_sel2", MovieLikeButton.gameObject);
			}
		}
	}

	/// <summary>
	/// Whatever is assigned, the keep button is hidden and disabled, and _isKeep is left as it was.
	/// </summary>
	public bool bKeep
	{
		get { return _isKeep; }
		set { 
			MovieKeepButton.gameObject.SetActive(false);
			MovieKeepButton.enable = false;
		}
	}

	/// <summary>
	/// Records the resting position for the hover lift and routes each EyeButton to its handler.
	/// </summary>
	void Start ()
	{
		m_orgPosition = transform.localPosition;
		MoviePlay.gameObject.SetActive(false);
		MoviePlay.SetDelegate(OnMoviePlay);
		MovieKeepButton.SetDelegate(OnMovieKeepButton);
		MovieLikeButton.SetDelegate(OnMovieLikeButton);
		MovieDownButton.SetDelegate(OnMovieDownButton);
		MovieDelButton.SetDelegate(OnMovieDeleteButton);
		Control = GameObject.Find("Control");

		movieJson = FindObjectOfType<MovieJSON>();
	}//END Start ()

	private bool isMovieDownTriggerEnable()
	{
		if(MovieJSON.MovieDownloading==DownloadStat.ING) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Asks the server whether this DRM file may play here. The request sends the user id, escaped
	/// name, size, device id and a freshly made vMd, and adds vf_idx in PhoneDown mode. Only code 0
	/// starts playback.
	/// </summary>
	IEnumerator NetCheckDRM()
	{
		string temp = WWW.EscapeURL(_fileName);
		string url = string.Empty;
		DataBundle.vMd = MovieJSON.MakeKeyMD5();
		if(DataBundle.NowMain == EMain.PhoneDown) {
			url =  DataBundle.MMvrUrl+"/new_unity/drmcheck?vm_idx="+DataBundle.UserID+"&vf_title="+temp+"&vf_size="+_fileSize+"&vf_idx="+vf_idx+"&device_id="+DataBundle.uniqueDeviceID+"&vMd="+DataBundle.vMd+"&vSt="+DataBundle.vSt+"&vrAgent="+DataBundle.UserAgent;
		} else {
			url = DataBundle.MMvrUrl+"/new_unity/drmcheck?vm_idx="+DataBundle.UserID+"&vf_title="+temp+"&vf_size="+_fileSize+"&device_id="+DataBundle.uniqueDeviceID+"&vMd="+DataBundle.vMd+"&vSt="+DataBundle.vSt+"&vrAgent="+DataBundle.UserAgent;
		}
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			SimpleJSON.JSONNode json = SimpleJSON.JSON.Parse(www.data);
			string code = (string)json["code"];
			if (int.Parse(code) == 0) {
				// Example: movieNow 10 and ListIndex 2 send 12 to Control's PlayMovie.
				Control.SendMessage("PlayMovie", MovieBar.movieNow+ListIndex);
			} else if(int.Parse(code) == 3) {
				string msg = (string)json["msg"];
				if(msg.Length>0)
				{
					VideoMediaPlayer.instance.SetAlertPopup(true, LanguageChange.instance.LookupByIndex(msg), VideoMediaPlayer.instance.DuplicatedLogin);
				}
			} else {
				string msg = (string)json["msg"];
				if(msg.Length>0)
				{
					VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex(msg));
				}
			}
		}
		else
		{
			// A transport error shows LanguageChange string "50" rather than a server message.
			VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("50"));
		}
		www.Dispose();
		www = null;
	}

	/// <summary>
	/// Dialog callback that hands login to Control through "SendNativeLogin".
	/// </summary>
	void CallLogin()
	{
		GameObject.Find("Control").SendMessage("SendNativeLogin");
	}

	/// <summary>
	/// Confirm path for online playback. The DRM flag goes to DataBundle before
	/// MovieJSON.CheckContent receives this entry's index and ids.
	/// </summary>
	void OnMoviePlayOnline()
	{
		DataBundle.NowVideoDRM = this._isDRM;
			movieJson.CheckContent(MovieBar.movieNow+ListIndex, vv_idx, _vf_idx, null, null, "N");
	}

	void OnMoviePlay()
	{
		// 일반 플레이 case
		if(DataBundle.DataType != EDataType.ONLINE) {

			// Local playback for any non-ONLINE DataType. DataBundle.NowVideoDRM is set before any
			// branch below runs.
			DataBundle.NowVideoDRM = this._isDRM;

			if (DataBundle.DataType == EDataType.DOWN || DataBundle.DataType == EDataType.IOSDOWN)
			{
				// A logged-out user in a download mode is asked to log in only when NetCheck
				// passes. Offline, playback goes on without login.
				if(DataBundle.UserID == string.Empty || DataBundle.UserID=="0")
				{
					if(VideoMediaPlayer.instance.NetCheck())
					{
						VideoMediaPlayer.instance.SetDialogBox(true, CallLogin, null, LanguageChange.instance.LookupByIndex("53"), LanguageChange.instance.LookupByIndex("54"), LanguageChange.instance.LookupByIndex("55"));
						return;
					}
				}	
			}
			// DRM, 네트웍 체크 시작
			if(this._isDRM == 0)
			{
				// Files with _isDRM 0 play at once. Others need a network and the server answer
				// from NetCheckDRM.
				Control.SendMessage("PlayMovie", MovieBar.movieNow+ListIndex);
			}
			else
			{
				if(DataBundle.isNonNetwork(false)) return;
				StartCoroutine(NetCheckDRM());
			}

			// Ends the local path so the online rules below never apply to it.
			return;
		}	// END 일반 플레이 case

		if(DataBundle.UserID == string.Empty || DataBundle.UserID=="0")
		{
			if(VideoMediaPlayer.instance.NetCheck())
			{
				VideoMediaPlayer.instance.SetDialogBox(true, CallLogin, null, LanguageChange.instance.LookupByIndex("53"), LanguageChange.instance.LookupByIndex("54"), LanguageChange.instance.LookupByIndex("55"));
				return;
			}
		}

		if(DataBundle.isNonNetwork(false)) return;

		// Series send "GetSeriesMoveList" to Control instead of playing, skipping the purchase and
		// clType checks.
		if(isSeries) {
			Control.SendMessage("GetSeriesMoveList", MovieBar.movieNow+ListIndex);
		} else {
			// Single titles need buyOK exactly 1. Anything else toasts "65".
			if(_buyok!=1) {
				VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("65"));
				return;
			}

			// checking cltype
			if(_clType==1 || _clType==3) {
				// Only clType 1 or 3 reaches here, and others toast "74". When
				// DataBundle.AlertNetwork is nonzero and the device is not on a local-area network
				// (for example, mobile data), a dialog asks first and OnMoviePlayOnline runs only
				// as its confirm callback.
				if(DataBundle.AlertNetwork!=0) {
					if(Application.internetReachability!=NetworkReachability.ReachableViaLocalAreaNetwork){
						VideoMediaPlayer.instance.SetDialogBox(true, OnMoviePlayOnline, null, string.Empty, LanguageChange.instance.LookupByIndex("58"), LanguageChange.instance.LookupByIndex("59"));
					}
					else {
						OnMoviePlayOnline();
					}
				} else {
					OnMoviePlayOnline();
				}
			} else {
				
				VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("74"));
			}
		}
	}

	void OnMovieKeepButton()
	{
	}

	/// <summary>
	/// Sends add_heart for vv_idx, then reads the resulting heart state, 1 or 0, from data.heart.
	/// </summary>
	IEnumerator MovieLike()
	{
		string url = string.Empty;
		DataBundle.vMd = MovieJSON.MakeKeyMD5();
		url = DataBundle.MMvrUrl+"/new_unity/add_heart?vm_idx="+DataBundle.UserID+"&vv_idx="+vv_idx+"&device_id="+DataBundle.uniqueDeviceID+"&vMd="+DataBundle.vMd+"&vSt="+DataBundle.vSt+"&vrAgent="+DataBundle.UserAgent;
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			SimpleJSON.JSONNode json = SimpleJSON.JSON.Parse(www.data);
			string code = (string)json["code"];
			if (int.Parse(code) == 0) {
				string sheart = (string)json["data"]["heart"];
				int iheart = int.Parse(sheart);
				// bLike flips only when the server state differs from the local one, so a repeated
				// answer changes nothing. Each flip toasts "144" or "143" and updates
				// VideoPluginManager's heart list.
				if(bLike && iheart == 0) {
					bLike = false;
					VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("144"));
					VideoPluginManager.Instance.SetHeartList(vv_idx, 0);
				} else if(!bLike && iheart == 1) {
					bLike = true;
					VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("143"));
					VideoPluginManager.Instance.SetHeartList(vv_idx, 1);
				}
				
				DataBundle.vMd = MovieJSON.MakeKeyMD5();
				// When the open category code is "heart_list", the list URL is rebuilt with a new
				// vMd and Control reloads through "CallMovies".
				if(MovieJSON.categoryCode[DataBundle.NowOnlieNum]=="heart_list") {
					DataBundle.NowJSONURL = MovieJSON.categoryUrl[DataBundle.NowOnlieNum]+"?vm_idx="+DataBundle.UserID+"&cate_code="+MovieJSON.categoryCode[DataBundle.NowOnlieNum]+"&orderby=2&limit="+DataBundle.dataIndex+"&offset="+DataBundle.count+"&device_id="+DataBundle.uniqueDeviceID+"&vMd="+DataBundle.vMd+"&vSt="+DataBundle.vSt+"&vrAgent="+DataBundle.UserAgent+"&lang="+DataBundle.MyLanguage;
					Control.SendMessage("CallMovies");
				}
			} else if(int.Parse(code) == 3) {
				string msg = (string)json["msg"];
				if(msg.Length>0)
				{
					VideoMediaPlayer.instance.SetAlertPopup(true, LanguageChange.instance.LookupByIndex(msg), VideoMediaPlayer.instance.DuplicatedLogin);
				}
			} else {
				string msg = (string)json["msg"];
				if(msg.Length>0)
				{
					VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex(msg));
				}
			}
		}
		else
		{
			VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("50"));
		}
		www.Dispose();
		www = null;
	}
	void OnMovieLikeButton()
	{
		if(DataBundle.UserID == string.Empty || DataBundle.UserID=="0")
		{
			if(VideoMediaPlayer.instance.NetCheck())
			{
				VideoMediaPlayer.instance.SetDialogBox(true, CallLogin, null, LanguageChange.instance.LookupByIndex("53"), LanguageChange.instance.LookupByIndex("54"), LanguageChange.instance.LookupByIndex("55"));
				return;
			}
		}
		if(DataBundle.isNonNetwork(false)) return;

		StartCoroutine(this.MovieLike());
	}

	/// <summary>
	/// Confirm callback of the delete dialog, so login is checked again when it finally runs.
	/// Download modes call DeleteDownloadContent with both ids, ONLINE calls DeleteContent with
	/// vv_idx, and other modes do nothing.
	/// </summary>
	void deleteContentOK()
	{
		if(DataBundle.DataType == EDataType.DOWN || DataBundle.DataType == EDataType.IOSDOWN)
		{
			if(DataBundle.UserID == string.Empty || DataBundle.UserID=="0")
			{
				VideoMediaPlayer.instance.SetDialogBox(true, CallLogin, null, LanguageChange.instance.LookupByIndex("53"), LanguageChange.instance.LookupByIndex("54"), LanguageChange.instance.LookupByIndex("55"));
				return;
			}
			movieJson.DeleteDownloadContent(vv_idx, vf_idx);
			VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("146"));
		}
		else if (DataBundle.DataType == EDataType.ONLINE)
		{
			if(DataBundle.UserID == string.Empty || DataBundle.UserID=="0")
			{
				VideoMediaPlayer.instance.SetDialogBox(true, CallLogin, null, LanguageChange.instance.LookupByIndex("53"), LanguageChange.instance.LookupByIndex("54"), LanguageChange.instance.LookupByIndex("55"));
				return;
			}
			movieJson.DeleteContent(vv_idx);
			VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("146"));
		}
	}

	/// <summary>
	/// Unlike play, this login prompt ignores NetCheck. Download and ONLINE modes both show the
	/// same "60" dialog, and other modes show nothing.
	/// </summary>
	void OnMovieDeleteButton()
	{
		if (DataBundle.DataType == EDataType.DOWN || DataBundle.DataType == EDataType.IOSDOWN || DataBundle.DataType == EDataType.ONLINE)
		{
			if(DataBundle.UserID == string.Empty || DataBundle.UserID=="0")
			{
				VideoMediaPlayer.instance.SetDialogBox(true, CallLogin, null, LanguageChange.instance.LookupByIndex("53"), LanguageChange.instance.LookupByIndex("54"), LanguageChange.instance.LookupByIndex("55"));
				return;
			}
		}
		if (DataBundle.DataType == EDataType.DOWN || DataBundle.DataType == EDataType.IOSDOWN)
		{
			VideoMediaPlayer.instance.SetDialogBox(true, deleteContentOK, null, string.Empty, LanguageChange.instance.LookupByIndex("60"), string.Empty);
		}
		else if(DataBundle.DataType == EDataType.ONLINE)
		{
			VideoMediaPlayer.instance.SetDialogBox(true, deleteContentOK, null, string.Empty, LanguageChange.instance.LookupByIndex("60"), string.Empty);
		}
	}

	/// <summary>
	/// Single files pass their metadata to MovieJSON.Downloading, and series pass only vv_idx.
	/// Result 0 clears bDownload, which in ONLINE mode leaves the button visible with the second
	/// sprite. -2 and any other nonzero result toast "151".
	/// </summary>
	void ConfirmDownload()
	{
		int result = 0;
		if(isSeries==false) {
			result = movieJson.Downloading(vv_idx, vf_idx, vf_title, vf_size, cateName, vf_thumb, vv_title);
		} else {
			result = movieJson.DownloadingFiles(vv_idx);
		}
		if(result==0)
		{
			bDownload = false;	// down button disable
			VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("145"));
		}
		else if( result == -2)
		{	// DB 저장 에러
			VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("151"));
		}
		else{
			// error
			VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("151"));
		}
	}

	void OnDownMovie()
	{
		if(DataBundle.UserID == string.Empty || DataBundle.UserID=="0")
		{
			if(VideoMediaPlayer.instance.NetCheck())
			{
				VideoMediaPlayer.instance.SetDialogBox(true, CallLogin, null, LanguageChange.instance.LookupByIndex("53"), LanguageChange.instance.LookupByIndex("54"), LanguageChange.instance.LookupByIndex("55"));
				return;
			}
		}

		if(DataBundle.isNonNetwork(false)) return;

		if(_buyok!=1) {
			VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("65"));
			return;
		}
		// Any connection other than local-area asks for confirmation first, whatever
		// DataBundle.AlertNetwork says.
		if(Application.internetReachability!=NetworkReachability.ReachableViaLocalAreaNetwork){
			VideoMediaPlayer.instance.SetDialogBox(true, ConfirmDownload, null, string.Empty, LanguageChange.instance.LookupByIndex("58"), LanguageChange.instance.LookupByIndex("59"));
		}
		else {
			ConfirmDownload();
		}
	}

	void OnMovieDownButton()
	{
		if(isSeries) {
			OnDownMovie();
		} else {
			OnDownMovie();
		}
	}

	/// <summary>
	/// Resets the entry for reuse: it hides play, re-enables hover, clears DRM, size and price, and
	/// sets IsSeries false. IsSeries and clType must therefore be set after this call. The
	/// parameters set visibility first, and the setters and later steps then override it in order.
	/// </summary>
	public void SetButton(bool keep, bool like, bool download, int vfidx = 0)
	{
		MoviePlay.gameObject.SetActive(false);
		bPlayButtonTrigger = true;
		_isDRM = 0;
		_fileSize = 0;
		price = 0;
		daytohave = 7;
		isSeries = false;

		vf_idx = vfidx;
		if(keep)
		{
			MovieKeepButton.gameObject.SetActive(true);
		}
		else
		{
			MovieKeepButton.gameObject.SetActive(false);
		}

		if(like)
		{
			MovieLikeButton.gameObject.SetActive(true);
		}
		else
		{
			
			MovieLikeButton.gameObject.SetActive(false);
		}

		if(download)
		{
			MovieDownButton.gameObject.SetActive(true);
		}
		else
		{
			MovieDownButton.gameObject.SetActive(false);
		}

		if(!keep)
			bKeep = false;
		if(!like)
			bLike = false;
		if(!download) {
			bDownload = false;	// down button disable
		} else {
			bDownload = true;
		}

		// Runs after the setters, so the parameters win over bLike's VideoType rule, until later
		// steps override them again.
		MovieKeepButton.enable = keep;
		MovieLikeButton.enable = like;
		MovieDownButton.enable = download;

		bDelete = false;

		// Download modes force download off and delete on. Example: DOWN with download true ends
		// hidden and disabled, since bDownload false hides the button outside ONLINE.
		if (DataBundle.DataType == EDataType.DOWN || DataBundle.DataType == EDataType.IOSDOWN)
		{
			bDownload = false;
			bDelete = true;
		}
		else if (DataBundle.DataType == EDataType.ONLINE)
		{
			if(DataBundle.VideoType == 0)
			{
				bDelete = false;
			}
			else
			{
				bDelete = false;
			}
		}
		else
		{
			bDelete = false;
		}

		// VideoType 1 hides like and moves the download button's parent to x 0.77; otherwise it
		// sits at x 0.32.
		if(DataBundle.VideoType == 1) {
			MovieLikeButton.gameObject.SetActive(false);
			MovieDownButton.transform.parent.localPosition = new Vector3(0.77f, -1.25f, 0f);
		} else {
			MovieDownButton.transform.parent.localPosition = new Vector3(0.32f, -1.25f, 0f);
		}

		// Always ends with the keep button hidden and disabled, whatever keep was.
		bKeep = false;
	}//END SetButton ()

	public void SetPlayButton(bool bSetPlay)
	{
		bPlayButtonTrigger = bSetPlay;
	}

	public void SetMovieTotalTime(string totalTime, bool bShow = true)
	{
		if(bShow) {
			MovieTotalTime.GetComponent<TextMesh>().text = totalTime;
		} else {
			MovieTotalTime.GetComponent<TextMesh>().text = string.Empty;
		}
	}//END SetMovieTotalTime

	/// <summary>
	/// Null clears the label but leaves vv_title. A non-empty name is stored in vv_title and passed
	/// to LanguageChange.LineBreakingByCount with a count of 18, or 14 when m_drmIcon is null.
	/// </summary>
	public void SetMovieName(string name)
	{
		if(name == null)
		{	
			MovieName.GetComponent<TextMesh>().text = string.Empty;
		}
		else
		{
			vv_title = name;
			if(name.Length>0) {
				int _lineCount = 18;
				if( m_drmIcon == null) {
					_lineCount = 14;
				}
				string tempName = LanguageChange.LineBreakingByCount(name, _lineCount, 2, "...");
				MovieName.GetComponent<TextMesh>().text = tempName;
			} else {
				MovieName.GetComponent<TextMesh>().text = string.Empty;
			}
		}
	}//END SetMovieName

	/// <summary>
	/// Goes through the _isDRM property so the icon updates. Every ".mp4" in the title is removed,
	/// not only a trailing one.
	/// </summary>
	public void SetMovieDRM(int isDRM, long fileSize, string avf_title)
	{
		_isDRM = isDRM;
		_fileSize = fileSize;
		_fileName = avf_title.Replace(".mp4", string.Empty);
	}//END SetMovieDRM

	public void SetMovieUploader(string uploader)
	{
	}//END SetMovieUploader

	public void SetSprite(Sprite sp, Vector3 size)
	{
		SpriteRenderer renderer = transform.FindChild("Thumb").GetComponent<SpriteRenderer>();
		renderer.sprite = sp;
		renderer.transform.localScale = size;
	}//END SetSprite

	public SpriteRenderer GetRenderer()
	{
		SpriteRenderer renderer = transform.FindChild("Thumb").GetComponent<SpriteRenderer>();
		return renderer;
	}//EOF GetRenderer

	/// <summary>
	/// Hover lifts the entry 0.05 on y and shows the play icon, using the series sprite for series.
	/// Online single titles whose clType is not 1 or 3 hide the icon again but keep the lift.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Stick" && bPlayButtonTrigger==true)
		{
			MoviePlay.gameObject.SetActive(true);
			transform.localPosition = new Vector3(m_orgPosition.x, m_orgPosition.y+0.05f, m_orgPosition.z);
			if(isSeries){
				VideoMediaPlayer.instance.SpriteSetting("icon_series_hov", MoviePlay.gameObject);
			}else{
				if(DataBundle.DataType == EDataType.ONLINE) {
					if(_clType == 1 || _clType == 3) {
						VideoMediaPlayer.instance.SpriteSetting("icon_play_hov", MoviePlay.gameObject);
					} else {
						MoviePlay.gameObject.SetActive(false);
					}
				} else {
					VideoMediaPlayer.instance.SpriteSetting("icon_play_hov", MoviePlay.gameObject);
				}
			}
		}
	}//END OnTriggerEnter
	/// <summary>
	/// Restores the resting position and hides the play icon, even when hover was gated off.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Stick")
		{
			transform.localPosition = m_orgPosition;
			MoviePlay.gameObject.SetActive(false);
		}
	}//END OnTriggerExit

}
