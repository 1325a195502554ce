using UnityEngine;

// NowBar (the time played) and BufferBar (the part loaded): filled from the left of the seek bar.
public class ProgressBar : MonoBehaviour
{
	void MoveNowBar(float value)
	{
		Fill(value);
	}

	void Buffermove(int percent)
	{
		Fill(percent / 100f);
	}

	void Fill(float value)
	{
		transform.localScale = new Vector3(value, 1f, 1f);
		transform.localPosition = new Vector3(value / 2f - 0.5f, 0f, 0f);
	}
}
