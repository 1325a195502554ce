/*
 * Loads a subtitle file stored beside a video and shows its cues in time with playback.
 * LoadSubtitle resets the cue cursor and calls ReLoadSubtitle. ReLoadSubtitle derives .smi and
 * .srt paths, reads the file in a chosen code page, and fills the parallel subtitles and
 * subtitleTimings collections. FixedUpdate compares the player's seek position with those timings,
 * moves the nextSubtitle cursor, and writes the current cue through DataBundle.m_captionString
 * into the shared subtitle TextMesh.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;   
using System.Globalization;
using System.Linq;

public class DialogueManager : MonoBehaviour {
    public static DialogueManager Instance { get; private set; }        // singleton design pattern

    public MediaPlayerCtrl VideoData;

    List<string> subtitles = new List<string>();                        // all parsed subtitles
    string[] fileLines, txtcontainer;                                   // file format (.smi, .srt)
    /// <summary>
    /// Parallel to subtitles: entry k is the time at which subtitles[k] becomes current. Both must
    /// keep the same order and, after filtering, the same length.
    /// </summary>
    long[] subtitleTimings;
    string filetemp;
    public static bool isSubtitleExist;

    public static string lang = "kr";

    float videotime;
    /// <summary>
    /// Index of the first cue not yet shown. The caption on screen is normally
    /// subtitles[nextSubtitle - 1], and 0 means no cue has been passed.
    /// </summary>
    int nextSubtitle = 0;
    string[] syncLang;
    string[] subOnly;

    GameObject SubtitleText;

    void Awake ()
    {
        if (Instance != null && Instance != this) {
            Destroy (gameObject);                                       // avoid duplicated instance
            return;
        }
        Instance = this;                                                // instance initialization
    }

    string test1, test2, filename;                                      // for testing

    void OnGUI()
    {
        GUI.Label(new Rect(10, 50, 1000, 20), test2);
        GUI.Label(new Rect(10, 70, 1000, 20), test2);
    }

    void FixedUpdate()
    {
        // Text is drawn only after at least one cue has passed and while the video plays.
        // Otherwise the mesh and the shared caption are emptied on every step.
        if (nextSubtitle > 0 && DataBundle.isVideoPlay)
        {
            MovieJSON.SubtitleText.GetComponent<TextMesh>().text = DataBundle.m_captionString;
        }
        else
        {
            MovieJSON.SubtitleText.GetComponent<TextMesh>().text = string.Empty;
            DataBundle.m_captionString = string.Empty;
        }

        if (nextSubtitle < subtitles.Count && DataBundle.isVideoPlay)    // if there's subtitle remains
        {
            // The seek position is compared directly with the parsed timings, so it must use the
            // same unit. SRT timings are stored in milliseconds.
            videotime = VideoData.GetSeekPosition();                             // get current time
            if (videotime > subtitleTimings[nextSubtitle])                       // if passed the subtitle time
            {
                // Walks forward past every cue whose time has gone by. Example with timings 1000,
                // 3000 and 5000, cursor 0 and time 3500: cue 0 is shown and the cursor becomes 1.
                // 3500 is not below 3000, so cue 1 is shown and the cursor becomes 2. 3500 is
                // below 5000, so the loop stops with cue 1 on screen.
                for (; ; )                                                      // show the subtitle until it reaches end
                {
                    DataBundle.m_captionString = subtitles[nextSubtitle];

                    nextSubtitle++;
                    if (nextSubtitle >= subtitles.Count)                         // when the subtitles end
                        break;
                    if (videotime < subtitleTimings[nextSubtitle])
                        break;
                }
            }
            else if (nextSubtitle > 0 && videotime < subtitleTimings[nextSubtitle - 1])
            {
                // Steps back after a backward seek. With the timings above, cursor 2 and time
                // 1500, it shows cue 1 and then cue 0, stopping at cursor 0 because 1500 is at
                // least 1000. The cursor now points at the shown cue rather than past it. The next
                // step therefore clears the text, and the forward branch moves the cursor on
                // again.
                for (; ; )
                {
                    nextSubtitle--;

                    if (nextSubtitle < 0)
                    {
                        nextSubtitle = 0;
                        break;
                    }
                    DataBundle.m_captionString = subtitles[nextSubtitle];
                    if (videotime >= subtitleTimings[nextSubtitle])
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the cue lists from the stored filename without resetting nextSubtitle, so a reload
    /// keeps its place in the list. A .smi file is preferred over a .srt. If no extension matches
    /// or neither file exists, the method returns with the list empty and isSubtitleExist
    /// untouched.
    /// </summary>
    public void ReLoadSubtitle()
    {
        {
            string fullPath = filename;
            string subtitlePath = string.Empty;
            string subtitlePath_SRT = string.Empty;

            if(subtitles.Count > 0)
            {
                subtitles.Clear();
            }

            // smi
            if (fullPath.Contains(".mp4"))
            {
                // Extensions are tried in the order listed, and the first match wins. Replace
                // swaps every occurrence, so clip.mp4 yields clip.smi and clip.srt. The EndsWith
                // checks below require the result to end in the subtitle extension.
                subtitlePath = fullPath.Replace(".mp4", ".smi");
                subtitlePath_SRT = fullPath.Replace(".mp4", ".srt");
            }
            else if (fullPath.Contains(".mov"))
            {
                subtitlePath = fullPath.Replace(".mov", ".smi");
                subtitlePath_SRT = fullPath.Replace(".mov", ".srt");
            } 
            else if (fullPath.Contains(".wmv"))
            {
                subtitlePath = fullPath.Replace(".wmv", ".smi");
                subtitlePath_SRT = fullPath.Replace(".wmv", ".srt");
            } 
            else if (fullPath.Contains(".avi"))
            {
                subtitlePath = fullPath.Replace(".avi", ".smi");
                subtitlePath_SRT = fullPath.Replace(".avi", ".srt");
            } 
            else if (fullPath.Contains(".mpeg"))
            {
                subtitlePath = fullPath.Replace(".mpeg", ".smi");
                subtitlePath_SRT = fullPath.Replace(".mpeg", ".srt");
            }
            else if (fullPath.Contains(".mkv"))
            {
                subtitlePath = fullPath.Replace(".mkv", ".smi");
                subtitlePath_SRT = fullPath.Replace(".mkv", ".srt");
            }
            else
            {
                return;
            }
          
            if (System.IO.File.Exists(subtitlePath) && subtitlePath.EndsWith(".smi"))     // when the file exists
            {
                GameObject.Find("SettingSubtitle").SendMessage("ShowSubtitle");
                isSubtitleExist = true;

                try
                {
                    // SubtitleEncode selects the code page: 0 gives 932, 1 gives the platform
                    // default, and any other value gives 949.
                    if (DataBundle.SubtitleEncode == 0)
                    {
                        filetemp = System.IO.File.ReadAllText(subtitlePath, System.Text.Encoding.GetEncoding(932));  //Use japanese code
                    }
                    else if (DataBundle.SubtitleEncode == 1)
                    {
                        filetemp = System.IO.File.ReadAllText(subtitlePath, System.Text.Encoding.Default);  //Use english code
                    }
                    else
                    {
                        filetemp = System.IO.File.ReadAllText(subtitlePath, System.Text.Encoding.GetEncoding(949));    //Use korean code
                    }
                }
                catch (System.Exception)
                {
                    // A read failure hides the subtitle setting and blanks the caption. The list
                    // was already cleared, so playback continues with no cues.
                    GameObject.Find("SettingSubtitle").SendMessage("HideSubtitle");
                    isSubtitleExist = false;
                    MovieJSON.SubtitleText.GetComponent<TextMesh>().text = string.Empty;
                    DataBundle.m_captionString = string.Empty;
                    return;
                }

                // Splits at each "<sync start=" in any letter case. Every piece after the first
                // starts with one cue's start time; the first piece holds the header.
                txtcontainer = Regex.Split(filetemp, "<(?i:sync start)=", RegexOptions.IgnoreCase);  //Parsing by SMI file

                // Moves each piece one slot toward the front to drop the header. The array keeps
                // its length.
                ShiftTxtcontainer(txtcontainer);

                subtitleTimings = new long[txtcontainer.Length];                            // TextContainer array
                for (int i = 0; i < txtcontainer.Length; i++)
                {
                    System.Int64.TryParse(SMICleanTimeString(txtcontainer, i), out subtitleTimings[i]);   // Timings container
                    subtitles.Add(SMICleanSubtitle(txtcontainer, i));            // cleaned subtitle container
                }

                // Subtitle end code search
                long timeToRemove = -1;
                // Drops timings equal to -1 and timings whose subtitle is empty. The index i
                // refers to the unfiltered list, so this must run before RemoveAll, which removes
                // the same empty entries and keeps both collections aligned.
                subtitleTimings = subtitleTimings.Where((val, i) => val != timeToRemove && !String.IsNullOrEmpty(subtitles[i])).ToArray();
                subtitles.RemoveAll(str => String.IsNullOrEmpty(str));

                MovieJSON.SubtitleText.GetComponent<TextMesh>().text = string.Empty;
                DataBundle.m_captionString = string.Empty;

                if (subtitles.Count > 0 && nextSubtitle < subtitles.Count)
                {
                    DataBundle.m_captionString = subtitles[nextSubtitle];
                }
            }
            else if (System.IO.File.Exists(subtitlePath_SRT) && subtitlePath_SRT.EndsWith(".srt"))     // when the file exists
            {
                GameObject.Find("SettingSubtitle").SendMessage("ShowSubtitle");
                isSubtitleExist = true;

                try
                {
                    if (DataBundle.SubtitleEncode == 0)
                    {
                        filetemp = System.IO.File.ReadAllText(subtitlePath_SRT, System.Text.Encoding.GetEncoding(932));  //Use japanese code
                    }
                    else if (DataBundle.SubtitleEncode == 1)
                    {
                        filetemp = System.IO.File.ReadAllText(subtitlePath_SRT, System.Text.Encoding.Default);  //Use english code
                    }
                    else
                    {
                        filetemp = System.IO.File.ReadAllText(subtitlePath_SRT, System.Text.Encoding.GetEncoding(949));    //Use korean code
                    }
                }
                catch (System.Exception)
                {
                    GameObject.Find("SettingSubtitle").SendMessage("HideSubtitle");
                    isSubtitleExist = false;
                    MovieJSON.SubtitleText.GetComponent<TextMesh>().text = string.Empty;
                    DataBundle.m_captionString = string.Empty;
                    return;
                }

                // The lookahead keeps each timestamp line at the start of its own piece. The cue
                // number in front of it stays at the end of the previous piece and is stripped in
                // SRTCleanSubtitle.
                txtcontainer = Regex.Split(filetemp, @"(?=\d{2,}:\d{1,}:\d{1,},\d{1,} -->)");       // Parsing by SRT file

                ShiftTxtcontainer(txtcontainer);

                // Each cue takes two slots: its start at 2k and its end at 2k + 1. For example,
                // 00:00:01,500 is stored as 1500.
                subtitleTimings = new long[txtcontainer.Length * 2];                    // index duplicated
                
                for (int i = 0; i < txtcontainer.Length; i++)
                {
                    string[] temp = SRTCleanTimeString(txtcontainer, i);                // cleaned subtitle Timing container
                    DateTime startTime = DateTime.ParseExact(temp[0], "HH:mm:ss,fff", CultureInfo.CurrentCulture);    // start time parsing
                    DateTime endTime = DateTime.ParseExact(temp[1], "HH:mm:ss,fff", CultureInfo.CurrentCulture);      // end time parsing

                    subtitleTimings[i * 2] = startTime.TimeOfDay.Ticks / TimeSpan.TicksPerMillisecond;     // Timings container
                    subtitleTimings[i * 2 + 1] = endTime.TimeOfDay.Ticks / TimeSpan.TicksPerMillisecond;

                    subtitles.Add(SRTCleanSubtitle(txtcontainer, i));            // cleaned subtitle container
                }

                // Inserting a space at every odd index pairs each end time with a blank caption.
                // Texts A and B become A, space, B, space, which matches the starts and ends in
                // subtitleTimings.
                for (int i = 0; i < txtcontainer.Length; i++)
                {
                    subtitles.Insert(i * 2 + 1, " ");
                }

                MovieJSON.SubtitleText.GetComponent<TextMesh>().text = string.Empty;
                DataBundle.m_captionString = string.Empty;

                if (subtitles.Count > 0 && nextSubtitle< subtitles.Count)
                {
                    DataBundle.m_captionString = subtitles[nextSubtitle];
                }
            }
        }
    }

    /// <summary>
    /// Does nothing unless the caption feature is enabled. It resets the cursor to the first cue
    /// before loading. If cues were found, it turns subtitles on and has SubtitleBundle update its
    /// language box.
    /// </summary>
    public void LoadSubtitle(string passedPath)
    {
        if (!DataBundle.bCaptionFunc)
            return;

        filename = passedPath;
        nextSubtitle = 0;
        ReLoadSubtitle();

        if (subtitles.Count > 0)
        {
            DataBundle.isSubtitleOn = true;
            GameObject.Find("SubtitleBundle").GetComponent<SubtitleBundle>().SetBoxLan();
        }
    }

    void ShiftTxtcontainer(string[] txtSource)
    {
        for (int i = 0; i < txtSource.Length - 1; i++)
        {
            txtSource[i] = txtSource[i + 1];
        }
    }

    /// <summary>
    /// Splits the piece at "&lt;p ". The part before it, such as 1000&gt;, is stripped of
    /// non-digits to give the start time. The part after it supplies the class value, up to the
    /// first '&gt;', stored in the syncLang field.
    /// </summary>
    string SMICleanTimeString(string[] timeString, int i)
    {
        string[] times = Regex.Split(timeString[i], "<(?i:p) ", RegexOptions.IgnoreCase);

        //For Language Select
        if (times.Length > 1)
        {
            syncLang = times[1].Split(new char[] { '>' }, 2);
            syncLang[0] = Regex.Replace(syncLang[0], @"(?i:class)=", string.Empty, RegexOptions.IgnoreCase);
        }

        string cleanTimeV = Regex.Replace(times[0], @"\D", string.Empty);

        return cleanTimeV;
    }

    string SMICleanSubtitle(string[] txt, int i)
    {
        // Takes the text after class= when present, otherwise the whole piece, and keeps what
        // follows its first '>' as the cue text.
        string[] syncLang = Regex.Split(txt[i], @"(?i:class)=", RegexOptions.IgnoreCase);
        
        if (syncLang.Length > 1)
        {
            subOnly = syncLang[1].Split(new char[] { '>' }, 2);
        }
        else
        {
            subOnly = syncLang[0].Split(new char[] { '>' }, 2);
        }
        
        subOnly[1] = Regex.Replace(subOnly[1], @"<br>", string.Empty);
        subOnly[1] = Regex.Replace(subOnly[1], @"<i>", string.Empty);
        subOnly[1] = Regex.Replace(subOnly[1], @"&nbsp;", "\n");
        subOnly[1] = Regex.Replace(subOnly[1], @"<(?i:\/)body>", string.Empty, RegexOptions.IgnoreCase);
        subOnly[1] = Regex.Replace(subOnly[1], @"<(?i:\/)sami>", string.Empty, RegexOptions.IgnoreCase);
        // Turns SAMI font tags into Unity rich-text color tags. The greedy .* replaces everything
        // from <font to the last "color" on the line. Then any # followed by six characters
        // becomes yellow, so <font color="#FFFF00"> ends as <color="yellow">.
        subOnly[1] = Regex.Replace(subOnly[1], @"<(?i:font).*(?i:color)", "<color", RegexOptions.IgnoreCase);
        subOnly[1] = Regex.Replace(subOnly[1], @"<(?i:\/)font", "</color", RegexOptions.IgnoreCase);
        subOnly[1] = Regex.Replace(subOnly[1], @"#.{6}", "yellow");

        return subOnly[1];
    }

    string[] SRTCleanTimeString(string[] txtcontainer, int i)
    {
        Match timeMatch = Regex.Match(txtcontainer[i], @"\d{2}:\d{2}:\d{2},\d{3} --> \d{2}:\d{2}:\d{2},\d{3}");
        string[] cleanTime = Regex.Split(timeMatch.Value, @" --> "); 

        return cleanTime;
    }

    string SRTCleanSubtitle(string[] txtcontainer, int i)
    {
        // Index 1 is the text after the end timestamp. The next pattern removes a line holding
        // only digits, which is the following cue's number, while digits that begin a longer line
        // of text are kept.
        string[] cleanSub = Regex.Split(txtcontainer[i], @" --> \d{2}:\d{1,}:\d{1,},\d{1,}");
        cleanSub[1] = Regex.Replace(cleanSub[1], @"(?<=\n)\d{1,}(?!.[^\n])", string.Empty);
        cleanSub[1] = Regex.Replace(cleanSub[1], @"<br>", string.Empty);
        cleanSub[1] = Regex.Replace(cleanSub[1], @"&nbsp;", "\n");
        cleanSub[1] = Regex.Replace(cleanSub[1], @"<(?i:font).*(?i:color)", "<color", RegexOptions.IgnoreCase);
        cleanSub[1] = Regex.Replace(cleanSub[1], @"<(?i:\/)font", "</color", RegexOptions.IgnoreCase);
        cleanSub[1] = Regex.Replace(cleanSub[1], @"#.{6}", "yellow");

        return cleanSub[1];
    }
}
