/*
 * Runs a stick-hover area that shows the Reset, Setting and optional List EyeButtons, which Start
 * wires to onReset, onSetting and onList. Awake keeps a static instance so SetAlignScreen can
 * start a recenter from outside, but only in VR mode while DataBundle.bAlive is set. Recenter and
 * settings go through LoadingCount countdowns with localized labels and end in ResetEnd or
 * onSetting. isReset marks a pending recenter and isIcons marks the stick being inside. Together
 * they decide whether the "Point" material turns transparent and whether the menu is switched off.
 */
using UnityEngine;
public class TopRight : MonoBehaviour
{
	public GameObject LoadingCount;
	
	public GameObject Reset;
	public GameObject Setting;
	public GameObject List;  
	private GameObject Control;
	private GameObject Controlpoint;
	
	private bool isReset = false;
	private bool isIcons = false;
	
	/// <summary>
	/// Set in Awake; each newer TopRight replaces it.
	/// </summary>
	private static TopRight instance = null;
	
	public static void SetAlignScreen()
	{
		if (!DataBundle.bVRMode)
			return;
		
		if (!DataBundle.bAlive)
			return;
		
		if(instance != null)
			instance.onReset2();
	}
	
	//setting loading circle
	void LoadingAni()
	{
		this.LoadingCount.GetComponent<LoadingCount>().AutoResetLoading(LanguageChange.instance.LookupByIndex("46"),onSetting,0.4f); //"setting"
	}
	
	/// <summary>
	/// During playback it does not recenter: it shows the menu and counts down 0.5 s into
	/// onSetting. Otherwise it marks a recenter as pending and counts down 1 s into ResetEnd.
	/// </summary>
	void onReset2()
	{
		if(DataBundle.isVideoPlay == true)
		{
			Control.SendMessage("MenuOn");
			this.LoadingCount.GetComponent<LoadingCount>().AutoResetLoading(LanguageChange.instance.LookupByIndex("46"),onSetting,0.5f); //"setting"
		}
		else
		{
			isReset = true;
			
			if(this.LoadingCount != null && this.LoadingCount.GetComponent<LoadingCount>() != null && LanguageChange.instance!=null )
			{
				this.LoadingCount.GetComponent<LoadingCount>().AutoResetLoading(LanguageChange.instance.LookupByIndex("47"),ResetEnd,1f);//"Recenter"
			}
		}			
	}
	
	/// <summary>
	/// The Point is hidden and the menu turned off only when video plays and neither settings nor
	/// icons are showing. isReset is cleared in every case.
	/// </summary>
	void ResetEnd()
	{
		if (AllObjectAction.isShowSetting == false && isIcons == false)
		{
			if(DataBundle.isVideoPlay == true)
			{
				Control.SendMessage("MenuOff");
				Color color = Color.white;
				color.a = 0.0f;
				Controlpoint.GetComponent<Renderer>().material.color = color;
			}
			else
			{
				Color color = Color.white;
				color.a = 1.0f;
				Controlpoint.GetComponent<Renderer>().material.color = color;
			}
		}
		isReset = false;
	}
	
	/// <summary>
	/// The Reset button uses AutoReset with a 3 s countdown, not the AutoResetLoading path.
	/// </summary>
	void onReset()
	{
		isReset = true;
		this.LoadingCount.GetComponent<LoadingCount>().AutoReset(LanguageChange.instance.LookupByIndex("47"),ResetEnd,3f); //"Recenter"
	}
	
	void onSetting()
	{
		if (DataBundle.bVRMode == false)
			return;
		
		if (VideoMediaPlayer.instance.MovieEndBox.activeSelf == true)
			return;
		
		// Pauses only a video that is playing and not unloading, and records bPauseByAuto.
		if (DataBundle.isVideoPlay == true && VideoMediaPlayer.isunLoading == false)
		{
			Control.SendMessage("MediaPause");
			DataBundle.bPauseByAuto = true;
		}

		Resources.UnloadUnusedAssets();
		
		AllObjectAction.isShowSetting = true;
		
		VideoMediaPlayer.instance.Quality(true); 
				
		VideoPluginManager.Instance.GetBright();
		
		// Level 10 has its own sprite; other levels get a leading zero, so 7 becomes
		// "icon_bright_07".
		if(DataBundle.BrightNUM == 10)
			VideoMediaPlayer.instance.SpriteSetting("icon_bright_10", GameObject.Find("Brightness"));
		else		
			VideoMediaPlayer.instance.SpriteSetting("icon_bright_0" + DataBundle.BrightNUM, GameObject.Find("Brightness"));
		
		VideoMediaPlayer.instance.SpriteSetting("icon_vol_on_0" + DataBundle.VolumeNUM, GameObject.Find("Volume"));
		GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
		
		Control.SendMessage("ShowObject","Setting");
		Control.SendMessage("HideObject","Screen");
		Control.SendMessage("HideObject","Subtitle");
		Control.SendMessage("ShowObject","Player");
		Control.SendMessage("ShowObject","SplashBack");
		Control.SendMessage("MenuOn");
		
		Color color = Color.white;
		color.a = 1.0f;
		Controlpoint.GetComponent<Renderer>().material.color = color;
		
		VideoMediaPlayer.instance.SetTextCover2(true, GameObject.Find("SettingPlayer").transform);
	}
	
	void onList()
	{
		GameObject lookList = GameObject.Find("LookList");
		lookList.SendMessage("OnLookList");
	}
	
	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// The buttons stay hidden until the stick enters; List is optional and is null-checked at each
	/// use.
	/// </summary>
	void Start()
	{
		Reset.SetActive(false);
		Setting.SetActive(false);
		
		if(List != null)
			List.SetActive(false);
		
		Reset.GetComponent<EyeButton>().SetDelegate(new EyeButton.callback(onReset));
		Setting.GetComponent<EyeButton>().SetDelegate(new EyeButton.callback(onSetting));
		if(List != null)
			List.GetComponent<EyeButton>().SetDelegate(new EyeButton.callback(onList));
		
		Control = GameObject.Find("Control");
		Controlpoint = GameObject.Find("Point");
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Stick")
		{
			Color color = Color.white;
			color.a = 1.0f;
			Controlpoint.GetComponent<Renderer>().material.color = color;
			
			// The icons appear only while a video plays or unloads, but isIcons is set in either
			// case.
			if(DataBundle.isVideoPlay == true || VideoMediaPlayer.isunLoading == true)
			{
				Reset.SetActive(true);
				Setting.SetActive(true);
				if(List != null)
					List.SetActive(true);
				Control.SendMessage("MenuOn");
			}
			
			isIcons = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Stick")
		{
			Reset.SetActive(false);
			Setting.SetActive(false);
			if(List != null)
				List.SetActive(false);
			
			if(DataBundle.isVideoPlay == true)
			{
				// The Point stays opaque while settings are open or a recenter is pending, so
				// ResetEnd decides later whether to hide it.
				if (AllObjectAction.isShowSetting == true || isReset == true)
				{
					Color color = Color.white;
					color.a = 1.0f;
					Controlpoint.GetComponent<Renderer>().material.color = color;
				}
				else
				{
					Color color = Color.white;
					color.a = 0.0f;
					Controlpoint.GetComponent<Renderer>().material.color = color;
					
					//콘트롤러 숨김
					Control.SendMessage("MenuOff");
				}
			}
			
			isIcons = false;
		}
	}
}
