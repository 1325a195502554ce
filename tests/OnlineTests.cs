/*
 * Exercises the online catalogue served by the content server. It covers tabs and pages, a series
 * and its back button, the login dialog for a guest, likes and the liked list, and the purchase
 * and licence checks before play. It also covers the Wi-Fi dialog, NativeVRBig starts and a
 * duplicated login. Each test starts a Phone, runs one script through the host, splits the output
 * at the show markers and asserts on the snapshots in order. Purchases are set with Phone.MarkPaid
 * before the run that needs them.
 */
using Xunit;

// The online catalogue: tabs, paging, series, likes, deletes and online play behind its checks.
public class OnlineTests
{
    /// <summary>
    /// Launches as user 7 and opens the online tab with one second for the list to load.
    /// </summary>
    static readonly string[] Online = [.. Phone.Launch(), "gaze OnlineVideo", "wait 1"];

    [Fact]
    public void TabsAndPagesBrowseTheCatalogue()
    {
        using Phone phone = new Phone();
        // Show 1 is the first tab's first page, show 2 its second page, and show 3 comes after the
        // tab row moves right.
        string output = phone.Run([.. Online, "show", "gaze Page2", "wait 1", "show", "gaze CategoryRight", "wait 1", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("Online1/MovieName: \"City Lights 360\"", shows[1]);
        Assert.Contains("Online4/MovieName: \"Live Concert\"", shows[1]);
        // A server thumbnail is reported by its URL on the content server with a 1x1 size.
        Assert.Contains("Online4/Thumb: [" + Phone.Server + "/thumb/14.jpg 1x1]", shows[1]);
        // The name is expected broken after its eighteenth character, in the middle of a word, and
        // page 2 holds only this one entry.
        Assert.Contains("Online1/MovieName: \"Courtside Basketba\\nll\"", shows[2]);
        Assert.DoesNotContain("Online2/MovieName", shows[2]);
        // One move right brings Purchased, the fifth category, to the first tab, and its empty
        // list gives the NoList label.
        Assert.Contains("Online/Catagory1: \"Purchased\"", shows[3]);
        Assert.Contains("Movie/NoList: \"No videos\"", shows[3]);
        Assert.Equal("", phone.Errors);
    }

    [Fact]
    public void ASeriesOpensItsFilesAndTheBackButtonReturns()
    {
        using Phone phone = new Phone();
        // Drama's first entry is a series, so playing it opens the series view with its episodes.
        // SeriesBack returns to the Drama tab with the series as its first entry.
        string output = phone.Run([.. Online, "gaze Catagory2", "wait 1", "gaze Online1", "gaze Online1/MoviePlay", "wait 1", "show",
            "gaze SeriesBack", "wait 1", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("Series/SeriesTitle: \"Seoul Nights\"", shows[1]);
        Assert.Contains("Online3/MovieName: \"Seoul Nights 3\"", shows[1]);
        Assert.Contains("Online/Catagory2: \"Drama\"", shows[2]);
        Assert.Contains("Online1/MovieName: \"Seoul Nights\"", shows[2]);
    }

    [Fact]
    public void ALoggedOutUserIsAskedToLogIn()
    {
        using Phone phone = new Phone();
        // NativeNone starts a guest, so the online tab asks for a login, and Yes closes to the
        // native app with LOGIN.
        string output = phone.Run([.. Phone.Launch("NativeNone en,1"), "gaze OnlineVideo", "wait 1", "show", "gaze Yes", "wait 1", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("DialogBox/DialogText1: \"Login required\"", shows[1]);
        Assert.Contains("native: jp.unity.NativeInterface.CloseUnity(LOGIN)", shows[2]);
    }

    [Fact]
    public void ALikeAddsToTheLikedListWhereItCanBeDeleted()
    {
        using Phone phone = new Phone();
        // Mountain Flight is liked and then appears first in the Liked tab, Catagory4, where it is
        // deleted. Afterwards no entry of the first tab shows the liked icon, and liking it again
        // gives the added toast once more.
        string output = phone.Run([.. Phone.Launch(), "gaze MyHeart", "wait 1", "gaze Online2", "gaze Online2/Buttons/MovieLike", "wait 1", "show",
            "gaze Catagory4", "wait 1", "show", "gaze Online1", "gaze Online1/Buttons/MovieDel", "wait 1", "gaze Yes", "wait 1", "show",
            "gaze Catagory1", "wait 1", "show", "gaze Online2", "gaze Online2/Buttons/MovieLike", "wait 1", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("Online2/MovieName: \"Mountain Flight\"", shows[1]);
        Assert.Contains("toastPopup/Text_alert: \"Added to your likes\"", shows[1]);
        Assert.Contains("Buttons/MovieLike: [icon_like_sel]", shows[1]);
        Assert.Contains("Online1/MovieName: \"Mountain Flight\"", shows[2]);
        Assert.Contains("toastPopup/Text_alert: \"Deleted\"", shows[3]);
        Assert.Contains("Movie/NoList: \"No videos\"", shows[3]);
        Assert.DoesNotContain("[icon_like_sel]", shows[4]);
        Assert.Contains("\"Added to your likes\"", shows[5]);
        Assert.Equal("", phone.Errors);
    }

    [Fact]
    public void UnpaidAndDrmVideosDoNotPlayAndAPaidOnePlays()
    {
        using Phone phone = new Phone();
        // Only item 2 is paid. Online1 is refused as unpaid and Online2 fails its licence check,
        // and no player line appears anywhere in this output.
        Phone.MarkPaid("7", 2);
        string output = phone.Run([.. Online, "gaze Online1", "gaze Online1/MoviePlay", "wait 1", "show",
            "gaze Online2", "gaze Online2/MoviePlay", "wait 1", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("\"Please purchase this video first.\"", shows[1]);
        Assert.Contains("\"The licence for this video was refused.\"", shows[2]);
        Assert.DoesNotContain("player:", output);

        // Once item 1 is also paid, Online1 plays from the server at quality 2 on the sphere mesh,
        // with a total of 65 s.
        Phone.MarkPaid("7", 1);
        string play = Phone.Last(phone.Run([.. Online, "gaze Online1", "gaze Online1/MoviePlay", "wait 2", "show"]));
        Assert.Contains("player: " + Phone.Server + "/new_unity/video?vf_idx=11&q=2 PLAYING 1/65 s", play);
        Assert.Contains("VideoSphere/SpherL", play);
    }

    [Fact]
    public void OffWiFiTheNetworkDialogComesFirst()
    {
        using Phone phone = new Phone();
        // PHONE_NETWORK set to mobile makes the paid play ask about Wi-Fi first, and Yes goes on
        // to play.
        phone.Env["PHONE_NETWORK"] = "mobile";
        Phone.MarkPaid("7", 1);
        string output = phone.Run([.. Online, "gaze Online1", "gaze Online1/MoviePlay", "wait 1", "show", "gaze Yes", "wait 2", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("DialogBox/DialogText2: \"You are not on Wi-Fi.\"", shows[1]);
        Assert.Contains("PLAYING", shows[2]);
    }

    [Fact]
    public void VRBigPlaysThroughTheContentCheckOrOpensTheSeries()
    {
        using Phone phone = new Phone();
        Phone.MarkPaid("7", 5);
        // With item 5 paid, the 2d message is expected to play vf_idx 52 straight away at quality
        // 1, with the player in 2D.
        string played = Phone.Last(phone.Run("send Control NativeVRBig 2d,7;tester,en,0,5,52,Seoul Nights,N", "wait 2", "show"));
        Assert.Contains("player: " + Phone.Server + "/new_unity/video?vf_idx=52&q=1 PLAYING 1/50 s 2d", played);
        // With IOS_MENU_ID 3 and a vr message whose file field is 0, the launch is expected to
        // open the Seoul Nights series instead of playing.
        phone.Env["IOS_MENU_ID"] = "3";
        string series = Phone.Last(phone.Run([.. Phone.Launch("NativeVRBig vr,7;tester,en,1,5,0,Seoul Nights"), "show"]));
        Assert.Contains("Series/SeriesTitle: \"Seoul Nights\"", series);
        Assert.Contains("Online2/MovieName: \"Seoul Nights 2\"", series);
    }

    [Fact]
    public void ADuplicatedLoginLogsOutToThePhoneVideos()
    {
        using Phone phone = new Phone();
        phone.Video("beach.mp4", 20);
        // As user 99, opening the online tab is expected to raise the duplicate-login popup. Its
        // OK closes with LOGOUT and falls back to the phone videos with the login button of a
        // guest.
        string output = phone.Run([.. Phone.Launch("NativeVRIn 99;twin,en,2"), "gaze OnlineVideo", "wait 1", "show", "gaze alert_ok/Text", "wait 1", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("singlePopup/Text_alert: \"Your account was logged in on another device.\"", shows[1]);
        Assert.Contains("native: jp.unity.NativeInterface.CloseUnity(LOGOUT)", shows[2]);
        Assert.Contains("Phone1/MovieName: \"beach\"", shows[2]);
        Assert.Contains("Login/LogButton: [icon_login]", shows[2]);
    }
}
