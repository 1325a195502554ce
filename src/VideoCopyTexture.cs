using UnityEngine;

// A screen of the flat video plane that shows the video's picture; the player sizes it to the video.
public class VideoCopyTexture : MonoBehaviour
{
}
