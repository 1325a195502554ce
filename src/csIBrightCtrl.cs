/*
 * Interface for setup and for handling app quit and pause events.
 */
using UnityEngine;

public interface csIBrightCtrl {
	void Init();
	void ProcEventAppQuit();
	void Proc_EventAppPause(bool bVal);
}
