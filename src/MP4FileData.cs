/*
 * Holds one video entry as a ScriptableObject: paths, name, time text, thumbnail sprite and size,
 * DRM flag, byte size and index fields.
 */
using UnityEngine;

public class MP4FileData : ScriptableObject {
	
	public string mp4FilesPathOrg;
	public string mp4FilesPath;
	public string mp4FilesName;
	public string mp4FilesTime;
	public Sprite mp4FileThumb;
	public Vector3 mp4ThumbSize;
	public string ThumbPath;
	public int  isDRM;

	public long fileSize;

	public string op1;
	public string op2;
	public int vv_idx;
	public int vf_idx;
	public string vf_title;
}
