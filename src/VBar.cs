using UnityEngine;

// The seek bar: while the gaze is on it, the point looked at is a time of the video (iSeekpoint,
// 0 to 1). While a video plays it moves the time and the bars every frame.
public class VBar : MonoBehaviour
{
	public static bool islookbar;
	public static bool isbarout;
	public static float iSeekpoint;

	GameObject head;
	GameObject Control;

	void Start()
	{
		head = GameObject.Find("Head");
		Control = GameObject.Find("Control");
	}

	void FixedUpdate()
	{
		if (DataBundle.isVideoPlay)
		{
			VideoMediaPlayer.instance.MediaNow();
			Control.SendMessage("MediaBuffering");
		}
		if (!islookbar)
			return;
		RaycastHit hit;
		if (Physics.Raycast(head.transform.position, head.transform.TransformDirection(Vector3.forward), out hit, 13f) && hit.collider.gameObject == gameObject)
			iSeekpoint = Mathf.Clamp01((hit.point.x - transform.position.x) / transform.lossyScale.x + 0.5f);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Stick")
			islookbar = true;
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Stick")
		{
			islookbar = false;
			isbarout = true;
		}
	}
}
