/*
 * Loads metadata for one source of local videos from the native side, selected by the integer tag
 * in mod. LoadLocalVideos starts native indexing; native then reports the count through
 * SetNumberOfVideos and signals FinishLoading("INDEXING"), which sizes the arrays and requests six
 * attributes per video. Replies arrive one at a time through the Set methods, each filling the
 * next slot for its own attribute. A coroutine polls the per-attribute counters until every slot
 * is filled, then raises FinishToLoadVideoInfo.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class iOSVideoLoader : MonoBehaviour {
	
	public event Action FinishToLoadVideoInfo;
	public event Action FinishToLoadVideoFile;
	public bool onLoading = true;
	/// <summary>
	/// Passed as the tag on every native call so native knows which video source this loader reads.
	/// </summary>
	public int mod = 1;
	
	#region Import Native Methods
	[DllImport ("__Internal")]
	private static extern void iOS_initPlugin(int tag);
	[DllImport ("__Internal")]
	private static extern void iOS_requestReload(int tag);
	[DllImport ("__Internal")]
	private static extern void iOS_requestVideoPath(int tag, int index);
	[DllImport ("__Internal")]
	private static extern void iOS_requestVideoThumbPath(int tag, int index);
	[DllImport ("__Internal")]
	private static extern void iOS_requestVideoName(int tag, int index);
	[DllImport ("__Internal")]
	private static extern void iOS_requestVideoDate(int tag, int index);
	[DllImport ("__Internal")]
	private static extern void iOS_requestVideoPlayTime(int tag, int index);
	[DllImport ("__Internal")]
	private static extern void iOS_requestVideo(int tag, int index);
	[DllImport ("__Internal")]
	private static extern void iOS_requestVideoSize(int tag, int index);
    [DllImport ("__Internal")]
	private static extern void iOS_requestVideoDRM(int tag, int index);
	#endregion
	public int numberOfVideos;
	private int index = 0;
	/// <summary>
	/// One write cursor per attribute, with slot 2 advanced together with slot 1 in SetThumbImage;
	/// each reply fills the next slot rather than a slot it names, so replies for one attribute
	/// must arrive in index order.
	/// </summary>
	private int[] indexs = new int[7];
	
	public VIDEO_INFO[] info;
	public string[] originalPaths;
	
	public void LoadLocalVideos(){
		onLoading = true;
		iOS_initPlugin(mod);
	}
	
	public void LoadVideoFile(int index){
		iOS_requestVideo(mod, index);
	}
	
	bool FileExist(string path){
		if(System.IO.File.Exists(path)){
			return true;
		}else{
			return false;
		}
	}

	#region Receive Message From Native.
	/// <summary>
	/// Unparsable text yields zero, so FinishLoading builds empty arrays and the coroutine finishes
	/// on its first check.
	/// </summary>
	public void SetNumberOfVideos(string num){

		try{
			numberOfVideos = int.Parse(num);
		}catch{
			numberOfVideos = 0;
		}
	}

	public void OnLoading(string log){
		if(log.Equals("INDEXING")){
			
		}else if(log.Equals("VIDEO")){
			
		}
	}

	public void FinishLoading(string log){
		if (log.Equals("INDEXING")) {
			
			if(numberOfVideos < 0){
				return;
			}
			info = new VIDEO_INFO[numberOfVideos];
			originalPaths = new string[numberOfVideos];
			indexs = new int[7];
			index = 0;
			// For three videos this issues eighteen native requests, six for each index from 0 to
			// 2.
			while(index < numberOfVideos){
				info[index] = new VIDEO_INFO();
				iOS_requestVideoPath(mod, index);
				iOS_requestVideoName(mod, index);
				iOS_requestVideoThumbPath(mod, index);
				iOS_requestVideoPlayTime(mod, index);
				iOS_requestVideoSize(mod, index);
                iOS_requestVideoDRM(mod, index);
				index ++;
			}

            StartCoroutine(CheckPluginCallBack());
		}
	}
    
    /// <summary>
    /// Checks once per frame until every counter has reached numberOfVideos, then clears onLoading
    /// before raising the event.
    /// </summary>
    IEnumerator CheckPluginCallBack()
    {
		while (true)
        {
            if (indexs[0] < numberOfVideos  //video path
                || indexs[1] < numberOfVideos //video thumb
                || indexs[2] < numberOfVideos  //thumb exist
                || indexs[3] < numberOfVideos //name
                || indexs[4] < numberOfVideos //playtime
                || indexs[5] < numberOfVideos //filesize
		        || indexs[6] < numberOfVideos ) { //DRM
                
                yield return null;
            }
            else
            {
                onLoading = false;
                FinishToLoadVideoInfo();
                
                break;
            }
        }
    }
	
	public void ReceiveError(){
		
	}
	
	public void StartVideo(string message){
		FinishToLoadVideoFile();
	}
	
	/// <summary>
	/// Keeps the raw path in originalPaths and an absolute URI form in info, since Uri throws
	/// UriFormatException on a relative path.
	/// </summary>
	public void SetVideoPath(string path){
		originalPaths[indexs[0]] = path;
		Uri fileURL = new Uri(path);
		string finalPath = fileURL.AbsoluteUri;
		info[indexs[0]].path = finalPath;
		indexs[0]++;
	}
	
	public void SetThumbImage(string path){
		info[indexs[1]].thumbPath = path;
		indexs [1]++;
        indexs[2]++;
	}
	
	public void SetVideoName(string name){
		info[indexs[3]].name = name;
		indexs[3]++;
	}
	
	public void SetPlayTime(string time){
		info[indexs[4]].time = time;
		indexs[4]++;
	}
	
	public void SetVideoSize(string size){
		info[indexs[5]].filesize = size;
		indexs[5] ++;
	}

    public void SetVideoDRM(string drm){
		info[indexs[6]].drm = drm;
		indexs[6] ++;
	}
	#endregion
}
