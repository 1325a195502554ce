using UnityEngine;

// The target on the seek bar: it follows the gaze along the bar, and after 0.6 s of dwell the video
// seeks to that point, once for each look at the bar.
public class VTargetButton : MonoBehaviour
{
	float lookTime;
	bool sought;
	GameObject Control;

	void Start()
	{
		Control = GameObject.Find("Control");
	}

	void FixedUpdate()
	{
		if (!VBar.islookbar)
		{
			lookTime = 0f;
			sought = false;
			return;
		}
		transform.localPosition = new Vector3(VBar.iSeekpoint - 0.5f, 0f, 0f);
		lookTime += Time.deltaTime;
		if (lookTime < 0.6f || sought)
			return;
		sought = true;
		Control.SendMessage("MediaSeek", VBar.iSeekpoint);
	}

	public void StopMediaSeekTo()
	{
		lookTime = 0f;
		VBar.islookbar = false;
		VBar.isbarout = true;
	}
}
