/*
 * Runs a video player scene around a MediaPlayerCtrl and ties its playback to the 3D menus, popups
 * and VR or flat-screen display. Start subscribes to the player's first-frame, ready and error
 * events and looks up the UI objects by name. Those events and the static loading flag only set
 * state here, and FixedUpdate polls that state to finish loads, run the timed steps of a quality
 * change and tear down after an error. Private methods such as MediaPlay, MediaPause and
 * MediaUnLoad are reached by name through SendMessage on the "Control" object, which is the same
 * object the instance property finds. The class in turn sends messages to other named scene
 * objects to show or hide panels, menus and the loading indicator. Mode flags shared with the rest
 * of the app live in DataBundle.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;



public class VideoMediaPlayer : MonoBehaviour
{
    /// <summary>
    /// Name of the scene object that carries this component. The lazy instance lookup and Start's
    /// Control lookup both search for it.
    /// </summary>
    public const string objectName = "Control";
    public GameObject GoPanelPlayerMain;
    public MediaPlayerCtrl VideoMedia;
    /// <summary>
    /// Indexed by VideoPos values. Start reads eight entries, so the array needs at least eight.
    /// InitVideos and SetVRObject toggle indices 0, 2, 4 and 6 as a group.
    /// </summary>
    public GameObject[] Videos;
	public GameObject VideoPlane;
    public GameObject VideoCinema;
    public GameObject VideoHalf;
    public GameObject VideoSphere;
    /// <summary>
    /// Mirrors the flag into the global shader int "_ISShaderDistortion" as 1 or 0, so every shader
    /// that reads it sees the change. Assigning the value it already holds returns early and leaves
    /// the global as it is. The serialized starting value therefore reaches shaders only after the
    /// setter runs with a different value.
    /// </summary>
    public bool ShaderDistortion
	{
		get { return bShaderDistortion; }
        set
		{
			if (bShaderDistortion == value) return;
            bShaderDistortion = value;
			if(bShaderDistortion)
				Shader.SetGlobalInt("_ISShaderDistortion", 1);
			else
				Shader.SetGlobalInt("_ISShaderDistortion", 0);
		}
	}
    public GameObject TextCover;
	public GameObject TextCover2;
    public GameObject LanguageSetting;
    public GameObject TopFocus;
    public GameObject LanguageFocus;
    public GameObject AlertBox;
    /// <summary>
    /// Focus groups that FindList searches before CatGoList. Start appends the "PhoneVideoAndroid"
    /// object.
    /// </summary>
    public List<GameObject> MenuPhoneList = new List<GameObject>();
    /// <summary>
    /// Entries dimmed by SetTextCover. Start appends PhoneVideo, Downloaded and OnlineVideo in that
    /// order.
    /// </summary>
    public List<GameObject> LeftMenuList = new List<GameObject>();
    public GameObject BottomCenterMenu;
    public GameObject DialogBox;
    public GameObject MovieEndBox;
	public GameObject ResMain;
	public Material defaultMaterial;
    /// <summary>
    /// Sprite cache keyed by name and filled once by loadSprites. Dictionary.Add throws on a
    /// repeated key, so two sprites that share a name would stop loading.
    /// </summary>
    public Dictionary<string, Sprite> dictSprites = new Dictionary<string, Sprite>();
    /// <summary>
    /// Found in Start with FindObjectOfType. FocusEnable and SetAlertPopup use it directly, so they
    /// need a csStickState in the scene.
    /// </summary>
    private csStickState	m_ComStickState;

    private static VideoMediaPlayer __instance = null;
    /// <summary>
    /// Lazy singleton. Awake normally sets it. Before that, the first access looks up the "Control"
    /// object, and if that object is missing, GetComponent on the null result throws.
    /// </summary>
    public static VideoMediaPlayer instance
    {
        get
        {
            if (__instance == null)
            {
                GameObject go = GameObject.Find(objectName);
                __instance = go.GetComponent<VideoMediaPlayer>();
            }
            return __instance;
        }
    }

    /// <summary>
    /// Text and bar objects found by name in Start and rewritten by the time display code and
    /// MediaNow.
    /// </summary>
    GameObject totalTime;
    GameObject nowTime;
    GameObject targetTime;
    GameObject nowName;
    GameObject nowBar;
    GameObject bufferBar;

    GameObject Control;
    GameObject Controlpoint;

    /// <summary>
    /// Scratch fields shared by FixedUpdate's target-time display, SetTotalTime and SetNowTime.
    /// Each of these overwrites them, so a value only holds within the call that set it.
    /// </summary>
    int tempTotalSec = 0;
    int tempSec;
    int tempMin;
    int tempHour;
	int SeekResult;
    int mediaNowTime;

	/// <summary>
	/// Flags for the three timed steps of a quality change, all started together by MediaQuality
	/// and advanced in FixedUpdate.
	/// </summary>
	bool qualityNext1 = false;
    bool qualityNext2 = false;
	bool qualityNext3 = false;

    float nowRatio;
	float qualityNextTime1;
    float qualityNextTime2;
    float qualityNextTime3;
    string tempstrSec;
    string tempstrMin;
    string tempstrHour;
    string beforeString;
    /// <summary>
    /// Cached formatted duration. While it is empty, MediaNow tries SetTotalTime again, and
    /// MediaPlay clears it so a new video's duration gets read.
    /// </summary>
    string m_StrTotalTime = string.Empty;

    /// <summary>
    /// Local positions of the eight video surfaces taken in Start. VideoRePostion restores them
    /// after a load or quality change.
    /// </summary>
    Vector3[] videoOriginPos;

    /// <summary>
    /// Colour reused for the "Point" object's material. Only its alpha is changed: 0 hides the
    /// pointer and 1 shows it.
    /// </summary>
    Color tempColor;

    [SerializeField]
    private bool	bShaderDistortion;

    /// <summary>
    /// While this static flag is set, FixedUpdate keeps the volume at zero until playback passes
    /// one second, and OnEnd restarts play instead of ending. isUnLoadingTime counts the seconds
    /// spent in that state.
    /// </summary>
    public static bool isunLoading = false;
    public static float isUnLoadingTime;
    /// <summary>
    /// One-shot object that FixedUpdate activates when loading finishes and then clears, so it is
    /// shown only once per assignment.
    /// </summary>
    public GameObject VideoScrenGo;
    public GameObject CalibrationGo;

	/// <summary>
	/// Registers this component as the singleton before any Start runs. If no calibration object
	/// was assigned in the inspector, Awake falls back to finding "Calibration" by name and
	/// activates it only if it exists.
	/// </summary>
	void Awake()
    {
        __instance = this;

        if (CalibrationGo != null)
        {
            CalibrationGo.SetActive(true);
        }
        else
        {
            CalibrationGo = GameObject.Find("Calibration");
            if (CalibrationGo != null)
            {
                CalibrationGo.SetActive(true);
            }

        }
	}
	
    /// <summary>
    /// Returns true for mobile data or local network reachability, and false for NotReachable.
    /// </summary>
    public bool NetCheck()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return true;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return true;
            default:
                return false;
        }
    }


    /// <summary>
    /// Set by OriginScreenSize: false for landscape video and true when the width is not larger
    /// than the height, so a square video counts as vertical.
    /// </summary>
    private bool bIsVertical	= false;
    private bool isFirstFrame = false;
    private bool isError = false;
    private bool isFailTexture = false;
    private Vector2	vtOriScale = Vector2.zero;
    /// <summary>
    /// Width in world units given to the 2D video plane, with the height following the video's
    /// aspect. 7.875 is 14 × 9 / 16, the height of a 16:9 frame that is 14 units wide.
    /// </summary>
    private float	fDefRatioScale = 14f;
    private float	fDefRatio_X = 14f;
	private float	fDefRatio_Y = 7.875f;
   

    /// <summary>
    /// Cache for the "VideoPlane" lookup so OriginScreenSize searches the scene only until the
    /// plane is found.
    /// </summary>
    private GameObject m_ObjVideoPlane = null;
  
    
    
    public bool IsVerticalMovie()
    {
        if(VideoMedia == null) return false;
		return bIsVertical;
    }

   

    /// <summary>
    /// Gives the 2D plane size for the stored video size. For 1920 × 1080 this is (14, 14 × 1080 /
    /// 1920) = (14, 7.875). The result is only meaningful after OriginScreenSize has stored a
    /// nonzero size.
    /// </summary>
    public Vector2 GetVideoOriScale()
    {
        if(VideoMedia == null) return Vector2.zero;
		
        float	x	= this.vtOriScale.x;
        float	y	= this.vtOriScale.y;
        float	fDefRatio = fDefRatioScale;
        float	fYRatio = (fDefRatio * y) / x;
        
		return new Vector2(fDefRatio, fYRatio);
    }

    /// <summary>
    /// Called from OnReady. Returns false while the player reports no size yet. Otherwise it stores
    /// the size for every screen mode, but it rescales only in D2 mode and returns true for the
    /// other modes. In D2 mode each VideoCopyTexture under VideoPlane becomes 14 wide. For example,
    /// 1080 × 1920 gives a height of 14 × 1920 / 1080 ≈ 24.89 with bIsVertical true.
    /// </summary>
    public bool OriginScreenSize()
    {		
        float	nWidth = VideoMedia.Call_GetVideoWidth();
        float	nHeight = VideoMedia.Call_GetVideoHeight();
        
        if (nWidth <= 0 || nHeight <= 0)
            return false;
        
        vtOriScale = new Vector2(nWidth, nHeight);
        
        if(DataBundle.m_eScreenMode != EScreen.D2)
            return true;
        
		bool		isDone = false;
       
        if(m_ObjVideoPlane == null)
            m_ObjVideoPlane = GameObject.Find("VideoPlane");
            

        GameObject	vp = m_ObjVideoPlane;
        if(vp == null) return false;
		
        float	fDefRatio = fDefRatioScale;
        float	fYRatio = (fDefRatio * nHeight) / nWidth;
		
        if(nWidth > nHeight)
            bIsVertical = false;
        else
            bIsVertical = true;

        // Unity returns an empty array rather than null when there are no matches, so isDone
        // becomes true whenever the plane exists, even with no copies under it.
        VideoCopyTexture[]	vCopys = vp.transform.GetComponentsInChildren<VideoCopyTexture>();
        if(vCopys != null)
        {
            for(int i = 0; i < vCopys.Length; i++)
            {
                vCopys[i].transform.localScale = new Vector3(fDefRatio, fYRatio, 1f);
            }

            isDone = true;
        }
        
        return isDone;
    }
    /// <summary>
    /// Runs once from Start. It caches every sprite in Resources "SettingSprite" and applies
    /// defaultMaterial to every SpriteRenderer under "AllObject". It then harvests the sprite of
    /// each ResMain child, deactivates the children and destroys ResMain immediately. The sprites
    /// stay reachable through the dictionary, but ResMain is gone after this call.
    /// </summary>
    private void loadSprites() 
    {
        GameObject go;
        SpriteRenderer sr;
        Sprite[] spts = Resources.LoadAll<Sprite>("SettingSprite");
        for (int i = 0; i < spts.Length; i++)
        {
            dictSprites.Add(spts[i].name, spts[i]);
        }
        GameObject AllObject = GameObject.Find("AllObject");
        SpriteRenderer[] renderers = AllObject.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material = defaultMaterial;
        }
        for (int i = 0; i < ResMain.transform.childCount; i++)
        {
            go = ResMain.transform.GetChild(i).gameObject;
            sr = go.GetComponent<SpriteRenderer>();
            if (sr != null)
            {
                dictSprites.Add(go.name, sr.sprite);
            }
            go.SetActive(false);
        }
        ResMain.SetActive(false);
        DestroyImmediate(ResMain);
    }
    /// <summary>
    /// Returns null and leaves go untouched when the name is not cached. Otherwise it assigns the
    /// sprite and defaultMaterial, which requires a SpriteRenderer on go.
    /// </summary>
    public Sprite SpriteSetting(string name, GameObject go) 
    {
        if (dictSprites.ContainsKey(name) == false)
        {
            return null;
        }
        go.GetComponent<SpriteRenderer>().sprite = dictSprites[name];
        go.GetComponent<SpriteRenderer>().material = defaultMaterial;
        return dictSprites[name];
    }
    public void SetBottomCenterMen(bool isActive) 
    {
        if (this.BottomCenterMenu == null)
        {
            return;
        }
        BottomCenterMenu.SetActive(isActive);
    }
    /// <summary>
    /// Returns immediately whether or not LanguageFocus is set.
    /// </summary>
    public void SetLanguageFocus() 
    {
        if (LanguageFocus == null) { return; }
    }
    /// <summary>
    /// Returns the focus group that holds go, either as an item or as a direct child matched by
    /// name. MenuPhoneList is checked before OnlineBundle.instance.CatGoList, and the method
    /// returns null when neither matches. Because children match by name, any child with the same
    /// name counts as a hit.
    /// </summary>
    private List<GameObject> FindList(GameObject go) 
    {
        bool find = false;

        foreach (GameObject item in MenuPhoneList)
        {
            if (item == go)
            {
                find = true;
                break;
            }
            if (item.transform.FindChild(go.name) != null)
            {
                find = true;
                break;
            }
        }
        if (find == true) 
        {
            return MenuPhoneList;
        }

        foreach (GameObject item in OnlineBundle.instance.CatGoList)
        {
            if (item == go)
            {
                find = true;
                break;
            }
            if (item.transform.FindChild(go.name) != null)
            {
                find = true;
                break;
            }
        }
        if (find == true) 
        {
            return OnlineBundle.instance.CatGoList;
        }


        return null;
    }
    /// <summary>
    /// Places TopFocus 0.2 units above the target and stretches its x scale to the width of the
    /// target's TextMesh, or of its first child with one. The scale stays 0 when neither has a
    /// TextMesh. The whole group found by FindList is dimmed first and the target is highlighted
    /// afterwards, so the target ends up in focusColor even though it belongs to that group.
    /// </summary>
    public void SetTopFocus(bool isActive, Transform trans = null) 
    {
        if (this.TopFocus == null)
        {
            return;
        }
        TopFocus.SetActive(isActive);

        if (trans == null) { return; }

        TopFocus.transform.position = new Vector3(trans.position.x, trans.position.y + 0.2f, trans.position.z);
        float value = 0;
        if (trans.GetComponent<TextMesh>() != null) { value = OnlineBundle.GetWidth(trans.GetComponent<TextMesh>()); }
        else 
        {
            for (int i = 0; i < trans.childCount; i++)
            {
                GameObject child = trans.GetChild(i).gameObject;
                if(child.GetComponent<TextMesh>()!= null)
                {
                    value = OnlineBundle.GetWidth(child.GetComponent<TextMesh>());
                    break;
                }
            }
        }
        TopFocus.transform.localScale = new Vector3(value, 1, 1);
        List<GameObject> list = FindList(trans.gameObject);
        if (list != null)
        {

            foreach (GameObject item in list)
            {
                // Items with their own renderer are coloured directly. Otherwise only their direct
                // children are coloured, one level deep.
                if (item.GetComponent<Renderer>() != null && item.GetComponent<Renderer>().material != null)
                {
                    item.GetComponent<Renderer>().material.color = DataBundle.infocusColor;
                }
                else 
                {
                    for (int i = 0; i < item.transform.childCount; i++)
                    {
                        GameObject go = item.transform.GetChild(i).gameObject;
                        if (go.GetComponent<Renderer>() != null && go.GetComponent<Renderer>().material != null)
                        {
                            go.GetComponent<Renderer>().material.color = DataBundle.infocusColor;
                        }
                    }
                }
            }

        }
        if (trans.gameObject.GetComponent<Renderer>() != null && trans.gameObject.GetComponent<Renderer>().material != null)
        {
            trans.gameObject.GetComponent<Renderer>().material.color = DataBundle.focusColor;
        }
        for (int i = 0; i < trans.childCount; i++)
        {
            GameObject go = trans.GetChild(i).gameObject;
            if (go.GetComponent<Renderer>() != null && go.GetComponent<Renderer>().material != null)
            {
                go.GetComponent<Renderer>().material.color = DataBundle.focusColor;
            }
        }
       

    }
    
    /// <summary>
    /// Dims every left menu entry, then turns the chosen entry white and moves the cover onto it. A
    /// non-null trans must have a Renderer. The settings icon uses "icon_setting_sel" when the
    /// cover is hidden and "icon_setting" when it is shown.
    /// </summary>
    public void SetTextCover(bool isActive, Transform trans = null)
    {
        if (this.TextCover == null)
        {
            return;
        }
        TextCover.SetActive(isActive);
        foreach (GameObject item in LeftMenuList)
        {
            if (item.GetComponent<Renderer>() != null && item.GetComponent<Renderer>().material != null)
            {
                item.GetComponent<Renderer>().material.color = DataBundle.infocusColor;
            }
            else
            {
                for (int i = 0; i < item.transform.childCount; i++)
                {
                    GameObject go = item.transform.GetChild(i).gameObject;
                    if (go.GetComponent<Renderer>() != null && go.GetComponent<Renderer>().material != null)
                    {
                        go.GetComponent<Renderer>().material.color = DataBundle.infocusColor;
                    }
                }
            }
        }
        
        if (trans != null) 
        {
            trans.gameObject.GetComponent<Renderer>().material.color = Color.white;
            TextCover.transform.localPosition = trans.localPosition;
        }
        if (isActive == false)
        {
            instance.SpriteSetting("icon_setting_sel", LanguageSetting);
        }
        else 
        {
            instance.SpriteSetting("icon_setting", LanguageSetting);
        }
    }
    /// <summary>
    /// Dims each of the five settings tabs except parent and then colours parent with focusColor.
    /// The tabs are found by name on every call, so all five must exist in the scene. The cover is
    /// placed 0.2 world units above parent.
    /// </summary>
    public void SetTextCover2(bool isActive, Transform parent)
    {
        if (this.TextCover2 == null)
        {
            return;
        }
        if (parent.gameObject != GameObject.Find("SettingPlayer"))
        {
            GameObject.Find("SettingPlayer").GetComponent<Renderer>().material.color = DataBundle.infocusColor;
        }
        if (parent.gameObject != GameObject.Find("SettingScreen"))
        {
            GameObject.Find("SettingScreen").GetComponent<Renderer>().material.color = DataBundle.infocusColor;
        }
        if (parent.gameObject != GameObject.Find("SettingSubtitle"))
        {
            GameObject.Find("SettingSubtitle").GetComponent<Renderer>().material.color = DataBundle.infocusColor;
        }
        if (parent.gameObject != GameObject.Find("Setting2d"))
        {
            GameObject.Find("Setting2d").GetComponent<Renderer>().material.color = DataBundle.infocusColor;
        }
        if (parent.gameObject != GameObject.Find("SettingOutline"))
        {
            GameObject.Find("SettingOutline").GetComponent<Renderer>().material.color = DataBundle.infocusColor;
        }

        parent.gameObject.GetComponent<Renderer>().material.color = DataBundle.focusColor;

        TextCover2.SetActive(isActive);
        TextCover2.transform.position = parent.position + Vector3.up * 0.2f;
    }
    /// <summary>
    /// Needs a DialogBox component on DialogBox. The callbacks and the three texts are passed only
    /// when opening.
    /// </summary>
    public void SetDialogBox(bool isActive, EyeButton.callback YesCB, EyeButton.callback NoCB = null, string t1 = null, string t2 = null, string t3 = null)
    {
        this.DialogBox.SetActive(isActive);

        if (isActive == true)
        {
			this.DialogBox.GetComponent<DialogBox>().SetOpen(YesCB, NoCB, t1, t2, t3);
            
        }
        else
        {
            this.DialogBox.GetComponent<DialogBox>().SetClose();
        }
    }

    private void HideToast()
    {
        this.SetAlertToast(false, string.Empty);
    }
    /// <summary>
    /// Shows the toast variant of the shared AlertBox and hides the single popup. It draws the text
    /// one sorting order above its background so it stays on top, and restarts a 2-second timer to
    /// HideToast. Repeated toasts therefore extend the display rather than stack.
    /// </summary>
    public void SetAlertToast(bool isActive, string message)
    {
        AlertBox.gameObject.SetActive(isActive);

        if (isActive == true)
        {
            AlertBox.transform.FindChild("singlePopup").gameObject.SetActive(false);
            AlertBox.transform.FindChild("toastPopup").gameObject.SetActive(true);
			GameObject bg = AlertBox.transform.FindChild("toastPopup/bg").gameObject;
            int sortOrder = bg.GetComponent<SpriteRenderer>().sortingOrder + 1;
            GameObject alertText = AlertBox.transform.FindChild("toastPopup/Text_alert").gameObject;
            alertText.GetComponent<Renderer>().sortingOrder = sortOrder;
            
            AlertBox.transform.FindChild("toastPopup/Text_alert").GetComponent<TextMesh>().text = message;
            AlertBox.transform.FindChild("toastPopup/Text_alert").GetComponent<TextMesh>().color = Color.white;
            CancelInvoke("HideToast");
            Invoke("HideToast", 2f);
        }
    }

	/// <summary>
	/// Enabling focus hides the stick loading indicator, and disabling it shows the indicator.
	/// </summary>
	public void FocusEnable(bool bEnable)
	{
		if (bEnable){	
			m_ComStickState.ShowLoading(false);
		}else{	
			m_ComStickState.ShowLoading(true);
		}
	}
 
	/// <summary>
	/// Shows the modal variant of AlertBox. It cancels any pending HideToast, because that timer
	/// would otherwise close this popup as well, since both share the same box. It also resets the
	/// background placement, writes black message text and the OK label from language index "51",
	/// and stores the callback on the Alert component.
	/// </summary>
	public void SetAlertPopup(bool isActive, string message = null, EyeButton.callback delegateCB=null)
	{
		m_ComStickState.ShowPopup (isActive);
		CancelInvoke("HideToast");

		AlertBox.gameObject.SetActive(isActive);

		if (isActive == true)
		{
			AlertBox.transform.FindChild("toastPopup").gameObject.SetActive(false);
			AlertBox.transform.FindChild("singlePopup").gameObject.SetActive(true);
			AlertBox.transform.FindChild("singlePopup/bg").transform.localScale = new Vector3(1f, 1f, 1f);
			AlertBox.transform.FindChild("singlePopup/bg").transform.localPosition = new Vector3(0f, -1.37f, 5f);
			AlertBox.transform.FindChild("singlePopup/bg").GetComponent<SpriteRenderer>().color = Color.white;
			AlertBox.transform.FindChild("singlePopup/Text_alert").GetComponent<TextMesh>().text = message;
			AlertBox.transform.FindChild("singlePopup/Text_alert").GetComponent<TextMesh>().color = Color.black;

			AlertBox.transform.FindChild("singlePopup/alert_ok").localScale = Vector3.one;
			AlertBox.transform.FindChild("singlePopup/alert_ok/Text").GetComponent<Alert>().m_callback = delegateCB;
			AlertBox.transform.FindChild("singlePopup/alert_ok/Text").GetComponent<TextMesh>().text = LanguageChange.instance.LookupByIndex("51");
		}
	}

    /// <summary>
    /// Delegates for the end-of-movie buttons, wired in Start. Replay goes through SendMessage to
    /// MediaPlay.
    /// </summary>
    private void MovieEndToList()
    {
        this.SetMovieEndPopup(false);
        GameObject.Find("LookList").SendMessage("OnLookList");
    }
    private void MovieEndToReplay()
    {
        this.SetMovieEndPopup(false);
        this.Control.SendMessage("MediaPlay");
    }
    /// <summary>
    /// Hides the settings and splash, turns the menu off, and sets antialiasing to 0 through
    /// Quality(false). While a video plays, it also stops any pending seek on VTargetButton, hides
    /// the loading indicator and makes the pointer transparent.
    /// </summary>
    public void CloseSetting() 
    {

        this.Control.SendMessage("HideObject", "Setting");
        this.Control.SendMessage("HideObject", "SplashBack");
        this.Control.SendMessage("MenuOff");
        AllObjectAction.isShowSetting = false;
        Quality(false);
        if (DataBundle.isVideoPlay == true)
        {
            FindObjectOfType<VTargetButton>().StopMediaSeekTo();
            GameObject.Find("LoadingAim").SendMessage("LoadingHide");

            tempColor.a = 0f;
            Controlpoint.GetComponent<Renderer>().material.color = tempColor;
        }

    }
    /// <summary>
    /// Returns when the box is already in the requested state, which also avoids running
    /// CloseSetting twice. The state is mirrored into DataBundle.bMoviePlayEnd. Showing closes the
    /// settings, scales the box to one, and shows the pointer and menu. Hiding scales the box to
    /// zero and turns them off.
    /// </summary>
    public void SetMovieEndPopup(bool isActive)
    {
        if (isActive == this.MovieEndBox.activeSelf)
            return;

        this.MovieEndBox.SetActive(isActive);
        DataBundle.bMoviePlayEnd = isActive;

        if (DataBundle.bMoviePlayEnd == true)
        {
            CloseSetting();
            this.MovieEndBox.transform.localScale = Vector3.one;
            Color color = Color.white;
            color.a = 1f;
            Controlpoint.GetComponent<Renderer>().material.color = color;
			Control.SendMessage("MenuOn");
        }
        else
        {

            this.MovieEndBox.transform.localScale = Vector3.zero;
            Color color = Color.white;
            color.a = 0f;
            Controlpoint.GetComponent<Renderer>().material.color = color;
			Control.SendMessage("MenuOff");
        }

    }

    /// <summary>
    /// Event handler that only sets the flag, and FixedUpdate clears it on the next step.
    /// </summary>
    private void OnFirstFrameReady()
    {
        this.isFirstFrame = true;
    }

    /// <summary>
    /// Fired when the player is ready, which is the first point at which the video size can be
    /// read.
    /// </summary>
    private void OnReady()
    {
        OriginScreenSize();
    }
    
    /// <summary>
    /// Attached by MediaPlay and detached by MediaUnLoad. While a load is in progress, reaching the
    /// end restarts play. Looping videos do nothing here. A non-looping video runs OnEnd2d in flat
    /// 2D mode if it is set, or shows the end popup in VR.
    /// </summary>
    void OnEnd()
    {
        if (isunLoading == true)
        {
            this.MediaPlay();
            return;
        }
        if (VideoMedia.m_bLoop == false)
        {
            if (!DataBundle.bVRMode)
            {
                if (VideoMedia.OnEnd2d != null)
                {
                    VideoMedia.OnEnd2d();
                }
            }
            else
            {
                this.SetMovieEndPopup(true);
            }
        }
    }
    
    string errorMessage = string.Empty;

    /// <summary>
    /// Only records the error, and FixedUpdate handles it on its next step through ProcessForError.
    /// Outside VR the error is ignored unless PanelPlayerMain.Leave2d() returns true. A
    /// progressive-playback error marks a texture failure so that the toast reports the video size.
    /// </summary>
    void OnVideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
    {
        if (!DataBundle.bVRMode && !PanelPlayerMain.Leave2d())
            return;

        isError = true;
       
        errorMessage = LanguageChange.errorMessageOrigin + "\n" + errorCode.ToString(); 		

        if (errorCode == MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK)
            this.isFailTexture = true;
    }
    /// <summary>
    /// Quality(true) sets antialiasing from DataBundle, switches GVR distortion correction to Unity
    /// if it was None, and turns shader distortion off. Quality(false) only sets antialiasing to 0.
    /// </summary>
    public void Quality(bool on)
    {
        if (on)
        {
            QualitySettings.antiAliasing = DataBundle.aniAliasing;

            if (GvrViewer.Instance.DistortionCorrection == GvrViewer.DistortionCorrectionMethod.None)
            {
                GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.Unity;
            }

            if (instance.ShaderDistortion)
            {
                instance.ShaderDistortion = false;
            }
        }
        else
        {
            QualitySettings.antiAliasing = 0;
        }
    }

    /// <summary>
    /// Quality is restored and isError is cleared on every call. When neither a load nor a texture
    /// failure is pending, the method stops there. Otherwise it shows a toast and returns the app
    /// to the main screen.
    /// </summary>
    void ProcessForError()
    {
        Quality(true);
        this.isError = false;
        
        if (isunLoading == false && isFailTexture == false)
            return;

        if (isFailTexture)
        {
            isFailTexture = false;

            // Toast text is "width x height", a line break and localized entry "72".
            string message = VideoMedia.Call_GetVideoWidth() + " x " + VideoMedia.Call_GetVideoHeight() + "\n" + LanguageChange.instance.LookupByIndex("72");

            instance.SetAlertToast(true, message);
        }
        else if (DataBundle.DataType == EDataType.ONLINE)
        {
            MovieJSON mj = FindObjectOfType<MovieJSON>();
            if (mj != null)
            {
                instance.SetAlertToast(true, errorMessage);
            }
            else
            {
                instance.SetAlertToast(true, errorMessage);
            }
        }
		else
		{
			instance.SetAlertToast(true, errorMessage);
		}

        // The loading flag is cleared before teardown so FixedUpdate stops waiting for playback.
        // Every video surface, the settings, player and splash are hidden, and the main menu and
        // background are shown.
        isunLoading = false;
        GameObject.Find("LoadingAim").SendMessage("LoadingHide");
		Control.SendMessage("MediaPause");

        this.Control.SendMessage("HideObject", "VideoPlane");
        this.Control.SendMessage("HideObject", "VideoCinema");
        this.Control.SendMessage("HideObject", "VideoHalf");
        this.Control.SendMessage("HideObject", "VideoSphere");

        this.Control.SendMessage("HideObject", "Setting");
        this.Control.SendMessage("HideObject", "Player");
        this.Control.SendMessage("HideObject", "SplashBack");

        this.Control.SendMessage("ShowObject", "Main");
        this.Control.SendMessage("ShowObject", "BG");

        GameObject.Find("BackGround").transform.localScale = Vector3.one * 3000f;
		// Marks playback as stopped before unloading, and then resets the lock state and lock
		// icon.
		DataBundle.isVideoPlay = false;
		
		this.Control.SendMessage("MediaUnLoad");

		this.Control.SendMessage("DefaultShowObject", "Lock");
        DataBundle.isScreenLock = false;

        // Puts the settings cover back on the Player tab.
        this.SetTextCover2(true, GameObject.Find("SettingPlayer").transform);
        GameObject.Find("AllObject").SendMessage("UnLockScreenAction");
        this.SpriteSetting("icon_lock_no", GameObject.Find("LockScreen"));
        
        tempColor.a = 1f;
        Controlpoint.GetComponent<Renderer>().material.color = tempColor;

        // One-shot callback, cleared after running so it fires at most once.
        if (MovieJSON.afterPlayMovie != null)
        {
            MovieJSON.afterPlayMovie();
            MovieJSON.afterPlayMovie = null;
        }
    }

    /// <summary>
    /// Subscribes to the player events, finds the time and bar texts and the pointer by name, and
    /// records the surfaces' starting positions. It gives the half-sphere surfaces layers 9 and 8,
    /// the same as VideoCameraPosition(true). It then builds the menu lists, runs loadSprites and
    /// wires the end-popup buttons.
    /// </summary>
    void Start () 
    {
		m_ComStickState = FindObjectOfType<csStickState>();

        isFirstFrame = false;
        VideoMedia.OnVideoFirstFrameReady += OnFirstFrameReady;
        VideoMedia.OnReady += OnReady;
        VideoMedia.OnVideoError += OnVideoError;

        totalTime = GameObject.Find("TotalTime");
        nowTime = GameObject.Find("NowTime");
        targetTime = GameObject.Find("TargetTime");
        nowName = GameObject.Find("NowName");
        nowBar = GameObject.Find("NowBar");
        bufferBar = GameObject.Find("BufferBar");

        this.Control = GameObject.Find(objectName);
        Controlpoint = GameObject.Find("Point");
        tempColor = Color.white;
		
        this.videoOriginPos = new Vector3[8];
        this.videoOriginPos[(int)VideoPos.PlaneL] = Videos[(int)VideoPos.PlaneL].transform.localPosition;
        this.videoOriginPos[(int)VideoPos.PlaneR] = Videos[(int)VideoPos.PlaneR].transform.localPosition;
        this.videoOriginPos[(int)VideoPos.CinemaL] = Videos[(int)VideoPos.CinemaL].transform.localPosition;
        this.videoOriginPos[(int)VideoPos.CinemaR] = Videos[(int)VideoPos.CinemaR].transform.localPosition;
        this.videoOriginPos[(int)VideoPos.HalfL] = Videos[(int)VideoPos.HalfL].transform.localPosition;
        this.videoOriginPos[(int)VideoPos.HalfR] = Videos[(int)VideoPos.HalfR].transform.localPosition;
        this.videoOriginPos[(int)VideoPos.SpherL] = Videos[(int)VideoPos.SpherL].transform.localPosition;
        this.videoOriginPos[(int)VideoPos.SpherR] = Videos[(int)VideoPos.SpherR].transform.localPosition;

        Videos[(int)VideoPos.HalfL].layer = 9;
        Videos[(int)VideoPos.HalfR].layer = 8;

        this.tempTotalSec = 0;
        this.qualityNext1 = false;
        this.qualityNext2 = false;

        // Integer division: any version from 100 to 199 gives 1, and for those the language focus
        // is dropped.
        if (DataBundle.Version / 100 == 1) 
        {
            LanguageFocus = null;
        }
        GameObject go = GameObject.Find("PhoneVideoAndroid");
        MenuPhoneList.Add(go);

        go = GameObject.Find("PhoneVideo");
        LeftMenuList.Add(go);
        go = GameObject.Find("Downloaded");
        LeftMenuList.Add(go);
        go = GameObject.Find("OnlineVideo");
        LeftMenuList.Add(go);
        loadSprites();

        MovieEndBox.transform.FindChild("toList").GetComponent<EyeButton>().SetDelegate(MovieEndToList);
        MovieEndBox.transform.FindChild("toReplay").GetComponent<EyeButton>().SetDelegate(MovieEndToReplay);
    }

    /// <summary>
    /// Swaps layers 9 and 8 between HalfL and HalfR. Passing true gives the layout Start sets.
    /// </summary>
    public void VideoCameraPosition(bool isLeftRight) 
    {
        if (isLeftRight == true)
        {
            Videos[(int)VideoPos.HalfL].layer = 9;
            Videos[(int)VideoPos.HalfR].layer = 8;
        }
        else 
        {
            Videos[(int)VideoPos.HalfL].layer = 8;
            Videos[(int)VideoPos.HalfR].layer = 9;
        }
    }

    /// <summary>
    /// Activates surfaces 0, 2, 4 and 6 and hides the four surface containers.
    /// </summary>
    public void InitVideos()
    {
        for(int i = 0; i < 7; i+=2)
        {
            Videos[i].SetActive(true);
        }
        this.VideoPlane.SetActive(false);
        this.VideoCinema.SetActive(false);
        this.VideoHalf.SetActive(false);
        this.VideoSphere.SetActive(false);
    }

    /// <summary>
    /// Switches between VR and flat presentation. For D2 and CINEMA, the flat mode uses an
    /// orthographic camera and head tracking only runs in VR. In the other modes, the camera stays
    /// perspective, head tracking stays on and camera control is allowed only in flat mode. The VR
    /// state is also sent as the string "True" or "False".
    /// </summary>
    public void SetVRObject(bool bVRMode)
    {
        this.HideLoading();
        GameObject.Find(objectName).SendMessage("SetVRMode", bVRMode.ToString());
        
        for(int i = 0; i < 7; i+=2)
        {
            Videos[i].SetActive(bVRMode);
        }

        if(DataBundle.m_eScreenMode == EScreen.D2 || DataBundle.m_eScreenMode == EScreen.CINEMA)
        {
            Camera.main.orthographic = !bVRMode;

            GameObject contHolder = GvrViewer.Instance.transform.FindChild("Head").gameObject;
            contHolder.GetComponent<GvrHead>().enabled = bVRMode;
            
            DataBundle.bCameraControl = false;
        }
        else
        {
            Camera.main.orthographic = false;

            GameObject contHolder = GvrViewer.Instance.transform.FindChild("Head").gameObject;
            contHolder.GetComponent<GvrHead>().enabled = true;
            
            if (bVRMode == false)
            {
                DataBundle.bCameraControl = true;
            }
            else
            {
                DataBundle.bCameraControl = false;
            }
        }
        
       
        // bResizeVideo is true only for flat D2 or CINEMA, and FixedUpdate consumes it later to
        // fit PlaneR to the screen. Flat CINEMA uses VideoPlane at the origin in place of
        // VideoCinema.
        if(DataBundle.m_eScreenMode == EScreen.CINEMA || DataBundle.m_eScreenMode == EScreen.D2)
		{
            DataBundle.bResizeVideo = bVRMode == false ? true : false;

            if(DataBundle.m_eScreenMode == EScreen.CINEMA)
            {
                if(DataBundle.bResizeVideo)
                {
                    this.VideoCinema.SetActive(false);
                    this.VideoPlane.SetActive(true);
                    this.VideoPlane.transform.position = Vector3.zero;
                    this.VideoPlane.transform.localScale = Vector3.one;
                }
                else
                {
                    this.VideoCinema.SetActive(true);
                    this.VideoPlane.SetActive(false);
                    this.VideoCinema.transform.position = Vector3.zero;
                    this.VideoCinema.transform.localScale = Vector3.one;
                }
            }
		}
		else
		{
            DataBundle.bResizeVideo = false;
        }
		
        // 3.56 × 2 is about a 16:9 frame. Otherwise PlaneR copies PlaneL's scale, rotation and
        // position so both eyes match.
        if(DataBundle.bResizeVideo)
        {
            Videos[(int)VideoPos.PlaneR].transform.localScale = new Vector3(3.56f, 2f, Videos[(int)VideoPos.PlaneR].transform.localScale.z);
        }
        else
        {
            Videos[(int)VideoPos.PlaneR].transform.localScale = Videos[(int)VideoPos.PlaneL].transform.localScale;
            Videos[(int)VideoPos.PlaneR].transform.rotation = Videos[(int)VideoPos.PlaneL].transform.rotation;
            Videos[(int)VideoPos.PlaneR].transform.localPosition = Videos[(int)VideoPos.PlaneL].transform.localPosition;
        }
        
        if (bVRMode == false)
        {
            GoPanelPlayerMain.SetActive(true);

			PanelPlayerMain panel = GoPanelPlayerMain.GetComponent<PanelPlayerMain>();
            panel.Show();
            
            GameObject.Find("AllObject").SendMessage("allReset");
        }
        else
        {
            PanelPlayerMain panel = GoPanelPlayerMain.GetComponent<PanelPlayerMain>();
            panel.Hide();
            
            GoPanelPlayerMain.SetActive(false);
        }

        // In VR, flat screens use GVR's Unity distortion correction, while 180 and 360 video use
        // shader distortion instead. Flat mode uses neither.
        if(bVRMode == true)
        {
            DataBundle.m_ePlayerMode = EPLAYERMODE.VR;
            
            if(DataBundle.m_eScreenMode == EScreen.D2 || DataBundle.m_eScreenMode == EScreen.CINEMA)
            {
                GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.Unity;
                instance.ShaderDistortion = false;
            }
            else
            {
                GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.None;
                instance.ShaderDistortion = true;
            }
        }
        else
        {
            DataBundle.m_ePlayerMode = EPLAYERMODE.TWOD;
            
            GvrViewer.Instance.DistortionCorrection = GvrViewer.DistortionCorrectionMethod.None;
			instance.ShaderDistortion = false;	
        }

        // For 180 and 360 video the left surfaces are always on, and the right eye's surfaces only
        // in VR.
        if(DataBundle.m_eScreenMode == EScreen.D180 || DataBundle.m_eScreenMode == EScreen.D360)
        {
            Videos[(int)VideoPos.HalfL].SetActive(true);
            Videos[(int)VideoPos.HalfR].SetActive(bVRMode);
            Videos[(int)VideoPos.SpherL].SetActive(true);
            Videos[(int)VideoPos.SpherR].SetActive(bVRMode);
        }
    }

    /// <summary>
    /// Only acts when the panel is active, so calling it again does nothing.
    /// </summary>
    public void PlayerMainOFF()
    {
        if (GoPanelPlayerMain.activeSelf == true)
        {
			PanelPlayerMain panel = GoPanelPlayerMain.GetComponent<PanelPlayerMain>();
			
			panel.Hide();
            GoPanelPlayerMain.SetActive(false);
        }
    }

    private void VideoRePostion() 
    {
        Videos[(int)VideoPos.PlaneL].transform.localPosition = videoOriginPos[(int)VideoPos.PlaneL];
        Videos[(int)VideoPos.PlaneR].transform.localPosition = videoOriginPos[(int)VideoPos.PlaneR];
        Videos[(int)VideoPos.CinemaL].transform.localPosition = videoOriginPos[(int)VideoPos.CinemaL];
        Videos[(int)VideoPos.CinemaR].transform.localPosition = videoOriginPos[(int)VideoPos.CinemaR];
        Videos[(int)VideoPos.HalfL].transform.localPosition = videoOriginPos[(int)VideoPos.HalfL];
        Videos[(int)VideoPos.HalfR].transform.localPosition = videoOriginPos[(int)VideoPos.HalfR];
        Videos[(int)VideoPos.SpherL].transform.localPosition = videoOriginPos[(int)VideoPos.SpherL];
        Videos[(int)VideoPos.SpherR].transform.localPosition = videoOriginPos[(int)VideoPos.SpherR];
    }

    /// <summary>
    /// Restores the menu frame rate and hides the loading indicator and the background. The pointer
    /// stays visible only while the settings are open. Otherwise it is hidden, and the menu is
    /// turned off when a video is playing or loading.
    /// </summary>
    void HideLoading()
    {
        Application.targetFrameRate = DataBundle.FrmaeMenu;
        GameObject.Find("LoadingAim").SendMessage("LoadingHide");
        this.Control.SendMessage("HideObject", "BG");
        
        if (AllObjectAction.isShowSetting == true)
        {
            Color color = Color.white;
            color.a = 1f;
            GameObject.Find("Point").GetComponent<Renderer>().material.color = color;
        }
        else
        {
            Color color = Color.white;
            color.a = 0f;
            GameObject.Find("Point").GetComponent<Renderer>().material.color = color;
            if (DataBundle.isVideoPlay == true || isunLoading == true)
            {
                this.Control.SendMessage("MenuOff");
            }
        }

    }
    
	/// <summary>
	/// A pending error is handled first and ends the step. Otherwise the step runs in this order:
	/// finish a load or apply a pending resize, update the seek preview text, and advance the
	/// quality-change steps.
	/// </summary>
	void FixedUpdate () 
    {
        if(this.isError == true)
        {
            this.ProcessForError();
            return;
        }
		
		if(isFirstFrame == true)
        {
			isFirstFrame = false;
		}

        if (isunLoading == true)
        {
            isUnLoadingTime += Time.deltaTime;

            // GetSeekPosition is in milliseconds, so the load finishes once playback passes one
            // second and at least one second has passed since loading started. Until then the
            // volume stays at zero.
            if (VideoMedia.GetSeekPosition() > 1000 && isUnLoadingTime > 1f)
            {
                if (VideoScrenGo != null)
                {
                    VideoScrenGo.SetActive(true);
                    VideoScrenGo = null;
                }

				instance.Quality(false);
                VideoMedia.SetVolume(1f);
                isUnLoadingTime = 0f;
                isunLoading = false;

                this.HideLoading();
                this.VideoRePostion();
            }
            else
            {
                VideoMedia.SetVolume(0f);
            }
        }
		else if(DataBundle.bResizeVideo)
		{
			this.VideoCinema.SetActive(false);
			this.VideoPlane.SetActive(true);
			
			DataBundle.bResizeVideo	= false;
            VideoMedia.m_bFullScreen = true;
            
            float asp = ((float)Screen.width) / (float)Screen.height;
            Videos[(int)VideoPos.PlaneR].transform.localScale = new Vector3(asp * 2f, 2f, Videos[(int)VideoPos.PlaneR].transform.localScale.z);
            if(DataBundle.m_eScreenMode == EScreen.D2)
            {
                VideoMedia.ResizeFor2d(Videos[(int)VideoPos.PlaneR]);
            }
			if(DataBundle.m_eScreenMode == EScreen.CINEMA)
			{
                VideoMedia.ResizeFor2d(Videos[(int)VideoPos.PlaneR]);
			}
		}
        
        // Shows the time under the seek bar. iSeekpoint is a fraction of the duration in
        // milliseconds. For example, 5,400,000 × 0.5 = 2,700,000 ms, which is 2700 s and displays
        // as "00:45:00".
        if (VBar.islookbar == true)
        {
            float seeker = VideoMedia.GetDuration() * VBar.iSeekpoint;
            tempTotalSec = (int)seeker;
            tempTotalSec = tempTotalSec / 1000;
            tempSec = tempTotalSec % 60;
            tempMin = tempTotalSec / 60;
            tempHour = tempMin / 60;
            tempMin = tempMin % 60;

            if (tempSec < 10)
            { tempstrSec = "0" + tempSec.ToString(); }
            else { tempstrSec = tempSec.ToString(); }

            if (tempMin < 10)
            { tempstrMin = "0" + tempMin.ToString(); }
            else { tempstrMin = tempMin.ToString(); }

            if (tempHour < 10)
            { tempstrHour = "0" + tempHour.ToString(); }
            else { tempstrHour = tempHour.ToString(); }

            this.targetTime.GetComponent<TextMesh>().text = tempstrHour + ":" + tempstrMin + ":" + tempstrSec;
        }
        
        if (VBar.isbarout == true)
        {
            VBar.isbarout = false;
            this.targetTime.GetComponent<TextMesh>().text = string.Empty;
        }

		// Step 1 reloads the current URL after 0.5 s.
		if (this.qualityNext1 == true)
        {
            this.qualityNextTime1 += Time.deltaTime;
			if (this.qualityNextTime1 > 0.5f)
            {
                this.LoadDRMURL(DataBundle.NowVideoURL);
				this.qualityNext1 = false;
			}
		}

        // Step 2, after 1.5 s and once playback passes 100 ms, seeks back to the position saved by
        // MediaQuality.
        if (this.qualityNext2 == true)
        {
            this.qualityNextTime2 += Time.deltaTime;
            if (this.qualityNextTime2 > 1.5f)
            {
                if (VideoMedia.GetSeekPosition() > 100)
                {
                    VideoMedia.SeekTo(this.mediaNowTime);
					this.qualityNext2 = false;
				}
			}
		}

		// Step 3 keeps the sound muted until 3 s have passed and playback is 2 s past the saved
		// position. It then unmutes, hides the loading indicator and restores the surface
		// positions.
		if (this.qualityNext3 == true)
        {
            VideoMedia.SetVolume(0f);
            this.qualityNextTime3 += Time.deltaTime;
            if (this.qualityNextTime3 > 3f)
            {
                if (VideoMedia.GetSeekPosition() > this.mediaNowTime + 2000)
                {
                    VideoMedia.SetVolume(1f);
                    GameObject.Find("LoadingAim").SendMessage("LoadingHide");
                    VideoRePostion();
                    this.qualityNext3 = false;
				}
			}
		}
    }
    
    /// <summary>
    /// Sets the player's DRM type first. With no DRM it loads DataBundle.NowVideoURL, which both
    /// callers pass as url. Otherwise it loads the URL returned by VideoPluginManager for url.
    /// </summary>
    private void LoadDRMURL(string url)
    {
        VideoMedia.m_drm = DataBundle.NowVideoDRM;

        if (DataBundle.NowVideoDRM == VideoPlugin.DRMType.NONE)
        {
            VideoMedia.Load(DataBundle.NowVideoURL);
            return;
        }
		
		string drmURL = VideoPluginManager.Instance.GetDRMURL(url);
		VideoMedia.Load(drmURL);
    }
    
    /// <summary>
    /// Unloads before loading so the previous video is released, then shows the title and sets full
    /// volume.
    /// </summary>
    void MediaLoad()
    {
        VideoMedia.UnLoad();
        
        this.LoadDRMURL(DataBundle.NowVideoURL);

        this.nowName.GetComponent<TextMesh>().text = DataBundle.NowVideoName;
		this.VideoMedia.SetVolume(1f);
    }

    IEnumerator LoadThread()
    {
        this.VideoMedia.Load(DataBundle.NowVideoURL);

        yield return null;
    }

    /// <summary>
    /// OnEnd is cleared before unloading so the unload cannot trigger end handling. MediaPlay
    /// attaches it again.
    /// </summary>
    void MediaUnLoad()
    {
        VideoMedia.OnEnd = null;
        VideoMedia.UnLoad();    
    }

    /// <summary>
    /// Clears the error flag, hides the end popup and empties the cached duration so the next
    /// MediaNow reads the new one. OnEnd is attached after Play.
    /// </summary>
    void MediaPlay()
    {
        isError = false;
		SetMovieEndPopup(false);
		m_StrTotalTime = string.Empty;
        VideoMedia.Play();
        VideoMedia.OnEnd = OnEnd;
    }

    void MediaPause()
    {
        VideoMedia.Pause();
    }

    void MediaStop()
    {
        VideoMedia.Stop();
    }

    /// <summary>
    /// seekpoint is a fraction from 0 to 1 of the duration in milliseconds. For example, 0.25 of
    /// 600,000 seeks to 150,000.
    /// </summary>
    void MediaSeek(float seekpoint)
    {
		float seeker = this.VideoMedia.GetDuration() * seekpoint;
		 SeekResult = (int)seeker;
        VideoMedia.SeekTo(SeekResult);
    }

    /// <summary>
    /// Converts the duration from milliseconds to whole seconds. A duration of 0 returns early and
    /// leaves m_StrTotalTime empty, so MediaNow keeps retrying until the duration is known. For
    /// example, 3725 s gives "01:02:05".
    /// </summary>
    private void SetTotalTime()
    {
        tempTotalSec = VideoMedia.GetDuration() / 1000;
        if (tempTotalSec == 0) return;

        tempSec = tempTotalSec % 60;
        tempMin = tempTotalSec / 60;
        tempHour = tempMin / 60;
        tempMin = tempMin % 60;

        if (tempSec < 10)
        { tempstrSec = "0" + tempSec.ToString(); }
        else { tempstrSec = tempSec.ToString(); }

        if (tempMin < 10)
        { tempstrMin = "0" + tempMin.ToString(); }
        else { tempstrMin = tempMin.ToString(); }

        if (tempHour < 10)
        { tempstrHour = "0" + tempHour.ToString(); }
        else { tempstrHour = tempHour.ToString(); }

        m_StrTotalTime = tempstrHour + ":" + tempstrMin + ":" + tempstrSec;
        totalTime.GetComponent<TextMesh>().text = m_StrTotalTime;
    }

    /// <summary>
    /// Same formatting for the current position. Each field is padded to two digits, and hours of
    /// 100 or more print in full.
    /// </summary>
    private void SetNowTime()
    {
        tempTotalSec = VideoMedia.GetSeekPosition() / 1000;

        tempSec = tempTotalSec % 60;
        tempMin = tempTotalSec / 60;
        tempHour = tempMin / 60;
        tempMin = tempMin % 60;

        if (tempSec < 10)
        { tempstrSec = "0" + tempSec.ToString(); }
        else { tempstrSec = tempSec.ToString(); }

        if (tempMin < 10)
        { tempstrMin = "0" + tempMin.ToString(); }
        else { tempstrMin = tempMin.ToString(); }

        if (tempHour < 10)
        { tempstrHour = "0" + tempHour.ToString(); }
        else { tempstrHour = tempHour.ToString(); }

        this.nowTime.GetComponent<TextMesh>().text = tempstrHour + ":" + tempstrMin + ":" + tempstrSec;
    }

    /// <summary>
    /// When driven by the seek bar, the ratio is the bar's fraction. Otherwise it is position
    /// divided by duration, with 0 when the duration is unknown so nothing divides by zero.
    /// </summary>
    public void MediaNow(bool bProgressBar = false, float fSeekPt = 0f)
    {
		if(this.m_StrTotalTime.Length == 0)
			SetTotalTime();
		
		if(bProgressBar == false)
		{	
			int vDuration = VideoMedia.GetDuration();
			if(vDuration > 0)
				nowRatio = (float)VideoMedia.GetSeekPosition() / vDuration;
			else
				nowRatio = 0f;
		}
		else
		{
			nowRatio = fSeekPt;
		}

        this.SetNowTime();

        nowBar.SendMessage("MoveNowBar", nowRatio);
        
    }

    /// <summary>
    /// Passes the player's buffered percentage to the buffer bar.
    /// </summary>
    private void MediaBuffering()
    {
        bufferBar.SendMessage("Buffermove", VideoMedia.GetCurrentSeekPercent());
    }

    private void MediaVolume(float myVolume)
    {
        VideoMedia.SetVolume(myVolume);
    }

    /// <summary>
    /// Saves the playback position and starts all three quality-change steps together with their
    /// timers at zero. FixedUpdate measures each step from this moment.
    /// </summary>
    private void MediaQuality()
    {
		this.mediaNowTime = VideoMedia.GetSeekPosition();
        this.qualityNext1 = true;
        this.qualityNext2 = true;
		this.qualityNext3 = true;
        this.qualityNextTime1 = 0;
		this.qualityNextTime2 = 0;
        this.qualityNextTime3 = 0;
    }
	
	/// <summary>
	/// Returns to the list first when a video is playing or loading, then logs out and triggers
	/// PublicPhone. That requires a PublicPhone in the scene.
	/// </summary>
	public void DuplicatedLogin()
	{
		if(DataBundle.isVideoPlay == true || isunLoading == true)
        {
            GameObject go = GameObject.Find("LookList");
            if (go != null)
            {
                go.SendMessage("OnLookList");
            }
        }
		LanguageBundle.instance.onLogout();

		PublicPhone publicPhone = FindObjectOfType<PublicPhone>();
		publicPhone.OnClick();	
	}

    /// <summary>
    /// Passes the call on to the scene's MovieJSON, which must exist.
    /// </summary>
    public void SetMovieBox(int which)
    {
        MovieJSON mj = FindObjectOfType<MovieJSON>();
        mj.SetMovieBox(which);
    }
}
