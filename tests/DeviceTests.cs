/*
 * Drives the host through scripted message and gaze events to check the device's video sources,
 * paid downloads with their progress box, cancelling or playing during a download, and the
 * downloaded list with its deletes. Each test builds a Phone, whose temporary folder holds the
 * video files, and runs a script. It then splits the output at each "--- show" marker, so index 0
 * is the text before the first show and shows[1] is the first snapshot. Phone.MarkPaid edits the
 * content server's purchases before a run, and Env entries set between runs reach only the host
 * processes started after them.
 */
using Xunit;

// The iOS device: its video sources, downloads, and the downloaded list.
public class DeviceTests
{
    /// <summary>
    /// Launches as user 7 and opens the online tab, then waits one second for its list; the
    /// download tests spread this before their own steps.
    /// </summary>
    static readonly string[] Online = [.. Phone.Launch(), "gaze OnlineVideo", "wait 1"];

    [Fact]
    public void TheIOSSourcesListAndPlayTheirVideos()
    {
        using Phone phone = new Phone();
        // Each of three folders under device/ gets one video: camera, video library and in-app.
        // The reload messages in the script choose which source is listed.
        string camera = phone.Video("roll.mp4", 10, folder: "device/camera");
        // The thumbnail takes the camera video's base name with a .png extension and sits beside
        // it. Show 1 expects that path at 48x27, while the library video has no such file and
        // shows an empty path at 160x90 in show 2.
        File.WriteAllBytes(Path.ChangeExtension(camera, ".png"), [0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 48, 0, 0, 0, 27]);
        phone.Video("library.mov", 70, folder: "device/video");
        phone.Video("inapp.mp4", 5, folder: "device/app");
        string output = phone.Run([.. Phone.Launch(), "send Control ReLoadCamera", "wait 0.5", "show", "send Control ReLoadIVideo", "wait 0.5", "show",
            "send Control ReLoadCamera", "wait 0.5", "gaze Phone1", "gaze Phone1/MoviePlay", "wait 2", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("Phone1/MovieName: \"roll\"", shows[1]);
        Assert.Contains("Phone1/MovieTotalTime: \"00:00:10\"", shows[1]);
        Assert.Contains("Phone1/Thumb: [" + Path.ChangeExtension(camera, ".png") + " 48x27]", shows[1]);
        Assert.Contains("Phone1/Thumb: [ 160x90]", shows[2]);
        Assert.Contains("Phone1/MovieName: \"library\"", shows[2]);
        Assert.Contains("Phone1/MovieTotalTime: \"00:01:10\"", shows[2]);
        Assert.Contains("player: file://" + camera + " PLAYING 1/10 s", shows[3]);
        Assert.Equal("", phone.Errors);
    }

    [Fact]
    public void APaidVideoDownloadsWithProgressIntoTheDownloads()
    {
        using Phone phone = new Phone();
        // Only item 1 is paid for user 7, so gazing Online2's download gives the purchase toast in
        // show 1, while Online1 starts a download in show 2.
        Phone.MarkPaid("7", 1);
        string output = phone.Run([.. Online, "gaze Online2", "gaze Online2/Buttons/MovieDown", "wait 1", "show",
            "gaze Online1", "gaze Online1/Buttons/MovieDown", "wait 1", "show", "wait 3", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("toastPopup/Text_alert: \"Please purchase this video first.\"", shows[1]);
        Assert.Contains("toastPopup/Text_alert: \"Download started\"", shows[2]);
        Assert.Contains("DownloadBox/DownloadText: \"city_lights_360.mp4 ", shows[2]);
        // Three seconds later the download box is gone and the button carries its downloaded icon.
        Assert.DoesNotContain("DownloadBox", shows[3]);
        Assert.Contains("Buttons/MovieDown: [icon_download_sel2]", shows[3]);

        // IOS_MENU_ID 2 in the next run's environment is expected to open the downloaded list.
        // That list holds the finished download and mine.mp4, which is written straight into
        // device/download.
        phone.Env["IOS_MENU_ID"] = "2";
        phone.Video("mine.mp4", 5, folder: "device/download");
        // Each pass deletes the first entry after confirming with Yes. After two passes both
        // entries are gone, so show 4 expects the NoList label.
        string[] delete = ["gaze Online1", "gaze Online1/Buttons/MovieDel", "wait 1", "gaze Yes", "wait 1", "show"];
        string downloads = phone.Run([.. Phone.Launch(), "show", "gaze Online1", "gaze Online1/MoviePlay", "wait 2", "show",
            "gaze TopRight", "gaze TopRight/ListButton", "wait 1", "gaze Catagory1", "wait 1", .. delete, .. delete]);
        shows = downloads.Split("--- show");
        Assert.Contains("Online1/MovieName: \"city_lights_360\"", shows[1]);
        Assert.Contains("/download/city_lights_360.mp4 PLAYING 1/65 s", shows[2]);
        Assert.Contains("toastPopup/Text_alert: \"Deleted\"", shows[3]);
        Assert.DoesNotContain("city_lights_360", shows[3]);
        Assert.Contains("Online1/MovieName: \"mine\"", shows[3]);
        Assert.Contains("Movie/NoList", shows[4]);
        Assert.Equal("", phone.Errors);
    }

    [Fact]
    public void ARunningDownloadCanBeCancelledOrPlayedMeanwhile()
    {
        using Phone phone = new Phone();
        Phone.MarkPaid("7", 1);
        // Starts the item 1 download and stops 0.7 s in, so the box is still up when its cancel or
        // play button is gazed.
        string[] start = [.. Online, "gaze Online1", "gaze Online1/Buttons/MovieDown", "wait 0.7"];
        // After a cancel the button is expected back at its not-downloaded icon, and it stays so
        // two seconds later.
        string cancelled = Phone.Last(phone.Run([.. start, "gaze MovieDownCancle", "wait 1", "show", "wait 2", "show"]));
        Assert.DoesNotContain("DownloadBox", cancelled);
        Assert.Contains("Buttons/MovieDown: [icon_download_sel]", cancelled);
        // Playing during a download streams from the server URL for vf_idx 11 at quality 2, not
        // from a local file.
        string played = Phone.Last(phone.Run([.. start, "gaze MovieDownPlay", "wait 2", "show"]));
        Assert.Contains("/new_unity/video?vf_idx=11&q=2 PLAYING", played);

        // With items 5 and 6 paid in the second tab, the box names seoul_nights_ep2.mp4 after
        // three seconds and rooftop_story.mp4 after the cancel and the Online2 download.
        // seoul_nights_ep1.mp4 is still expected in device/download.
        Phone.MarkPaid("7", 5);
        Phone.MarkPaid("7", 6);
        string[] shows = phone.Run([.. Online, "gaze Catagory2", "wait 1", "gaze Online1", "gaze Online1/Buttons/MovieDown", "wait 3", "show",
            "gaze MovieDownCancle", "wait 1", "gaze Online2", "gaze Online2/Buttons/MovieDown", "wait 1", "show"]).Split("--- show");
        Assert.Contains("DownloadText: \"seoul_nights_ep2.mp4 ", shows[1]);
        Assert.Contains("DownloadText: \"rooftop_story.mp4 ", shows[2]);
        Assert.True(File.Exists(Path.Combine(phone.Dir, "device/download/seoul_nights_ep1.mp4")));
    }
}
