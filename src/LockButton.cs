using UnityEngine;

// The lock screen that a VR launch stops at: after its dwell the app goes on by DataBundle.LockType.
public class LockButton : MonoBehaviour
{
	void Start()
	{
		GetComponent<EyeButton>().SetDelegate(OnUnlock);
	}

	void OnUnlock()
	{
		GameObject control = GameObject.Find("Control");
		control.SendMessage("HideObject", "Lock");
		OnlineBundle.instance.SerieseBundle.SetOnlineSeries(false);
		VideoMediaPlayer.instance.SetBottomCenterMen(true);
		control.SendMessage("ShowObject", "Public");
		control.SendMessage("ShowObject", "Movie");
		control.SendMessage("ShowObject", "MovieOut");
		MovieJSON.afterPlayMovie = null;
		LanguageBundle.instance.init();
		LanguageBundle.instance.show();
		switch (DataBundle.LockType)
		{
		case "BIG":
			control.SendMessage("PlayVRBig");
			break;
		case "Intent":
			control.SendMessage("PlayIntentVideo");
			break;
		default:
			control.SendMessage("GoToVRMode");
			break;
		}
	}
}
