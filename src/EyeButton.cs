/*
 * Turns a collider tagged "Stick" resting on this object into a timed press. OnTriggerEnter starts
 * the timing only when the button is enabled and the optional TriggerEnable callback allows it.
 * FixedUpdate then builds up time and blinks the renderer faster and faster until limitTime
 * passes. At that point it plays "soundclick" and calls whichever delegate was set last.
 * OnTriggerExit cancels the timing and shows the renderer again.
 */
using UnityEngine;

[AddComponentMenu("Eye/UI/Button")]
public class EyeButton : MonoBehaviour
{
	public delegate void callback();
	public delegate void callbackPI(int pi);
	
	public delegate bool TriggerEnable();
	
	public bool bTriggerStay = false;
	
	/// <summary>
	/// True while a press is being timed; it is cleared when the press fires, so another press
	/// needs a fresh enter.
	/// </summary>
	private bool isLookButton = false;
	private float lookTime = 0;
	private float limitTime;
	private float cosXVal; //제어값은 0 ~ 1
	public bool enable = true;
	
	private Color tempColor;
	
	private callback m_cb = null;
	private callbackPI m_cbPI = null;
	private TriggerEnable m_triggerEnableCB = null;
	
	/// <summary>
	/// Passed to a callbackPI delegate when the press fires.
	/// </summary>
	public int index = 0;
	
	/// <summary>
	/// The two overloads clear each other, so only one delegate kind is ever held.
	/// </summary>
	public void SetDelegate(callback cb)
	{
		m_cb = cb;
		m_cbPI = null;
	}
	
	public void SetDelegate(callbackPI cb)
	{
		m_cb = null;
		m_cbPI = cb;
	}
	
	public void SetTriggerEnable(TriggerEnable cb)
	{
		m_triggerEnableCB = cb;
	}
	
	void Start()
	{
		isLookButton = false;
		lookTime = 0.0f;
		limitTime = 0.6f;
		tempColor = Color.white; 
	}
	
	void FixedUpdate ()
	{
		if(isLookButton == true)
		{
			// Inside FixedUpdate, Time.deltaTime gives the fixed step.
			lookTime += Time.deltaTime;
			
			cosXVal = lookTime / limitTime;
			// Each band blinks faster: 0–0.5 gives one cosine cycle, 0.5–0.75 one cycle, 0.75–1
			// two cycles. For example, cosXVal 0.125 gives alpha 0.5 and 0.25 gives alpha 1.
			if(cosXVal < 0.5f)
				tempColor.a = (1.0f - Mathf.Cos(cosXVal * Mathf.PI * 4)) / 2.0f;
			else if(cosXVal < 0.75f)
				tempColor.a = (1.0f - Mathf.Cos((cosXVal-0.5f) * Mathf.PI * 8)) / 2.0f;
			else if(cosXVal < 1.00f)
				tempColor.a = (1.0f - Mathf.Cos((cosXVal-0.75f) * Mathf.PI * 16)) / 2.0f;
			
			// The state is reset before the callback runs, so the press fires once and ends with
			// the renderer visible.
			if (lookTime >= limitTime)
			{
				GameObject.Find("soundclick").GetComponent<AudioSource>().Play();

				lookTime = 0.0f;
				isLookButton = false;
				tempColor.a = 1.0f;
				
				
				if (m_cb != null)
					m_cb();
				else if (m_cbPI != null)
					m_cbPI(index);
			}
			
			// tempColor is never applied to a material; its alpha only toggles visibility at a 0.5
			// threshold.
			if(tempColor.a > 0.5f)
			{
				this.GetComponent<Renderer>().enabled = true;	
			}
			else
			{
				this.GetComponent<Renderer>().enabled = false;
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Stick" && enable)
		{
			// When the gate returns false, no press starts, but lookTime is left as it was.
			if (m_triggerEnableCB != null)
			{
				if (m_triggerEnableCB() == true)
				{
					tempColor = Color.white;
					isLookButton = true;
					tempColor.a = 1.0f;
					this.GetComponent<Renderer>().enabled = true;
				}
				else
				{
					isLookButton = false;
				}
			}
			else
			{
				tempColor = Color.white;
				isLookButton = true;
				tempColor.a = 1.0f;
				this.GetComponent<Renderer>().enabled = true;
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		// Unlike enter, exit ignores the enable flag.
		if(other.gameObject.tag == "Stick")
		{
			tempColor = Color.white;
			lookTime = 0.0f;
			isLookButton = false;
			tempColor.a = 1.0f;
			this.GetComponent<Renderer>().enabled = true;
		}
	}
}
