// Stand-in for the app's content / billing / licence server: a small local HTTP server
// that answers the /new_unity/* calls from catalogue.json, keeps likes and purchases in
// memory, always refuses DRM licences and serves tiny fake MP4 headers as "videos" and blank thumbnails.
using System.Buffers.Binary;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public static class ContentServer
{
    // One catalogue entry: a single video, a series container (Files not empty) or a file of a series.
    class Item
    {
        public int Vv, Vf, DurationMs, Width, Height, ClType, Drm, ResumeMs;
        public long Size;
        public string VvTitle, VfTitle, CateCode, CateName;
        public List<Item> Files = new List<Item>();
        public bool IsSeries => Files.Count > 0;
    }

    static readonly object gate = new object();
    static HttpListener listener;
    static string baseUrl = "";
    static string languageJson = "[]";
    static List<Item> items = new List<Item>();
    static HashSet<string> duplicatedUsers = new HashSet<string>();
    static Dictionary<string, HashSet<int>> paid = new Dictionary<string, HashSet<int>>();
    static Dictionary<string, HashSet<int>> hearts = new Dictionary<string, HashSet<int>>();

    // Each item's thumbnail: a blank white 1 x 1 PNG.
    static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg==");
    static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    // JSON endpoints: (query, user id) -> answer
    static readonly Dictionary<string, Func<NameValueCollection, string, JsonObject>> routes = new Dictionary<string, Func<NameValueCollection, string, JsonObject>>
    {
        ["/new_unity/language"] = (q, u) => new JsonObject { ["code"] = "0", ["data"] = JsonNode.Parse(languageJson) },
        ["/new_unity/list"] = List,
        ["/new_unity/my_filelist"] = FileList,
        ["/new_unity/add_heart"] = AddHeart,
        ["/new_unity/drmcheck"] = (q, u) => Error("73"),   // the licence server always refuses
        ["/new_unity/content_check"] = ContentCheck,
        ["/new_unity/del_content"] = DelContent,
    };

    public static void Start(string url, string dataFile = null)
    {
        Stop();
        lock (gate)
        {
            baseUrl = url.TrimEnd('/');
            Load(dataFile ?? Path.Combine(AssemblyDir(), "catalogue.json"));
            paid = new Dictionary<string, HashSet<int>>();
            hearts = new Dictionary<string, HashSet<int>>();
            listener = new HttpListener();
            listener.Prefixes.Add(baseUrl + "/");
            listener.Start();
            var l = listener;
            new Thread(() => Serve(l)) { IsBackground = true, Name = "ContentServer" }.Start();
        }
    }

    public static void Stop()
    {
        lock (gate)
        {
            if (listener == null) return;
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
            listener = null;
        }
    }

    public static void Main(string[] args)
    {
        string url = Environment.GetEnvironmentVariable("CONTENT_SERVER") ?? "http://127.0.0.1:8089";
        Start(url, args.Length > 0 ? args[0] : null);
        Console.WriteLine("content server on " + url);
        Thread.Sleep(Timeout.Infinite);
    }

    // ---------- catalogue ----------

    static string AssemblyDir()
    {
        string dir = Path.GetDirectoryName(typeof(ContentServer).Assembly.Location);
        return string.IsNullOrEmpty(dir) ? AppContext.BaseDirectory : dir;
    }

    static void Load(string file)
    {
        using var doc = JsonDocument.Parse(File.ReadAllText(file));
        var root = doc.RootElement;
        languageJson = root.TryGetProperty("language", out var lang) ? lang.GetRawText() : "[]";
        duplicatedUsers = new HashSet<string>();
        if (root.TryGetProperty("duplicated_users", out var dup))
            foreach (var u in dup.EnumerateArray()) duplicatedUsers.Add(Text(u));
        items = new List<Item>();
        foreach (var e in root.GetProperty("items").EnumerateArray())
        {
            var it = ReadItem(e, null);
            if (e.TryGetProperty("files", out var files))
                foreach (var f in files.EnumerateArray()) it.Files.Add(ReadItem(f, it));
            items.Add(it);
        }
    }

    // Files of a series inherit the missing fields from their container.
    static Item ReadItem(JsonElement e, Item parent) => new Item
    {
        Vv = Int(e, "vv_idx", parent?.Vv ?? 0),
        Vf = Int(e, "vf_idx", 0),
        VvTitle = Str(e, "vv_title", parent?.VvTitle ?? ""),
        VfTitle = Str(e, "vf_title", ""),
        Size = long.Parse(Str(e, "vf_size", "0")),
        DurationMs = Int(e, "duration_ms", 0),
        Width = Int(e, "width", 0),
        Height = Int(e, "height", 0),
        ClType = Int(e, "cl_type", parent?.ClType ?? 3),
        Drm = Int(e, "drm", parent?.Drm ?? 0),
        ResumeMs = Int(e, "resume_ms", 0),
        CateCode = Str(e, "cate_code", parent?.CateCode ?? ""),
        CateName = Str(e, "cate_name", parent?.CateName ?? ""),
    };

    static string Text(JsonElement v) => v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
    static string Str(JsonElement e, string name, string def) => e.TryGetProperty(name, out var v) ? Text(v) : def;
    static int Int(JsonElement e, string name, int def) => int.Parse(Str(e, name, def.ToString()));
    static int Num(string s) => int.TryParse(s, out int n) ? n : 0;

    static IEnumerable<Item> AllFiles() => items.SelectMany(i => i.IsSeries ? i.Files : new List<Item> { i });
    static Item FindItem(int vv) => items.FirstOrDefault(i => i.Vv == vv);
    static Item FindFile(int vf) => vf == 0 ? null : AllFiles().FirstOrDefault(f => f.Vf == vf);

    // The file to play: vf_idx if given, else the item (or first series file) of vv_idx.
    static Item PlayItem(NameValueCollection q)
    {
        int vf = Num(q["vf_idx"]);
        if (vf != 0) return FindFile(vf);
        var it = FindItem(Num(q["vv_idx"]));
        return it != null && it.IsSeries ? it.Files[0] : it;
    }

    static HashSet<int> Set(Dictionary<string, HashSet<int>> sets, string user)
    {
        if (!sets.TryGetValue(user, out var s)) sets[user] = s = new HashSet<int>();
        return s;
    }

    static bool Has(Dictionary<string, HashSet<int>> sets, string user, int vv) => sets.TryGetValue(user, out var s) && s.Contains(vv);
    static bool LoggedIn(string user) => user != "" && user != "0";

    // ---------- endpoints ----------

    static JsonObject Error(string msg, string code = "1") => new JsonObject { ["code"] = code, ["msg"] = msg };

    static JsonObject List(NameValueCollection q, string user)
    {
        string cate = q["cate_code"] ?? "";
        if ((cate == "buy_list" || cate == "heart_list") && !LoggedIn(user)) return Error("53");
        var list = cate == "buy_list" ? items.Where(i => Has(paid, user, i.Vv))
                 : cate == "heart_list" ? items.Where(i => Has(hearts, user, i.Vv))
                 : items.Where(i => i.CateCode == cate);
        return Page(list.ToList(), q, user);
    }

    static JsonObject FileList(NameValueCollection q, string user)
    {
        var series = FindItem(Num(q["vv_idx"]));
        if (series == null || !series.IsSeries) return Error("50");
        return Page(series.Files, q, user);
    }

    // The app sends "limit" = start index and "offset" = page size.
    static JsonObject Page(List<Item> list, NameValueCollection q, string user)
    {
        int start = Math.Max(0, Num(q["limit"]));
        int count = Num(q["offset"]);
        if (count <= 0) count = list.Count;
        var data = new JsonArray();
        foreach (var it in list.Skip(start).Take(count)) data.Add(ItemJson(it, user));
        return new JsonObject { ["code"] = "0", ["total"] = list.Count.ToString(), ["data"] = data };
    }

    static JsonObject ItemJson(Item it, string user)
    {
        var files = it.IsSeries ? it.Files : new List<Item> { it };
        return new JsonObject
        {
            ["vv_idx"] = it.Vv.ToString(),
            ["vf_idx"] = it.IsSeries ? "0" : it.Vf.ToString(),
            ["vv_title"] = it.VvTitle,
            ["vf_title"] = it.VfTitle,
            ["vf_size"] = files.Sum(f => f.Size).ToString(),
            ["vf_time"] = TimeSpan.FromMilliseconds(files.Sum(f => f.DurationMs)).ToString(@"hh\:mm\:ss"),
            ["vf_thumb"] = $"{baseUrl}/thumb/{files[0].Vf}.jpg",
            ["cl_type"] = it.ClType.ToString(),
            ["buyok"] = Has(paid, user, it.Vv) ? "1" : "0",
            ["heart"] = Has(hearts, user, it.Vv) ? "1" : "0",
            ["series"] = it.IsSeries ? "1" : "0",
            ["drm"] = it.Drm.ToString(),
            ["cate_name"] = it.CateName,
        };
    }

    static JsonObject AddHeart(NameValueCollection q, string user)
    {
        if (!LoggedIn(user)) return Error("53");
        var it = FindItem(Num(q["vv_idx"]));
        if (it == null) return Error("50");
        var liked = Set(hearts, user);
        bool now = !liked.Remove(it.Vv);   // toggle
        if (now) liked.Add(it.Vv);
        return new JsonObject { ["code"] = "0", ["data"] = new JsonObject { ["heart"] = now ? "1" : "0" } };
    }

    static JsonObject ContentCheck(NameValueCollection q, string user)
    {
        var it = PlayItem(q);
        if (it == null) return Error("50");
        if (!Has(paid, user, it.Vv)) return Error("65");
        string video = $"{baseUrl}/new_unity/video?vf_idx={it.Vf}";
        var urls = new JsonArray();
        for (int n = 0; n < 4; n++) urls.Add($"{video}&q={n}");
        bool resume = string.Equals(q["resume"], "Y", StringComparison.OrdinalIgnoreCase);
        return new JsonObject
        {
            ["code"] = "0",
            ["data"] = new JsonObject
            {
                ["vv_idx"] = it.Vv.ToString(),
                ["vf_idx"] = it.Vf.ToString(),
                ["vv_title"] = it.VvTitle,
                ["vf_title"] = it.VfTitle,
                ["drm"] = it.Drm.ToString(),
                ["url"] = video + "&q=1",
                ["urls"] = urls,
                ["position"] = resume ? it.ResumeMs.ToString() : "0",
            },
        };
    }

    static JsonObject DelContent(NameValueCollection q, string user)
    {
        int vv = Num(q["vv_idx"]);
        bool removed = Set(hearts, user).Remove(vv) | Set(paid, user).Remove(vv);
        return removed ? new JsonObject { ["code"] = "0" } : Error("50");
    }

    // ---------- HTTP ----------

    static void Serve(HttpListener l)
    {
        while (l.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = l.GetContext(); }
            catch (Exception) { break; }   // listener stopped
            ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
        }
    }

    static void Handle(HttpListenerContext ctx)
    {
        var res = ctx.Response;
        try
        {
            var q = ctx.Request.QueryString;
            string path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
            string user = q["vm_idx"] ?? "";
            lock (gate)
            {
                bool download = path == "/new_unity/download";
                if (path == "/new_unity/video") SendMp4(res, FindFile(Num(q["vf_idx"])));
                else if (path.StartsWith("/thumb/") && FindFile(Num(Path.GetFileNameWithoutExtension(path))) != null) Send(res, "image/png", blankPng);
                else if (!download && !routes.ContainsKey(path)) res.StatusCode = 404;
                else if (path != "/new_unity/language" && duplicatedUsers.Contains(user)) SendJson(res, Error("56", "3"));
                else if (download) SendMp4(res, PlayItem(q));
                else SendJson(res, routes[path](q, user));
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("content server: " + e.Message);
            try { res.StatusCode = 500; } catch (Exception) { }
        }
        finally
        {
            try { res.Close(); } catch (Exception) { }
        }
    }

    static void SendJson(HttpListenerResponse res, JsonObject answer)
    {
        Send(res, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(answer.ToJsonString(jsonOptions)));
    }

    static void SendMp4(HttpListenerResponse res, Item it)
    {
        if (it == null) res.StatusCode = 404;
        else Send(res, "video/mp4", MakeMp4(it.DurationMs, it.Width, it.Height));
    }

    static void Send(HttpListenerResponse res, string type, byte[] body)
    {
        res.ContentType = type;
        res.ContentLength64 = body.Length;
        res.OutputStream.Write(body, 0, body.Length);
    }

    // ---------- fake MP4 ----------

    // Minimal MP4 header: ftyp, moov { mvhd (v0, timescale 1000), trak { tkhd (v0, 16.16 width/height) } }.
    public static byte[] MakeMp4(int durationMs, int width, int height)
    {
        uint dur = (uint)durationMs;
        uint[] matrix = { 0x00010000, 0, 0, 0, 0x00010000, 0, 0, 0, 0x40000000 };
        byte[] ftyp = Box("ftyp", Ascii("isom"), U32(0x200), Ascii("isomiso2mp41"));
        byte[] mvhd = Box("mvhd",
            U32(0, 0, 0, 1000, dur),             // version/flags, creation, modification, timescale, duration
            U32(0x00010000, 0x01000000, 0, 0),   // rate 1.0, volume 1.0 + reserved
            U32(matrix), U32(0, 0, 0, 0, 0, 0),  // matrix, pre_defined
            U32(2));                             // next track id
        byte[] tkhd = Box("tkhd",
            U32(3, 0, 0, 1, 0, dur),             // version 0 / flags enabled|in movie, times, track id 1, reserved, duration
            U32(0, 0, 0, 0),                     // reserved, layer/alternate group, volume/reserved
            U32(matrix),
            U32((uint)width << 16, (uint)height << 16));
        return Concat(ftyp, Box("moov", mvhd, Box("trak", tkhd)));
    }

    static byte[] Box(string type, params byte[][] parts)
    {
        byte[] body = Concat(parts);
        byte[] box = new byte[8 + body.Length];
        BinaryPrimitives.WriteInt32BigEndian(box, box.Length);
        Encoding.ASCII.GetBytes(type, 0, 4, box, 4);
        body.CopyTo(box, 8);
        return box;
    }

    static byte[] U32(params uint[] values)
    {
        byte[] b = new byte[values.Length * 4];
        for (int i = 0; i < values.Length; i++) BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(i * 4), values[i]);
        return b;
    }

    static byte[] Ascii(string s) => Encoding.ASCII.GetBytes(s);
    static byte[] Concat(params byte[][] parts) => parts.SelectMany(p => p).ToArray();
}
