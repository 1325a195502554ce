/*
 * Checks how the native app's start messages set up the player: the lock screen, user and language
 * from NativeVRIn and NativeNone, and the category tabs from NativeCategory. It also checks the
 * label text when no server answers and the offline toast. Where the order or content of the start
 * messages is what is tested, the script sends Control messages itself instead of using
 * Phone.Launch.
 */
using Xunit;

public class LaunchTests
{
    [Fact]
    public void VRInStopsAtTheLockScreenThenOpensThePhoneVideos()
    {
        using Phone phone = new Phone();
        phone.Video("beach.mp4", 30);
        // The first show comes before Lock is gazed, and the second comes after it, once the menu
        // has opened.
        string output = phone.Run("send Control NativeVRIn 7;tester,en,2", "wait 0.5", "show", "gaze Lock", "wait 1", "show");
        // Keeps everything before the last marker, so locked covers only the first snapshot.
        string locked = output.Substring(0, output.LastIndexOf("--- show"));
        Assert.Contains("Lock/TextLock1: \"Put the phone into your VR viewer\"", locked);
        Assert.DoesNotContain("PhoneVideo", locked);
        string menu = Phone.Last(output);
        Assert.Contains("Login/UserID: \"tester\"", menu);
        Assert.Contains("Phone1/MovieName: \"beach\"", menu);
        Assert.DoesNotContain("Lock/", menu);
        // The menu snapshot also reports a 20 ms frame time, that is 1000 / 20 = 50 fps.
        Assert.Contains("gui: 20.0 ms (50 fps)", menu);
        Assert.Equal("", phone.Errors);
    }

    [Fact]
    public void NoneLaunchesAGuestInKorean()
    {
        using Phone phone = new Phone();
        // A kr launch is followed by a jp launch in the same run. The bare gaze looks at nothing
        // before Lock is gazed again, and each language is checked in its own snapshot.
        string output = phone.Run("send Control NativeNone kr,1", "wait 0.5", "gaze Lock", "wait 1", "show",
            "send Control NativeNone jp,1", "wait 0.5", "gaze", "gaze Lock", "wait 1", "show");
        string menu = output.Split("--- show")[1];
        Assert.Contains("Public/PhoneVideo: \"휴대폰\\n동영상\"", menu);
        Assert.Contains("Login/LogButton: [icon_login]", menu);
        Assert.Contains("Public/PhoneVideo: \"スマホ\\nの動画\"", Phone.Last(output));
        // The .srt file shares t.mp4's base name, so the video has a subtitle file. With language
        // tw, the subtitle tab's example is expected in Chinese.
        phone.Video("t.mp4", 10);
        File.WriteAllText(Path.Combine(phone.Dir, "phone", "t.srt"), "1\n00:00:01,000 --> 00:00:03,000\nHi\n");
        string taiwan = Phone.Last(phone.Run([.. Phone.Launch("NativeVRIn 7;tester,tw,2"), "gaze Phone1", "gaze Phone1/MoviePlay", "wait 1",
            "gaze TopRight", "gaze TopRight/SettingButton", "wait 1", "gaze SettingSubtitle", "wait 1", "show"]));
        Assert.Contains("Subtitle/SubtitleExample: \"[字幕 例示]", taiwan);
    }

    [Fact]
    public void CategoryMessageFillsTheOnlineTabsAndAnEmptyOneChangesNothing()
    {
        using Phone phone = new Phone();
        // A full category message is followed by an empty one. New and Liked are still expected on
        // the tabs, so the empty message leaves the earlier list in place.
        string menu = Phone.Last(phone.Run("send Control NativeCategory " + Phone.Categories, "send Control NativeCategory",
            "send Control NativeVRIn 7;tester,en,2", "wait 0.5", "gaze Lock", "wait 1", "gaze OnlineVideo", "wait 1", "show"));
        Assert.Contains("Online/Catagory1: \"New\"", menu);
        Assert.Contains("Online/Catagory4: \"Liked\"", menu);
        Assert.Equal("", phone.Errors);
        // Ten categories named C1 to C10, none of them needing a login.
        string ten = "{\"code\":\"0\",\"data\":[" + string.Join(",", Enumerable.Range(1, 10).Select(i =>
            "{\"cate_code\":\"c" + i + "\",\"cate_name\":\"C" + i + "\",\"cate_url\":\"%CONTENT_SERVER%/new_unity/list\",\"need_login\":\"n\"}")) + "]}";
        // Two CategoryRight gazes, with a look away between them, are expected to put C9 on the
        // first tab. This fits tabs moving by four, as one move over five categories in
        // OnlineTests brings the fifth to the front.
        string third = Phone.Last(phone.Run("send Control NativeCategory " + ten, "send Control NativeVRIn 7;tester,en,2", "wait 0.5", "gaze Lock", "wait 1", "gaze OnlineVideo", "wait 1",
            "gaze CategoryRight", "wait 1", "gaze", "gaze CategoryRight", "wait 1", "show"));
        Assert.Contains("Online/Catagory1: \"C9\"", third);
    }

    [Fact]
    public void WithoutTheServerTheBundledLanguageTableGivesTheLabels()
    {
        using Phone phone = new Phone();
        // Points the content server at port 9 on this machine, where no test server listens, so
        // the Japanese lock text must come from the bundled table.
        phone.Env["CONTENT_SERVER"] = "http://127.0.0.1:9";
        string locked = Phone.Last(phone.Run("send Control NativeNone jp,1", "wait 0.5", "show"));
        Assert.Contains("Lock/TextLock1: \"スマートフォンをVRビューアーに入れてください\"", locked);
    }

    [Fact]
    public void OfflineAToastTellsSoAndEachHidesAfterItsTwoSeconds()
    {
        using Phone phone = new Phone();
        // With PHONE_NETWORK set to none, the online tab is expected to give the network toast and
        // no category tabs.
        phone.Env["PHONE_NETWORK"] = "none";
        // The second toast is raised 0.7 s into the run. Show 2 comes 2.0 s after that and still
        // has a toast, though the first one is older. Show 3, one second later, has none, so each
        // toast's time counts from when it appeared.
        string output = phone.Run([.. Phone.Launch(), "gaze OnlineVideo", "wait 0.7", "show", "gaze", "gaze OnlineVideo", "wait 0.7", "gaze", "wait 1.3", "show", "wait 1", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("toastPopup/Text_alert: \"Network error. Please try again.\"", shows[1]);
        Assert.DoesNotContain("Online/Catagory1", shows[1]);
        Assert.Contains("toastPopup", shows[2]);
        Assert.DoesNotContain("toastPopup", shows[3]);
    }
}
