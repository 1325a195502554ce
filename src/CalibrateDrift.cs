using UnityEngine;

// On Calibration: the sensor panel, and the drift correction of the head tracking, kept in PlayerPrefs.
public class CalibrateDrift : MonoBehaviour
{
	public GameObject PanelSensor;
	public EyeButton CalibrateButton;

	void Start()
	{
		PanelSensor.transform.localScale = Vector3.zero;
		CalibrateButton.SetDelegate(OnCalibrate);
	}

	void ShowPanelSensor()
	{
		PanelSensor.transform.localScale = Vector3.one;
	}

	// Calibrating turns the drift correction on, and from then on the menu offers to switch it.
	void OnCalibrate()
	{
		PlayerPrefs.SetInt("calibration", 1);
		SetDrift(true);
		PanelSensor.transform.localScale = Vector3.zero;
		LanguageBundle.instance.show();
	}

	public void SetDrift(bool on)
	{
		DataBundle.drift = on ? 1 : 0;
		PlayerPrefs.SetInt("drift", DataBundle.drift);
	}

	public void CheckSensor()
	{
		DataBundle.drift = PlayerPrefs.GetInt("drift");
	}
}
