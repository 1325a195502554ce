/*
 * Makes this object a dwell button that switches playback to the 180-degree mode. A "Stick"
 * collider entering arms a 0.6 s timer unless the mesh is already "Half", and FixedUpdate flickers
 * the renderer while the timer runs. On completion it plays the click sound and gives only the 180
 * icon its "_sel" sprite. It then asks the Control object to show the half-sphere video, hide the
 * other videos and ratio controls, and records the new mode in DataBundle. Leaving the trigger
 * early cancels the timer and leaves the renderer visible.
 */
using UnityEngine;

public class Screen180 : MonoBehaviour {
    private bool isLookButton;
    private float lookTime;
    private float limitTime;
    private float cosXVal;
    private Color tempColor;
    Color firstColor;

    GameObject Control;

    void Start () {
        isLookButton = false;
        lookTime = 0;
        limitTime = 0.6f;
        tempColor = Color.white;

        Control = GameObject.Find("Control");
	}

	void FixedUpdate () {
        if (isLookButton) {
            lookTime += Time.deltaTime;
            // Alpha follows (1 - cos) / 2, so each band starts and ends at 0. The renderer is
            // therefore hidden right after entry and flashes once, once, then twice as progress
            // nears 1.
            cosXVal = lookTime / limitTime;
            if (cosXVal < 0.5f)
            {
                tempColor.a = (1 - Mathf.Cos((cosXVal) * Mathf.PI * 4f)) / 2;
            }
            else if (cosXVal < 0.75f)
            {
                tempColor.a = (1 - Mathf.Cos((cosXVal - 0.5f) * Mathf.PI * 8f)) / 2;
            }
            else if (cosXVal < 1f)
            {
                tempColor.a = (1 - Mathf.Cos((cosXVal - 0.75f) * Mathf.PI * 16f)) / 2;
            }

            // Inside FixedUpdate, Time.deltaTime is the fixed step, so this fires on the first
            // step where the summed steps reach 0.6 s. Clearing isLookButton makes the branch run
            // once per dwell.
            if (lookTime >= limitTime) {

                GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
                lookTime = 0;
                isLookButton = false;
                tempColor.a = 1f;

                VideoMediaPlayer.instance.SpriteSetting("icon_format_flat_sel2", GameObject.Find("ScreenPlane"));
                VideoMediaPlayer.instance.SpriteSetting("icon_format_cinema_sel2", GameObject.Find("ScreenCinema"));
                VideoMediaPlayer.instance.SpriteSetting("icon_format_180_sel", GameObject.Find("Screen180"));
                VideoMediaPlayer.instance.SpriteSetting("icon_format_360_sel2", GameObject.Find("Screen360"));

                // SendMessage invokes the named method synchronously on the Control object's
                // components, so these handlers still see the previous DataBundle mode.
                Control.SendMessage("HideObject", "VideoPlane");
                Control.SendMessage("HideObject", "VideoCinema");
                Control.SendMessage("HideObject", "VideoSphere");
                Control.SendMessage("ShowObject", "VideoHalf");
                Control.SendMessage("DefaultShowObject", "Lock");
                Control.SendMessage("DefaultHideObject", "ScR0");
                Control.SendMessage("DefaultHideObject", "ScR1");
                Control.SendMessage("DefaultHideObject", "ScR2");
                Control.SendMessage("DefaultHideObject", "ScR3");
                Control.SendMessage("DefaultHideObject", "ScNB");
                Control.SendMessage("DefaultHideObject", "ScTB");

                // The format buttons' enter handlers compare against VideoMesh, so this button
                // stays inert until another format is chosen.
                DataBundle.VideoMesh = "Half";
                DataBundle.m_eScreenMode = EScreen.D180;
            }

            // After completion alpha is 1, so the button is left visible.
            if (tempColor.a > 0.5f) {
                GetComponent<Renderer>().enabled = true;
            }
            else {
                GetComponent<Renderer>().enabled = false;
            }
        }
    }

    private void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == "Stick") {
            if (DataBundle.VideoMesh != "Half")
            {
                isLookButton = true;
                tempColor.a = 1f;
                GetComponent<Renderer>().enabled = true;
            }
        }
    }
    private void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == "Stick") {
            lookTime = 0;
            isLookButton = false;
            tempColor.a = 1f;
            GetComponent<Renderer>().enabled = true;
        }
    }
}
