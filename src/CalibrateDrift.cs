using UnityEngine;

// On Calibration: the sensor panel, and whether the head tracking may drift (drift 1) or is corrected
// (drift 0), kept in PlayerPrefs.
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
		SetDrift(false);
		PanelSensor.transform.localScale = Vector3.zero;
		LanguageBundle.instance.show();
	}

	public void SetDrift(bool on)
	{
		DataBundle.drift = on ? 1 : 0;
		PlayerPrefs.SetInt("drift", DataBundle.drift);
	}

	// A VR launch starts without the sensor panel; a "gyro" launch opens it afterwards.
	public void CheckSensor()
	{
		PanelSensor.transform.localScale = Vector3.zero;
		DataBundle.drift = PlayerPrefs.GetInt("drift");
	}
}
