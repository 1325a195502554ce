/*
 * Loads the UI string table for the chosen language and pushes it into scene labels. LanguageSet,
 * a coroutine, requests the table from the server and, on success, caches the raw reply in
 * PlayerPrefs under a per-language key. If the request fails, it falls back to
 * GetLanguageFromLocal, which reads that cache or a bundled Resources asset. Both paths keep the
 * JSON "data" array and call LanProcess to fill the labels. LookupByIndex serves every text
 * request from that array, and the LineBreaking helpers wrap text by a width count in which wide
 * scripts count double.
 */
using UnityEngine;
using System;
using System.Collections;
using SimpleJSON;

public class LanguageChange : MonoBehaviour
{
    /// <summary>
    /// An array of entries, each keyed by "vr_idx" with one field per language code. It stays null
    /// until a load succeeds, and isReadyLanguage uses that as its readiness test.
    /// </summary>
    JSONNode LanguageJSONData;
    GameObject subtitleExample;

    public static string errorMessageOrigin;
    
    public static string[] categoryName;
    public static bool isCategoryLoad;
    public static bool isLanguageLoad;

    public static LanguageChange instance = null;

    void Awake()
    {
        // Set in Awake so other components can reach the instance from their own Start, which
        // Unity runs only after every Awake in the scene.
        instance = this;
    }

    void Start()
    {
        // Resets the shared flags. LanProcess sets isLanguageLoad once the labels are filled, and
        // checks isCategoryLoad to decide whether categories need refreshing.
        categoryName = new string[4];
        isCategoryLoad = false;
        isLanguageLoad = false;
    }

    public static bool isReadyLanguage()
    {
        if (instance == null)
            return false;

        if (instance.LanguageJSONData == null)
            return false;

        return true;
    }

    /// <summary>
    /// A linear scan for the entry whose "vr_idx" equals key. It reads the field named by the
    /// current language in lowercase and, if that reads as null, in uppercase. It returns an empty
    /// string when the table isn't loaded or no entry matches.
    /// </summary>
    public string LookupByIndex(string key)
    {
        string lanKey = string.Empty;
        
        if (!isReadyLanguage())
            return lanKey;

        for (int i = 0; i < LanguageJSONData.Count; i++)
        {
            JSONNode aResponseData = LanguageJSONData[i];
            string idx = (string)aResponseData["vr_idx"];
            
            if (key.Equals(idx))
            {
                lanKey = (string)aResponseData[DataBundle.MyLanguage.ToLower()];
                if(lanKey == null)
                    lanKey = (string)aResponseData[DataBundle.MyLanguage.ToUpper()];
                break;
            }
        }

        return lanKey;
    }

    public static string LineBreakingByCount(string _text, int _lineLength, int count, string replae)
    {
        // ASCII characters count one unit and others two. When a character pushes the count past
        // _lineLength, a new line starts; on the count-th overflow, replae is appended and
        // wrapping stops. For example, "abcdef" at width 3 with count 2 overflows once at "d",
        // giving "abc\ndef"; with count 1 the result is "abc" plus replae.
        char[] charArray = _text.ToCharArray();
        // The first character is read without a check, so _text must hold at least one character.
        // It counts as one unit whatever its width.
        string temp = charArray[0].ToString();
        int length = 1;
        int countValue = 0;
        for (int i = 1; i < charArray.Length; i++)
        {
            length++;

            int value = Convert.ToInt32(charArray[i]);
            if (value < 0 || 128 <= value)
            {
                length++;
            }

            if (length > _lineLength)
            {
                countValue++;
                if( countValue >= count )
                {
                    temp += replae;
                    break;
                }
                temp = temp + "\n" + charArray[i];
                // The carried character opens the new line as one unit, whatever its width.
                length = 1;
            }
            else
                temp += charArray[i];
        }
        return temp;
    }

    public static string LineBreaking(string _text, int _lineLength)
    {
        // Word wrap on single spaces, where each following word costs its length plus one for the
        // space. For "aa bb cc" at width 5, "bb" brings the count to exactly 5 and stays, while
        // "cc" would make 8, giving "aa bb\ncc". A word longer than the width is never split.
        string[] str_line = _text.Split(' ');
        string temp = str_line[0];
        int scaleWordCounter = str_line[0].Length;

        for (int i = 1; i < str_line.Length; ++i)
        {
            scaleWordCounter += str_line[i].Length + 1;

            if (scaleWordCounter > _lineLength) // + 1 means plus ' ' which is Blank count
            {
                temp = temp + "\n" + str_line[i];
                scaleWordCounter = str_line[i].Length;
            }
            else
            {
                temp = temp + " " + str_line[i];
            }
        }
        return temp;
    }

    void LanProcess(string Code)
    {
        // GameObject.Find returns only active objects, so each named label must be active when
        // this runs or the GetComponent call throws. The three top menu titles are wrapped at
        // width 6 by the language-aware LineBreaking.
        GameObject.Find("PhoneVideo").GetComponent<TextMesh>().text = LineBreaking(LookupByIndex("5"), 6, Code);
        GameObject.Find("Downloaded").GetComponent<TextMesh>().text = LineBreaking(LookupByIndex("135"), 6, Code);
        GameObject.Find("OnlineVideo").GetComponent<TextMesh>().text = LineBreaking(LookupByIndex("7"), 6, Code);
        
        GameObject.Find("TextPhoneVideo").GetComponent<TextMesh>().text = LookupByIndex("10");
        GameObject.Find("TextCalibration").GetComponent<TextMesh>().text = LookupByIndex("45");
        GameObject.Find("SensorSetting").GetComponent<TextMesh>().text = LookupByIndex("45");
        GameObject.Find("TextCali").GetComponent<TextMesh>().text = LookupByIndex("42");
        GameObject.Find("TextClose").GetComponent<TextMesh>().text = LookupByIndex("21");

        GameObject.Find("Text012").GetComponent<TextMesh>().text = LookupByIndex("20");
        GameObject.Find("Text013").GetComponent<TextMesh>().text = LookupByIndex("23");
        GameObject.Find("Text020").GetComponent<TextMesh>().text = LookupByIndex("25");
        GameObject.Find("Text021").GetComponent<TextMesh>().text = LookupByIndex("26");
        GameObject.Find("Text022").GetComponent<TextMesh>().text = LookupByIndex("27");
        
        GameObject.Find("Text023").GetComponent<TextMesh>().text = LookupByIndex("28");
        GameObject.Find("Text024").GetComponent<TextMesh>().text = LookupByIndex("30");
        GameObject.Find("Text025").GetComponent<TextMesh>().text = LookupByIndex("31");
        GameObject.Find("Text026").GetComponent<TextMesh>().text = LookupByIndex("32");
        GameObject.Find("ScreenScale").GetComponent<TextMesh>().text = LookupByIndex("33");

        GameObject.Find("SubtitleScale1").GetComponent<TextMesh>().text = LookupByIndex("39");
        GameObject.Find("SubtitleScale2").GetComponent<TextMesh>().text = LookupByIndex("40");
        GameObject.Find("SubtitleScale3").GetComponent<TextMesh>().text = LookupByIndex("41");

        GameObject.Find("SettingPlayer").GetComponent<TextMesh>().text = LookupByIndex("16");
        GameObject.Find("SettingScreen").GetComponent<TextMesh>().text = LookupByIndex("17");
        GameObject.Find("SettingSubtitle").GetComponent<TextMesh>().text = LookupByIndex("18");
        GameObject.Find("Setting2d").GetComponent<TextMesh>().text = LookupByIndex("19");

        // The text for index 52 is kept in two statics, so it outlives this call and changes with
        // each language load.
        errorMessageOrigin = LookupByIndex("52");
        MovieJSON.nullVideoMessage = LookupByIndex("52");
        
        GameObject.Find("TextThreeScond").GetComponent<TextMesh>().text = LookupByIndex("1");
        GameObject.Find("TextLock1").GetComponent<TextMesh>().text = LookupByIndex("2");
        GameObject.Find("TextLock2").GetComponent<TextMesh>().text = LookupByIndex("3");
        string backstr = LookupByIndex("4");
        // TextLock3 is overwritten only when the lookup gives a non-null string; otherwise it
        // keeps its previous text.
        if (backstr != null)
            GameObject.Find("TextLock3").GetComponent<TextMesh>().text = backstr;

        GameObject.Find("captionSetText").GetComponent<TextMesh>().text = LookupByIndex("36");
        GameObject.Find("CaptionSize").GetComponent<TextMesh>().text = LookupByIndex("37");

        GameObject.Find("ScreenModeText").GetComponent<TextMesh>().text = LookupByIndex("24");
        GameObject.Find("ScreenSettingText").GetComponent<TextMesh>().text = LookupByIndex("29");
        
        GameObject.Find("ScreenScale").GetComponent<TextMesh>().text = LookupByIndex("33");
        GameObject.Find("ScreenRatioText").GetComponent<TextMesh>().text = LookupByIndex("34");

        GameObject.Find("MovieSetText").GetComponent<TextMesh>().text = LookupByIndex("22");
        GameObject.Find("MovieQualityText").GetComponent<TextMesh>().text = LookupByIndex("35");
        
        GameObject.Find("TextSetting").GetComponent<TextMesh>().text = LookupByIndex("42");
        GameObject.Find("TextLogInfo").GetComponent<TextMesh>().text = LookupByIndex("43");
        GameObject.Find("TextVersionInfo").GetComponent<TextMesh>().text = LookupByIndex("44");
        

        GameObject.Find("EncodeText").GetComponent<TextMesh>().text = LookupByIndex("38");

        // OnlineBundle.ResetCatagories runs only once isCategoryLoad is set; before that, no reset
        // happens here.
        if (isCategoryLoad )
        {
            OnlineBundle.ResetCatagories();
        }

        // Set last, so the flag turns true only after every label above has been assigned.
        isLanguageLoad = true;
    }

    private void GetLanguageFromLocal(string Code)
    {
        // Codes cn, jp, kr and tw select their own cache key and asset name, and any other code
        // uses the English ones. The PlayerPrefs copy written by LanguageSet wins, and the bundled
        // Resources asset is read only when that copy is empty.
        string mycode = Code.ToLower();
        TextAsset textAsset = null;

        string sLanguage = null;

        switch (mycode)
        {
            case "cn":
                sLanguage = PlayerPrefs.GetString("lanchina", string.Empty);
                if (sLanguage.Length == 0)
                {
                    textAsset = Resources.Load("lanchina") as TextAsset;
                    sLanguage = textAsset.text;
                }
                break;
            case "jp":
                sLanguage = PlayerPrefs.GetString("lanjapan", string.Empty);
                if (sLanguage.Length == 0)
                {
                    textAsset = Resources.Load("lanjapan") as TextAsset;
                    sLanguage = textAsset.text;
                }
                break;
            case "kr":
                sLanguage = PlayerPrefs.GetString("lankorea", string.Empty);
                if (sLanguage.Length == 0)
                {
                    textAsset = Resources.Load("lankorea") as TextAsset;
                    sLanguage = textAsset.text;
                }
                break;
            case "tw":
                sLanguage = PlayerPrefs.GetString("lanTiwan", string.Empty);
                if (sLanguage.Length == 0)
                {
                    textAsset = Resources.Load("lanTiwan") as TextAsset;
                    sLanguage = textAsset.text;
                }
                break;
            default:
                sLanguage = PlayerPrefs.GetString("lanenglish", string.Empty);
                if (sLanguage.Length == 0)
                {
                    textAsset = Resources.Load("lanenglish") as TextAsset;
                    sLanguage = textAsset.text;
                }
                    break;
        }

        // Only the "data" array is kept, and LanProcess then runs exactly as it does after a
        // network load.
        JSONNode jsonPattern = JSON.Parse(sLanguage);
        LanguageJSONData = jsonPattern["data"];
        
        LanProcess(Code);
    }

    System.Collections.IEnumerator LanguageSet(string Code)
    {
        // The code is lowercased once and stored as both the subtitle and UI language before any
        // request, so even a failed request leaves the new language selected.
        Code = Code.ToLower();
        DataBundle.SubtitleLanguage = Code;
        DataBundle.MyLanguage = Code;

        // A fresh vMd key is stored and sent with the device id, vSt and agent on each language
        // request.
        DataBundle.vMd = MovieJSON.MakeKeyMD5();

        string url = DataBundle.PritaZoUrl + "/new_unity/language?lang=" + Code + "&device_id=" + DataBundle.uniqueDeviceID + "&vMd=" + DataBundle.vMd + "&vSt=" + DataBundle.vSt + "&vrAgent=" + DataBundle.UserAgent;

        WWW www = new WWW(url);

        // Suspends the coroutine until the request finishes; the method must be started with
        // StartCoroutine for it to resume.
        yield return www;

        // The reply is parsed only when WWW reports no error, and accepted only when its "code"
        // field is the string "0". Anything else, a network failure included, takes the local
        // path.
        JSONNode json = www.error == null ? JSON.Parse(www.text) : null;
        if (json != null && (string)json["code"] == "0")
        {
            // The whole reply text is cached under the same keys GetLanguageFromLocal reads, so
            // later local loads get this table instead of the bundled asset.
            switch (Code)
            {
                case "cn":
                    PlayerPrefs.SetString("lanchina", www.text);
                    PlayerPrefs.Save();
                    break;
                case "jp":
                    PlayerPrefs.SetString("lanjapan", www.text);
                    PlayerPrefs.Save();
                    break;
                case "kr":
                    PlayerPrefs.SetString("lankorea", www.text);
                    PlayerPrefs.Save();
                    break;
                case "tw":
                    PlayerPrefs.SetString("lanTiwan", www.text);
                    PlayerPrefs.Save();
                    break;
                default:
                    PlayerPrefs.SetString("lanenglish", www.text);
                    PlayerPrefs.Save();
                    break;
            }
            
            string code = (string)json["code"];
            if (int.Parse(code) == 0)
            {
                LanguageJSONData = json["data"];
                LanProcess(Code);
            }
        }
        else
        {
            GetLanguageFromLocal(Code);
        }
        
        // In VR mode the Lock view is shown on the first language load only; bStart stops it from
        // repeating on later language changes.
        if (DataBundle.bVRMode && !DataBundle.bStart)
        {
            GameObject.Find("Control").SendMessage("ShowObject", "Lock");
            DataBundle.bStart = true;
        }
        VideoMediaPlayer.instance.SetLanguageFocus();

        subtitleExample = GameObject.Find("SubtitleExample");
        // Sets the dialogue language and a sample subtitle line for the preview. Unknown codes
        // take the English branch, and "eg" is matched explicitly, also mapping to "en".
        switch (Code)
        {
            case "cn":
                DialogueManager.lang = "cn";
                subtitleExample.GetComponent<TextMesh>().text = "[字幕 例示]  [字幕 例示]   [字幕 例示]\n[字幕 例示][字幕 例示]";
                break;
            case "eg":
                DialogueManager.lang = "en";
                subtitleExample.GetComponent<TextMesh>().text = "[Example Subtitle]  [Example Subtitle]   [Example Subtitle]\n[Example Subtitle][Example Subtitle]";
                break;
            case "jp":
                DialogueManager.lang = "jp";
                subtitleExample.GetComponent<TextMesh>().text = "[スーパー れいじ]  [スーパー れいじ]   [スーパー れいじ]\n[スーパー れいじ][スーパー れいじ]";
                break;
            case "kr":
                DialogueManager.lang = "kr";
                subtitleExample.GetComponent<TextMesh>().text = "[자막 예시]  [자막 예시]   [자막 예시]\n[자막 예시][자막 예시]";
                break;
            case "tw":
                DialogueManager.lang = "tw";
                subtitleExample.GetComponent<TextMesh>().text = "[字幕 例示]  [字幕 例示]   [字幕 例示]\n[字幕 例示][字幕 例示]";
                break;
            default:
                DialogueManager.lang = "en";
                subtitleExample.GetComponent<TextMesh>().text = "[Example Subtitle]  [Example Subtitle]   [Example Subtitle]\n[Example Subtitle][Example Subtitle]";
                break;
        }
       
    }

    string LineBreaking(string _text, int _lineLength, string _Language)
    {
        // Null or empty text gives an empty string, so a missing lookup blanks the label instead
        // of reaching Split.
        if (_text == null)
            return string.Empty;

        if (_text.Length < 1)
            return string.Empty;

        string temp = string.Empty;
        string temp2 = string.Empty;
        int scaleWordCounter = 0;
        string[] str_line = new string[0];
        switch(_Language)
        {
            // Korean and both Chinese codes use the same word wrap as the default branch, but each
            // character counts two units while the space still counts one. For example, "ab cd" at
            // width 6 starts at 4, then 4 + 4 + 1 = 9 exceeds 6, giving "ab\ncd".
            case "kr":
            case "cn":
            case "tw":
                str_line = _text.Split(' ');
                temp = str_line[0];
                scaleWordCounter = str_line[0].Length * 2;
                for (int i = 1; i < str_line.Length; ++i)
                {
                    scaleWordCounter += str_line[i].Length * 2 + 1;
                    if (scaleWordCounter > _lineLength) // + 1 means plus ' ' which is Blank count
                    {
                        temp = temp + "\n" + str_line[i];
                        scaleWordCounter = str_line[i].Length * 2;
                    }
                    else
                    {
                        temp = temp + " " + str_line[i];
                    }
                }
                break;
            case "jp":
                // Japanese text of exactly four characters is wrapped by spaces with double-width
                // counting; any other length is cut into fixed-size chunks.
                if (_text.Length == 4)
                {
                    str_line = _text.Split(' ');
                    temp = str_line[0];
                    scaleWordCounter = str_line[0].Length * 2;
                    for (int i = 1; i < str_line.Length; ++i)
                    {
                        scaleWordCounter += str_line[i].Length * 2 + 1;
                        if (scaleWordCounter > _lineLength) // + 1 means plus ' ' which is Blank count
                        {
                            temp = temp + "\n" + str_line[i];
                            scaleWordCounter = str_line[i].Length * 2;
                        }
                        else
                        {
                            temp = temp + " " + str_line[i];
                        }
                    }
                }
                else
                {
                    // Lengths 5 and 8 widen the limit to 10. Text whose doubled length is below
                    // the limit stays whole; otherwise it is cut into chunks of _lineLength / 2
                    // characters. For example, seven characters at width 6 become lines of 3, 3
                    // and 1, while five characters with the limit of 10 form a single chunk with
                    // nothing left over.
                    if (_text.Length== 5)
                        _lineLength = 10;
                    if (_text.Length == 8)
                        _lineLength = 10;
                    if (_text.Length * 2 < _lineLength)
                        temp = _text;
                    else
                    {
                        temp = _text.Substring(0, _lineLength / 2);
                        temp2 = _text.Substring(_lineLength / 2);
                        while (true)
                        {
                            if (temp2.Length * 2 > _lineLength)
                            {
                                temp = temp + "\n" + temp2.Substring(0, _lineLength / 2);
                                temp2 = temp2.Substring(_lineLength / 2);
                            }
                            else
                            {
                                // An empty remainder means the text divided evenly, so no trailing
                                // blank line is added.
                                if (temp2.Length < 1)
                                    break;
                                temp = temp + "\n" + temp2;
                                break;
                            }
                        }
                    }
                }
                break;
            default:
                // Any other code counts one unit per character, the same wrap as the two-argument
                // LineBreaking.
                str_line = _text.Split(' ');
                temp = str_line[0];
                scaleWordCounter = str_line[0].Length;
                for (int i = 1; i < str_line.Length; ++i)
                {
                    scaleWordCounter += str_line[i].Length + 1;
                    if (scaleWordCounter > _lineLength) // + 1 means plus ' ' which is Blank count
                    {
                        temp = temp + "\n" + str_line[i];
                        scaleWordCounter = str_line[i].Length;
                    }
                    else
                    {
                        temp = temp + " " + str_line[i];
                    }
                }
                break;
        }
        return temp;
    
    }
}
