/*
 * Makes an object blink faster and faster while a collider tagged Stick stays in its trigger.
 * After 0.6 seconds of unbroken contact it plays a click and stops.
 */
using UnityEngine;

public class DummyButton : MonoBehaviour
{
  bool isLookButton;
  float lookTime;
  float limitTime;
  float cosXVal;
  Color tempColor;
  Color firstColor;
  GameObject Control;

  // Use this for initialization
  void Start ()
  {
    isLookButton = false;
    lookTime = 0.0f;
    limitTime = 0.6f;
    tempColor = Color.white;
  }
	
	// Update is called once per frame
	void FixedUpdate ()
  {
    if (isLookButton)
    {
      lookTime += Time.deltaTime;
      // Progress runs from 0 to 1 over limitTime. Alpha follows (1 - cos)/2: one full fade cycle
      // in the first half, one in the next quarter and two in the last quarter. At 0.25 the alpha
      // is 1. Only whether alpha exceeds 0.5 is used, to switch the renderer on or off.
      cosXVal = lookTime / limitTime;
      if (cosXVal < 0.5f)
      {
        tempColor.a = (1.0f - Mathf.Cos(cosXVal * Mathf.PI * 4.0f)) / 2.0f;
      }
      else if (cosXVal < 0.75f)
      {
        tempColor.a = (1.0f - Mathf.Cos((cosXVal - 0.5f) * Mathf.PI * 8.0f)) / 2.0f;
      }
      else if (cosXVal < 1.0f)
      {
        tempColor.a = (1.0f - Mathf.Cos((cosXVal - 0.75f) * Mathf.PI * 16.0f)) / 2.0f;
      }

      if (lookTime >= limitTime)
      {
        GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
        lookTime = 0.0f;
        isLookButton = false;
        tempColor.a = 1.0f;
      }
      
      if (tempColor.a > 0.5f)
      {
        GetComponent<Renderer>().enabled = true;
      }
      else
      {
        GetComponent<Renderer>().enabled = false;
      }
    }
	}

  void OnTriggerEnter(Collider other)
  {
    if (other.gameObject.tag == "Stick")
    {
      isLookButton = true;
      tempColor.a = 1.0f;
      GetComponent<Renderer>().enabled = true;
    }
  }

  void OnTriggerExit(Collider other)
  {
    if (other.gameObject.tag == "Stick")
    {
      lookTime = 0.0f;
      isLookButton = false;
      tempColor.a = 1.0f;
      GetComponent<Renderer>().enabled = true;
    }
  }
}
