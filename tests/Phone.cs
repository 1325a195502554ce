using System.Diagnostics;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the program as its users do: the content server stand-in on this machine and the start
// (example/Host) with an event script, in a folder of its own for the phone's and the device's files.
public sealed class Phone : IDisposable
{
    public static readonly string Server = "http://127.0.0.1:" + (20000 + Environment.ProcessId % 20000);
    public readonly string Dir = Directory.CreateTempSubdirectory("vrplayer").FullName;
    public readonly Dictionary<string, string> Env = new Dictionary<string, string>();
    public string Errors = "";

    // The native app's category list: two open categories and the user's own lists.
    public const string Categories = "{\"code\":\"0\",\"data\":[" +
        "{\"cate_code\":\"new\",\"cate_name\":\"New\",\"cate_url\":\"%CONTENT_SERVER%/new_unity/list\",\"need_login\":\"n\"}," +
        "{\"cate_code\":\"drama\",\"cate_name\":\"Drama\",\"cate_url\":\"%CONTENT_SERVER%/new_unity/list\",\"need_login\":\"n\"}," +
        "{\"cate_code\":\"sports\",\"cate_name\":\"Sports\",\"cate_url\":\"%CONTENT_SERVER%/new_unity/list\",\"need_login\":\"n\"}," +
        "{\"cate_code\":\"heart_list\",\"cate_name\":\"Liked\",\"cate_url\":\"%CONTENT_SERVER%/new_unity/list\",\"need_login\":\"y\"}," +
        "{\"cate_code\":\"buy_list\",\"cate_name\":\"Purchased\",\"cate_url\":\"%CONTENT_SERVER%/new_unity/list\",\"need_login\":\"y\"}]}";

    // The native app starts VR (user 7 by default) and the user looks past the lock screen.
    public static string[] Launch(string message = "NativeVRIn 7;tester,en,2")
    {
        return new[] { "send Control NativeCategory " + Categories, "send Control " + message, "wait 0.5", "gaze Lock", "wait 1" };
    }

    public Phone()
    {
        ContentServer.Start(Server);
        Env["CONTENT_SERVER"] = Server;
        Env["PHONE_VIDEO_DIR"] = Path.Combine(Dir, "phone");
        Env["IOS_DEVICE_DIR"] = Path.Combine(Dir, "device");
        Directory.CreateDirectory(Env["PHONE_VIDEO_DIR"]);
    }

    // Marks an item paid for a user: the server stand-in offers no way to, so the test edits its purchases.
    public static void MarkPaid(string user, int vv_idx)
    {
        var paid = (Dictionary<string, HashSet<int>>)typeof(ContentServer).GetField("paid", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        paid.TryAdd(user, new HashSet<int>());
        paid[user].Add(vv_idx);
    }

    public string Video(string name, int seconds, int width = 1920, int height = 1080, string folder = "phone")
    {
        string path = Path.Combine(Dir, folder, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, ContentServer.MakeMp4(seconds * 1000, width, height));
        return path;
    }

    // The script's output; what the scripts logged as errors is kept in Errors.
    public string Run(params string[] script)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
        };
        foreach (var pair in Env) start.Environment[pair.Key] = pair.Value;
        using Process host = Process.Start(start);
        Task<string> errors = host.StandardError.ReadToEndAsync();
        host.StandardInput.Write(string.Join("\n", script));
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        Errors = errors.Result;
        return output;
    }

    // The last "show" of the output.
    public static string Last(string output)
    {
        return output.Substring(output.LastIndexOf("--- show"));
    }

    public void Dispose()
    {
        ContentServer.Stop();
        Directory.Delete(Dir, true);
    }
}
