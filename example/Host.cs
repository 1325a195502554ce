/*
 * The start: does the host's part of the phone app in place of Unity. It maps "__Internal" to the
 * device stand-in, builds in code the objects the scripts look up (with blank placeholder sprites),
 * runs the frame loop and plays a script of events from a file or standard input:
 *   send <object> <message> [argument]   a native message (%VARIABLES% of the environment expand)
 *   gaze <object> [0-1]                  the gaze moves onto an object (optionally a point across it)
 *   gaze                                 the gaze leaves every object
 *   wait <seconds>                       runs the frames of that time
 *   show                                 prints what the scene shows
 * PHONE_NETWORK (wifi, mobile or none) stands for the phone's connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
    static readonly List<GameObject> gazed = new List<GameObject>();
    static BoxCollider stick;

    public static int Main(string[] args)
    {
        InternalLibrary.Bind(typeof(NativeReceive).Assembly);
        string network = Environment.GetEnvironmentVariable("PHONE_NETWORK");
        Application.internetReachability = network == "none" ? NetworkReachability.NotReachable
            : network == "mobile" ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.ReachableViaLocalAreaNetwork;
        stick = Scene.Build().GetComponent<BoxCollider>();
        EngineLoop.Run(0.1f);
        using (TextReader script = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
            for (string line; (line = script.ReadLine()) != null;)
                Do(Environment.ExpandEnvironmentVariables(line.Trim()));
        return 0;
    }

    static void Do(string line)
    {
        if (line.Length == 0 || line.StartsWith("#")) return;
        string[] word = line.Split(' ', 3);
        switch (word[0])
        {
            case "send":
                GameObject target = GameObject.Find(word[1]);
                if (target == null) Console.WriteLine("send: no active object " + word[1]);
                else target.SendMessage(word[2].Split(' ')[0], word[2].Contains(' ') ? word[2].Substring(word[2].IndexOf(' ') + 1) : null);
                break;
            case "gaze":
                Gaze(word.Length > 1 ? word[1] : null, word.Length > 2 ? float.Parse(word[2]) : 0.5f);
                break;
            case "wait":
                EngineLoop.Run(float.Parse(word[1]));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static IEnumerable<Transform> All()
    {
        return EngineLoop.Roots.ToArray().SelectMany(root => EngineLoop.Subtree(root));
    }

    // An object by name or by the end of its path, active or not.
    static GameObject Lookup(string path)
    {
        return All().FirstOrDefault(t => t.MatchesPath(path.Split('/')))?.gameObject;
    }

    static bool Visible(GameObject go)
    {
        Vector3 s = go.transform.lossyScale;
        return go.activeInHierarchy && s.x != 0 && s.y != 0;
    }

    // The gaze collider is inside the object and its parents; the head turns to the point looked at
    // on the front face of its box.
    static void Gaze(string path, float across)
    {
        GameObject target = path == null ? null : Lookup(path);
        if (path != null && target == null) { Console.WriteLine("gaze: no object " + path); return; }
        List<GameObject> chain = new List<GameObject>();
        for (Transform t = target == null ? null : target.transform; t != null; t = t.parent) chain.Insert(0, t.gameObject);
        foreach (GameObject go in gazed.Where(g => !chain.Contains(g)).Reverse().ToList())
        {
            gazed.Remove(go);
            EngineLoop.Trigger(go, false, stick);
        }
        if (target == null) return;
        Transform head = GvrViewer.Instance.transform.FindChild("Head");
        Vector3 point = target.transform.position + Vector3.Scale(target.transform.lossyScale, new Vector3(across - 0.5f, 0, -0.5f));
        head.rotation = Quaternion.LookRotation(point - head.position);
        foreach (GameObject go in chain.Where(g => !gazed.Contains(g)))
        {
            if (!Visible(go)) { Console.WriteLine("gaze: " + path + " is not visible"); return; }
            gazed.Add(go);
            EngineLoop.Trigger(go, true, stick);
        }
    }

    // What the scene shows: the visible texts, sprites and buttons, the eyes' part of the video
    // frame, the player, the frame-rate overlay and the calls made to the native app.
    static void Show()
    {
        Console.WriteLine("--- show at " + Time.time.ToString("0.00") + " s");
        foreach (Transform t in All().Where(t => Visible(t.gameObject)))
        {
            TextMesh text = t.GetComponent<TextMesh>();
            SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
            bool button = t.GetComponent<EyeButton>() != null;
            string line = (text != null && !string.IsNullOrEmpty(text.text) ? " \"" + text.text.Replace("\n", "\\n") + "\"" + (text.fontStyle == FontStyle.Bold ? " bold" : "") : "")
                + (sprite != null && sprite.sprite != null ? " [" + sprite.sprite.name + (sprite.sprite.texture != null ? " " + sprite.sprite.texture.width + "x" + sprite.sprite.texture.height : "") + "]" : "")
                + (button && t.GetComponent<EyeButton>().enable ? " (button)" : "");
            if (t.GetComponent<VideoCopyTexture>() != null || t.parent != null && t.parent.name.StartsWith("Video"))
            {
                Material m = t.GetComponent<Renderer>().material;
                Vector3 size = t.lossyScale;
                line += " screen " + m.mainTextureScale + " at " + m.mainTextureOffset + string.Format(" size {0:0.##} x {1:0.##}", size.x, size.y);
            }
            if (line.Length > 0) Console.WriteLine((t.parent != null ? t.parent.name + "/" : "") + t.name + ":" + line);
        }
        MediaPlayerCtrl player = UnityEngine.Object.FindObjectOfType<MediaPlayerCtrl>();
        if (player.m_strFileName.Length > 0)
            Console.WriteLine("player: " + player.m_strFileName + " " + player.State + " " + player.GetSeekPosition() / 1000 + "/" + player.GetDuration() / 1000 + " s" + (GvrViewer.Instance.VRModeEnabled ? " vr" : " 2d"));
        foreach (string label in GUI.labels) Console.WriteLine("gui: " + label);
        foreach (string call in AndroidJavaClass.calls) Console.WriteLine("native: " + call);
    }
}
