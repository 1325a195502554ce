/*
 * Caches the screen brightness read from native. The constructor and GetBright refresh the cache;
 * ChangeBright sets the cache before asking native to apply the value, so bright holds the
 * requested value rather than a re-read.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using AOT;

//Instance of system component
public class iOS_BrightCtl {
    
    [DllImport ("__Internal")]
    private static extern float iOS_requestCurrentBright();
    
    [DllImport ("__Internal")]
    private static extern void iOS_requestChangeBright(float value);

    public float bright;

    // Use this for initialization
    public iOS_BrightCtl () {
        bright = iOS_BrightCtl.iOS_requestCurrentBright();
       
	}

    public float GetBright(){
       bright = iOS_BrightCtl.iOS_requestCurrentBright();
       return bright;
    }

    public void ChangeBright(float value){
       bright = value;
      iOS_BrightCtl.iOS_requestChangeBright(value);
    }
    
}
