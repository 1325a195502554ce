/*
 * Wires the inspector-assigned close button to onClose, which hides the settings, splash back and
 * menu and, during video playback, stops seeking, hides the loading aim and makes Point
 * transparent.
 */
using UnityEngine;

public class SettingPage : MonoBehaviour {
    public GameObject m_close;   
    Color tempColor;
	
	GameObject Control;
    GameObject Controlpoint;
	
	void Start () {

		// m_close must carry an EyeButton and a child named TextClose, or Start throws.
		m_close.GetComponent<EyeButton>().SetDelegate(onClose);        
        m_close.transform.FindChild("TextClose").GetComponent<TextMesh>().text = "Close";

		tempColor = Color.white;

		Control = GameObject.Find ("Control");
        Controlpoint = GameObject.Find ("Point");
	}

    public void onClose()
    {
        Control.SendMessage("HideObject", "Setting");
        Control.SendMessage("HideObject", "SplashBack");
        Control.SendMessage("MenuOff");
        if (DataBundle.isVideoPlay)
        {
            GameObject.FindObjectOfType<VTargetButton>().StopMediaSeekTo();
            GameObject.Find("LoadingAim").SendMessage("LoadingHide");

            tempColor.a = 0;
            Controlpoint.GetComponent<Renderer>().material.color = tempColor;
        }
    }
}
