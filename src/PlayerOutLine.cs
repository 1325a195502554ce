/*
 * Turns a "Cursor"-tagged collider entering or leaving this trigger into PlayerShow or PlayerHide.
 * The message goes with SendMessage to CPU alone and is broadcast to PlayerMenu and PlayerBundle
 * and their children. Start looks up these objects once.
 */
using UnityEngine;

public class PlayerOutLine : MonoBehaviour {

	private GameObject CPU;
	private GameObject PlayerBundle;
	private GameObject PlayerMenu;

	void Start () 
	{	
		CPU = GameObject.Find("CPU");
		PlayerMenu = GameObject.Find("PlayerMenu");
		PlayerBundle = GameObject.Find("PlayerBundle");
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Cursor")
		{
			CPU.SendMessage("PlayerShow");
			PlayerMenu.BroadcastMessage("PlayerShow");
			PlayerBundle.BroadcastMessage("PlayerShow");
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Cursor")
		{
			CPU.SendMessage("PlayerHide");
			PlayerMenu.BroadcastMessage("PlayerHide");
			PlayerBundle.BroadcastMessage("PlayerHide");
		}
	}
}
