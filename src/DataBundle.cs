/*
 * Static fields hold the state that all the scripts read and write: modes, list paging, the
 * current video and user, the server address and the player settings, each starting from the value
 * set here. isNonNetwork checks the connection that Host sets from PHONE_NETWORK and can warn the
 * user with a toast.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// The app's shared state. The content server's address comes from the setting CONTENT_SERVER.
public static class DataBundle
{
	/// <summary>
	/// Read once, when the class is first used, so a later change of the variable is not seen.
	/// Without CONTENT_SERVER, both URLs point at port 8089 on the loopback address.
	/// </summary>
	static readonly string server = Environment.GetEnvironmentVariable("CONTENT_SERVER") ?? "http://127.0.0.1:8089";
	public static string PritaZoUrl = server;
	public static string MMvrUrl = server;

	public static bool bAlive;
	public static bool bCameraControl;
	public static bool bCaptionFunc = true;
	public static bool bDialogBox;
	public static bool bEnterVR;
	public static bool bMainMenu = true;
	public static bool bMoviePlayEnd;
	public static bool bPauseByAuto;
	public static bool bResizeVideo;
	public static bool bStart;
	public static bool bVRMode;
	public static bool isBold;
	public static bool isDataChange;
	public static bool isScreenLock;
	public static bool isSubtitleOn;
	public static bool isVideoPlay;
	public static bool m_startWithTwoD;

	public static EDataType DataType = EDataType.NONE;
	public static EMain NowMain = EMain.PhoneVideo;
	public static EMypage NowMyNum = EMypage.None;
	public static EMyPhone NowPhoneNum = EMyPhone.None;
	public static EPLAYERMODE m_ePlayerMode = EPLAYERMODE.VR;
	public static EScreen m_eScreenMode = EScreen.D2;
	public static EStart UnityIntent = EStart.NONE;

	public static int AlertNetwork;
	public static int aniAliasing = 2;
	public static int BrightNUM = 5;
	public static int calibrationMode;
	/// <summary>
	/// count starts at 4, the number of rows each list of the scene has. Category sends it as the
	/// offset of its request.
	/// </summary>
	public static int count = 4;
	public static int dataIndex;
	public static int drift;
	public static int FrmaeMenu = 60;
	public static int MenuID;
	public static int NowOnlieNum;
	public static int NowVideoDRM;
	public static int Onlinecount = 4;
	public static int PrevDataIndex;
	public static int SubtitleEncode = 1;
	public static int Version = 100;
	public static int VideoQuality = 1;
	public static int VideoType;
	public static int VolumeNUM = 5;

	public static string vMd = string.Empty;
	public static string vSt = "true";
	public static string uniqueDeviceID = string.Empty;
	public static string UserAgent = "Unity";
	public static string MyLanguage = "en";
	public static string NowJSONURL = string.Empty;
	public static string ParentVideoIndex = string.Empty;
	/// <summary>
	/// "0" is the logged-out value that Category checks before opening a category that needs a
	/// login.
	/// </summary>
	public static string UserID = "0";
	public static string UserTextId = string.Empty;
	public static string LockType = "NONE";
	public static string m_captionString = string.Empty;
	public static string NativeData = string.Empty;
	public static string NowVideoName = string.Empty;
	public static string NowVideoUploader = string.Empty;
	public static string NowVideoURL = string.Empty;
	public static string SubtitleLanguage = "en";
	public static string VideoMesh = "Plane";
	public static string Where = string.Empty;

	public static Color focusColor = Color.white;
	/// <summary>
	/// The colour for items out of focus is half-grey at full opacity; the focused colour is plain
	/// white.
	/// </summary>
	public static Color infocusColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	public static List<string> NowPlayVideoURLList = new List<string>();

	// True when the phone has no connection; unless silent, the user is told so.
	public static bool isNonNetwork(bool bSilent = false)
	{
		// Host maps only PHONE_NETWORK=none to NotReachable, so both wifi and mobile count as
		// connected here.
		if (Application.internetReachability != NetworkReachability.NotReachable)
			return false;
		// Silent or not, the result is true without a connection; only the toast is skipped.
		if (!bSilent)
			VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("50"));
		return true;
	}
}
