/*
 * Declares controller connection states with explicit values and a gaze enter, exit and trigger
 * interface.
 */
using UnityEngine;

public enum GvrConnectionState {
	Disconnected = 0,
	Scanning = 1,
	Connecting = 2,
	Connected = 3,
	Error = 4,
}
//GoogleVR Gaze 기능 관련 Interface.
public interface IGvrGazeResponder {
	void OnGazeEnter();
	void OnGazeExit();
	void OnGazeTrigger();
}
