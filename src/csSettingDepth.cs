/*
 * On start, gives every SpriteRenderer under this object a sorting order chosen by exact,
 * case-sensitive name. Bars and markers draw above the default layer, and focus highlights and the
 * selection background draw behind it.
 */
using UnityEngine;

public class csSettingDepth : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		SpriteRenderer[] Children = GetComponentsInChildren<SpriteRenderer> ();
		if (Children != null) 
		{
			for(int i=0; i<Children.Length; i++)
			{
				// Both bar sprites get order 3, so the pointer and target button at 4 draw on top
				// of them.
				if(Children[i].name.Equals("NowBar") || Children[i].name.Equals("ScaleNowBar"))
				{
					Children[i].sortingOrder=3;
				}
				else if(Children[i].name.Equals("NowPoint"))
				{
					Children[i].sortingOrder=4;
				}
				else if(Children[i].name.Equals("ScaleTargetButton"))
				{
					Children[i].sortingOrder=4;
				}
				else if(Children[i].name.Equals("RatioFocus"))
				{
					Children[i].sortingOrder=-1;
				}
				else if(Children[i].name.Equals("barselectbg"))
				{
					Children[i].sortingOrder=-2;
				}
				else if(Children[i].name.Equals("CaptionSizeFocus"))
				{
					Children[i].sortingOrder=-1;
				}
				else if(Children[i].name.Equals("EncodeFocus"))
				{
					Children[i].sortingOrder=-1;
				}
				else
				{
					// Any unlisted name gets 2, which puts it above the highlights and below the
					// bars.
					Children[i].sortingOrder=2;
				}
			}
		}
	}
}
