using UnityEngine;

// The phone-video button of the main menu: opens the phone's videos.
public class PublicPhone : MonoBehaviour
{
	void Start()
	{
		GetComponent<EyeButton>().SetDelegate(OnClick);
	}

	public void OnClick()
	{
		DataBundle.MenuID = 0;
		GameObject.Find("Control").SendMessage("GoToVRMode");
	}
}
