/*
 * Starts native knock detection and turns each incoming Knocked message into a GetKnockEvent
 * notification.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using AOT;

//Instance of system component
public class iOS_KnockCtl : MonoBehaviour {

	private bool knocked = false;

	[DllImport ("__Internal")]
	public static extern void iOS_startDetectKnock();
	
	public event Action GetKnockEvent;
	public void Knocked(string message){
		GetKnockEvent ();
	}
		
}
