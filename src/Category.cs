/*
 * A tab of the online lists. SetCatagory gives it its index and title. When the user gazes at it,
 * one of two things happens. If the category needs a login and nobody is logged in, it opens a
 * dialog. Otherwise it resets the paging, builds the category's request URL in DataBundle, and
 * asks Control to load that list.
 */
using UnityEngine;

// A tab of the online categories: it shows its category's name, and a gaze on it loads that list.
public class Category : MonoBehaviour
{
	/// <summary>
	/// The index stays 0 until SetCatagory gives the tab its place.
	/// </summary>
	int index;

	void Start()
	{
		GetComponent<EyeButton>().SetDelegate(OnSelect);
	}

	public void SetCatagory(int index, string name)
	{
		this.index = index;
		GetComponent<TextMesh>().text = name;
	}

	void CallLogin()
	{
		GameObject.Find("Control").SendMessage("SendNativeLogin");
	}

	void OnSelect()
	{
		// A category marked 1 in categoryNeedLogin is refused while UserID is "0" (DataBundle's
		// starting value) or empty. CallLogin is passed to the dialog, and it sends
		// SendNativeLogin to Control.
		if (MovieJSON.categoryNeedLogin[index] == 1 && (DataBundle.UserID == "0" || DataBundle.UserID == string.Empty))
		{
			VideoMediaPlayer.instance.SetDialogBox(true, CallLogin, null, LanguageChange.instance.LookupByIndex("53"), LanguageChange.instance.LookupByIndex("54"), LanguageChange.instance.LookupByIndex("55"));
			return;
		}
		bool downloads = DataBundle.DataType == EDataType.DOWN || DataBundle.DataType == EDataType.IOSDOWN;	// the downloads tab keeps the device's list
		VideoMediaPlayer.instance.SetMovieBox(1);
		if (!downloads)
			DataBundle.DataType = EDataType.ONLINE;
		DataBundle.NowOnlieNum = index;
		// Paging starts over from the first item before the URL is built. With the default count
		// of 4, the request carries limit=0 and offset=4.
		DataBundle.dataIndex = 0;
		MovieBar.movieNow = 0;
		DataBundle.vMd = MovieJSON.MakeKeyMD5();
		DataBundle.NowJSONURL = MovieJSON.categoryUrl[index] + "?vm_idx=" + DataBundle.UserID + "&cate_code=" + MovieJSON.categoryCode[index] + "&orderby=2" + "&limit=" + DataBundle.dataIndex + "&offset=" + DataBundle.count + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent + "&lang=" + DataBundle.MyLanguage;
		DataBundle.Where = "Category";
		// The downloads tabs reload through CallPageDown and every other tab through CallMovies,
		// both on Control.
		GameObject.Find("Control").SendMessage(downloads ? "CallPageDown" : "CallMovies");
		VideoMediaPlayer.instance.SetTopFocus(true, transform);
	}
}
