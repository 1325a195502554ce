using UnityEngine;

// The subtitle tab: subtitle files are read in the encoding of the language (read again when it
// changes), and the caption shows while subtitles are on.
public class SubtitleBundle : MonoBehaviour
{
	public void SetBoxLan()
	{
		int encode = DataBundle.SubtitleEncode;
		switch (DialogueManager.lang)
		{
		case "jp":
			DataBundle.SubtitleEncode = 0;
			break;
		case "kr":
			DataBundle.SubtitleEncode = 2;
			break;
		default:
			DataBundle.SubtitleEncode = 1;
			break;
		}
		if (encode != DataBundle.SubtitleEncode && DialogueManager.isSubtitleExist)
			DialogueManager.Instance.ReLoadSubtitle();
		VideoMediaPlayer.instance.SpriteSetting(DataBundle.isSubtitleOn ? "icon_on" : "icon_off", GameObject.Find("SubtitleOnOff"));
		MovieJSON.SubtitleText.transform.localScale = DataBundle.isSubtitleOn ? Vector3.one : Vector3.zero;
	}
}
