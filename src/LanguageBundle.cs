/*
 * Drives the settings panel's account and calibration controls. Start registers the static
 * instance, collapses either the language or the login panel depending on the hundreds digit of
 * DataBundle.Version, and caches the Control object. init() and show() then rebuild the
 * login/logout and calibration buttons from DataBundle and PlayerPrefs state. EyeButton delegates
 * set here open dialogs through VideoMediaPlayer, and confirmed actions travel by SendMessage to
 * the Control and Calibration objects. Labels come from LanguageChange lookups, so they read as
 * empty until a language table has loaded.
 */
using UnityEngine;

public class LanguageBundle : MonoBehaviour
{
    public static LanguageBundle instance;
    
    public GameObject Lan;
    public GameObject Login;
	public TextMesh ID;
	public GameObject LogButton;
	public TextMesh Version;
    public GameObject CalibrationButton;
    public GameObject CaliMenu;
    public GameObject CalibrationSetButton;
    Vector3 DefaultPoint;
    GameObject Control;
    public GameObject NoList;

    /// <summary>
    /// The text is re-read from the language table on each call, so the label follows whichever
    /// language is loaded at that moment.
    /// </summary>
    public void NoListShow(bool bShow)
    {
    NoList.GetComponent<TextMesh>().text = LanguageChange.instance.LookupByIndex("15");
    NoList.SetActive(bShow);
    }
    public void show()
    {
        DataBundle.AlertNetwork = VideoPluginManager.Instance.GetNetworkType();

        // Nothing is wired unless the calibration menu is active, and a null button ends the
        // method early, leaving the later button untouched.
        if (CaliMenu.activeSelf)
        {
            if (CalibrationButton == null)
                return;

            CalibrationButton.GetComponent<EyeButton>().SetDelegate(onCalibration);
            CalibrationButton.GetComponent<EyeButton>().enable = true;

            if (CalibrationSetButton == null)
                return;

            // GetInt returns 0 for a missing key, so the drift toggle stays hidden until the
            // preference has been set to 1.
            int calvalue = PlayerPrefs.GetInt("calibration");

            if (calvalue == 1)
            {
                CalibrationSetButton.SetActive(true);
            }
            else
            {
                CalibrationSetButton.SetActive(false);
            }

            if (CalibrationSetButton.activeSelf)
            {
                CalibrationSetButton.GetComponent<EyeButton>().SetDelegate(onSetCalibration);
                CalibrationSetButton.GetComponent<EyeButton>().enable = true;
                // The label reads ON when drift is 0 and OFF otherwise, the same rule
                // onSetCalibration applies after a toggle.
                if (DataBundle.drift == 0)
                {
                    CalibrationSetButton.transform.FindChild("TextSetCali").GetComponent<TextMesh>().text = "ON";
                }
                else
                {
                    CalibrationSetButton.transform.FindChild("TextSetCali").GetComponent<TextMesh>().text = "OFF";
                }
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        instance = this;
        DefaultPoint = new Vector3(0f,20f,0f);
        // Integer division keeps the hundreds digit. A Version of 105 or 199 gives 1 and shrinks
        // Lan to zero scale, while 200 shrinks Login instead.
        if (DataBundle.Version/100 == 1)
        {
            Lan.transform.localScale = Vector3.zero;
            Lan.transform.localPosition = DefaultPoint;
        }
        else
        {
            Login.transform.localScale = Vector3.zero;
            Lan.transform.localPosition = DefaultPoint;
        }
        Version.text = Application.version;
        Control = GameObject.Find("Control");
    }
    public void init()
    {
        ID.text = string.Empty;
        
        // "0", empty and null all count as logged out. onLogout marks a logout by writing "0".
        if (DataBundle.UserID == "0" || DataBundle.UserID == string.Empty || DataBundle.UserID == null)
        {
            VideoMediaPlayer.instance.SpriteSetting("icon_login", LogButton);
            LogButton.GetComponent<EyeButton>().enable = true;
            LogButton.GetComponent<EyeButton>().SetDelegate(onLogin);
        }
        else
        {
            VideoMediaPlayer.instance.SpriteSetting("icon_logout", LogButton);
            LogButton.GetComponent<EyeButton>().enable = true;
            LogButton.GetComponent<EyeButton>().SetDelegate(onLogout);
            
            ID.text = DataBundle.UserTextId;
        }
        DataBundle.AlertNetwork = VideoPluginManager.Instance.GetNetworkType();
    }

    // Update is called once per frame
    void Update()
    {
    }

	void CallLogin(){
		GameObject.Find("Control").SendMessage("SendNativeLogin");
	}

    void CallCalibration()
    {
        // This is the confirm callback of the dialog opened by onCalibration. The scene is cleared
        // to the Lock view before the sensor panel opens.
        Control.SendMessage("HideAll");
        Control.SendMessage("ShowObject", "Lock");
        
        DataBundle.LockType = "VR";
        DataBundle.calibrationMode = 0;
        GameObject.Find("Calibration").SendMessage("ShowPanelSensor");
    }

    void onSetCalibration()
    {
        CalibrateDrift cal = FindObjectOfType(typeof(CalibrateDrift)) as CalibrateDrift;
        // Toggles drift through CalibrateDrift. The label and toast are then chosen from
        // DataBundle.drift as it stands after SetDrift returns.
        if (DataBundle.drift == 1)
        {
            cal.SetDrift(false);
        }
        else
        {
            cal.SetDrift(true);
        }
        if (DataBundle.drift == 0)
        {
            CalibrationSetButton.transform.FindChild("TextSetCali").GetComponent<TextMesh>().text = "ON";
            VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("175"));
        }
        else
        {
            CalibrationSetButton.transform.FindChild("TextSetCali").GetComponent<TextMesh>().text = "OFF";
            VideoMediaPlayer.instance.SetAlertToast(true, LanguageChange.instance.LookupByIndex("174"));
        }
    }

    void onCalibration()
    {
        string msg = LanguageChange.instance.LookupByIndex("57");

        VideoMediaPlayer.instance.SetDialogBox(true, CallCalibration, null, string.Empty, msg, string.Empty);
    }
	
	void onLogin(){
        if (DataBundle.isNonNetwork(false))
            return;

        // The login dialog opens only when NetCheck passes; otherwise the gaze has no effect here.
        if (VideoMediaPlayer.instance.NetCheck())
        {
            VideoMediaPlayer.instance.SetDialogBox(true, CallLogin, null, LanguageChange.instance.LookupByIndex("53"), LanguageChange.instance.LookupByIndex("54"), LanguageChange.instance.LookupByIndex("55"));
        }
	}
	
	public void onLogout(){
		if (DataBundle.UserID == "0")
			return;
		// init() runs before the native logout message, so the button already shows the login icon
		// and the onLogin delegate when native code is told.
		DataBundle.UserID = "0";
		init();
		
		GameObject.Find("Control").SendMessage("SendNativeLogout");

    }
}
