/*
 * Turns a horizontal bar into a gaze-driven slider that sets ScreenControl.NowXYScale. While the
 * static isTargetOn flag is true, each physics step casts a ray forward from the Head object,
 * moves a marker to where it hits, and fills the bar from its left edge up to that marker. The
 * fill fraction becomes the scale value, which is shown as text and announced to the Control
 * object. A collider tagged "Stick" leaving the trigger turns the slider off.
 */
using UnityEngine;

public class ScaleBar : MonoBehaviour {

    public static bool isLookbar;
    public static bool isTargetOn;
    private GameObject head;
    private GameObject scaleTarget;
    private GameObject scaleNowBar;
    private GameObject scaleTargetText;
    private GameObject scaleTargetButton;
    private GameObject Control;
    private float nowPercent;
    private float nowscale;

	// Use this for initialization
	void Start () {
        head = GameObject.Find("Head");
        scaleTarget = GameObject.Find("ScaleTarget");
        scaleNowBar = GameObject.Find("ScaleNowBar");
        scaleTargetText = GameObject.Find("ScaleTargetText");
        scaleTargetButton = GameObject.Find("ScaleTargetButton");
        Control = GameObject.Find("Control");

        isTargetOn = false;
        nowPercent = 0.5f;
        // The marker starts at the bar's centre, matching the initial fraction of 0.5.
        scaleTarget.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
        nowscale = transform.localScale.x * nowPercent;
        scaleNowBar.transform.localScale = new Vector3(nowscale, transform.localScale.y + 0.02f, transform.localScale.z);
        // Left edge is x minus half the width, so the fill grows rightward: width 2 and fraction
        // 0.5 give fill width 1 centred at x - 0.5.
        scaleNowBar.transform.localPosition = new Vector3(transform.localPosition.x - transform.localScale.x / 2 + nowscale / 2, transform.localPosition.y, transform.localPosition.z);
	}
	
	void FixedUpdate () {

        if (isTargetOn) {
            RaycastHit hit;
            Vector3 fwd = head.transform.TransformDirection(Vector3.forward);

            // A miss beyond 13 units leaves the marker, fill and scale unchanged.
            if (Physics.Raycast(head.transform.position, fwd, out hit, 13f)) {

                Vector3 v = hit.point;
                scaleTarget.transform.position = new Vector3(v.x, v.y, v.z);
                // Only the hit's local x is kept, so the marker stays on the bar's local y and z.
                scaleTarget.transform.localPosition = new Vector3(scaleTarget.transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);

                // The fraction is not clamped, so a hit past either end of the bar gives a value
                // below 0 or above 1.
                nowPercent = (scaleTarget.transform.localPosition.x - transform.localPosition.x + transform.localScale.x / 2) / transform.localScale.x;
                nowscale = transform.localScale.x * nowPercent;
                scaleNowBar.transform.localScale = new Vector3(nowscale, transform.localScale.y + 0.02f, transform.localScale.z);
                scaleNowBar.transform.localPosition = new Vector3(transform.localPosition.x - transform.localScale.x / 2 + nowscale / 2, transform.localPosition.y, transform.localPosition.z);
                // The value truncates to tenths: a fraction of 0.5 gives 15 × 0.5 = 7.5, cut to 7,
                // so 0.5 + 0.7 = 1.2. Fractions from 0 to 1 map to 0.5 through 2.0.
                ScreenControl.NowXYScale = 0.5f + (int)(15f * nowPercent) / 10f;
                scaleTargetText.GetComponent<TextMesh>().text = ScreenControl.NowXYScale.ToString();

                Control.SendMessage("ScreenScaleChange");
            }
        }
	}

    void OnTriggerExit(Collider other)
    {
        
        // Clearing the static flag stops the FixedUpdate tracking.
        if (other.gameObject.tag == "Stick") {
            isTargetOn = false;
            scaleTargetButton.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
