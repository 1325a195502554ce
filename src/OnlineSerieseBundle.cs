/*
 * Shows or hides the series view that sits over the online tabs, with a title and a gaze back
 * button. SetOnlineSeries switches the view by scale and position, and it swaps the top focus and
 * the Online group at the same time. OnPrevButton closes the view and rebuilds the My-page tabs
 * from the first page. In the OnlineVideo or Heart sections it then requests the list again
 * through Control.
 */
using UnityEngine;

public class OnlineSerieseBundle : MonoBehaviour {

	public EyeButton PrevButton;
	public TextMesh TitleText;
	
	private GameObject Control;

	void SetTitle(string title){
		// The title goes through LineBreakingByCount with 64, 2 and "..." before it is displayed.
		TitleText.text = LanguageChange.LineBreakingByCount(title, 64, 2, "...");
	}

	void OnPrevButton(){

		SetOnlineSeries(false);
		OnlineBundle.ResetCategoryMenu(CategoryMenu.My);
		MovieJSON.catagoryStartIndex = 0;
		OnlineBundle.ResetCatagories();
		DataBundle.dataIndex = DataBundle.PrevDataIndex;
		
		// In any other section, only the tabs are reset and no request is sent.
		if(DataBundle.NowMain == EMain.OnlineVideo){
			DataBundle.vMd = MovieJSON.MakeKeyMD5();
			DataBundle.NowJSONURL = MovieJSON.categoryUrl[DataBundle.NowOnlieNum]+
			"?vm_idx="+DataBundle.UserID+
				"&cate_code="+MovieJSON.categoryCode[DataBundle.NowOnlieNum]+"&orderby=2"+
					"&limit=" + DataBundle.dataIndex + 
					"&offset="+ DataBundle.count+
					"&device_id="+DataBundle.uniqueDeviceID + 
					"&vMd="+DataBundle.vMd + 
					"&vSt="+DataBundle.vSt + 
					"&vrAgent="+DataBundle.UserAgent + 
					"&lang="+DataBundle.MyLanguage;
			DataBundle.Where = "OnlineSerieseBundle1";
			Control.SendMessage("CallMovies");
			
		}else if(DataBundle.NowMain == EMain.Heart){

			DataBundle.vMd = MovieJSON.MakeKeyMD5();
			DataBundle.NowJSONURL = MovieJSON.categoryUrl[DataBundle.NowOnlieNum]+
				"?vm_idx="+DataBundle.UserID+
					"&cate_code="+MovieJSON.categoryCode[DataBundle.NowOnlieNum]+"&orderby=2"+
					"&limit=" + DataBundle.dataIndex + 
					"&offset="+ DataBundle.count+
					"&device_id="+DataBundle.uniqueDeviceID + 
					"&vMd="+DataBundle.vMd + 
					"&vSt="+DataBundle.vSt + 
					"&vrAgent="+DataBundle.UserAgent + 
					"&lang="+DataBundle.MyLanguage;
			DataBundle.Where = "OnlineSerieseBundle1";
			Control.SendMessage("CallMovies");
			
		}
		
	}
	

	// Use this for initialization
	void Start () {
		
		Control = GameObject.Find("Control");

		PrevButton.SetDelegate(OnPrevButton);

	}

	public void SetOnlineSeries(bool active, string title = null){

		PrevButton.enable = active;

		if(active) {
			
			VideoMediaPlayer.instance.SetTopFocus(false);
			// VideoType is 1 while the series view is open and 0 otherwise.
			DataBundle.VideoType = 1;
			// Shown and hidden by scale rather than SetActive, so this component keeps running and
			// PrevButton keeps its delegate; when hidden, the view also moves up 20 units.
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(0f,0f,0f);
			if(DataBundle.NowMain==EMain.OnlineVideo) Control.SendMessage("HideObject", "Online");

			SetTitle (title);

		} else {
			
			VideoMediaPlayer.instance.SetTopFocus(true);
			
			DataBundle.VideoType = 0;
			gameObject.transform.localScale = Vector3.zero;
			gameObject.transform.localPosition = new Vector3(0f,20f,0f);
			// The Online group is only touched in the OnlineVideo section; other sections keep
			// their own visibility.
			if(DataBundle.NowMain==EMain.OnlineVideo) Control.SendMessage("ShowObject", "Online");
		}
	}
}
