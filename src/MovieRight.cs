/*
 * While a collider tagged "Stick" is inside this trigger, every physics step sends "MoveRight" to
 * the object named "Control".
 */
using UnityEngine;
using UnityEngine.UI;

public class MovieRight : MonoBehaviour {
    private bool isLook;

	// Use this for initialization
	void Start () {
        isLook = false;
    }
	
	void FixedUpdate () {
        if (isLook) {
            GameObject.Find("Control").SendMessage("MoveRight");
        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Stick") {
            isLook = true;

        }
    }

    /// <summary>
    /// Clearing the flag here stops the repeated messages once the stick leaves.
    /// </summary>
    void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == "Stick") {
            isLook = false;
        }
    }
}
