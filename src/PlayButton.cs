using UnityEngine;

// The play sign in the middle of the player, hidden once a video starts.
public class PlayButton : MonoBehaviour
{
	void Hide()
	{
		transform.localScale = Vector3.zero;
	}
}
