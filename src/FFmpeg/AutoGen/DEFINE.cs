/*
 * Declares shared callback signatures, enums and a video record used across the player. Most enums
 * number their members implicitly after the first value, so reordering members changes their
 * integer values.
 */
using UnityEngine;

public delegate void DelegateDown(float progress);  
/// <summary>
/// Download-completion callback carrying a status code, the two index numbers and the final
/// progress.
/// </summary>
public delegate void DelegateDownEnd(int status, int vv_idx, int vf_idx, float progress);
public delegate void DelegateDownFirst(string title, float progress, int downMode); 
public delegate void DelegateCallback();
public delegate void DelegateCB(VIDEO_INFO param);

public enum EScreen
{
    D2 = 0,
    CINEMA,
    D180,
    D360
}


public enum VideoPos
{
    PlaneL = 0,
    PlaneR,
    CinemaL,
    CinemaR,
    HalfL,
    HalfR,
    SpherL,
    SpherR
}

public enum EMain
{
    PhoneVideo = 0,
    PhoneDown,
    OnlineVideo,
    Heart,
    Setting
}


public enum DownloadStat
{
    Ready = 0,
    FIRST,
    ING,
    Done
}

public enum EMyPhone
{
    None = 0,
    AndroidLocal,
    IOSApp,
    IOSCamera,
    IOSVideo
}

public enum EIOSLOADER
{
    /// <summary>
    /// Numbering starts at 1, so CAMERA is 2, VIDEO is 3 and DOWNLOAD is 4.
    /// </summary>
    APP = 1,
    CAMERA,
    VIDEO,
    DOWNLOAD
}

public enum EDataType
{
    NONE = 0,
    ONLINE,
    DOWN,
    APP,
    CAMERA,
    IVIDEO,
    LOCAL,
    INTENT,
    IOSDOWN
}

public enum EPLAYERMODE
{
    VR = 0,
    TWOD
}

public enum EScreenSet
{
    ONE = 0,
    LR,
    RL,
    UD,
    DU
}

public enum EVPOS
{
    PATH = 0,
    THUMBPATH,
    THUMBSIZE,
    NAME,
    TIME,
    FILESIZE,
    DRM
}

public enum EStart
{
    NONE = 0,
    Menu,
    Online,
    Local,
    Intent
}

public enum EMypage
{
    None = 0,
    BuyList,
}

public enum CategoryMenu
{ 
    None = 0,
    /// <summary>
    /// Down is fixed at 1, so My follows as 2.
    /// </summary>
    Down = 1,
    My,
};

/// <summary>
/// Every field, including the indices and the size, is held as a string.
/// </summary>
public struct VIDEO_INFO
{
    public string orgPath;
    public string path;
    public string name;
    public string time;
    public string thumbPath;
    public string filesize;
    public string drm;
    public string vv_idx;
    public string vf_idx;
    public string vf_title;        
}

namespace FFmpeg.AutoGen
{
	/// <summary>
	/// Wraps a single unsigned 32-bit value.
	/// </summary>
	public struct size_t
	{
		public uint value;
	}
}

namespace Gvr.Internal {
	interface IControllerProvider {
    
		void OnResume();
		void OnPause();
    
		/// <summary>
		/// Fills the state object it is given rather than returning a new one.
		/// </summary>
		void ReadState(ControllerState outState);
	}
}


namespace SimpleJSON
{
	public enum JSONBinaryTag
	{
		Array = 1,
		Class = 2,
		Value = 3,
		IntValue = 4,
		DoubleValue = 5,
		BoolValue = 6,
		FloatValue = 7,
	}
}
