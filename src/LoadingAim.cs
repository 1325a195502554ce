using UnityEngine;

// The loading animation in front of the view.
public class LoadingAim : MonoBehaviour
{
	void LoadingShow()
	{
		transform.localScale = Vector3.one;
	}

	void LoadingHide()
	{
		transform.localScale = Vector3.zero;
	}
}
