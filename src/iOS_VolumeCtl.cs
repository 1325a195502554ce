/*
 * Caches the device volume read from native. The constructor and GetVolume refresh the cache;
 * ChangeVolume sets the cache before asking native to apply the value, so volume holds the
 * requested value rather than a re-read.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using AOT;

//Instance of system component
public class iOS_VolumeCtl {
    
    [DllImport ("__Internal")]
    private static extern float iOS_requestCurrentVolume();
    
    [DllImport ("__Internal")]
    private static extern void iOS_requestChangeVolume(float value);

    public float volume;

    // Use this for initialization
    public iOS_VolumeCtl () {
        volume = iOS_VolumeCtl.iOS_requestCurrentVolume();
    }

    public float GetVolume(){
       volume = iOS_VolumeCtl.iOS_requestCurrentVolume();
       return volume;
    }

    public void ChangeVolume(float value){
       volume = value;
       iOS_VolumeCtl.iOS_requestChangeVolume(value);
    }
    
}
