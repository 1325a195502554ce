/*
 * Runs a dwell-to-select blink on this object. When a collider tagged "Stick" enters, the renderer
 * flickers faster and faster for limitTime seconds. If the contact lasts that long, the object is
 * scaled to 1.6 and the shared ScaleBar.isTargetOn flag is set. The trigger callbacks arm and
 * cancel the timer, and FixedUpdate advances it and drives the flicker.
 */
using UnityEngine;

public class ScaleTarget : MonoBehaviour {

    private bool isLookButton;
    private float lookTime;
    private float limitTime;
    private float cosXVal;

    private Color tempColor;
    Color firstColor;

    private void Start () {
        isLookButton = false;
        lookTime = 0;
        limitTime = 0.6f;
        tempColor = Color.white;
	}

	/// <summary>
	/// tempColor is not applied to any material here; its alpha is used only against the 0.5
	/// threshold that shows or hides the renderer.
	/// </summary>
	private void FixedUpdate () {
        if (isLookButton) {
            lookTime += Time.deltaTime;
            // cosXVal is progress from 0 to 1. The three bands give one flash in the first half,
            // one in the next quarter and two in the last quarter. For example, at lookTime 0.15 s
            // cosXVal is 0.25, and alpha is (1 - cos π) / 2 = 1.
            cosXVal = lookTime / limitTime;
            if (cosXVal < 0.5f)
            {
                tempColor.a = (1 - Mathf.Cos((cosXVal) * Mathf.PI * 4.0f)) / 2;
            }
            else if (cosXVal < 0.75f)
            {
                tempColor.a = (1 - Mathf.Cos((cosXVal - 0.5f) * Mathf.PI * 8.0f)) / 2;
            }
            else if (cosXVal < 1f)
            {
                tempColor.a = (1 - Mathf.Cos((cosXVal - 0.75f) * Mathf.PI * 16.0f)) / 2;
            }
            if (lookTime >= limitTime)
            {
                lookTime = 0;
                isLookButton = false;
                tempColor.a = 1.0f;
                transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                // While this flag stays true, OnTriggerEnter will not re-arm the button.
                ScaleBar.isTargetOn = true;
            }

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
            if (!ScaleBar.isTargetOn)
            {
                if (DataBundle.VideoMesh != "Sphere" && DataBundle.VideoMesh != "Half")
                {
                    isLookButton = true;
                    tempColor.a = 1.0f;
                    GetComponent<Renderer>().enabled = true;
                }
            }
        }
    }
    private void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == "Stick")
        {
            // When isIMGDefault[22] is true the exit is ignored, so a blink already started keeps
            // running and can still complete after the stick leaves.
            if (!DefaultControl.isIMGDefault[22])
            {
                lookTime = 0;
                isLookButton = false;
                tempColor.a = 1.0f;
                GetComponent<Renderer>().enabled = true;
            }
        }
    }
}
