/*
 * Runs the video list and starts playback from it. Phone videos come either from a folder read
 * directly or from the iOS plug-in, which reports its sources through OnLoadVideoInfos. Both fill
 * movies, and ShowPage draws the page that starts at DataBundle.dataIndex onto the boxes of the
 * chosen layout. Online lists come as JSON from the content server and are checked by Answer;
 * CheckContent asks the server for a video's addresses before playing it. One list coroutine runs
 * at a time, because each starter calls StopProc first and keeps the new one in running. Downloads
 * go through VideoPluginManager and are polled from FixedUpdate while MovieDownloading is FIRST or
 * ING.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using SimpleJSON;

// The list and playback controller on Control: fills the list boxes from the phone's videos, the
// phone's other sources and the content server, and starts a video from the list.
public class MovieJSON : MonoBehaviour
{
	public delegate void DelegateCallUICB();
	/// <summary>
	/// PlayMovie and Check set this to null before playing, so a callback set earlier is dropped;
	/// LookList.OnLookList runs it once when the list comes back.
	/// </summary>
	public static DelegateCallUICB afterPlayMovie;

	public static int catagoryCount;
	public static int catagoryStartIndex;
	public static int catagoryList;
	public static string[] categoryCode;
	public static string[] categoryName;
	public static string[] categoryUrl;
	public static int[] categoryNeedLogin;
	public static JSONNode CategoryJsonMyPage;
	public static JSONNode CategoryJsonDown;
	public static GameObject SubtitleText;
	/// <summary>
	/// FixedUpdate reads this state. FIRST waits for the plug-in's first answer, ING pulls data on
	/// every fixed step, and Ready does nothing.
	/// </summary>
	public static DownloadStat MovieDownloading = DownloadStat.Ready;
	public static bool isOnlineIMGLoading;
	public static string nullVideoMessage;

	// The phone's video folder (the device's storage on a phone).
	static readonly string phoneVideoPath = Environment.GetEnvironmentVariable("PHONE_VIDEO_DIR") ?? "phone";
	/// <summary>
	/// Compared after lower-casing, so .MP4 matches too.
	/// </summary>
	static readonly string[] videoExtensions = { ".mp4", ".mov", ".wmv", ".avi", ".mpeg", ".mkv" };

	public GameObject[] MovieBox;		// list layouts: 0 = phone, 1 = online
	public GameObject DownloadBox;
	public TextMesh DownloadText;

	/// <summary>
	/// The boxes of the shown layout, in child order; box i shows entry dataIndex + i.
	/// </summary>
	MovieListBox[] boxes = new MovieListBox[0];
	List<MP4FileData> movies = new List<MP4FileData>();
	JSONNode onlineItems;
	GameObject Control;
	Coroutine running;
	string downloadTitle;
	/// <summary>
	/// The ids of the download in progress, kept for the end, cancel and play-while-downloading
	/// handlers.
	/// </summary>
	int downloadVV, downloadVF;

	void Awake()
	{
		SubtitleText = GameObject.Find("SubtitleText");
	}

	void Start()
	{
		Control = GameObject.Find("Control");
		// The plug-in reports loaded sources and download progress through these handlers.
		iOSPluginCtl.GetInstance().LoadVideoInfosSucceed += OnLoadVideoInfos;
		iOSPluginCtl.m_downFirstCB = OnDownloadFirst;
		iOSPluginCtl.m_downCB = OnDownload;
		iOSPluginCtl.m_downEndCB = OnDownloadEnd;
		// The phone layout is the default, which also sets the page size in DataBundle.count.
		SetMovieBox(0);
		DownloadBox.transform.localScale = Vector3.zero;
	}

	void FixedUpdate()
	{
		if (MovieDownloading == DownloadStat.FIRST)
		{
			// The state stays FIRST until the plug-in returns 0 for its first read. After that,
			// ING pulls data every fixed step until OnDownloadEnd or CancleMovie resets the state.
			if (VideoPluginManager.Instance.DownloadingDataFirst() == 0)
				MovieDownloading = DownloadStat.ING;
		}
		else if (MovieDownloading == DownloadStat.ING)
		{
			VideoPluginManager.Instance.DownloadingData();
		}
	}

	public static string MakeKeyMD5()
	{
		// The MD5 of the device id followed by the UTC time to the minute, given as 32 lowercase
		// hex digits. The key is the same within one minute and changes with the next.
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(DataBundle.uniqueDeviceID + DateTime.UtcNow.ToString("yyyyMMddHHmm")));
		return Convert.ToHexString(hash).ToLower();
	}

	static string Lookup(string index)
	{
		return LanguageChange.instance.LookupByIndex(index);
	}

	/// <summary>
	/// Also clears the thumbnail flags, so every new load starts with isDataChange false.
	/// </summary>
	public void StopProc()
	{
		if (running != null)
			StopCoroutine(running);
		running = null;
		isOnlineIMGLoading = false;
		DataBundle.isDataChange = false;
	}

	/// <summary>
	/// Only the chosen layout stays at full scale and the others shrink to zero. Boxes are
	/// collected with inactive ones included, because ShowPage hides unused boxes by deactivating
	/// them. Their count becomes the page size.
	/// </summary>
	public void SetMovieBox(int which)
	{
		for (int i = 0; i < MovieBox.Length; i++)
			MovieBox[i].transform.localScale = i == which ? Vector3.one : Vector3.zero;
		boxes = MovieBox[which].GetComponentsInChildren<MovieListBox>(true);
		DataBundle.count = boxes.Length;
	}

	void CallReset()
	{
		// Empties both lists and deactivates every box of every layout, so nothing of the old list
		// remains.
		StopProc();
		movies.Clear();
		onlineItems = null;
		foreach (GameObject box in MovieBox)
			foreach (MovieListBox item in box.GetComponentsInChildren<MovieListBox>(true))
				item.gameObject.SetActive(false);
		LanguageBundle.instance.NoListShow(false);
	}

	/// <summary>
	/// Sends the list's total and the number of items on this page to the MovieBar; a total of zero
	/// shows the empty-list notice.
	/// </summary>
	void SetMovieBar(int total, int onPage)
	{
		GameObject bar = FindObjectOfType<MovieBar>().gameObject;
		bar.SendMessage("SetTotalCount", total);
		bar.SendMessage("SetMovieMax", onPage);
		LanguageBundle.instance.NoListShow(total == 0);
	}

	// ---- The phone's own videos and the iOS sources: one list, shown a page at a time.

	void LoadMediaMovies()
	{
		// Rebuilt from the folder on each call. A missing folder gives an empty list and the empty
		// notice.
		movies.Clear();
		if (Directory.Exists(phoneVideoPath))
		{
			foreach (string file in Directory.GetFiles(phoneVideoPath).Where(IsVideo).OrderBy(f => f))
			{
				MP4FileData data = ScriptableObject.CreateInstance<MP4FileData>();
				data.mp4FilesPathOrg = data.mp4FilesPath = Path.GetFullPath(file);
				data.mp4FilesName = Path.GetFileNameWithoutExtension(file);
				data.fileSize = new FileInfo(file).Length;
				// The size goes where the list shows a time, in MB to one decimal: 5,242,880 bytes
				// gives 5.0MB.
				data.mp4FilesTime = (data.fileSize / 1048576f).ToString("0.0") + "MB";
				movies.Add(data);
			}
		}
		// A new load starts at the first page.
		DataBundle.dataIndex = 0;
		ShowPage();
	}

	static bool IsVideo(string file)
	{
		return videoExtensions.Contains(Path.GetExtension(file).ToLower());
	}

	/// <summary>
	/// A page change only redraws movies at the new DataBundle.dataIndex, while the ReLoad handlers
	/// choose a source and load it again.
	/// </summary>
	void CallPageLocal() { ShowPage(); }
	void CallPageApp() { ShowPage(); }
	void CallPageCamera() { ShowPage(); }
	void CallPageIVideo() { ShowPage(); }
	void ReLoadApp() { LoadSource(EDataType.APP); }
	void ReLoadCamera() { LoadSource(EDataType.CAMERA); }
	void ReLoadIVideo() { LoadSource(EDataType.IVIDEO); }

	/// <summary>
	/// Reloads every source but keeps DataBundle.DataType, so the download list comes back with
	/// current data.
	/// </summary>
	void CallPageDown() { VideoPluginManager.Instance.LoadVideoFileInfo(); }

	// One of the phone's own sources becomes the list; it shows when the phone has loaded them.
	void LoadSource(EDataType source)
	{
		// Set before the load, because OnLoadVideoInfos picks the loader from DataType when the
		// plug-in answers.
		DataBundle.DataType = source;
		DataBundle.dataIndex = 0;
		VideoPluginManager.Instance.LoadVideoFileInfo();
	}

	static iOSVideoLoader SourceLoader()
	{
		// Both download types share one loader. Any other type gives null, which makes PlayMovie
		// play the file itself through Control.
		switch (DataBundle.DataType)
		{
		case EDataType.APP: return iOSPluginCtl.inAppCtl;
		case EDataType.CAMERA: return iOSPluginCtl.cameraCtl;
		case EDataType.IVIDEO: return iOSPluginCtl.videoAppCtl;
		case EDataType.DOWN:
		case EDataType.IOSDOWN: return iOSPluginCtl.downloadVideoCtl;
		}
		return null;
	}

	// Every source of the phone has loaded: the list shows the one now chosen.
	void OnLoadVideoInfos(List<VIDEO_INFO> all)
	{
		// The entries come from the chosen source's loader, in its order. Entry n here is
		// therefore the index PlayMovie hands back to LoadVideoFile. Without a loader the list is
		// left as it was.
		iOSVideoLoader loader = SourceLoader();
		if (loader == null)
			return;
		movies.Clear();
		for (int i = 0; i < loader.numberOfVideos; i++)
		{
			VIDEO_INFO info = loader.info[i];
			MP4FileData data = ScriptableObject.CreateInstance<MP4FileData>();
			data.mp4FilesPathOrg = loader.originalPaths[i];
			data.mp4FilesPath = info.path;
			data.mp4FilesName = info.name;
			data.mp4FilesTime = info.time;
			data.ThumbPath = info.thumbPath;
			// The plug-in gives size and DRM as strings, and a value that is not a number throws.
			data.fileSize = long.Parse(info.filesize);
			data.isDRM = int.Parse(info.drm);
			// Without a sidecar file, the position in the source serves as vf_idx.
			data.vf_idx = i;
			data.vf_title = Path.GetFileName(loader.originalPaths[i]);
			// A file named like the original path plus .idx holds vv_idx and vf_idx separated by a
			// space, so "12 34" sets vv_idx 12 and vf_idx 34.
			if (File.Exists(data.mp4FilesPathOrg + ".idx"))
			{
				string[] idx = File.ReadAllText(data.mp4FilesPathOrg + ".idx").Split(' ');
				data.vv_idx = int.Parse(idx[0]);
				data.vf_idx = int.Parse(idx[1]);
			}
			movies.Add(data);
		}
		ShowPage();
	}

	void ShowPage()
	{
		// Take 10 entries, 6 boxes and dataIndex 8: boxes 0 and 1 show entries 8 and 9 and the
		// other four are deactivated. The bar then gets 10 and min(6, 10 - 8) = 2.
		for (int i = 0; i < boxes.Length; i++)
		{
			int n = DataBundle.dataIndex + i;
			boxes[i].gameObject.SetActive(n < movies.Count);
			if (n >= movies.Count)
				continue;
			MP4FileData data = movies[n];
			boxes[i].SetButton(false, false, false, data.vf_idx);
			boxes[i].vv_idx = data.vv_idx;
			boxes[i].SetMovieName(data.mp4FilesName);
			boxes[i].SetMovieTotalTime(data.mp4FilesTime);
			boxes[i].SetMovieDRM(data.isDRM, data.fileSize, data.mp4FilesName);
			// A blank placeholder named after the thumbnail path, or after the title when there is
			// none, stays until LoadThumbs replaces it.
			boxes[i].SetSprite(ThumbSprite(data.ThumbPath ?? data.mp4FilesName), Vector3.one);
		}
		// The Max keeps the page count at 0 when dataIndex is past the end.
		SetMovieBar(movies.Count, Math.Max(0, Math.Min(boxes.Length, movies.Count - DataBundle.dataIndex)));
		GameObject.Find("LoadingAim").SendMessage("LoadingHide");
		// Stops the previous page's thumbnail loader before this page's one starts.
		StopProc();
		running = StartCoroutine(LoadThumbs());
	}

	// The page's thumbnails from the pictures the phone names, as the online list loads its own.
	IEnumerator LoadThumbs()
	{
		// Loads one picture at a time and reads dataIndex on every round; ShowPage stops the loop
		// when the page changes.
		for (int i = 0; i < boxes.Length && DataBundle.dataIndex + i < movies.Count; i++)
		{
			string path = movies[DataBundle.dataIndex + i].ThumbPath;
			// Entries without a picture keep their placeholder, and so do pictures that fail to
			// load.
			if (string.IsNullOrEmpty(path))
				continue;
			WWW thumb = new WWW("file://" + path);
			yield return thumb;
			if (thumb.error == null)
				boxes[i].SetSprite(ThumbSprite(path, thumb.texture), Vector3.one);
		}
		running = null;
	}

	// A thumbnail's sprite named after its address: the loaded picture, else a blank placeholder.
	static Sprite ThumbSprite(string name, Texture2D picture = null)
	{
		// Without a picture a blank 160 x 90 texture is used; the sprite covers the whole texture
		// and pivots on its centre.
		Texture2D texture = picture ?? new Texture2D(160, 90);
		Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	// ---- The content server's lists.

	void CallMovies()
	{
		StopProc();
		// NowJSONURL must already hold the category or series page to load.
		running = StartCoroutine(LoadMovies(DataBundle.NowJSONURL));
	}

	// Reads an answer of the content server; null (after telling the user) unless its code is 0.
	JSONNode Answer(WWW www)
	{
		if (www.error != null)
		{
			// A network error shows language entry 50.
			VideoMediaPlayer.instance.SetAlertToast(true, Lookup("50"));
			return null;
		}
		JSONNode json = JSON.Parse(www.text);
		// Code 3 opens a popup whose action is VideoMediaPlayer.DuplicatedLogin. Any other code
		// shows msg, read as a language index, as a toast.
		string code = json["code"];
		if (code == "0")
			return json;
		string msg = json["msg"];
		if (code == "3")
			VideoMediaPlayer.instance.SetAlertPopup(true, Lookup(msg), VideoMediaPlayer.instance.DuplicatedLogin);
		else
			VideoMediaPlayer.instance.SetAlertToast(true, Lookup(msg));
		return null;
	}

	IEnumerator LoadMovies(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		JSONNode json = Answer(www);
		if (json == null)
			yield break;
		// Kept so GetSeriesMoveList can read a box's item by its position on the page.
		onlineItems = json["data"];
		// The current category code is empty when NowOnlieNum is out of range. Only the like and
		// purchase lists make their boxes deletable.
		string cate = categoryCode != null && DataBundle.NowOnlieNum < categoryCode.Length ? categoryCode[DataBundle.NowOnlieNum] : string.Empty;
		for (int i = 0; i < boxes.Length; i++)
		{
			boxes[i].gameObject.SetActive(i < onlineItems.Count);
			if (i < onlineItems.Count)
				SetOnlineBox(boxes[i], onlineItems[i], cate == "heart_list" || cate == "buy_list");
		}
		// The server's total gives the bar its count, and a missing or non-numeric total throws.
		SetMovieBar(int.Parse(json["total"]), onlineItems.Count);

		isOnlineIMGLoading = true;
		// Thumbnails load one at a time after the boxes show. If DataBundle.isDataChange is set
		// meanwhile, the loop stops and the remaining boxes are left as they are.
		for (int i = 0; i < onlineItems.Count && i < boxes.Length; i++)
		{
			WWW thumb = new WWW(onlineItems[i]["vf_thumb"]);
			yield return thumb;
			if (DataBundle.isDataChange)
				break;
			// A failed download gets the blank placeholder, still named after the address.
			boxes[i].SetSprite(ThumbSprite(onlineItems[i]["vf_thumb"], thumb.error == null ? thumb.texture : null), Vector3.one);
		}
		// Reached after a finished loop and after the break alike, so the flags are cleared either
		// way.
		isOnlineIMGLoading = false;
		DataBundle.isDataChange = false;
		running = null;
	}

	void SetOnlineBox(MovieListBox box, JSONNode item, bool deletable)
	{
		// Every numeric field is parsed and throws if it is missing. A like counts when the server
		// reports it or when the local heart list in VideoPluginManager holds the video.
		box.SetButton(false, true, true, int.Parse(item["vf_idx"]));
		box.vv_idx = int.Parse(item["vv_idx"]);
		box.IsSeries = (string)item["series"] == "1";
		box.buyOK = int.Parse(item["buyok"]);
		box.bLike = (string)item["heart"] == "1" || VideoPluginManager.Instance.IsHeart(box.vv_idx);
		box.SetMovieName(item["vv_title"]);
		box.SetMovieTotalTime(item["vf_time"]);
		box.SetMovieDRM(int.Parse(item["drm"]), long.Parse(item["vf_size"]), item["vf_title"]);
		box.vf_title = item["vf_title"];
		box.vf_size = item["vf_size"];
		box.cateName = item["cate_name"];
		box.vf_thumb = item["vf_thumb"];
		box.clType = int.Parse(item["cl_type"]);
		box.bDelete = deletable;
	}

	void GetSeriesMoveList(int index)
	{
		// The index counts from MovieBar.movieNow: index 7 with movieNow 6 reads onlineItems[1].
		JSONNode item = onlineItems[index - MovieBar.movieNow];
		VideoMediaPlayer.instance.SetMovieBox(1);
		OnlineBundle.instance.SerieseBundle.SetOnlineSeries(true, item["vv_title"]);
		DataBundle.VideoType = 1;
		DataBundle.ParentVideoIndex = item["vv_idx"];
		// The parent list's page is kept in PrevDataIndex, and the series list starts at 0.
		DataBundle.PrevDataIndex = DataBundle.dataIndex;
		DataBundle.dataIndex = 0;
		DataBundle.vMd = MakeKeyMD5();
		// limit carries the start index (dataIndex, 0 here) and offset carries the page size
		// (DataBundle.count).
		DataBundle.NowJSONURL = DataBundle.MMvrUrl + "/new_unity/my_filelist?vm_idx=" + DataBundle.UserID + "&vv_idx=" + DataBundle.ParentVideoIndex + "&orderby=1" + "&limit=" + DataBundle.dataIndex + "&offset=" + DataBundle.count + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent;
		DataBundle.Where = "MovieJSON-GetSeriesMoveList";
		CallMovies();
	}

	public void DeleteContent(int vv_idx)
	{
		StopProc();
		// The local heart list drops the video before the server answers, whatever the answer.
		VideoPluginManager.Instance.SetHeartList(vv_idx, 0);
		running = StartCoroutine(Delete(vv_idx));
	}

	IEnumerator Delete(int vv_idx)
	{
		DataBundle.vMd = MakeKeyMD5();
		WWW www = new WWW(DataBundle.MMvrUrl + "/new_unity/del_content?vm_idx=" + DataBundle.UserID + "&vv_idx=" + vv_idx + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent);
		yield return www;
		// On success, the current list reloads from NowJSONURL.
		if (Answer(www) != null)
			CallMovies();
	}

	// ---- Playing.

	// The player takes the screen while the video loads; VideoMediaPlayer hides the loading once it plays.
	void ShowPlayer()
	{
		GameObject.Find("Play").SendMessage("Hide");
		Control.SendMessage("HideObject", "Main");
		Control.SendMessage("ShowObject", "Menu");
		Control.SendMessage("ShowObject", "Player");
		Control.SendMessage("HideObject", "Screen");
		Control.SendMessage("HideObject", "Subtitle");
		Color hide = Color.white;
		hide.a = 0f;
		// Alpha 0 hides the gaze point while the player shows; OnLookList turns it back to white.
		GameObject.Find("Point").GetComponent<Renderer>().material.color = hide;
		GameObject.Find("LoadingAim").SendMessage("LoadingShow");
		// All eight screens, indices 0 to 7, are moved to y 50.
		for (int vNum = 0; vNum <= 7; vNum++)
			VideoMediaPlayer.instance.Videos[vNum].transform.localPosition = new Vector3(0, 50, 0);
		VideoMediaPlayer.isunLoading = true;
		VideoMediaPlayer.isUnLoadingTime = 0f;
		DataBundle.isSubtitleOn = false;
		DialogueManager.isSubtitleExist = false;
		SubtitleText.transform.localScale = Vector3.zero;
		GameObject.Find("SettingSubtitle").SendMessage("HideSubtitle");
		// The quality buttons show only with four or more addresses. PlayMovie clears the list
		// before this call, so phone videos never show them.
		string quality = DataBundle.NowPlayVideoURLList.Count > 3 ? "DefaultShowObject" : "DefaultHideObject";
		foreach (string q in new[] { "LoQu", "MiQu", "HiQu", "HDQu" })
			Control.SendMessage(quality, q);
	}

	void PlayMovie(int index)
	{
		MovieBar.playMovieIndex = index;
		// With dataIndex 6, movieNow 6 and index 8, the entry played is 6 + 8 - 6 = 8.
		int n = DataBundle.dataIndex + index - MovieBar.movieNow;
		MP4FileData data = movies[n];
		DataBundle.NowVideoURL = data.mp4FilesPath;
		DataBundle.NowVideoName = data.mp4FilesName;
		DataBundle.NowVideoUploader = string.Empty;
		DataBundle.NowPlayVideoURLList.Clear();
		afterPlayMovie = null;
		ShowPlayer();
		// Subtitles are looked up by the original path, not the playback path.
		DialogueManager.Instance.LoadSubtitle(data.mp4FilesPathOrg);
		SetOPByTitle(data.mp4FilesName);
		DataBundle.isVideoPlay = true;
		iOSVideoLoader loader = SourceLoader();
		// A plug-in source plays through its loader by the entry's position; otherwise the file
		// path goes to Control's media load and play.
		if (loader != null)
		{
			loader.LoadVideoFile(n);
			return;
		}
		Control.SendMessage("MediaLoad");
		Control.SendMessage("MediaPlay");
	}

	// Screen mesh and stereo output read from the title: 360 or 180, and LR, RL, TB (or UD), BT (or DU).
	void SetOPByTitle(string title)
	{
		// The title is upper-cased and split on spaces, underscores, dashes, dots, brackets and
		// parentheses. "Trip_360_lr.mp4" gives TRIP, 360, LR and MP4, so op1 is 4 and op2 is 2.
		string[] words = (title ?? string.Empty).ToUpper().Split(' ', '_', '-', '.', '(', ')', '[', ']');
		// 360 wins when both numbers appear, and a title with neither gets the flat plane.
		string op1 = words.Contains("360") ? "4" : words.Contains("180") ? "3" : "1";
		string op2 = "1";
		// SBS counts as LR. The checks run in this order, so a title containing both LR and TB is
		// LR.
		if (words.Contains("LR") || words.Contains("SBS"))
			op2 = "2";
		else if (words.Contains("TB") || words.Contains("UD"))
			op2 = "3";
		else if (words.Contains("RL"))
			op2 = "4";
		else if (words.Contains("BT") || words.Contains("DU"))
			op2 = "5";
		SetMovieOP(op1, op2, true);
	}

	// op1: 1 flat, 2 cinema, 3 180, 4 360. op2: 1 normal, 2 LR, 3 UD, 4 RL, 5 DU.
	public void SetMovieOP(string op1, string op2, bool bSetSprite)
	{
		string[] meshes = { "Plane", "Cinema", "Half", "Sphere" };
		string[] icons = { "flat", "cinema", "180", "360" };
		string[] buttons = { "ScreenPlane", "ScreenCinema", "Screen180", "Screen360" };
		// Both options are clamped, so "0" picks the first entry and "9" the last. A value that is
		// not a number throws.
		int mesh = Math.Max(0, Math.Min(3, int.Parse(op1) - 1));
		for (int i = 0; i < 4; i++)
		{
			Control.SendMessage(i == mesh ? "ShowObject" : "HideObject", "Video" + meshes[i]);
			if (bSetSprite)
				VideoMediaPlayer.instance.SpriteSetting("icon_format_" + icons[i] + (i == mesh ? "_sel" : "_sel2"), GameObject.Find(buttons[i]));
		}
		DataBundle.VideoMesh = meshes[mesh];
		// The mesh index 0 to 3 is cast to EScreen, so that enum is read in the order of meshes.
		DataBundle.m_eScreenMode = (EScreen)mesh;
		string[] outputs = { "Normal", "LR", "UD", "RL", "DU" };
		Control.SendMessage("SetOutput", outputs[Math.Max(0, Math.Min(4, int.Parse(op2) - 1))]);
	}

	void ChangeQuality()
	{
		// VideoQuality indexes the address list filled by Check, and an index past its end throws.
		DataBundle.NowVideoURL = DataBundle.NowPlayVideoURLList[DataBundle.VideoQuality];
		GameObject.Find("LoadingAim").SendMessage("LoadingShow");
		Control.SendMessage("MediaQuality");
	}

	// Asks the content server for an online video and plays it; DRM videos need the licence check first.
	public void CheckContent(int index, int vv_idx, int vf_idx, DelegateCallUICB okCB, DelegateCallUICB failCB, string resume)
	{
		// Stops any running list load, so the list's thumbnails stop loading while the check runs.
		StopProc();
		running = StartCoroutine(Check(vv_idx, vf_idx, okCB, failCB, resume));
	}

	IEnumerator Check(int vv_idx, int vf_idx, DelegateCallUICB okCB, DelegateCallUICB failCB, string resume)
	{
		DataBundle.vMd = MakeKeyMD5();
		// The content and licence checks share this query and its fresh key.
		string query = "?vm_idx=" + DataBundle.UserID + "&vv_idx=" + vv_idx + "&vf_idx=" + vf_idx + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent;
		WWW www = new WWW(DataBundle.MMvrUrl + "/new_unity/content_check" + query + "&resume=" + resume);
		yield return www;
		JSONNode json = Answer(www);
		JSONNode item = json == null ? null : json["data"];
		// A licence check follows only when drm is not "0", and its failure fails the whole play.
		if (item != null && (string)item["drm"] != "0")
		{
			www = new WWW(DataBundle.MMvrUrl + "/new_unity/drmcheck" + query + "&vf_title=" + WWW.EscapeURL(item["vf_title"]));
			yield return www;
			if (Answer(www) == null)
				item = null;
		}
		running = null;
		if (item == null)
		{
			GameObject.Find("LoadingAim").SendMessage("LoadingHide");
			if (failCB != null)
				failCB();
			yield break;
		}
		DataBundle.NowPlayVideoURLList.Clear();
		for (int i = 0; i < item["urls"].Count; i++)
			DataBundle.NowPlayVideoURLList.Add(item["urls"][i]);
		// The chosen quality's address is used when the list has that many; otherwise the single
		// url is. With two addresses and VideoQuality 2, url is used.
		DataBundle.NowVideoURL = DataBundle.NowPlayVideoURLList.Count > DataBundle.VideoQuality ? DataBundle.NowPlayVideoURLList[DataBundle.VideoQuality] : (string)item["url"];
		DataBundle.NowVideoName = item["vv_title"];
		DataBundle.NowVideoDRM = int.Parse(item["drm"]);
		afterPlayMovie = null;
		ShowPlayer();
		SetOPByTitle(item["vv_title"]);
		Control.SendMessage("MediaLoad");
		Control.SendMessage("MediaPlay");
		// Resumes at the position the server gives, and "0" starts from the beginning.
		VideoMediaPlayer.instance.VideoMedia.SeekTo(int.Parse(item["position"]));
		DataBundle.isVideoPlay = true;
		if (okCB != null)
			okCB();
	}

	// ---- Downloads, through the device.

	public int GetDownloadState(int vf_idx)
	{
		return VideoPluginManager.Instance.GetDownloadState(vf_idx);
	}

	public int GetDownloadStateFiles(int vv_idx)
	{
		return VideoPluginManager.Instance.GetDownloadStateFiles(vv_idx);
	}

	public int Downloading(int vv_idx, int vf_idx, string vf_title, string vf_size, string cateName, string vf_thumb, string vv_title)
	{
		return StartDownload(vv_idx, vf_idx, VideoPluginManager.Instance.Downloading(vv_idx, vf_idx, vf_title, vf_size, cateName, vf_thumb, vv_title));
	}

	public int DownloadingFiles(int vv_idx)
	{
		return StartDownload(vv_idx, 0, VideoPluginManager.Instance.DownloadingFiles(vv_idx));
	}

	int StartDownload(int vv_idx, int vf_idx, int result)
	{
		// A result of 0 means the plug-in took the download: its ids are kept and FixedUpdate
		// starts polling. Any other result is returned unchanged and changes nothing here.
		// DownloadingFiles passes vf_idx 0 for a whole series.
		if (result == 0)
		{
			downloadVV = vv_idx;
			downloadVF = vf_idx;
			MovieDownloading = DownloadStat.FIRST;
		}
		return result;
	}

	void OnDownloadFirst(string title, float progress, int downMode)
	{
		downloadTitle = title;
		DownloadBox.transform.localScale = Vector3.one;
		OnDownload(progress);
	}

	void OnDownload(float progress)
	{
		// Progress from 0 to 1 is truncated to whole percent, so 0.537 shows as 53%.
		DownloadText.text = downloadTitle + " " + (int)(progress * 100f) + "%";
	}

	void OnDownloadEnd(int status, int vv_idx, int vf_idx, float progress)
	{
		// A result of 1 for the kept series id means files remain. The state returns to FIRST and
		// the download box stays.
		if (VideoPluginManager.Instance.GetDownloadStateFiles(downloadVV) == 1)
		{
			MovieDownloading = DownloadStat.FIRST;	// a series goes on: read the next file's title
			return;
		}
		MovieDownloading = DownloadStat.Ready;
		DownloadBox.transform.localScale = Vector3.zero;
		if (status != 0)
			VideoMediaPlayer.instance.SetAlertToast(true, Lookup("151"));
		RefreshList();
	}

	void CancleMovie()
	{
		// Removes the content of the download in progress, using the ids kept by StartDownload.
		VideoPluginManager.Instance.DeleteDownloadContent(downloadVV, downloadVF);
		MovieDownloading = DownloadStat.Ready;
		DownloadBox.transform.localScale = Vector3.zero;
		RefreshList();
	}

	// Plays the video being downloaded from the content server meanwhile.
	void DownPlayButtonForDownloading()
	{
		// Plays with the kept ids, no callbacks and resume set to N.
		CheckContent(0, downloadVV, downloadVF, null, null, "N");
	}

	public void DeleteDownloadContent(int vv_idx, int vf_idx)
	{
		VideoPluginManager.Instance.DeleteDownloadContent(vv_idx, vf_idx);
		RefreshList();
	}

	void RefreshList()
	{
		// Nothing reloads while a video plays, and list types other than online and download keep
		// their list.
		if (DataBundle.isVideoPlay)
			return;
		if (DataBundle.DataType == EDataType.ONLINE)
			CallMovies();
		else if (DataBundle.DataType == EDataType.DOWN || DataBundle.DataType == EDataType.IOSDOWN)
			CallPageDown();
	}
}
