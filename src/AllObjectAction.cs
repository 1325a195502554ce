using UnityEngine;

// On AllObject, the parent of everything the user sees: whether the setting panel is open, and the
// resets of the whole view.
public class AllObjectAction : MonoBehaviour
{
	public static bool isShowSetting;

	// The view goes back to its resting place in front of the user.
	void allReset()
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	void UnLockScreenAction()
	{
		DataBundle.isScreenLock = false;
		allReset();
	}
}
