/*
 * Takes the app from the player back to the list. It resets the playing flags and the videos, has
 * Control unload the media and hide the player's parts, and shows Main and BG. Then it runs any
 * pending callback.
 */
using UnityEngine;

// Leaves the player for the list (OnLookList) and shows the list (ShowLookList).
public class LookList : MonoBehaviour
{
	void OnLookList()
	{
		GameObject control = GameObject.Find("Control");
		VideoMediaPlayer.isunLoading = false;
		DataBundle.isVideoPlay = false;
		VideoMediaPlayer.instance.SetMovieEndPopup(false);
		VideoMediaPlayer.instance.PlayerMainOFF();
		VideoMediaPlayer.instance.InitVideos();
		control.SendMessage("MediaUnLoad");
		control.SendMessage("MenuOff");
		control.SendMessage("HideObject", "Setting");
		control.SendMessage("HideObject", "SplashBack");
		AllObjectAction.isShowSetting = false;
		Application.targetFrameRate = DataBundle.FrmaeMenu;
		GameObject.Find("LoadingAim").SendMessage("LoadingHide");
		GameObject.Find("Point").GetComponent<Renderer>().material.color = Color.white;
		ShowLookList();
		if (MovieJSON.afterPlayMovie != null)
		{
			// The callback is cleared before the call, so it runs once, and a callback that sets a
			// new one keeps it.
			MovieJSON.DelegateCallUICB cb = MovieJSON.afterPlayMovie;
			MovieJSON.afterPlayMovie = null;
			cb();
		}
	}

	void ShowLookList()
	{
		GameObject control = GameObject.Find("Control");
		control.SendMessage("ShowObject", "Main");
		control.SendMessage("ShowObject", "BG");
	}
}
