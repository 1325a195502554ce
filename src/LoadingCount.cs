using UnityEngine;

// TopRight's countdown: shows a text and calls back after the given seconds. AutoReset counts the
// seconds down and recenters the view at the end.
public class LoadingCount : MonoBehaviour
{
	DelegateCallback done;
	string text;
	float left;
	bool recenter;

	public void AutoResetLoading(string text, DelegateCallback cb, float seconds)
	{
		Begin(text, cb, seconds, false);
	}

	public void AutoReset(string text, DelegateCallback cb, float seconds)
	{
		Begin(text, cb, seconds, true);
	}

	void Begin(string text, DelegateCallback cb, float seconds, bool recenter)
	{
		this.text = text;
		done = cb;
		left = seconds;
		this.recenter = recenter;
		transform.localScale = Vector3.one;
	}

	void FixedUpdate()
	{
		if (done == null)
			return;
		left -= Time.deltaTime;
		GetComponent<TextMesh>().text = recenter ? text + " " + Mathf.CeilToInt(left) : text;
		if (left > 0f)
			return;
		transform.localScale = Vector3.zero;
		if (recenter)
			GvrViewer.Instance.transform.FindChild("Head").localRotation = Quaternion.identity;
		DelegateCallback cb = done;
		done = null;
		cb();
	}
}
