/*
 * A gaze-activated heart button. A collider tagged Stick entering it starts a dwell timer,
 * FixedUpdate advances the timer and blinks the renderer faster as it nears limitTime, and leaving
 * cancels it. When the timer completes, the button either asks a logged-out user to log in or
 * switches shared state to the online My page and asks the Control object to load that list.
 */
using UnityEngine;

public class MyHeart : MonoBehaviour {

    bool isLookButton;
    float lookTime;
    float limitTime;

    float cosXVal;

    Color tempColor;
    Color firstColor;

    GameObject Control;

	// Use this for initialization
	void Start () {
        isLookButton = false;
        lookTime = 0f;
        // Dwell time in seconds before the button fires.
        limitTime = 0.6f;
        tempColor = Color.white;

        Control = GameObject.Find("Control");
    }
    
    void CallLogin()
    {
        GameObject.Find("Control").SendMessage("SendNativeLogin");
    }

    void FixedUpdate()
    {
        if (this.isLookButton)
        {
            // Inside FixedUpdate, Time.deltaTime gives the fixed step, so the timer advances in
            // physics steps.
            lookTime += Time.deltaTime;
            // Progress runs from 0 to 1, and each band runs cosine pulses from 0 up to 1 and back:
            // one pulse over the first half, one over the next quarter and two over the last
            // quarter. For example, lookTime 0.15 gives progress 0.25, cos(π) = -1 and alpha 1, so
            // the renderer shows.
            cosXVal = lookTime / limitTime;
            if (cosXVal < 0.5f)
            {
                tempColor.a = (1f - Mathf.Cos(cosXVal * Mathf.PI * 4f)) / 2f;
            }
            else if (cosXVal < 0.75f)
            {
                tempColor.a = (1f - Mathf.Cos((cosXVal - 0.5f) * Mathf.PI * 8f)) / 2f;
            }
            else if (cosXVal < 1f)
            {
                tempColor.a = (1f - Mathf.Cos((cosXVal - 0.75f) * Mathf.PI * 16f)) / 2f;
            }

            if (this.lookTime >= this.limitTime)
            {
                lookTime = 0f;
                isLookButton = false;
                // Dwell is complete. The timer is cleared first so the button fires once per gaze,
                // and MovieJSON.StopProc is called before anything else.
                MovieJSON mj = FindObjectOfType(typeof(MovieJSON)) as MovieJSON;
                mj.StopProc();
                // These early returns skip the renderer update at the end of the method, so the
                // button keeps its last visibility.
                if (DataBundle.isNonNetwork(false))
                    return;

                if (DataBundle.UserID == "0" || DataBundle.UserID == string.Empty || DataBundle.UserID == null)
                {
                    VideoMediaPlayer.instance.SetDialogBox(true, CallLogin, null, LanguageChange.instance.LookupByIndex("53"), LanguageChange.instance.LookupByIndex("54"), LanguageChange.instance.LookupByIndex("55"));
                    return;
                }
                VideoMediaPlayer.instance.SetMovieBox(1);
                OnlineBundle.ResetCategoryMenu(CategoryMenu.My, null);
                OnlineBundle.instance.SerieseBundle.SetOnlineSeries(false, null);
                MovieJSON.catagoryStartIndex = 0;
                OnlineBundle.ResetCatagories();
                Control.SendMessage("CallReset");
                MovieBar.movieNow = 0;
                GameObject.Find("soundclick").GetComponent<AudioSource>().Play();
                lookTime = 0f;
                isLookButton = false;
                tempColor.a = 1f;
                // tempColor is replaced by the focus colour, so that colour's alpha, not the 1 set
                // just above, decides the renderer state below.
                tempColor = DataBundle.focusColor;
                DataBundle.NowMain = EMain.Heart;
                DataBundle.NowOnlieNum = 0;
                DataBundle.NowMyNum = EMypage.BuyList;
                DataBundle.DataType = EDataType.ONLINE;

                Control.SendMessage("CallReset");
                Control.SendMessage("HideObject", "Phone");
                Control.SendMessage("HideObject", "Language");
                Control.SendMessage("ShowObject", "Online");
                Control.SendMessage("ShowObject", "Movie");
                MovieBar.movieNow = 0;
                DataBundle.vMd = MovieJSON.MakeKeyMD5();
                DataBundle.dataIndex = 0;
                // The list URL uses category slot 0, since NowOnlieNum was just set to 0. All of
                // this state is set before CallMovies is sent.
                DataBundle.NowJSONURL = MovieJSON.categoryUrl[DataBundle.NowOnlieNum] + "?vm_idx=" + DataBundle.UserID + "&cate_code=" + MovieJSON.categoryCode[DataBundle.NowOnlieNum] + "&orderby=2&limit=" + DataBundle.dataIndex + "&offset=" + DataBundle.count + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent + "&lang=" + DataBundle.MyLanguage;
                Control.SendMessage("CallMovies");
                VideoMediaPlayer.instance.SetTextCover(true, this.transform);
                VideoMediaPlayer.instance.SetTopFocus(true, OnlineBundle.instance.CatGoList[0].transform);
            }
            // tempColor is never applied to a material; its alpha only switches the renderer on
            // above 0.5, which is what makes the blink visible.
            if (tempColor.a > 0.5f)
            {
                GetComponent<Renderer>().enabled = true;
            }
            else
            {
                GetComponent<Renderer>().enabled = false;
            }
        }
    }
   
    void OnTriggerEnter(Collider other)
    {
        // Ignored while the Heart page is already the main view.
        if (other.gameObject.tag == "Stick" && DataBundle.NowMain != EMain.Heart)
        {
            this.isLookButton = true;
            tempColor.a = 1f;
            GetComponent<Renderer>().enabled = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Stick")
        {
            // Leaving cancels the dwell and restores full visibility, so a partial gaze never
            // fires.
            this.lookTime = 0f;
            this.isLookButton = false;
            tempColor.a = 1f;
            GetComponent<Renderer>().enabled = true;
        }
    }
}
