/*
 * The scene, built in code in place of the Unity scene: only the objects the scripts look up by
 * name, by path or through their public fields, with the components they use. Every object has a
 * sprite renderer; its sprite stays empty until a script sets one. The sprites are blank
 * placeholders named as the scripts ask for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// The placeholder sprite names, 56 in all. First come 19 names listed one by one. Then each of
    /// the four page arrows and each of the four formats gets a _sel and a _sel2 name; for example,
    /// "end" gives icon_page_end_sel and icon_page_end_sel2. The range 0 to 9 then gives
    /// icon_bright_00 to icon_bright_09 and icon_vol_on_00 to icon_vol_on_09, and icon_bright_10
    /// comes last. So brightness has eleven steps and volume ten.
    /// </summary>
    static readonly string[] sprites = new[] { "icon_download_sel", "icon_download_sel2", "icon_like_sel", "icon_like_sel2",
        "icon_lock_no", "icon_login", "icon_logout", "icon_off", "icon_on", "icon_page_btn", "icon_page_selected",
        "icon_play_hov", "icon_series_hov", "icon_setting", "icon_setting_sel", "img_95", "img_96", "img_97", "img_98" }
        .Concat(new[] { "end", "nxt", "pre", "start" }.SelectMany(p => new[] { "icon_page_" + p + "_sel", "icon_page_" + p + "_sel2" }))
        .Concat(new[] { "flat", "cinema", "180", "360" }.SelectMany(f => new[] { "icon_format_" + f + "_sel", "icon_format_" + f + "_sel2" }))
        .Concat(Enumerable.Range(0, 10).SelectMany(i => new[] { "icon_bright_0" + i, "icon_vol_on_0" + i }))
        .Append("icon_bright_10").ToArray();

    /// <summary>
    /// Creates a named object and hangs it under the parent when one is given; a null parent makes
    /// a root. Parenting happens before any component is added, so every component joins an object
    /// already in its place. The SpriteRenderer goes on before the listed types, which follow in
    /// the order given.
    /// </summary>
    static GameObject Add(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.AddComponent<SpriteRenderer>();
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// A text object. Everything passes through Add, so the components end up in the order
    /// SpriteRenderer, TextMesh, then the extras.
    /// </summary>
    static GameObject Text(GameObject parent, string name, params Type[] components)
    {
        return Add(parent, name, new[] { typeof(TextMesh) }.Concat(components).ToArray());
    }

    /// <summary>
    /// Adds one plain text child per name and returns the parent, not a child. That lets it wrap an
    /// Add call and still hand back the group itself, as with PanelSensor and the setting groups.
    /// </summary>
    static GameObject Texts(GameObject parent, params string[] names)
    {
        foreach (string name in names) Text(parent, name);
        return parent;
    }

    /// <summary>
    /// A gaze button, with components in the order SpriteRenderer, TextMesh, EyeButton, then the
    /// extras. So scripts such as Category or Alert, which fetch their EyeButton in Start, find it
    /// on the same object.
    /// </summary>
    static GameObject Button(GameObject parent, string name, params Type[] components)
    {
        return Text(parent, name, new[] { typeof(EyeButton) }.Concat(components).ToArray());
    }

    /// <summary>
    /// Sets local position and scale and returns the object for chaining. The z scale is always 1,
    /// and omitted sizes default to 1. Because it overwrites the scale, it must come before Hidden
    /// in a chain: PlayerMenu is built with At(-5, -3, 0) and then Hidden, so it stays at zero
    /// scale.
    /// </summary>
    static GameObject At(this GameObject go, float x, float y, float z, float sx = 1, float sy = 1)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localScale = new Vector3(sx, sy, 1);
        return go;
    }

    /// <summary>
    /// Adds a BoxCollider. Apart from the Stick, it is used only on items that At gives a place,
    /// such as Downloaded and OnlineVideo, or also a size, such as SeekBar (8 by 0.3) and ScaleBar
    /// (6 by 0.3).
    /// </summary>
    static GameObject Box(this GameObject go)
    {
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>
    /// Hides by zero scale rather than by deactivating the object. The object stays active, so
    /// GameObject.Find, which Host's send uses, still reaches it. Host's visibility test fails on
    /// it and on every child, because their lossy scale is zero. A script shows it again by setting
    /// a non-zero scale, as LoadingAim and LoadingCount do.
    /// </summary>
    static GameObject Hidden(this GameObject go)
    {
        go.transform.localScale = Vector3.zero;
        return go;
    }

    /// <summary>
    /// One row of a movie list, placed at height y. The three texts and a Thumb sit on the row,
    /// MoviePlay directly under the row, and Keep, Like, Down and Del under a Buttons child. Online
    /// rows also get a DRM child. Only MovieDown carries an extra component.
    /// </summary>
    static MovieListBox ListBox(GameObject list, string name, bool online, float y)
    {
        GameObject go = Add(list, name).At(0, y, 0);
        Texts(go, "MovieName", "MovieTotalTime", "MovieUploader");
        Add(go, "Thumb");
        GameObject buttons = Add(go, "Buttons");
        MovieListBox box = go.AddComponent<MovieListBox>();
        // FindChild looks only at direct children, by name, which is why the three texts were
        // added straight under the row.
        box.MovieName = go.transform.FindChild("MovieName").gameObject;
        box.MovieTotalTime = go.transform.FindChild("MovieTotalTime").gameObject;
        box.MovieUploader = go.transform.FindChild("MovieUploader").gameObject;
        box.MoviePlay = Button(go, "MoviePlay").GetComponent<EyeButton>();
        box.MovieKeepButton = Button(buttons, "MovieKeep").GetComponent<EyeButton>();
        box.MovieLikeButton = Button(buttons, "MovieLike").GetComponent<EyeButton>();
        box.MovieDownButton = Button(buttons, "MovieDown", typeof(MovieDown)).GetComponent<EyeButton>();
        box.MovieDelButton = Button(buttons, "MovieDel").GetComponent<EyeButton>();
        if (online) box.m_drmIcon = Add(go, "DRM");
        return box;
    }

    // Builds the scene and returns the gaze collider (tagged Stick).
    public static GameObject Build()
    {
        // Every object of the scene is created between BeginLoad and the EndLoad at the end of
        // this method.
        EngineLoop.BeginLoad();
        GameObject viewer = Add(null, "GvrViewerMain", typeof(GvrViewer));
        // The child must be named Head, because Host's gaze and LoadingCount both reach it through
        // GvrViewer.Instance.transform.FindChild("Head").
        GameObject head = Add(viewer, "Head", typeof(GvrHead));
        Add(head, "Main Camera", typeof(Camera)).tag = "MainCamera";
        // The gaze collider hangs under Head, so when Host turns the head toward a point, the
        // Stick turns with it. The same object's csStickState is handed to the dialog box further
        // down.
        GameObject stick = Add(head, "Stick", typeof(csStickState)).Box();
        stick.tag = "Stick";
        Add(null, "Point");
        Add(null, "soundclick", typeof(AudioSource));
        Add(null, "soundswipe", typeof(AudioSource));
        // LoadingAim starts at zero scale; its LoadingShow and LoadingHide messages switch it
        // between unit and zero scale.
        Add(null, "LoadingAim", typeof(LoadingAim)).Hidden();
        Add(null, "LookList", typeof(LookList));
        Add(null, "Framegood", typeof(Framegood));
        GameObject media = Add(null, "MediaPlayer", typeof(MediaPlayerCtrl));
        GameObject resMain = Add(null, "ResMain");
        // ResMain holds one child per placeholder name, each carrying a Sprite whose only set
        // field is its name. The whole ResMain object is handed to VideoMediaPlayer near the end.
        foreach (string name in sprites) Add(resMain, name).GetComponent<SpriteRenderer>().sprite = new Sprite { name = name };

        // CalibrateDrift's Start zeros PanelSensor and hooks TextCali, so both fields must be set
        // before that Start runs.
        GameObject calibration = Add(null, "Calibration", typeof(CalibrateDrift));
        GameObject panelSensor = Texts(Add(calibration, "PanelSensor"), "SensorSetting", "TextCalibration");
        calibration.GetComponent<CalibrateDrift>().PanelSensor = panelSensor;
        calibration.GetComponent<CalibrateDrift>().CalibrateButton = Button(panelSensor, "TextCali").GetComponent<EyeButton>();

        // AllObjectAction resets this object's local transform, so everything placed under
        // AllObject moves back with it.
        GameObject all = Add(null, "AllObject", typeof(AllObjectAction));
        GameObject splash = Add(all, "SplashBack");
        GameObject bg = Add(all, "BG").Hidden();
        Add(bg, "BackGround");
        // Lock gets EyeButton before LockButton, since LockButton's Start fetches it. Unlike a
        // Button, it has no TextMesh; its four texts are children. It starts hidden by zero scale.
        GameObject locked = Texts(Add(all, "Lock", typeof(EyeButton), typeof(LockButton)).Hidden(), "TextThreeScond", "TextLock1", "TextLock2", "TextLock3");

        GameObject main = Add(all, "Main").Hidden();
        GameObject pub = Add(main, "Public");
        // The four entries of Public stand in a column at x -6 and z 10, from y 2 down to y -1.
        // Only Downloaded and OnlineVideo get a collider.
        Button(pub, "PhoneVideo", typeof(PublicPhone)).At(-6, 2, 10);
        Text(pub, "Downloaded").At(-6, 1, 10).Box();
        Text(pub, "OnlineVideo", typeof(MyPurchase)).At(-6, 0, 10).Box();
        Text(pub, "MyHeart", typeof(MyHeart)).At(-6, -1, 10);
        // TextCover, LanguageSetting and TopFocus have no components of their own. They are kept
        // in locals only to be handed to VideoMediaPlayer near the end.
        GameObject textCover = Add(pub, "TextCover");
        GameObject languageSetting = Add(pub, "LanguageSetting");
        GameObject phone = Add(main, "Phone");
        Text(phone, "TextPhoneVideo");
        Text(phone, "PhoneVideoAndroid", typeof(PhoneVideoAndroid)).At(-3, 3, 10);
        Text(phone, "CameraRoll", typeof(PhoneCamera));
        Text(phone, "VideoStorage", typeof(PhoneVideo));
        Text(phone, "AppStorage", typeof(PhoneApp));
        Add(main, "My");
        GameObject online = Add(main, "Online").Hidden();
        OnlineBundle onlineBundle = online.AddComponent<OnlineBundle>();
        // Four category tabs named Catagory1 to Catagory4, each a Button with Category. They sit
        // at y 3, with x = -3 + 2i, giving -1, 1, 3 and 5.
        onlineBundle.CatGoList = Enumerable.Range(1, 4).Select(i => Button(online, "Catagory" + i, typeof(Category)).At(-3 + 2 * i, 3, 10)).ToList();
        onlineBundle.Left = Button(online, "CategoryLeft");
        onlineBundle.Right = Button(online, "CategoryRight");
        GameObject series = Add(main, "Series", typeof(OnlineSerieseBundle));
        series.GetComponent<OnlineSerieseBundle>().PrevButton = Button(series, "SeriesBack").GetComponent<EyeButton>();
        series.GetComponent<OnlineSerieseBundle>().TitleText = Text(series, "SeriesTitle").GetComponent<TextMesh>();
        // LockButton reaches this series bundle through OnlineBundle.instance.SerieseBundle, so
        // the link must be made here.
        onlineBundle.SerieseBundle = series.GetComponent<OnlineSerieseBundle>();
        GameObject topFocus = Add(main, "TopFocus");

        GameObject right = Add(main, "RightMenu", typeof(LanguageBundle));
        LanguageBundle rightMenu = right.GetComponent<LanguageBundle>();
        rightMenu.Lan = Add(right, "Language");
        rightMenu.Login = Add(right, "Login");
        // UserID and LogButton sit under Login, and TextSetCali under CalibrationSetButton. So
        // they follow their parent whenever it is scaled to zero.
        rightMenu.ID = Text(rightMenu.Login, "UserID").GetComponent<TextMesh>();
        rightMenu.LogButton = Button(rightMenu.Login, "LogButton");
        rightMenu.Version = Text(right, "VersionText").GetComponent<TextMesh>();
        rightMenu.CaliMenu = Texts(Add(right, "CaliMenu"), "TextSetting", "TextLogInfo", "TextVersionInfo");
        rightMenu.CalibrationButton = Button(rightMenu.CaliMenu, "CalibrationButton");
        rightMenu.CalibrationSetButton = Button(rightMenu.CaliMenu, "CalibrationSetButton");
        Text(rightMenu.CalibrationSetButton, "TextSetCali");

        GameObject movie = Add(main, "Movie");
        // NoList is created under Movie but belongs to the right menu's LanguageBundle. That is
        // why it is assigned only once Movie exists.
        rightMenu.NoList = Text(movie, "NoList");
        GameObject phoneList = Add(movie, "PhoneList"), onlineList = Add(movie, "OnlineList");
        for (int i = 1; i <= 4; i++)
        {
            // Rows i = 1 to 4 go to y 1, 0, -1 and -2, with ListIndex 0 to 3. Both lists get the
            // same layout.
            ListBox(phoneList, "Phone" + i, false, 2 - i).ListIndex = i - 1;
            ListBox(onlineList, "Online" + i, true, 2 - i).ListIndex = i - 1;
        }
        GameObject download = Add(main, "DownloadBox");
        Text(download, "DownloadText");
        Button(download, "MovieDownCancle", typeof(MovieDownCancle));
        Button(download, "MovieDownPlay", typeof(MovieDownPlay));

        GameObject movieOut = Add(main, "MovieOut");
        // MovieBar lives on its own child, while its page buttons are siblings under MovieOut.
        // PageFirst, PagePrev, PageNext and PageLast map to left2, left, right and right2.
        MovieBar bar = Add(movieOut, "MovieBar").AddComponent<MovieBar>();
        bar.MovieBarText = Text(movieOut, "PageText");
        bar.left2 = Button(movieOut, "PageFirst");
        bar.left = Button(movieOut, "PagePrev");
        bar.right = Button(movieOut, "PageNext");
        bar.right2 = Button(movieOut, "PageLast");
        bar.m_pageList = Enumerable.Range(1, 5).Select(i => Button(movieOut, "Page" + i)).ToList();
        for (int i = 0; i < 5; i++)
        {
            Add(bar.m_pageList[i], "bg");
            // Page1 to Page5 each get a bg child and an EyeButton index from 0 to 4, matching
            // their place in m_pageList.
            bar.m_pageList[i].GetComponent<EyeButton>().index = i;
        }

        GameObject menu = Add(all, "Menu").Hidden();
        TopRight topRight = Add(menu, "TopRight").At(5, 3, 10).AddComponent<TopRight>();
        // PlayerMenu, at (-5, -3, 0) under TopRight at (5, 3, 10), comes to (0, 0, 10) in Menu's
        // space. It is zero-scaled itself, on top of Menu being hidden.
        GameObject playerMenu = Texts(Add(topRight.gameObject, "PlayerMenu", typeof(PlayerPart)).At(-5, -3, 0).Hidden(), "NowName", "NowTime", "TotalTime", "TargetTime");
        // SeekBar is 8 by 0.3 with a collider. Host aims the head at position + lossyScale ×
        // (across − 0.5, 0, −0.5). So with unit-scale parents, a gaze at 0.75 lands 8 × 0.25 = 2
        // units right of the bar's center. Its three bar children inherit this scale.
        GameObject seekBar = Add(playerMenu, "SeekBar", typeof(VBar)).At(0, -3, 0, 8, 0.3f).Box();
        Add(seekBar, "NowBar", typeof(ProgressBar));
        Add(seekBar, "BufferBar", typeof(ProgressBar));
        Add(seekBar, "VTarget", typeof(VTargetButton));
        Add(playerMenu, "Play", typeof(PlayButton));
        GameObject bottomCenter = Add(playerMenu, "BottomCenterMenu");
        topRight.Reset = Button(topRight.gameObject, "ResetButton");
        topRight.Setting = Button(topRight.gameObject, "SettingButton");
        topRight.List = Button(topRight.gameObject, "ListButton");
        // LoadingCount starts hidden. Its Begin sets unit scale, and the end of its countdown
        // zeros the scale again.
        topRight.LoadingCount = Text(topRight.gameObject, "LoadingCount", typeof(LoadingCount)).Hidden();

        GameObject setting = Add(all, "Setting").Hidden();
        GameObject outline = Add(setting, "SettingOutline", typeof(SettingOutline));
        GameObject close = Button(outline, "SettingClose");
        Text(close, "TextClose");
        // SettingPage is added only after the close button exists, so its m_close can point at it.
        outline.AddComponent<SettingPage>().m_close = close;
        Text(outline, "SettingPlayer", typeof(SettingPlayer));
        Text(outline, "SettingScreen", typeof(SettingScreen));
        GameObject subtitleTab = Text(outline, "SettingSubtitle", typeof(SettingSubtitle));
        Text(outline, "Setting2d", typeof(Setting2d));
        GameObject textCover2 = Add(outline, "TextCover2");
        GameObject player = Texts(Add(outline, "Player"), "MovieSetText", "MovieQualityText", "Text012", "Text013");
        string[] qualities = { "LowQuality", "MiddleQuality", "HighQuality", "HDQuality" };
        // QualityNum 0 to 3 follows the order Low, Middle, High, HD.
        for (int i = 0; i < 4; i++) Text(player, qualities[i], typeof(SettingQuality)).GetComponent<SettingQuality>().QualityNum = i;
        foreach (string name in new[] { "QualityFocus", "Brightness", "Volume", "LockScreen" }) Add(player, name);
        GameObject screen = Texts(Add(outline, "Screen").Hidden(), "ScreenModeText", "ScreenSettingText", "ScreenScale", "ScreenRatioText",
            "Text020", "Text021", "Text022", "Text023", "Text024", "Text025", "Text026");
        // Nine screen-mode objects, each named after its own script type, so renaming one of these
        // classes renames its object as well.
        foreach (Type type in new[] { typeof(ScreenPlane), typeof(ScreenCinema), typeof(Screen180), typeof(Screen360), typeof(ScreenNormal),
            typeof(ScreenLR), typeof(ScreenUD), typeof(ScreenReverseLR), typeof(ScreenReverseUD) }) Add(screen, type.Name, type);
        // ScreenRate0 to ScreenRate3 carry RateNum 0 to 3.
        for (int i = 0; i < 4; i++) Add(screen, "ScreenRate" + i, typeof(ScreenRate)).GetComponent<ScreenRate>().RateNum = i;
        Add(screen, "RatioFocus");
        // ScaleBar, 6 by 0.3 at (0, -1, 10) with a collider, is the only screen control given a
        // size. ScaleTargetButton sits one unit below it.
        Add(screen, "ScaleBar", typeof(ScaleBar)).At(0, -1, 10, 6, 0.3f).Box();
        Add(screen, "ScaleTarget");
        Add(screen, "ScaleNowBar");
        Text(screen, "ScaleTargetText");
        Add(screen, "ScaleTargetButton", typeof(ScaleTarget)).At(0, -2, 10);
        GameObject subtitle = Texts(Add(outline, "Subtitle").Hidden(), "SubtitleScale1", "SubtitleScale2", "SubtitleScale3", "SubtitleExample",
            "captionSetText", "CaptionSize", "EncodeText");
        Add(subtitle, "SubtitleOnOff");
        Add(subtitle, "SubtitleBold", typeof(SubtitleBold));
        // The subtitle tab lives under SettingOutline, but its SubtitleBundle field points into
        // the separate Subtitle group.
        subtitleTab.GetComponent<SettingSubtitle>().SubtitleBundle = Add(subtitle, "SubtitleBundle", typeof(SubtitleBundle));

        // Eight eye surfaces, two per video mesh. Mesh i puts its left eye at videos[2i] and its
        // right eye at videos[2i + 1], so i = 3 puts SpherL and SpherR at 6 and 7. The fourth
        // group is named VideoSphere, not VideoSpher. All four group names start with Video, which
        // lets Host's show print every eye's screen.
        GameObject[] videos = new GameObject[8];
        string[] meshes = { "Plane", "Cinema", "Half", "Spher" };
        GameObject[] videoMeshes = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            videoMeshes[i] = Add(all, i == 3 ? "VideoSphere" : "Video" + meshes[i]).Hidden();
            videos[2 * i] = Add(videoMeshes[i], meshes[i] + "L");
            videos[2 * i + 1] = Add(videoMeshes[i], meshes[i] + "R");
        }
        // Only videos[0] and videos[1], PlaneL and PlaneR, get VideoCopyTexture.
        foreach (GameObject eye in videos.Take(2)) eye.AddComponent<VideoCopyTexture>();
        Text(all, "SubtitleText");
        GameObject panel2d = Add(all, "PanelPlayerMain", typeof(PanelPlayerMain));
        // PanelPlayerMain, DialogBox, AlertBox and MovieEndBox start inactive rather than
        // zero-scaled. So GameObject.Find, and with it Host's send, cannot reach them until a
        // script activates them.
        panel2d.SetActive(false);

        GameObject dialog = Add(all, "DialogBox");
        DialogBox dialogBox = dialog.AddComponent<DialogBox>();
        dialogBox.bg = Add(dialog, "DialogBg").GetComponent<SpriteRenderer>();
        dialogBox.text1 = Text(dialog, "DialogText1").GetComponent<TextMesh>();
        dialogBox.text2 = Text(dialog, "DialogText2").GetComponent<TextMesh>();
        dialogBox.text3 = Text(dialog, "DialogText3").GetComponent<TextMesh>();
        dialogBox.yesBG = Add(dialog, "YesBG");
        dialogBox.noBG = Add(dialog, "NoBG");
        dialogBox.yes = Button(dialog, "Yes");
        dialogBox.no = Button(dialog, "No");
        // The dialog gets the Stick's csStickState directly, from the object built at the start.
        dialogBox.m_ComStickState = stick.GetComponent<csStickState>();
        dialog.SetActive(false);
        GameObject alert = Add(all, "AlertBox");
        GameObject single = Texts(Add(alert, "singlePopup"), "bg", "Text_alert");
        // The OK button is the Text child of alert_ok, a Button carrying Alert, whose Start binds
        // its EyeButton to OnOK.
        Button(Add(single, "alert_ok"), "Text", typeof(Alert));
        Texts(Add(alert, "toastPopup"), "bg", "Text_alert");
        alert.SetActive(false);
        GameObject endBox = Add(all, "MovieEndBox", typeof(MovieEndBox));
        Button(endBox, "toList");
        Button(endBox, "toReplay");
        endBox.SetActive(false);

        foreach (string name in new[] { "CPU", "PlayerBundle" }) Add(all, name, typeof(PlayerPart));
        Add(all, "PlayerOutLine", typeof(PlayerOutLine));

        // All nine control scripts share one object. So a SendMessage to Control, such as Category
        // and LockButton send, reaches whichever of them has the method.
        GameObject control = Add(null, "Control", typeof(VideoMediaPlayer), typeof(MovieJSON), typeof(DialogueManager), typeof(NativeReceive),
            typeof(LanguageChange), typeof(DefaultControl), typeof(ScreenControl), typeof(OutputControl), typeof(ObjectControl));
        // MovieBar gets Control only now, because Control is built after the movie bar.
        bar.Control = control;
        VideoMediaPlayer vmp = control.GetComponent<VideoMediaPlayer>();
        vmp.GoPanelPlayerMain = panel2d;
        vmp.VideoMedia = media.GetComponent<MediaPlayerCtrl>();
        vmp.Videos = videos;
        vmp.VideoPlane = videoMeshes[0];
        vmp.VideoCinema = videoMeshes[1];
        vmp.VideoHalf = videoMeshes[2];
        vmp.VideoSphere = videoMeshes[3];
        vmp.TextCover = textCover;
        vmp.TextCover2 = textCover2;
        vmp.LanguageSetting = languageSetting;
        vmp.TopFocus = topFocus;
        vmp.AlertBox = alert;
        vmp.BottomCenterMenu = bottomCenter;
        vmp.DialogBox = dialog;
        vmp.MovieEndBox = endBox;
        vmp.ResMain = resMain;
        vmp.defaultMaterial = new Material();
        vmp.CalibrationGo = calibration;
        MovieJSON movieJson = control.GetComponent<MovieJSON>();
        movieJson.MovieBox = new[] { phoneList, onlineList };
        movieJson.DownloadBox = download;
        movieJson.DownloadText = download.transform.FindChild("DownloadText").GetComponent<TextMesh>();
        control.GetComponent<DialogueManager>().VideoData = vmp.VideoMedia;
        // ObjectControl's Groups hold 17 named groups followed by the four video meshes, 21 in
        // all. My is fetched by FindChild because no local kept it. Lock, Public, Movie and
        // MovieOut, the names LockButton sends with ShowObject and HideObject, are all among these
        // groups.
        control.GetComponent<ObjectControl>().Groups = new[] { splash, bg, locked, main, pub, phone, main.transform.FindChild("My").gameObject,
            online, rightMenu.Lan, movie, movieOut, menu, playerMenu, setting, player, screen, subtitle }.Concat(videoMeshes).ToArray();
        EngineLoop.EndLoad();
        return stick;
    }
}
