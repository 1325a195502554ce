/*
 * An empty component whose per-frame Update does nothing.
 */
using UnityEngine;
using AOT;

public class iOSTextureUpDown : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
	}
}
