/*
 * Lays out the row of online category tabs and pages through it with left and right gaze arrows.
 * ResetCategoryMenu fills the static MovieJSON category arrays from a JSON sequence or from a
 * single name. ResetCatagories then shows up to one page of those categories, starting at
 * MovieJSON.catagoryStartIndex, spaces them by text width and sets the arrows. OnLeft and OnRight
 * shift that start index by one page; for online data, CallList builds a new list URL and sends
 * CallMovies to Control. The static methods work through instance, which Start sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnlineBundle : MonoBehaviour {

	/// <summary>
	/// Set in Start; the static methods below dereference it and throw until then.
	/// </summary>
	public static OnlineBundle instance;

	/// <summary>
	/// Tab objects in layout order; their count becomes the page size stored in
	/// MovieJSON.catagoryList.
	/// </summary>
	public List<GameObject> CatGoList;
	public GameObject Left, Right;

	public OnlineSerieseBundle SerieseBundle;

	// right list button
	private bool isRight {
		get{
			return _isRight;
		}
		set{
			Right.SetActive(value);
			_isRight = value;
			Right.GetComponent<EyeButton>().enable = _isRight;
		}
	}
	private bool _isRight;

	// left list button
	private bool isLeft {
		get{
			return _isLeft;
		}
		set{
			Left.SetActive(value);
			_isLeft = value;
			Left.GetComponent<EyeButton>().enable = _isLeft;
		}
	}
	private bool _isLeft;

	private GameObject Control;

	void CallList(){

		GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
		// A request made while online images are still loading sets isDataChange.
		if(DataBundle.DataType == EDataType.ONLINE && MovieJSON.isOnlineIMGLoading) {
			DataBundle.isDataChange = true;
		}
		DataBundle.DataType = EDataType.ONLINE;
		
		// 검색에 쓰이는 인덱스를 저장함
		DataBundle.NowOnlieNum = MovieJSON.catagoryStartIndex;
		DataBundle.dataIndex = 0;
		
		DataBundle.vMd = MovieJSON.MakeKeyMD5();
		if(DataBundle.NowMain == EMain.Heart){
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
		}else{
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
		}
		
		Control.SendMessage("CallMovies");
		VideoMediaPlayer.instance.SetTopFocus(true, CatGoList[0].transform);
	}

	void OnRight() {
		
		// Advances by one page. Example: with 4 tabs and 10 categories the start moves 0, 4, 8.
		// From 8 the sum 12 exceeds 10, so the step is undone and nothing reloads.
		MovieJSON.catagoryStartIndex += MovieJSON.catagoryList;
		
		if(MovieJSON.catagoryStartIndex > MovieJSON.catagoryCount){
			MovieJSON.catagoryStartIndex -= MovieJSON.catagoryList;
		}else{
			ResetCatagories();
			// Online data fetches a new list; other data types only move the selected index and
			// the focus to the first tab of the page.
			if(DataBundle.DataType == EDataType.ONLINE){
				CallList();
			}else{
				DataBundle.NowOnlieNum = MovieJSON.catagoryStartIndex;
				DataBundle.dataIndex = 0;

				VideoMediaPlayer.instance.SetTopFocus(true, CatGoList[0].transform);
			}
			
		}
		
	}
	
	void OnLeft(){
		
		// Example: with 4 tabs, a start of 4 becomes 0 and the page reloads. A start of 0 becomes
		// -4, is clamped back to 0, and nothing else happens.
		MovieJSON.catagoryStartIndex -= MovieJSON.catagoryList;
		
		if(MovieJSON.catagoryStartIndex < 0){
			MovieJSON.catagoryStartIndex = 0;
		}else{
			ResetCatagories();
			if(DataBundle.DataType == EDataType.ONLINE){
				CallList();
			}else{
				DataBundle.NowOnlieNum = MovieJSON.catagoryStartIndex;
				DataBundle.dataIndex = 0;

				VideoMediaPlayer.instance.SetTopFocus(true, CatGoList[0].transform);
			}
		}
		
	}
	
	// Use this for initialization
	void Start () {
		
		instance = this;

		// The arrows fire through EyeButton delegates rather than through dwell code of their own.
		Left.GetComponent<EyeButton>().SetDelegate(OnLeft);
		Right.GetComponent<EyeButton>().SetDelegate(OnRight);
		
		Control = GameObject.Find("Control");
		
		// 2014: 가이드내 카테고리 수 지정:
		MovieJSON.catagoryList = CatGoList.Count;

	}

	/// <summary>
	/// Sums the advance of each character that the font can render at the mesh's size and style;
	/// characters it lacks add nothing. Example: five glyphs of advance 10 with characterSize 1
	/// give 50 × 1 × 0.1 = 5 units.
	/// </summary>
	public static float GetWidth(TextMesh mesh)
	{
		float width = 0;
		foreach (char c in mesh.text)
		{
			CharacterInfo info;
			if (mesh.font.GetCharacterInfo(c, out info, mesh.fontSize, mesh.fontStyle))
			{
				width += info.advance;
			}
		}
		return width * mesh.characterSize * 0.1f;
	}

	public static void ResetCatagories(){

		// All tabs are hidden first, so slots past the last category stay hidden.
		for (int i=0; i<instance.CatGoList.Count; i++) {
			GameObject go = instance.CatGoList[i];
			go.SetActive(false);
		}

		int k = 0;

		// The first tab's current position anchors the row, so CatGoList must not be empty.
		Vector3 firstPos = instance.CatGoList[k].transform.localPosition;
		Vector3 plusLocalPos = Vector3.zero;
		float width = 0;
		
		for(int i=MovieJSON.catagoryStartIndex; i< MovieJSON.catagoryCount; i++){

			GameObject go = instance.CatGoList[k];

			go.SetActive(true);

			go.GetComponent<Category>().SetCatagory(i, MovieJSON.categoryName[i]);

			width = GetWidth(go.GetComponent<TextMesh>());
			// Each tab is centred on its offset. That offset is the previous offset plus half the
			// previous width, a 1.2 gap and half its own width. Example: widths 2 and 4 put the
			// first tab at offset 0 and the second at 1 + 1.2 + 2 = 4.2.
			if(k>0){
				plusLocalPos += Vector3.right* width*0.5f;
			}
			go.transform.localPosition = firstPos + plusLocalPos;
			plusLocalPos +=  Vector3.right* (width*0.5f + 1.2f);

			k++;
			// Stops once a page is full, even when more categories remain.
			if(k>=MovieJSON.catagoryList){
				break;
			}
		}
		
		// Both arrows start with the img_97 and img_98 sprites and disabled; each is switched on
		// only when its condition holds.
		VideoMediaPlayer.instance.SpriteSetting("img_97", instance.Left);
		VideoMediaPlayer.instance.SpriteSetting("img_98", instance.Right);
		instance.isRight = false;
		instance.isLeft = false;
		
		// The right arrow needs categories after this page.
		if( MovieJSON.catagoryStartIndex + MovieJSON.catagoryList < MovieJSON.catagoryCount ) {
			VideoMediaPlayer.instance.SpriteSetting("img_96", instance.Right);
			instance.isRight = true;
		}
		if( MovieJSON.catagoryStartIndex != 0) {
			VideoMediaPlayer.instance.SpriteSetting("img_95", instance.Left);
			instance.isLeft = true;
		}

	}


	/// <summary>
	/// My and Down read their JSON sequences. Any other menu gets either no categories or exactly
	/// one: with a null name the count is zero and the arrays are null; otherwise the single
	/// category uses singleNameCode as both code and name, with an empty URL.
	/// </summary>
	public static void ResetCategoryMenu(CategoryMenu menu, string singleNameCode = null){

		if(menu == CategoryMenu.My){

			var seq = MovieJSON.CategoryJsonMyPage;
			int cnt = seq.Count;
			MovieJSON.catagoryCount = cnt;

			MovieJSON.categoryCode = new string[MovieJSON.catagoryCount];
			MovieJSON.categoryName = new string[MovieJSON.catagoryCount];
			MovieJSON.categoryUrl = new string[MovieJSON.catagoryCount];
			MovieJSON.categoryNeedLogin = new int[MovieJSON.catagoryCount];


			for (int i=0; i<cnt; i++){
				MovieJSON.categoryCode[i] = (string) seq[i]["cate_code"];
				MovieJSON.categoryName[i] = (string) seq[i]["cate_name"];
				// cate_url is stored unescaped, ready to take the query string appended to it.
				MovieJSON.categoryUrl[i] = WWW.UnEscapeURL( (string) seq[i]["cate_url"]);
				// need_login defaults to 1 and becomes 0 only when the field is present and equals
				// "n" in any letter case.
				MovieJSON.categoryNeedLogin[i] = 1;
				if(seq[i]["need_login"] != null){
					string needLogin = (string) seq[i]["need_login"];
					if(needLogin.ToLower() == "n") MovieJSON.categoryNeedLogin[i] = 0;
				}
			}


		}else if(menu == CategoryMenu.Down){

			var seq = MovieJSON.CategoryJsonDown;
			int cnt = seq.Count;
			MovieJSON.catagoryCount = cnt;
			
			MovieJSON.categoryCode = new string[MovieJSON.catagoryCount];
			MovieJSON.categoryName = new string[MovieJSON.catagoryCount];
			MovieJSON.categoryUrl = new string[MovieJSON.catagoryCount];
			MovieJSON.categoryNeedLogin = new int[MovieJSON.catagoryCount];
			
			for (int i=0; i<cnt; i++){
				MovieJSON.categoryCode[i] = (string) seq[i]["cate_code"];
				MovieJSON.categoryName[i] = (string) seq[i]["cate_name"];
				MovieJSON.categoryUrl[i] = WWW.UnEscapeURL( (string) seq[i]["cate_url"]);
				MovieJSON.categoryNeedLogin[i] = 1;
				if(seq[i]["need_login"] != null){
					string needLogin = (string) seq[i]["need_login"];
					if(needLogin.ToLower() == "n") MovieJSON.categoryNeedLogin[i] = 0;
				}
			}

		}else{

			if(singleNameCode == null){
				MovieJSON.catagoryCount = 0;
				MovieJSON.categoryCode = null;
				MovieJSON.categoryName = null;
				MovieJSON.categoryUrl = null;
				MovieJSON.categoryNeedLogin = null;
			}else{
				MovieJSON.catagoryCount = 1;
				MovieJSON.categoryCode = new string[MovieJSON.catagoryCount];
				MovieJSON.categoryName = new string[MovieJSON.catagoryCount];
				MovieJSON.categoryUrl = new string[MovieJSON.catagoryCount];
				MovieJSON.categoryNeedLogin = new int[MovieJSON.catagoryCount];
				MovieJSON.categoryCode[0] = singleNameCode;
				MovieJSON.categoryName[0] = singleNameCode;
				MovieJSON.categoryUrl[0] = string.Empty;
				MovieJSON.categoryNeedLogin[0] = 1;
			}

		}
	}

}
