using UnityEngine;

// The stereo output (SetOutput on Control): which part of the video frame each eye's screen shows.
public class OutputControl : MonoBehaviour
{
	public static string nowState = "Normal";

	void SetOutput(string state)
	{
		EScreenSet nowSet;
		switch (state)
		{
		case "LR": nowSet = EScreenSet.LR; break;
		case "RL": nowSet = EScreenSet.RL; break;
		case "UD": nowSet = EScreenSet.UD; break;
		case "DU": nowSet = EScreenSet.DU; break;
		default: nowSet = EScreenSet.ONE; state = "Normal"; break;
		}
		nowState = state;

		// Videos holds a left and a right eye screen for each mesh, left first.
		GameObject[] videos = VideoMediaPlayer.instance.Videos;
		for (int i = 0; i < videos.Length; i++)
		{
			bool left = i % 2 == 0;
			Material m = videos[i].GetComponent<Renderer>().material;
			m.mainTextureScale = new Vector2(1f, 1f);
			m.mainTextureOffset = Vector2.zero;
			if (nowSet == EScreenSet.LR || nowSet == EScreenSet.RL)
			{
				m.mainTextureScale = new Vector2(0.5f, 1f);
				m.mainTextureOffset = new Vector2(left == (nowSet == EScreenSet.LR) ? 0f : 0.5f, 0f);
			}
			else if (nowSet == EScreenSet.UD || nowSet == EScreenSet.DU)
			{
				m.mainTextureScale = new Vector2(1f, 0.5f);
				m.mainTextureOffset = new Vector2(0f, left == (nowSet == EScreenSet.UD) ? 0.5f : 0f);
			}
		}
	}
}
