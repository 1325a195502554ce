/*
 * Closes the settings panel when the Stick collider leaves this outline trigger, unless a dialog
 * box is open; during video playback it also stops seeking, turns quality off, hides the Point and
 * resumes an automatically paused video.
 */
using UnityEngine;

public class SettingOutline : MonoBehaviour {	
	Color tempColor;
	
	GameObject Control;
	GameObject Controlpoint;
	
	void Start () {
		tempColor = Color.white;
		Control = GameObject.Find ("Control");
		Controlpoint = GameObject.Find ("Point");
	}

	void OnTriggerExit(Collider other) {

				// Looking away does nothing while a dialog box is up.
				if (other.gameObject.tag == "Stick" && !DataBundle.bDialogBox) {
            Control.SendMessage("HideObject", "Setting");
            Control.SendMessage("HideObject", "SplashBack");
			Control.SendMessage("MenuOff");
            AllObjectAction.isShowSetting = false;

            if (DataBundle.isVideoPlay)
            {
                GameObject.FindObjectOfType<VTargetButton>().StopMediaSeekTo();

                VideoMediaPlayer.instance.Quality(false);
                // tempColor starts white, so Point becomes fully transparent white.
                tempColor.a = 0;
                Controlpoint.GetComponent<Renderer>().material.color = tempColor;
                if (DataBundle.bPauseByAuto)
                {
                    Control.SendMessage("MediaPlay");
                    DataBundle.bPauseByAuto = false;
                }
            }
            
        }
        
	}

}
