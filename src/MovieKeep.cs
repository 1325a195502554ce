/*
 * Flickers this object's renderer while a "Stick"-tagged collider stays in its trigger. The
 * flicker starts only when DataBundle.UserID is not "0", and after 0.6 seconds of unbroken contact
 * the "soundclick" audio plays. The trigger callbacks start and cancel the timer, and FixedUpdate
 * advances it. MoveRight and MoveLeft jump between this object's own starting position and the
 * position "MovieLikeButton" had at Start.
 */
using UnityEngine;

public class MovieKeep : MonoBehaviour
{
	private bool isLookButton;
	private float lookTime, limitTime;
	private float cosXVal;
	private Color tempColor;
	private Color firstColor;
	private GameObject Control;
	private Vector3 originPosition, targetPosition;

	void Start ()
	{
		isLookButton = false;
		lookTime = 0f;
		limitTime = 0.6f;
		tempColor = Color.white;
		Control = GameObject.Find("Control");

		originPosition = transform.localPosition;
		targetPosition = GameObject.Find("MovieLikeButton").transform.localPosition;
	}//END Start ()

	void FixedUpdate ()
	{
		if(isLookButton)
		{
			lookTime += Time.deltaTime;
			// cosXVal runs from 0 to 1. Each branch gives (1 - cos)/2, going 0, 1, 0, faster each
			// time: one cycle over the first half, one over the next quarter and two over the last
			// quarter. Example: lookTime 0.15 gives 0.25, so alpha is 1.
			cosXVal = lookTime/limitTime;

			if(cosXVal<0.5f) //0<=cosXVal<1/2
			{
				tempColor.a = (1 - Mathf.Cos(cosXVal * Mathf.PI * 4)) / 2;
			}	
			else if(cosXVal<0.75f) //2/4<=cosXVal<3/4
			{
				tempColor.a = (1 - Mathf.Cos((cosXVal-0.5f) * Mathf.PI * 8)) / 2;
			}
			else if(cosXVal<1.0f) //6/8<=cosXVal<1
			{
				tempColor.a = (1 - Mathf.Cos((cosXVal-0.75f) * Mathf.PI * 16)) / 2;
			}	

			if(lookTime>=limitTime)
			{
				GameObject.Find("soundclick").GetComponent<AudioSource>().Play();	// click sound play
				lookTime = 0;
				isLookButton = false;
				tempColor.a = 1f;
			}

			// Alpha only picks visibility, with above 0.5 shown, so the object blinks rather than
			// fades.
			if(tempColor.a > 0.5f) {
				GetComponent<Renderer>().enabled = true;
			} else {
				GetComponent<Renderer>().enabled = false;
			}
		}
	}//END FixedUpdate

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Stick" && DataBundle.UserID!="0")
		{
			isLookButton = true;
			tempColor.a = 1f;

			GetComponent<Renderer>().enabled = true;
		}
	}//END OnTriggerEnter
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Stick")
		{
			lookTime = 0;
			isLookButton = false;

			tempColor.a = 1f;
			GetComponent<Renderer>().enabled = true;
		}
	}//END OnTriggerExit

	void MoveRight()
	{
		transform.localPosition = targetPosition;
	}
	void MoveLeft()
	{
		transform.localPosition = originPosition;
	}

}
