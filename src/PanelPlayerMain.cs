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

	// A 2D start from the phone goes back to it; otherwise VR comes back with the end popup.
	void OnEnd2d()
	{
		if (DataBundle.m_startWithTwoD)
		{
			FindObjectOfType<NativeReceive>().ExitVR();
			return;
		}
		VideoMediaPlayer.instance.SetVRObject(true);
		VideoMediaPlayer.instance.SetMovieEndPopup(true);
	}
}
