using UnityEngine;

// The 2D player's panel: while it shows, the end of a video leaves 2D mode.
public class PanelPlayerMain : MonoBehaviour
{
	public void Show()
	{
		transform.localScale = Vector3.one;
		VideoMediaPlayer.instance.VideoMedia.OnEnd2d = OnEnd2d;
	}

	public void Hide()
	{
		VideoMediaPlayer.instance.VideoMedia.OnEnd2d = null;
	}

	// Leaving 2D at the end or on an error: a 2D start from the phone goes back to it (false);
	// otherwise VR comes back (true).
	public static bool Leave2d()
	{
		if (DataBundle.m_startWithTwoD)
		{
			FindObjectOfType<NativeReceive>().ExitVR();
			return false;
		}
		VideoMediaPlayer.instance.SetVRObject(true);
		return true;
	}

	// At the end, VR comes back with the end popup.
	void OnEnd2d()
	{
		if (Leave2d())
			VideoMediaPlayer.instance.SetMovieEndPopup(true);
	}
}
