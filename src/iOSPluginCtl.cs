/*
 * Wraps native functions linked into the app binary behind instance methods, and holds the shared
 * state the rest of the app reads through GetInstance. Construction creates the brightness and
 * volume wrappers and four named loader GameObjects, then asks the native side for the library
 * path and device ID, which arrive later through static callbacks. Video listing runs in two
 * phases: LoadVideoFileInfo starts every loader, each loader's completion sets one finish flag,
 * and the lists are merged and LoadVideoInfosSucceed raised only once all four flags are set.
 * Download progress flows from native callbacks into static delegate fields that callers assign.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;

//Instance of system component
public class iOSPluginCtl : MonoBehaviour {

	/// <summary>
	/// "__Internal" binds to a function statically linked into the iOS app, and the path comes back
	/// through the callback rather than a return value.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void iOS_requestForLibraryPath(IOSPARMSTRINGCB cb);

	[DllImport ("__Internal")]
	private static extern int GetMenuID();

	[DllImport ("__Internal")]
	private static extern int GetMenuStatus();

    [DllImport("__Internal")]
    private static extern void GetNativeDeviceID(IOSPARMSTRINGCB cb);

     [DllImport("__Internal")]
    private static extern int GetNetworkType();
    
    [DllImport("__Internal")]
    private static extern void SetNetworkType(int type);
    
    [DllImport("__Internal")]
    private static extern float GetLocalSizeGB();

    [DllImport("__Internal")]
    private static extern int GetDownloadState(int vf_idx);

    [DllImport("__Internal")]
    private static extern int GetDownloadStateFiles(int vv_idx);

    [DllImport("__Internal")]
    private static extern int GetDownloadingCount();

    [DllImport("__Internal")]
    private static extern void SetDownloadMode(int downMode);

    [DllImport("__Internal")]
    private static extern int DownloadingDataFirst(IOSDOWNFIRST cb);

    [DllImport("__Internal")]
    private static extern void DownloadingData(IOSDOWN cb1, IOSDOWNEND endcb);

    [DllImport("__Internal")]
    private static extern int Downloading(int vv_idx, int vf_ifx, string vf_title, string vf_size, string cateName, string vf_thumb, string vv_title);
    
    [DllImport("__Internal")]
    private static extern void DeleteDownloadContent(int vv_idx, int vf_idx);
    
    [DllImport("__Internal")]
    private static extern int DownloadingFiles(int vv_idx);



    /// <summary>
    /// These loaders are static, so every instance shares them, and each is created only by the
    /// first construction that finds its field null.
    /// </summary>
    public static iOSVideoLoader m_camera = null;
    public static iOSVideoLoader m_video = null;
    public static iOSVideoLoader m_download = null;
    public static iOSVideoLoader m_app = null;
    
    //instance of every vidoe model. 
    public static iOSVideoLoader cameraCtl;
    /// <summary>
    /// OnFinishLoad reads numberOfVideos and info from cameraCtl, this field and inAppCtl, so all
    /// three must be assigned before the last loader finishes or the merge throws.
    /// </summary>
    public static iOSVideoLoader videoAppCtl;
    public static iOSVideoLoader inAppCtl;
	public static iOSVideoLoader downloadVideoCtl;
	public static iOS_BrightCtl brightCtl;
	public static iOS_VolumeCtl volumeCtl;
	public static iOS_KnockCtl knockCtl;

	private static GameObject cameraObj;
	private static GameObject videoAppObj;
	private static GameObject inAppObj;
	private static GameObject downloadVideoObj;
	private static GameObject deviceObj;

	/// <summary>
	/// These flags are set by the FinishToLoad methods and not reset in this class, so every
	/// completion that finds all four true runs OnFinishLoad again.
	/// </summary>
	public bool finishCam = false;
	public bool finishVideo = false;
	public bool finishApp = false;
	public bool finishDlc = false;

	/// <summary>
	/// OnFinishLoad appends to this list without clearing it first.
	/// </summary>
	public List<VIDEO_INFO> infos = new List<VIDEO_INFO>();

	/// <summary>
	/// Null until native calls RecieveLibPath, which happens asynchronously after construction.
	/// </summary>
	public static string libraryPath;

	/// <summary>
	/// Filled asynchronously by RecieveDeviceID, so GetDeviceID returns null until native answers.
	/// </summary>
	public static string IOSDeviceID;
    
	public event Action<List<VIDEO_INFO>> LoadVideoInfosSucceed;
	public event Action LoadVideoFileSucceed;
	public event Action<int> GetVolumeSucceed;
	public event Action<int> GetBrightSucceed;

	/// <summary>
	/// Backs GetInstance.
	/// </summary>
	private static iOSPluginCtl instance;
	/// <summary>
	/// Each null check keeps a later construction from creating duplicate GameObjects or replacing
	/// the shared wrappers; the brightness and volume wrappers read their current native values as
	/// they are built.
	/// </summary>
	public iOSPluginCtl()
	{

		if(brightCtl == null){
			brightCtl = new iOS_BrightCtl();
		}

		if(volumeCtl == null){
			volumeCtl = new iOS_VolumeCtl();
		}
		
		
		if(m_app == null){
			GameObject _app_obj = new GameObject("_iOS_VIDEO_APP");
			m_app =  _app_obj.AddComponent(typeof(iOSVideoLoader)) as iOSVideoLoader;
			inAppCtl = Attach(m_app, EIOSLOADER.APP, FinishToLoadInApp);
		}

        if(m_camera == null){
            GameObject _camera_obj = new GameObject("_iOS_VIDEO_CAMERA");
            m_camera = _camera_obj.AddComponent(typeof(iOSVideoLoader)) as iOSVideoLoader;
            cameraCtl = Attach(m_camera, EIOSLOADER.CAMERA, FinishToLoadCameraRoll);
        }

        if(m_video == null){
            GameObject _video_obj = new GameObject("_iOS_VIDEO_VIDEO");
            m_video = _video_obj.AddComponent(typeof(iOSVideoLoader)) as iOSVideoLoader;
            videoAppCtl = Attach(m_video, EIOSLOADER.VIDEO, FinishToLoadVideoApp);
        }

        if(m_download == null){
            GameObject _down_obj = new GameObject("_iOS_VIDEO_DOWN");
            m_download = _down_obj.AddComponent(typeof(iOSVideoLoader)) as iOSVideoLoader;
            downloadVideoCtl = Attach(m_download, EIOSLOADER.DOWNLOAD, FinishToLoadDownloadVideo);
        }
        
		// The callbacks are static and marked MonoPInvokeCallback because under AOT on iOS native
		// code can only call static managed methods registered this way.
		iOSPluginCtl.iOS_requestForLibraryPath(new IOSPARMSTRINGCB(iOSPluginCtl.RecieveLibPath));

        iOSPluginCtl.GetNativeDeviceID(new IOSPARMSTRINGCB(iOSPluginCtl.RecieveDeviceID));

	}

	// Gives a loader its source and the completions it reports to.
	iOSVideoLoader Attach(iOSVideoLoader loader, EIOSLOADER mod, Action finishInfo){
		loader.mod = (int)mod;
		loader.FinishToLoadVideoInfo += finishInfo;
		loader.FinishToLoadVideoFile += FinishToLoadVideoFile;
		return loader;
	}

	/// <summary>
	/// Creates the object on the first call and returns the same one afterwards.
	/// </summary>
	public static iOSPluginCtl GetInstance(){
		if(instance == null){
			instance = new iOSPluginCtl();
		}
		return instance;
	}

	/// <summary>
	/// Sends MediaLoad before MediaPlay to the object named "Control"; if no object has that name,
	/// Find returns null and the call throws.
	/// </summary>
	public void FinishToLoadVideoFile(){
		GameObject control = GameObject.Find("Control");
		control.SendMessage("MediaLoad");
		control.SendMessage("MediaPlay");
	}

	/// <summary>
	/// Merges in a fixed order, camera then video app then in-app, so 2, 0 and 3 videos give five
	/// entries with the camera videos first; the count checks skip loaders whose arrays were never
	/// built.
	/// </summary>
	public void OnFinishLoad(){
		if(iOSPluginCtl.cameraCtl.numberOfVideos > 0){
			foreach(VIDEO_INFO info in iOSPluginCtl.cameraCtl.info){
				infos.Add(info);
			}
		}
				
		if(iOSPluginCtl.videoAppCtl.numberOfVideos > 0){
			foreach(VIDEO_INFO info in iOSPluginCtl.videoAppCtl.info){
				infos.Add(info);
			}
		}

		if(iOSPluginCtl.inAppCtl.numberOfVideos > 0){
			foreach(VIDEO_INFO info in iOSPluginCtl.inAppCtl.info){
				infos.Add(info);
			}
		}
		// Invoking an event with no handlers throws, so a subscriber must be attached before
		// loading completes.
		LoadVideoInfosSucceed(infos);
	}

	/// <summary>
	/// Whichever of the four completion methods runs last triggers the merge, so the order in which
	/// the loaders finish does not matter.
	/// </summary>
	public void FinishToLoadCameraRoll(){
		finishCam = true;
		if(finishCam && finishApp && finishVideo && finishDlc){
			OnFinishLoad();
		}
	}

	public void FinishToLoadVideoApp(){
		finishVideo = true;
		if(finishCam && finishApp && finishVideo && finishDlc){
			OnFinishLoad();
		}
	}

	public void FinishToLoadInApp(){
		finishApp = true;
		if(finishCam && finishApp && finishVideo && finishDlc){
			OnFinishLoad();
		}
	}

	public void FinishToLoadDownloadVideo(){
		finishDlc = true;
		if(finishCam && finishApp && finishVideo && finishDlc){
			OnFinishLoad();
		}
	}

	/// <summary>
	/// Each call returns immediately; results arrive later through the loaders' callbacks and the
	/// completion methods above.
	/// </summary>
	public void LoadVideoFileInfo(){
        iOSPluginCtl.cameraCtl.LoadLocalVideos();
        iOSPluginCtl.videoAppCtl.LoadLocalVideos();
        iOSPluginCtl.inAppCtl.LoadLocalVideos();
        iOSPluginCtl.downloadVideoCtl.LoadLocalVideos();    
	}


	//  handler volume , brightness
	public float GetVolume(){
		// Returns the wrapper's cached value from construction or the last SetVolume, not a fresh
		// native read.
		return iOSPluginCtl.volumeCtl.volume;
	}

	public void SetVolume(float value){
		// Updates the cached value and the native volume together.
		iOSPluginCtl.volumeCtl.ChangeVolume(value);
	}
	
	public float GetBright(){
		// Cached like volume; iOS_BrightCtl.GetBright would re-read native.
		return iOSPluginCtl.brightCtl.bright;
	}

	public void SetBright(float value){
		iOSPluginCtl.brightCtl.ChangeBright(value);
	}

    /// <summary>
    /// Signature shared by the native string callbacks for library path and device ID.
    /// </summary>
    delegate void IOSPARMSTRINGCB(string str);

    [MonoPInvokeCallback(typeof(IOSPARMSTRINGCB))]
    public static void RecieveLibPath(string libPath)
    {
        iOSPluginCtl.libraryPath = libPath;
    }
     
    public int IOS_GetMenuID()
    {
        int id = iOSPluginCtl.GetMenuID();
        return id;
    }

	
    public int IOS_GetMenuStatus()
    {
        int id = iOSPluginCtl.GetMenuStatus();
        return id;
    }
    
    [MonoPInvokeCallback(typeof(IOSPARMSTRINGCB))]
    public static void RecieveDeviceID(string uid)
    {
		iOSPluginCtl.IOSDeviceID = uid;
    }

    public string GetDeviceID()
    {
        return iOSPluginCtl.IOSDeviceID;
    }

    /// <summary>
    /// A download is addressed by the pair of vv_idx and vf_idx.
    /// </summary>
    public void IOS_DeleteDownloadContent(int vv_idx, int vf_idx)
    {
        iOSPluginCtl.DeleteDownloadContent(vv_idx, vf_idx);
    }
    
    public int IOS_GetNetworkType()
    {
        int type = iOSPluginCtl.GetNetworkType();
        return type;
    }
    
    public void IOS_SetNetworkType(int type)
    {
        iOSPluginCtl.SetNetworkType(type);
    }
    
    public float IOS_GetLocalSizeGB()
    {
        float size = iOSPluginCtl.GetLocalSizeGB();
        return size;
    }

    public int IOS_GetDownloadState(int vf_idx)
    {
        int state = iOSPluginCtl.GetDownloadState(vf_idx);
        return state;
    }
   
    
    
    public int IOS_GetDownloadStateFiles(int vv_idx)
    {
        int status = iOSPluginCtl.GetDownloadStateFiles(vv_idx);
        return status;
    }
    
    public int IOS_GetDownloadingCount()
    {
        int cnt = iOSPluginCtl.GetDownloadingCount();
        return cnt;
    }
    
    public void IOS_SetDownloadMode(int downMode)
    {
        iOSPluginCtl.SetDownloadMode(downMode);
    }
    
    /// <summary>
    /// Registers the first-progress callback and returns the native status code unchanged.
    /// </summary>
    public int IOS_DownloadingDataFirst()
    {
        int status = iOSPluginCtl.DownloadingDataFirst(new IOSDOWNFIRST(iOSPluginCtl.DownloadingDataFirstCB));
        return status;
    }
    
    public void IOS_DownloadingData()
    {
        // Registers the progress and end callbacks in one call; results reach callers only through
        // m_downCB and m_downEndCB.
        iOSPluginCtl.DownloadingData(new IOSDOWN(DownloadingDataCB), new IOSDOWNEND(DownloadingDataEndCB));
    }
    
    public int IOS_Downloading(int vv_idx, int vf_ifx, string vf_title, string vf_size, string cateName, string vf_thumb, string vv_title)
    {
        int res = iOSPluginCtl.Downloading(vv_idx, vf_ifx, vf_title, vf_size, cateName, vf_thumb, vv_title);
        return res;
    }
    
    public int IOS_DownloadingFiles(int vv_idx)
    {
        int res = iOSPluginCtl.DownloadingFiles(vv_idx);
        return res;
    }
    
    /// <summary>
    /// These delegate types must match the native callback signatures exactly for marshalling to
    /// work.
    /// </summary>
    delegate void IOSDOWNFIRST(string title, float progress, int downMode);
    delegate void IOSDOWN(float progress);
    delegate void IOSDOWNEND(int status, int vv_idx, int vf_idx, float progress);
    
    /// <summary>
    /// Callers assign these to receive download events; while one is null, the matching native
    /// callback is dropped.
    /// </summary>
    public static DelegateDownFirst m_downFirstCB;
    public static DelegateDown m_downCB;
    public static DelegateDownEnd m_downEndCB;
    
    [MonoPInvokeCallback(typeof(IOSDOWNFIRST))]
    public static void DownloadingDataFirstCB(string title, float progress, int downMode)
    {
        if (m_downFirstCB != null)
        {
            m_downFirstCB(title, progress, downMode);
        }
    }
    
    [MonoPInvokeCallback(typeof(IOSDOWN))]
    public static void DownloadingDataCB(float progress)
    {
        if (m_downCB != null)
        {
            m_downCB(progress);
        }
    }
    
    [MonoPInvokeCallback(typeof(IOSDOWNEND))]
    public static void DownloadingDataEndCB(int status, int vv_idx, int vf_idx, float progress)
    {
        if (m_downEndCB != null)
        {
            m_downEndCB(status, vv_idx, vf_idx, progress);
        }
    }
}
