using UnityEngine;

// The OK button of the alert popup: it closes the popup and runs the popup's callback.
public class Alert : MonoBehaviour
{
	public EyeButton.callback m_callback;

	void Start()
	{
		GetComponent<EyeButton>().SetDelegate(OnOK);
	}

	void OnOK()
	{
		EyeButton.callback cb = m_callback;
		m_callback = null;
		VideoMediaPlayer.instance.SetAlertPopup(false);
		if (cb != null)
			cb();
	}
}
