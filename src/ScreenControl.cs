/*
 * Holds the shared aspect-ratio state and applies it to the four flat video surfaces taken from
 * VideoMediaPlayer. NowXYRate picks one of four size presets and NowXYScale multiplies it. Buttons
 * set the static NowXYRate and then send ScreenScaleChange to this object, which gives the left
 * and right plane and cinema videos one common size. Start requires VideoMediaPlayer.instance and
 * its Videos array to exist already.
 */
using UnityEngine;

public class ScreenControl : MonoBehaviour {
    
    /// <summary>
    /// Static, so ScreenRate instances read and write it directly; it defaults to 3 in Start.
    /// </summary>
    public static int NowXYRate;
    public static float NowXYScale;
    GameObject videoPlaneLeft;
    GameObject videoPlaneRight;
    GameObject videoCinemaLeft;
    GameObject videoCinemaRight;
    float[] ScaleX;
    float[] ScaleY;

    void Start () {
        videoPlaneLeft = VideoMediaPlayer.instance.Videos[(int)VideoPos.PlaneL];
        videoPlaneRight = VideoMediaPlayer.instance.Videos[(int)VideoPos.PlaneR];
        videoCinemaLeft = VideoMediaPlayer.instance.Videos[(int)VideoPos.CinemaL];
        videoCinemaRight = VideoMediaPlayer.instance.Videos[(int)VideoPos.CinemaR];

        NowXYRate = 3;
        NowXYScale = 1f;
        ScaleX = new float[4];
        ScaleY = new float[4];
        // All presets share width 14 and derive height from the ratio: 4:3 gives 10.5, 16:9 gives
        // 7.875, 1.85:1 about 7.57 and 2.35:1 about 5.96.
        ScaleX[0] = 14f;    ScaleX[1] = 14f;    ScaleX[2] = 14f;    ScaleX[3] = 14f;
        ScaleY[0] = ScaleX[0] / 4f * 3f;
        ScaleY[1] = ScaleX[1] / 16f * 9f;
        ScaleY[2] = ScaleX[2] / 1.85f * 1f;
        ScaleY[3] = ScaleX[3] / 2.35f * 1f;
    }
	
    public void ScreenScaleChange() {
        // In flat 2D mode, index 3 means the video's own size instead of the 2.35:1 preset. Every
        // other case indexes the table, so NowXYRate must stay within 0..3.
        if (DataBundle.m_eScreenMode == EScreen.D2 && NowXYRate == 3)
        {
            Vector2 temp = VideoMediaPlayer.instance.GetVideoOriScale();
            // A zero size from GetVideoOriScale leaves every screen at its current scale.
            if (temp != Vector2.zero)
            {
                // Depth stays 1 and both width and height are multiplied by NowXYScale, keeping
                // the source aspect.
                videoPlaneLeft.transform.localScale = new Vector3(temp.x * NowXYScale, temp.y * NowXYScale, 1f);
                videoPlaneRight.transform.localScale = new Vector3(temp.x * NowXYScale, temp.y * NowXYScale, 1f);
                videoCinemaLeft.transform.localScale = new Vector3(temp.x * NowXYScale, temp.y * NowXYScale, 1f);
                videoCinemaRight.transform.localScale = new Vector3(temp.x * NowXYScale, temp.y * NowXYScale, 1f);
            }
        }
        else
        {
            // Example: NowXYRate 1 with NowXYScale 1 sets each surface to 14 x 7.875.
            videoPlaneLeft.transform.localScale = new Vector3(ScaleX[NowXYRate] * NowXYScale, ScaleY[NowXYRate] * NowXYScale, 1f);
            videoPlaneRight.transform.localScale = new Vector3(ScaleX[NowXYRate] * NowXYScale, ScaleY[NowXYRate] * NowXYScale, 1f);
            videoCinemaLeft.transform.localScale = new Vector3(ScaleX[NowXYRate] * NowXYScale, ScaleY[NowXYRate] * NowXYScale, 1f);
            videoCinemaRight.transform.localScale = new Vector3(ScaleX[NowXYRate] * NowXYScale, ScaleY[NowXYRate] * NowXYScale, 1f);
        }
    }

    void SetScreenRateUI() {
        // FindObjectsOfType returns only active objects, so ratio buttons on inactive objects are
        // not refreshed.
        foreach (ScreenRate rate in FindObjectsOfType<ScreenRate>())
            rate.Refresh();
    }

    void SetMovieQualityUI() {
        foreach (SettingQuality quality in FindObjectsOfType<SettingQuality>())
            quality.Refresh();
    }
}
