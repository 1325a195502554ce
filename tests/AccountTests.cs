/*
 * Each test drives its own Phone through a script of gaze, wait, send and show commands, then
 * checks the text the shows print. Splitting on the show marker leaves what came before the first
 * show at index 0, so shows[1] is the first snapshot, and Phone.Last is used where only the final
 * one matters.
 */
using Xunit;

// Login, logout, calibration and leaving VR for the native app.
public class AccountTests
{
    [Fact]
    public void LogoutTellsTheNativeAppAndTheLoginButtonReturns()
    {
        using Phone phone = new Phone();
        // shows[1] follows the first LogButton gaze, which logs out; shows[2] follows the second,
        // which asks to log in; shows[3] follows the Yes answer, which hands LOGIN to the native
        // app.
        string output = phone.Run([.. Phone.Launch(), "gaze LogButton", "wait 1", "show", "gaze", "gaze LogButton", "wait 1", "show", "gaze Yes", "wait 1", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("native: jp.unity.NativeInterface.CloseUnity(LOGOUT)", shows[1]);
        Assert.Contains("Login/LogButton: [icon_login]", shows[1]);
        Assert.DoesNotContain("Login/UserID", shows[1]);
        Assert.Contains("DialogBox/DialogText3: \"Log in now?\"", shows[2]);
        Assert.Contains("native: jp.unity.NativeInterface.CloseUnity(LOGIN)", shows[3]);
        Assert.DoesNotContain("Public/PhoneVideo", shows[3]);
    }

    [Fact]
    public void CalibrationShowsTheSensorPanelThenOffersTheDriftSwitch()
    {
        using Phone phone = new Phone();
        // Five shows in order: the sensor panel after confirming calibration, the switch at ON
        // once TextCali and Lock close the panel, the switch at OFF with its toast and GUI text,
        // the popup after OnlineVideo, then the LOGOUT call after its OK.
        string output = phone.Run([.. Phone.Launch("NativeVRIn 99;twice,en,2"), "gaze CalibrationButton", "wait 1", "gaze Yes", "wait 1", "show",
            "gaze TextCali", "wait 1", "gaze Lock", "wait 1", "show", "gaze CalibrationSetButton", "wait 1", "show",
            "gaze OnlineVideo", "wait 2.5", "show", "gaze alert_ok/Text", "wait 1", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("PanelSensor/SensorSetting: \"Sensor calibration\"", shows[1]);
        Assert.Contains("Lock/TextLock1", shows[1]);
        Assert.DoesNotContain("PanelSensor", shows[2]);
        Assert.Contains("CalibrationSetButton/TextSetCali: \"ON\"", shows[2]);
        Assert.Contains("CalibrationSetButton/TextSetCali: \"OFF\"", shows[3]);
        Assert.Contains("toastPopup/Text_alert: \"Drift correction off\"", shows[3]);
        Assert.Contains("gui: ", shows[3]);
        Assert.Contains("DF:1", shows[3]);
        Assert.Contains("singlePopup/Text_alert: \"Your account was logged in on another device.\"", shows[4]);
        Assert.Contains("native: jp.unity.NativeInterface.CloseUnity(LOGOUT)", shows[5]);
    }

    [Fact]
    public void A2DStartSetsUpTheCalibrationButton()
    {
        using Phone phone = new Phone();
        string video = phone.Video("trip.mp4", 3);
        // The name that phone.Video returns goes inside the NativeIntent message; GoToMenu then
        // opens the menu whose calibration button is gazed at.
        string menu = Phone.Last(phone.Run("send Control NativeIntent 2d,0;,en," + video + ",Trip", "wait 1", "send Control GoToMenu", "wait 0.5",
            "gaze CalibrationButton", "wait 1", "show"));
        Assert.Contains("DialogBox/DialogText2: \"Calibrate the sensor?\"", menu);
    }

    [Fact]
    public void OnlyAGyroLaunchOpensTheSensorPanel()
    {
        using Phone phone = new Phone();
        // The two launches differ only in the trailing ",0,gyro", so the panel must appear after
        // the first and be absent from the last show.
        string output = phone.Run("send Control NativeVRIn 7;tester,en,2,0,gyro", "wait 0.5", "show",
            "send Control ExitVR", "wait 0.5", "send Control NativeVRIn 7;tester,en,2", "wait 0.5", "show");
        Assert.Contains("PanelSensor/TextCali: \"Settings\"", output.Split("--- show")[1]);
        Assert.DoesNotContain("PanelSensor", Phone.Last(output));
    }

    [Fact]
    public void ExitAndMismatchLeaveForTheNativeApp()
    {
        using Phone phone = new Phone();
        phone.Video("walk.mp4", 20);
        // ExitVR during playback passes the language code kr from the launch string to CloseUnity
        // and leaves no player or phone video.
        string exit = Phone.Last(phone.Run([.. Phone.Launch("NativeVRIn 7;tester,kr,2"), "gaze Phone1", "gaze Phone1/MoviePlay", "wait 2",
            "send Control ExitVR", "wait 0.5", "show"]));
        Assert.Contains("native: jp.unity.NativeInterface.CloseUnity(kr)", exit);
        Assert.DoesNotContain("player:", exit);
        Assert.DoesNotContain("Public/PhoneVideo", exit);
        // The same phone is launched again, so this also covers a relaunch after leaving VR.
        string mismatch = Phone.Last(phone.Run([.. Phone.Launch(), "send Control NativeMismatchResolution", "wait 0.5", "show"]));
        Assert.Contains("native: jp.unity.NativeInterface.CloseUnity(REACTIVE_MISMATCHRESOLUTION)", mismatch);
    }

    [Fact]
    public void GoToMenuLeavesThePlayerAndASecondLaunchStartsOver()
    {
        using Phone phone = new Phone();
        phone.Video("walk.mp4", 20);
        // After GoToMenu the menu lists the video with no player left; a second NativeVRIn sent
        // during playback returns to the lock view and clears the menu.
        string output = phone.Run([.. Phone.Launch(), "gaze Phone1", "gaze Phone1/MoviePlay", "wait 2", "send Control GoToMenu", "wait 0.5", "show",
            "gaze Phone1", "gaze Phone1/MoviePlay", "wait 2", "send Control NativeVRIn 8;other,en,2", "wait 0.5", "show"]);
        string[] shows = output.Split("--- show");
        Assert.Contains("Phone1/MovieName: \"walk\"", shows[1]);
        Assert.DoesNotContain("player:", shows[1]);
        Assert.Contains("Lock/TextLock1", shows[2]);
        Assert.DoesNotContain("player:", shows[2]);
        Assert.DoesNotContain("Phone1/MovieName", shows[2]);
    }
}
