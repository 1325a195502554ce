/*
 * Drives a paged list bar with a "current/total" label, a row of page-number buttons shown in
 * groups of five, and step and jump arrows. Gaze-button delegates change currentPage. updateList
 * then sets DataBundle.dataIndex and asks the Control object, through SendMessage, to load that
 * page by the route DataBundle.DataType selects. When a result count comes back, SetTotalCount
 * turns dataIndex into currentPage, and ResetPageInfo recomputes totalPage, arrow states and page
 * buttons. The static movieNow, movieMax and totalCount, plus DataBundle.dataIndex and count, are
 * the state shared with other code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MovieBar : MonoBehaviour {

	/// <summary>
	/// Reset to 1 on every page change; SetMovie moves it by whole pages of DataBundle.count.
	/// </summary>
	public static int movieNow;
	public static int playMovieIndex;
	public static int movieMax = 0;
	/// <summary>
	/// Total item count from SetTotalCount; ResetPageInfo derives totalPage from it, and SetMovie
	/// checks it to choose between "n/total" and "0/0".
	/// </summary>
	public static int totalCount;

	public GameObject MovieBarText;//글자
	public GameObject right;
	public GameObject right2;
	public GameObject left;
	public GameObject left2;
	public GameObject Control;
	/// <summary>
	/// Page-number buttons; ReDrawPage labels them with consecutive page numbers starting at the
	/// current group of five.
	/// </summary>
	public List<GameObject> m_pageList;

	/// <summary>
	/// Zero-based page index; the label and the page buttons show it plus one.
	/// </summary>
	private int currentPage;
	private int totalPage;

	private int pageMin;
	private int pageMax;

	/// <summary>
	/// When set, the next SetMovieMax call at dataIndex 0 clears it and returns without resetting
	/// movieNow or the label.
	/// </summary>
	private bool bKeepMovieNow;

	private Color activeColor;
	private Color inActiveColor;

	private float movieBarScale;
	private float movieBarPosition;
	private Vector3 originPosition;
	private Vector3 originScale;

	/// <summary>
	/// Only the single-step arrows get bTriggerStay; the jump arrows do not. Page buttons start
	/// disabled until ReDrawPage enables the ones in range.
	/// </summary>
	void Start () {
		// activeColor tints selectable page numbers; inActiveColor tints numbers past the last
		// page.
		activeColor = new Color32(102,102,102,255);
		inActiveColor = new Color32(48,48,48,255);
		right.GetComponent<EyeButton> ().SetDelegate (onRight);
		right.GetComponent<EyeButton> ().bTriggerStay = true;
		right2.GetComponent<EyeButton>().SetDelegate(onRight2);
		left.GetComponent<EyeButton> ().SetDelegate (onLeft);
		left.GetComponent<EyeButton> ().bTriggerStay = true;
		left2.GetComponent<EyeButton>().SetDelegate(onLeft2);
		this.originScale = this.transform.localScale;
		this.originPosition = this.transform.localPosition;		
		this.currentPage = 0;
		foreach (GameObject go in m_pageList) {
			EyeButton btn = go.GetComponent<EyeButton>();
			btn.SetDelegate(OnCkickPage);
			btn.enable = false;
		}
		
	}

	void CallLogin()
	{
		// Used as the confirm callback of the login dialog that updateList shows when no user is
		// set.
		GameObject.Find ("Control").SendMessage("SendNativeLogin");
		
	}

	/// <summary>
	/// Plays the swipe sound, resets movieNow, then requests the page by data type. For example,
	/// count 10 and currentPage 3 give dataIndex 30.
	/// </summary>
	void updateList () {
		GameObject.Find ("soundswipe").GetComponent<AudioSource> ().Play ();
		switch (DataBundle.DataType) {
		case EDataType.ONLINE:
			movieNow = 1;
			break;
		default:
			movieNow = 1;
			break;
		}
		// The online URLs below send this value as limit and DataBundle.count as offset.
		DataBundle.dataIndex = DataBundle.count * currentPage;
		switch (DataBundle.DataType) {
		case EDataType.ONLINE:
			// An empty UserID or "0" counts as logged out: the dialog (texts 53, 54, 55) offers
			// login and no request is sent.
			if(DataBundle.UserID == string.Empty || DataBundle.UserID == "0")
			{
				VideoMediaPlayer.instance.SetDialogBox(true,this.CallLogin,null
				                                       ,LanguageChange.instance.LookupByIndex("53"),LanguageChange.instance.LookupByIndex("54"),LanguageChange.instance.LookupByIndex("55"));
			}else{				
				if(DataBundle.VideoType == 0)
				{
					if (DataBundle.NowMain == EMain.OnlineVideo)
					{
						// A new vMd key is made before each URL is built, and the same value goes
						// into the query.
						DataBundle.vMd = MovieJSON.MakeKeyMD5();
						// The category comes from NowOnlieNum, which indexes both categoryUrl and
						// categoryCode.
						DataBundle.NowJSONURL	=  MovieJSON.categoryUrl[DataBundle.NowOnlieNum]
							                	+ "?vm_idx="+DataBundle.UserID
								                + "&cate_code=" + MovieJSON.categoryCode[DataBundle.NowOnlieNum]
							                    + "&orderby=2&limit=" + DataBundle.dataIndex
												+ "&offset=" + DataBundle.count
												+ "&device_id=" + DataBundle.uniqueDeviceID
												+ "&vMd=" + DataBundle.vMd
												+ "&vSt=" + DataBundle.vSt
												+ "&vrAgent=" + DataBundle.UserAgent
												+ "&lang=" + DataBundle.MyLanguage;
						// Where tags the request, "moviebar0" for category lists and "moviebar3"
						// for the file list below, before Control's CallMovies runs.
						DataBundle.Where = "moviebar0";
						Control.SendMessage ("CallMovies");
					}else{
						DataBundle.vMd = MovieJSON.MakeKeyMD5();
						DataBundle.NowJSONURL	= MovieJSON.categoryUrl[DataBundle.NowOnlieNum]
							                	+ "?vm_idx="+DataBundle.UserID
								                + "&cate_code=" + MovieJSON.categoryCode[DataBundle.NowOnlieNum]
							                    + "&orderby=2&limit=" + DataBundle.dataIndex
												+ "&offset=" + DataBundle.count
												+ "&device_id=" + DataBundle.uniqueDeviceID
												+ "&vMd=" + DataBundle.vMd
												+ "&vSt=" + DataBundle.vSt
												+ "&vrAgent=" + DataBundle.UserAgent
												+ "&lang=" + DataBundle.MyLanguage;
						DataBundle.Where = "moviebar0";
						Control.SendMessage ("CallMovies");
					}
				}else{
					// A nonzero VideoType lists files under ParentVideoIndex with orderby=1 and no
					// lang parameter.
					DataBundle.vMd = MovieJSON.MakeKeyMD5();
					DataBundle.NowJSONURL = DataBundle.PritaZoUrl
											+ "/new_unity/my_filelist?vm_idx="+DataBundle.UserID
											+ "&vv_idx="+DataBundle.ParentVideoIndex
											+ "&orderby=1&limit="+DataBundle.dataIndex
											+ "&offset="+DataBundle.count
											+ "&device_id="+ DataBundle.uniqueDeviceID
											+ "&vMd="+ DataBundle.vMd
											+ "&vSt="+ DataBundle.vSt
											+ "&vrAgent=" + DataBundle.UserAgent;
					DataBundle.Where = "moviebar3";
					Control.SendMessage ("CallMovies");
				}
				break;
			}
			break;
		// Local, app, camera and IVideo pages skip the login check; both download types require
		// it.
		case EDataType.LOCAL:
			Control.SendMessage ("CallPageLocal");
			break;
		case EDataType.IOSDOWN:
			if(DataBundle.UserID == string.Empty || DataBundle.UserID == "0")
			{
				VideoMediaPlayer.instance.SetDialogBox(true,this.CallLogin,null
				                                       ,LanguageChange.instance.LookupByIndex("53"),LanguageChange.instance.LookupByIndex("54"),LanguageChange.instance.LookupByIndex("55"));
			}else{				
				Control.SendMessage ("CallPageDown");
				break;
			}
			break;
		case EDataType.DOWN:
			if(DataBundle.UserID == string.Empty || DataBundle.UserID == "0")
			{
				VideoMediaPlayer.instance.SetDialogBox(true,this.CallLogin,null
				                                       ,LanguageChange.instance.LookupByIndex("53"),LanguageChange.instance.LookupByIndex("54"),LanguageChange.instance.LookupByIndex("55"));
			}else{				
				Control.SendMessage ("CallPageDown");
				break;
			}
			break;
		case EDataType.APP:
			Control.SendMessage ("CallPageApp");
			break;
		case EDataType.CAMERA:
			Control.SendMessage ("CallPageCamera");
			break;
		case EDataType.IVIDEO:
			Control.SendMessage ("CallPageIVideo");
			break;
		}
	}
	
	/// <summary>
	/// Single-step paging held within 0..totalPage-1; Start does not wire these to any button.
	/// </summary>
	void onRight1()
	{	
		if (currentPage + 1 < totalPage) {
			currentPage ++;
		} else return;
		updateList ();
	}
	
	public void onLeft1()
	{
		if (currentPage - 1 >= 0) {
			currentPage --;
		} else return;
		updateList ();
	}
	
	/// <summary>
	/// Jumps to the start of the next group of five. For example, 7 becomes 12, then 10.
	/// </summary>
	void onRight()
	{	
		if (currentPage < totalPage) {
			currentPage+=5;
			currentPage = (currentPage/5)*5;
		} else return;
		updateList ();
	}
	
	/// <summary>
	/// Goes back to the start of the previous group: 7 becomes 2, then 0. Below 5 it steps back
	/// one, clamped at 0. It always calls updateList, even on page 0.
	/// </summary>
	public void onLeft()
	{
		if (currentPage - 5 >= 0) {
			currentPage-=5;
			currentPage = (currentPage/5)*5;
		}else{
			currentPage--;
			if(currentPage < 0)
				currentPage = 0;
		}
		updateList ();
	}
	
	/// <summary>
	/// Last page; both jumps do nothing while totalPage is 0 or less.
	/// </summary>
	void onRight2()
	{
		if(totalPage <= 0)
			return;
		this.currentPage = totalPage - 1;
		updateList ();
	}
	
	void onLeft2()
	{
		if(totalPage <= 0)
			return;
		this.currentPage = 0;
		updateList ();
	}
	
	/// <summary>
	/// Ceiling division: totalCount 25 with count 10 gives 2 + 1 = 3 pages, and 0 gives 0 pages and
	/// "0/0". DataBundle.count must be nonzero.
	/// </summary>
	void ResetPageInfo()
	{
		totalPage = totalCount / DataBundle.count + (totalCount % DataBundle.count != 0 ? 1:0);
		// Zero-based first page of the current group of five, for example 7 gives 5.
		int page = (currentPage /5) * 5;
		if (page == 0) 
		{
			left.SetActive(false);
			left2.SetActive(false);
		}else{
			left.SetActive(true);
			left2.SetActive(true);
		}

		right.SetActive (true);
		right2.SetActive (true);
		// The right arrows go off when this group reaches the last page. For example, page 0 with
		// totalPage 3 gives 5 >= 3.
		if((page + 5) >= totalPage){
			right.SetActive(false);
			right2.SetActive(false);
		}
		else
		{
			right.SetActive(true);
			right2.SetActive (true);
		}

		if(totalPage > 0)
		{
			MovieBarText.GetComponent<TextMesh>().text = (currentPage + 1).ToString() + "/" + totalPage;
			ReDrawPage(currentPage, totalPage);
		}else{
			MovieBarText.GetComponent<TextMesh>().text = "0/0";
			ReDrawPage(0, 0);
		}

		// The SetActive(false) calls above only mark unavailability: each hidden arrow is switched
		// back on here with its button disabled and the "sel2" sprite, so all four arrows stay
		// visible.
		if(!left.activeSelf)
		{
			left.SetActive(true);
			left.GetComponent<EyeButton>().enable = false;
			VideoMediaPlayer.instance.SpriteSetting("icon_page_pre_sel2", left);
		}
		else
		{
			left.GetComponent<EyeButton>().enable = true;
			VideoMediaPlayer.instance.SpriteSetting("icon_page_pre_sel", left);
		}

		if(!left2.activeSelf)
		{
			left2.SetActive(true);
			left2.GetComponent<EyeButton>().enable = false;
			VideoMediaPlayer.instance.SpriteSetting("icon_page_start_sel2", left2);
		}
		else
		{
			left2.GetComponent<EyeButton>().enable = true;
			VideoMediaPlayer.instance.SpriteSetting("icon_page_start_sel", left2);
		}

		if(!right.activeSelf)
		{
			right.SetActive(true);
			right.GetComponent<EyeButton>().enable = false;
			VideoMediaPlayer.instance.SpriteSetting("icon_page_nxt_sel2", right);
		}
		else
		{
			right.GetComponent<EyeButton>().enable = true;
			VideoMediaPlayer.instance.SpriteSetting("icon_page_nxt_sel", right);
		}

		if(!right2.activeSelf)
		{
			right2.SetActive(true);
			right2.GetComponent<EyeButton>().enable = false;
			VideoMediaPlayer.instance.SpriteSetting("icon_page_end_sel2", right2);
		}
		else
		{
			right2.GetComponent<EyeButton>().enable = true;
			VideoMediaPlayer.instance.SpriteSetting("icon_page_end_sel", right2);
		}
	}

	/// <summary>
	/// currentPage follows the loaded dataIndex, not the clicked value. For example, dataIndex 30
	/// and count 10 give page 3.
	/// </summary>
	void SetTotalCount(int total)
	{
		totalCount = total;
		switch (DataBundle.DataType) {
		case EDataType.ONLINE:
			currentPage = DataBundle.dataIndex / DataBundle.count;
			break;
		default:
			currentPage = DataBundle.dataIndex / DataBundle.count;
			break;
		}

		ResetPageInfo();
	}

	/// <summary>
	/// Acts only on the first page (dataIndex 0): it sets movieNow to 1 if there are items,
	/// otherwise to 0 with a "0/0" label.
	/// </summary>
	void SetMovieMax(int _MaxNum){
		movieMax = _MaxNum;
		if(DataBundle.dataIndex == 0)
		{
			if(bKeepMovieNow)
			{
				bKeepMovieNow = false;
				return;
			}
			if(movieMax > 0){
				movieNow = 1;
				SetMovie(0);
			}else{
				movieNow = 0;
				MovieBarText.GetComponent<TextMesh>().text = "0/0";
				ReDrawPage(0, 0);
			}
		}
	}
	
	/// <summary>
	/// Moves movieNow by _Direction pages; SetMovie(0) only refreshes the label and page buttons.
	/// </summary>
	void SetMovie(int _Direction){
		movieNow = movieNow + _Direction*DataBundle.count;
		if(totalCount > 0)
		{
			this.MovieBarText.GetComponent<TextMesh>().text = (currentPage + 1) + "/" + totalPage;
			ReDrawPage(currentPage, totalPage);
		}
		else
		{
			this.MovieBarText.GetComponent<TextMesh>().text = "0/0";
			ReDrawPage(0, 0);
		}
    }

	/// <summary>
	/// Labels are one-based. For example, page 7 gives startPage 6. Numbers past total are greyed
	/// and disabled, and the current page is white and disabled; the check uses the field
	/// currentPage, not the page argument. With (0, 0), every button is greyed.
	/// </summary>
	void ReDrawPage(int page, int total)
	{
		int startPage = ((page/5)*5) + 1;
		
		for (int i = 0; i < m_pageList.Count; ++i) 
		{
			GameObject obj = m_pageList[i];
			obj.GetComponent<TextMesh>().text = (startPage + i).ToString();
			if(startPage+i > total)
			{
				VideoMediaPlayer.instance.SpriteSetting("icon_page_btn"
				                                        , obj.transform.FindChild("bg").gameObject);
				obj.GetComponent<TextMesh>().color = inActiveColor;
				obj.GetComponent<EyeButton>().enable = false;
			}
			else if((startPage+i-1) == currentPage)
			{
				VideoMediaPlayer.instance.SpriteSetting("icon_page_selected"
				                                        , obj.transform.FindChild("bg").gameObject);
				obj.GetComponent<TextMesh>().color = Color.white;
				obj.GetComponent<EyeButton>().enable = false;
			}else{
				VideoMediaPlayer.instance.SpriteSetting("icon_page_btn"
				                                        , obj.transform.FindChild("bg").gameObject);
				obj.GetComponent<TextMesh>().color = activeColor;

				obj.GetComponent<EyeButton>().enable = true;
			}
		}	
	}
	
	/// <summary>
	/// The bar and its label get the same local position.
	/// </summary>
	public void MovePosition(Vector3 position)
	{
		this.transform.localPosition = position;
		MovieBarText.transform.localPosition = position;
	}

	/// <summary>
	/// Adds the index it receives to the start of the current group, then loads that page.
	/// </summary>
	void OnCkickPage(int index)
	{
		int page = (currentPage /5) * 5;
		currentPage = page + index;
		updateList ();
	}
}
