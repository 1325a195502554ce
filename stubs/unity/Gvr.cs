/*
 * Stand-in for the Google VR SDK: the viewer's settings as plain state (no rendering, no sensors).
 * The viewer's head is its child object "Head", which carries GvrHead.
 */
using UnityEngine;

public class GvrViewer : MonoBehaviour
{
    public enum DistortionCorrectionMethod { None, Unity }

    static GvrViewer instance;
    public static GvrViewer Instance
    {
        get { if (instance == null) instance = FindObjectOfType<GvrViewer>(); return instance; }
    }

    public bool EnableSettingsButton;
    public bool VRModeEnabled = true;
    public DistortionCorrectionMethod DistortionCorrection = DistortionCorrectionMethod.Unity;
}

public class GvrHead : MonoBehaviour
{
}

namespace Gvr.Internal
{
    public class ControllerState
    {
    }
}
