/*
 * While a "Stick"-tagged collider stays inside this trigger, every physics step finds the object
 * named "Control" and sends it "MoveLeft".
 */
using UnityEngine;

public class MovieLeft : MonoBehaviour
{
	private bool isLook;

	void Start ()
	{
		isLook = false;
	}//END Start ()

	void FixedUpdate ()
	{
		if(isLook)
		{
			GameObject.Find("Control").SendMessage("MoveLeft");
		}
	}//END FixedUpdate

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Stick")
		{
			isLook = true;
		}
	}//END OnTriggerEnter
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Stick")
		{
			isLook = false;
		}
	}//END OnTriggerExit
}
