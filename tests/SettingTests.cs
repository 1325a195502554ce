/*
 * Opens the setting panel over a playing phone video and checks its tabs: pausing while the panel
 * is open, the screen mesh, stereo layout, ratio and scale, and the 360 sphere with its halves
 * swapped. It also covers the 2D switch with its return to VR, recentering and the list button.
 * Playing builds the shared start of these scripts. Each screen line gives an eye's part of the
 * frame, its offset and, for flat meshes, a size.
 */
using Xunit;

// The player's settings: the panel and its tabs, screen mesh, stereo output, ratio, scale, 2D,
// recenter and the list button.
public class SettingTests
{
    /// <summary>
    /// Writes the video and returns the launch, play and open-settings steps. The two-second wait
    /// after play means the panel opens at 2 s.
    /// </summary>
    static string[] Playing(Phone phone, int seconds = 20, string name = "walk")
    {
        phone.Video(name + ".mp4", seconds);
        return [.. Phone.Launch(), "gaze Phone1", "gaze Phone1/MoviePlay", "wait 2", "gaze TopRight", "gaze TopRight/SettingButton", "wait 1"];
    }

    [Fact]
    public void TheSettingPanelPausesAndResumesWhenTheGazeLeavesIt()
    {
        using Phone phone = new Phone();
        // IOS_BRIGHT 0.7 and IOS_VOLUME 1 are expected to show as the icons icon_bright_07 and
        // icon_vol_on_09.
        phone.Env["IOS_BRIGHT"] = "0.7";
        phone.Env["IOS_VOLUME"] = "1";
        // Playback is paused at 2 s while the panel is open. Closing the panel and looking away
        // resumes it, and it reads 3 s at the last show.
        string output = phone.Run([.. Playing(phone), "show", "gaze SettingClose", "wait 1", "gaze", "wait 1", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("SettingOutline/SettingPlayer: \"Player\"", shows[1]);
        Assert.Contains("Player/Brightness: [icon_bright_07]", shows[1]);
        Assert.Contains("Player/Volume: [icon_vol_on_09]", shows[1]);
        Assert.Contains(" PAUSED 2/20 s", shows[1]);
        Assert.DoesNotContain("SettingOutline", shows[2]);
        Assert.Contains(" PLAYING 3/20 s", shows[2]);
        Assert.Equal("", phone.Errors);
    }

    [Fact]
    public void TheScreenTabSetsMeshOutputRatioAndScale()
    {
        using Phone phone = new Phone();
        // The scale bar at 0.9 reads 1.8. The cinema screens at 25.2 x 14.18 equal the flat
        // plane's 14 x 7.88 times 1.8, and in the LR layout each eye takes one half of the frame.
        string screen = Phone.Last(phone.Run([.. Playing(phone), "gaze SettingScreen", "wait 1", "gaze ScreenCinema", "wait 1", "gaze ScreenLR", "wait 1",
            "gaze ScreenRate1", "wait 1", "gaze ScaleTargetButton", "wait 1", "gaze ScaleBar 0.9", "wait 0.5", "show"]));
        Assert.Contains("Screen/ScreenCinema: [icon_format_cinema_sel]", screen);
        Assert.Contains("Screen/ScreenPlane: [icon_format_flat_sel2]", screen);
        Assert.Contains("Screen/ScaleTargetText: \"1.8\"", screen);
        Assert.Contains("VideoCinema/CinemaL: screen (0.50, 1.00) at (0.00, 0.00) size 25.2 x 14.18", screen);
        Assert.Contains("VideoCinema/CinemaR: screen (0.50, 1.00) at (0.50, 0.00) size 25.2 x 14.18", screen);
        Assert.DoesNotContain("VideoPlane", screen);
        Assert.Equal("", phone.Errors);
    }

    [Fact]
    public void The360MeshShowsTheSphereWithTheHalvesSwappedForDU()
    {
        using Phone phone = new Phone();
        // The flat mesh shows the whole frame at 14 x 7.88. After switching to 360 with ReverseUD,
        // the left eye takes the half at offset 0 and the right eye the half at 0.50, and no flat
        // plane remains.
        string output = phone.Run([.. Playing(phone, 20, "walk 360"), "gaze SettingScreen", "wait 1", "gaze ScreenPlane", "wait 1", "show",
            "gaze Screen360", "wait 1", "gaze ScreenReverseUD", "wait 1", "show"]);
        Assert.Contains("VideoPlane/PlaneL: screen (1.00, 1.00) at (0.00, 0.00) size 14 x 7.88", output.Split("--- show")[1]);
        string screen = Phone.Last(output);
        Assert.Contains("VideoSphere/SpherL: screen (1.00, 0.50) at (0.00, 0.00)", screen);
        Assert.Contains("VideoSphere/SpherR: screen (1.00, 0.50) at (0.00, 0.50)", screen);
        Assert.DoesNotContain("VideoPlane", screen);
    }

    [Fact]
    public void TwoDModeAsksFirstAndItsEndBringsVRBack()
    {
        using Phone phone = new Phone();
        // The 2D switch asks first. After Yes the video plays in 2D, and when the 6 s video ends
        // the player is back in vr with the end popup.
        string output = phone.Run([.. Playing(phone, 6), "gaze Setting2d", "wait 1", "show", "gaze Yes", "wait 1", "show", "wait 5", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("DialogBox/DialogText2: \"Switch to 2D mode?\"", shows[1]);
        Assert.Contains(" PLAYING 2/6 s 2d", shows[2]);
        // In 2D the plane is 3.56 x 2, which matches the 16:9 shape of the 1920x1080 test video.
        Assert.Contains("VideoPlane/PlaneR: screen (1.00, 1.00) at (0.00, 0.00) size 3.56 x 2", shows[2]);
        Assert.Contains(" END 6/6 s vr", shows[3]);
        Assert.Contains("MovieEndBox/toList: (button)", shows[3]);
    }

    [Fact]
    public void RecenterCountsDownAndTheListButtonLeavesThePlayer()
    {
        using Phone phone = new Phone();
        phone.Video("walk.mp4", 20);
        // The recenter countdown starts at 3 and is gone three seconds later. ListButton then
        // leaves the player for the phone list.
        string output = phone.Run([.. Phone.Launch(), "gaze Phone1", "gaze Phone1/MoviePlay", "wait 2", "gaze TopRight", "gaze TopRight/ResetButton", "wait 1", "show",
            "wait 3", "show", "gaze TopRight/ListButton", "wait 1", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("TopRight/LoadingCount: \"Recentering 3\"", shows[1]);
        Assert.DoesNotContain("LoadingCount", shows[2]);
        Assert.Contains("Phone1/MovieName: \"walk\"", shows[3]);
        Assert.DoesNotContain("player:", shows[3]);
    }
}
