using UnityEngine;

// CPU, PlayerMenu and PlayerBundle: shown while the cursor is over the player's outline.
public class PlayerPart : MonoBehaviour
{
	void PlayerShow()
	{
		transform.localScale = Vector3.one;
	}

	void PlayerHide()
	{
		transform.localScale = Vector3.zero;
	}
}
