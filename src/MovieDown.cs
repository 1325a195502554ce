/*
 * Gaze-dwell download button. While a "Stick"-tagged collider stays inside the trigger,
 * FixedUpdate accumulates time and blinks the renderer ever faster over 0.6 seconds, then plays
 * the click sound and stops. Dwell starts only when the download state is Ready and
 * isIMGDefault[2] is false.
 */
using UnityEngine;

public class MovieDown : MonoBehaviour {

	private bool isLookButton;
	private float lookTime;
	private float limitTime;
	private float cosXVal;
	
	private Color tempColor;
	private Color firstColor;
	
	private GameObject Control;

	void Start () {
		isLookButton = false;
		lookTime = 0.0f;
		limitTime = 0.6f;
		tempColor = Color.white;
		Control = GameObject.Find ("Control");
	}
	
	void FixedUpdate () {
		if (isLookButton == true) {
			lookTime += Time.deltaTime;
			// Progress 0..1. The three phases give one, one, then two blink cycles, and alpha is
			// (1-cos)/2 in 0..1.
			cosXVal = lookTime/limitTime;
			if(cosXVal < 0.5f){
				tempColor.a = (1-Mathf.Cos (cosXVal*Mathf.PI*4))/2;
			}else if(cosXVal < 0.75f){
				tempColor.a = (1-Mathf.Cos ((cosXVal-0.5f)*Mathf.PI*8))/2;
			}else if(cosXVal < 1.0f){
				tempColor.a = (1-Mathf.Cos ((cosXVal-0.75f)*Mathf.PI*16))/2;
			}
			
			if(lookTime >= limitTime) {
				GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
				lookTime = 0.0f;
				isLookButton = false;
				tempColor = DefaultControl.halfColor;
			}
			// The renderer is shown only while alpha is above 0.5, which makes the blink.
			if(tempColor.a > 0.5f)
				GetComponent<Renderer>().enabled = true;
			else
				GetComponent<Renderer>().enabled = false;
		}
	}
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Stick") {
			if(MovieJSON.MovieDownloading == DownloadStat.Ready	&& !DefaultControl.isIMGDefault[2] )
			{
				isLookButton = true;
				tempColor.a = 1.0f;
				this.GetComponent<Renderer>().enabled = true;
			}
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Stick" && !DefaultControl.isIMGDefault[2]) {
			lookTime = 0.0f;
			isLookButton = false;
			tempColor.a = 1.0f;
			this.GetComponent<Renderer>().enabled = true;
		}
	}
}
