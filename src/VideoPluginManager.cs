using UnityEngine;
using System.Collections.Generic;

// The app's facade to the phone: each call goes to the iOS plug-in (iOSPluginCtl) that matches it.
public class VideoPluginManager
{
	static VideoPluginManager instance;
	public static VideoPluginManager Instance
	{
		get
		{
			if (instance == null)
				instance = new VideoPluginManager();
			return instance;
		}
	}

	HashSet<int> heartList = new HashSet<int>();

	iOSPluginCtl Plugin
	{
		get { return iOSPluginCtl.GetInstance(); }
	}

	public int GetNetworkType()
	{
		return Plugin.IOS_GetNetworkType();
	}

	public int GetMenuID()
	{
		return Plugin.IOS_GetMenuID();
	}

	// Reads the screen brightness and the volume into the 0-10 and 0-9 steps of their icons.
	public float GetBright()
	{
		float bright = Plugin.GetBright();
		DataBundle.BrightNUM = Mathf.RoundToInt(bright * 10f);
		DataBundle.VolumeNUM = Mathf.RoundToInt(Plugin.GetVolume() * 9f);
		return bright;
	}

	// The device plays protected videos through its own DRM layer from the same address.
	public string GetDRMURL(string url)
	{
		return url;
	}

	public void SetHeartList(int vv_idx, int heart)
	{
		if (heart == 1)
			heartList.Add(vv_idx);
		else
			heartList.Remove(vv_idx);
	}

	public bool IsHeart(int vv_idx)
	{
		return heartList.Contains(vv_idx);
	}

	// Loads every video source of the phone again; the plug-in reports through LoadVideoInfosSucceed.
	public void LoadVideoFileInfo()
	{
		iOSPluginCtl plugin = Plugin;
		plugin.finishCam = plugin.finishVideo = plugin.finishApp = plugin.finishDlc = false;
		plugin.infos.Clear();
		plugin.LoadVideoFileInfo();
	}

	public int Downloading(int vv_idx, int vf_idx, string vf_title, string vf_size, string cateName, string vf_thumb, string vv_title)
	{
		return Plugin.IOS_Downloading(vv_idx, vf_idx, vf_title, vf_size, cateName, vf_thumb, vv_title);
	}

	public int DownloadingFiles(int vv_idx)
	{
		return Plugin.IOS_DownloadingFiles(vv_idx);
	}

	public int DownloadingDataFirst()
	{
		return Plugin.IOS_DownloadingDataFirst();
	}

	public void DownloadingData()
	{
		Plugin.IOS_DownloadingData();
	}

	public int GetDownloadState(int vf_idx)
	{
		return Plugin.IOS_GetDownloadState(vf_idx);
	}

	public int GetDownloadStateFiles(int vv_idx)
	{
		return Plugin.IOS_GetDownloadStateFiles(vv_idx);
	}

	public void DeleteDownloadContent(int vv_idx, int vf_idx)
	{
		Plugin.IOS_DeleteDownloadContent(vv_idx, vf_idx);
	}
}

public class VideoPlugin
{
	public static class DRMType
	{
		public const int NONE = 0;
	}
}
