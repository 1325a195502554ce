/*
 * Plays the phone's own videos through scripted launches and checks list paging, time labels and
 * seeking, the end popup, files that cannot play, native intents in VR and 2D, and SRT and SAMI
 * subtitles. Phone.Video writes each test MP4 into the phone folder. A subtitle file placed beside
 * a video with the same base name is expected to be picked up. Tests assert on the snapshots split
 * at the show markers, or on the last one.
 */
using System.Text;
using Xunit;

// The phone's videos, playing, the seek bar, the end popup, errors, intents and subtitles.
public class PlayerTests
{
    [Fact]
    public void ThePhoneVideosArePagedByTheMovieBar()
    {
        using Phone phone = new Phone();
        // Six videos at four to a page give a–d on page 1, labelled 1/2, and e–f on page 2.
        foreach (string name in new[] { "a", "b", "c", "d", "e", "f" }) phone.Video(name + ".mp4", 10);
        // A non-video file in the same folder must be left out of the list and of the whole
        // output.
        File.WriteAllText(Path.Combine(phone.Dir, "phone", "notes.txt"), "not a video");
        string output = phone.Run([.. Phone.Launch(), "show", "gaze Page2", "wait 1", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("Phone4/MovieName: \"d\"", shows[1]);
        Assert.Contains("MovieOut/PageText: \"1/2\"", shows[1]);
        Assert.Contains("Phone1/MovieName: \"e\"", shows[2]);
        Assert.Contains("Phone2/MovieName: \"f\"", shows[2]);
        Assert.DoesNotContain("Phone3/MovieName", shows[2]);
        Assert.DoesNotContain("notes", output);
    }

    [Fact]
    public void APlayingVideoShowsItsTimesAndSeeksWhereTheSeekBarIsLookedAt()
    {
        using Phone phone = new Phone();
        // TotalTime must still read 00:01:15 for the 75 s video with this trailing box.
        File.AppendAllBytes(phone.Video("walk.mp4", 75), "\0\0\0\bfree"u8); // a last box without a body
        // SeekBar 0.8 looks at 80% of the bar, and 0.8 × 75 s = 60 s. So NowTime reads 00:01:00
        // and the player sits at 60/75 s.
        string menu = Phone.Last(phone.Run([.. Phone.Launch(), "gaze Phone1", "gaze Phone1/MoviePlay", "wait 2", "gaze TopRight", "gaze SeekBar 0.8", "wait 1", "show"]));
        Assert.Contains("PlayerMenu/NowName: \"walk\"", menu);
        Assert.Contains("PlayerMenu/TotalTime: \"00:01:15\"", menu);
        Assert.Contains("PlayerMenu/NowTime: \"00:01:00\"", menu);
        Assert.Contains("player: " + Path.Combine(phone.Dir, "phone", "walk.mp4") + " PLAYING 60/75 s vr", menu);
    }

    [Fact]
    public void TheEndPopupReplaysOrGoesBackToTheList()
    {
        using Phone phone = new Phone();
        phone.Video("short.mp4", 2);
        // The 2 s video ends within the three-second wait, so show 1 has the end popup at 2/2 s.
        // Replay restarts at 0 s, and two seconds later toList returns to the phone list with no
        // player.
        string output = phone.Run([.. Phone.Launch(), "gaze Phone1", "gaze Phone1/MoviePlay", "wait 3", "show",
            "gaze MovieEndBox/toReplay", "wait 1", "show", "wait 2", "gaze MovieEndBox/toList", "wait 1", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("MovieEndBox/toReplay: (button)", shows[1]);
        Assert.Contains(" END 2/2 s", shows[1]);
        Assert.Contains(" PLAYING 0/2 s", shows[2]);
        Assert.DoesNotContain("MovieEndBox", shows[2]);
        Assert.Contains("Phone1/MovieName: \"short\"", shows[3]);
        Assert.DoesNotContain("player:", shows[3]);
    }

    [Fact]
    public void AVideoThatCannotPlayGivesAToastAndTheList()
    {
        using Phone phone = new Phone();
        // A 7680x4320 frame is expected to be refused with a toast naming the resolution, and the
        // list stays on screen.
        phone.Video("huge.mp4", 10, 7680, 4320);
        string menu = Phone.Last(phone.Run([.. Phone.Launch(), "gaze Phone1", "gaze Phone1/MoviePlay", "wait 2", "show"]));
        Assert.Contains("toastPopup/Text_alert: \"7680 x 4320\\nresolution is not supported.\"", menu);
        Assert.Contains("Phone1/MovieName: \"huge\"", menu);
        Assert.DoesNotContain("player:", menu);
        Assert.Equal("", phone.Errors);
    }

    [Fact]
    public void AnIntentPlaysAfterTheLockOrAtOnceIn2D()
    {
        using Phone phone = new Phone();
        string video = phone.Video("trip.mp4", 3);
        // An intent gives the mode, then after the semicolon an empty user, the language, the file
        // path and a title. With the title Trip LR, the right eye's plane is expected to take the
        // frame's right half, (0.50, 1.00) at (0.50, 0.00).
        string vr = phone.Run([.. Phone.Launch("NativeIntent vr,0;,en," + video + ",Trip LR"), "wait 1", "show"]);
        Assert.Contains("player: " + video + " PLAYING 1/3 s vr", vr);
        Assert.Contains("VideoPlane/PlaneR: screen (0.50, 1.00) at (0.50, 0.00)", vr);
        // A path that does not exist gives the IO error toast.
        string missing = phone.Run([.. Phone.Launch("NativeIntent vr,0;,en,/no/such.mp4,Lost"), "wait 1", "show"]);
        Assert.Contains("toastPopup/Text_alert: \"This video cannot be played.\\nMEDIA_ERROR_IO\"", missing);
        // A 2d intent sent alone plays without the lock screen steps. Once the 3 s video has
        // ended, the last show expects a close to the native app with en.
        string twoD = phone.Run("send Control NativeIntent 2d,0;,en," + video + ",Trip", "wait 1", "show", "wait 3", "show");
        Assert.Contains(" PLAYING 1/3 s 2d", twoD);
        Assert.Contains("native: jp.unity.NativeInterface.CloseUnity(en)", Phone.Last(twoD));
        // A 2d intent with a missing file is expected to close to the native app as well.
        Assert.Contains("native: jp.unity.NativeInterface.CloseUnity(en)", phone.Run("send Control NativeIntent 2d,0;,en,/no/such.mp4,Gone", "wait 1", "show"));
    }

    [Fact]
    public void SubtitlesBesideTheVideoShowInTimeAndInBold()
    {
        using Phone phone = new Phone();
        phone.Video("a.mp4", 10);
        // The cues run from 1 s to 3 s and from 4 s to 6 s. The first show comes two seconds after
        // play and falls in the first cue, and the show three seconds later falls in the second.
        File.WriteAllText(Path.Combine(phone.Dir, "phone", "a.srt"), "1\n00:00:01,000 --> 00:00:03,000\nHello there\n\n2\n00:00:04,000 --> 00:00:06,000\nSecond line\n");
        // After the two timing checks, the Subtitle tab's bold button is expected to show the
        // example in bold, with subtitles switched on.
        string output = phone.Run([.. Phone.Launch(), "gaze Phone1", "gaze Phone1/MoviePlay", "wait 2", "show", "wait 3", "show",
            "gaze TopRight", "gaze TopRight/SettingButton", "wait 1", "gaze SettingSubtitle", "wait 1", "gaze SubtitleBold", "wait 1", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("AllObject/SubtitleText: \"\\nHello there", shows[1]);
        Assert.Contains("AllObject/SubtitleText: \"\\nSecond line", shows[2]);
        Assert.Contains("Subtitle/SubtitleExample: \"[Example Subtitle]", shows[3]);
        Assert.Contains("[Example Subtitle]\" bold", shows[3]);
        Assert.Contains("Subtitle/SubtitleOnOff: [icon_on]", shows[3]);
    }

    [Fact]
    public void KoreanSubtitlesAreReadInTheKoreanCodePage()
    {
        using Phone phone = new Phone();
        phone.Video("k.mp4", 10);
        // .NET only provides code page 949 once the code-pages provider is registered. The file is
        // then written in that Korean code page instead of UTF-8.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        // The 1000 ms sync has no text of its own. The first line is expected at the first show
        // and the second line, synced at 3000 ms, two seconds later.
        File.WriteAllBytes(Path.Combine(phone.Dir, "phone", "k.smi"), Encoding.GetEncoding(949).GetBytes("<SAMI><BODY>\n<SYNC Start=500><P Class=KRCC>안녕하세요\n" +
            "<SYNC Start=1000><P Class=KRCC><SYNC Start=3000><P Class=KRCC>둘째 줄\n</BODY></SAMI>\n"));
        string[] shows = phone.Run([.. Phone.Launch("NativeVRIn 7;tester,kr,2"), "gaze Phone1", "gaze Phone1/MoviePlay", "wait 2", "show", "wait 2", "show"]).Split("--- show");
        Assert.Contains("AllObject/SubtitleText: \"안녕하세요", shows[1]);
        Assert.Contains("AllObject/SubtitleText: \"둘째 줄", shows[2]);
    }
}
