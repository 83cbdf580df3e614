// Plain stand-in of the game's server: an HttpListener on 127.0.0.1 that answers the PHP endpoints src/ calls from what earlier requests stored.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using LitJson;

public static class GameServer
{
    static HttpListener listener;
    // Everything kept, as decoded text: "uid|field" for a user, "uid|slot|field" for a map slot, "file|NAME" for a thumbnail.
    static readonly Dictionary<string, string> store = new Dictionary<string, string>();
    static readonly Random random = new Random();
    static readonly string[] votes = { "like", "unlike", "hard", "easy", "clear" };

    public static int Port { get; private set; }

    // Starts an empty server on that port (0: a free one) and returns the port.
    public static int Start(int port)
    {
        Stop();
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        lock (store) store.Clear();
        var l = listener = new HttpListener();
        l.Prefixes.Add("http://127.0.0.1:" + port + "/");
        l.Start();
        new Thread(() => Serve(l)) { IsBackground = true }.Start();
        return Port = port;
    }

    public static void Stop()
    {
        listener?.Close();
        listener = null;
    }

    static void Serve(HttpListener l)
    {
        while (true)
        {
            HttpListenerContext c;
            try { c = l.GetContext(); } catch { return; }
            byte[] answer;
            try
            {
                var body = new MemoryStream();
                c.Request.InputStream.CopyTo(body);
                lock (store) answer = Answer(c.Request.Url.AbsolutePath.Trim('/'), c.Request.ContentType ?? "", body.ToArray());
                c.Response.StatusCode = answer == null ? 404 : 200;
            }
            catch (Exception e)
            {
                answer = Encoding.UTF8.GetBytes(e.Message);
                c.Response.StatusCode = 500;
            }
            try
            {
                c.Response.ContentLength64 = answer?.Length ?? 0;
                if (answer != null) c.Response.OutputStream.Write(answer);
                c.Response.Close();
            }
            catch { }
        }
    }

    static string Key(params object[] parts) { return string.Join("|", parts); }
    static string Get(string key, string empty = "0") { return store.TryGetValue(key, out var v) ? v : empty; }
    static string Add(string key, int delta) { return store[key] = (int.Parse(Get(key)) + delta).ToString(); }
    static string E(string text) { return SecureManager.TotalEncrypt(text); }
    static string Utf(string text) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)); }
    static string Today { get { return DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture); } }

    static byte[] Answer(string path, string contentType, byte[] body)
    {
        if (path.StartsWith("thumbna1li/uploads/"))
            return store.TryGetValue("file|" + Path.GetFileName(path), out var jpg) ? Convert.FromBase64String(jpg) : null;
        bool upload = path == "thumbna1li/imgProcess.php";
        if (upload)
            Upload(contentType, body);
        var form = HttpUtility.ParseQueryString(upload ? "" : Encoding.UTF8.GetString(body));
        var a = new JsonData();
        a["type"] = "Success";
        return Handle(path.Replace(".php", ""), form, a) ? Encoding.UTF8.GetBytes(a.ToJson()) : null;
    }

    // A multipart upload keeps each file by its name.
    static void Upload(string contentType, byte[] body)
    {
        var text = Encoding.Latin1.GetString(body);
        foreach (var part in text.Split("--" + contentType.Split("boundary=")[1].Trim('"')))
        {
            int head = part.IndexOf("\r\n\r\n");
            var name = Regex.Match(head < 0 ? "" : part.Substring(0, head), "filename=\"?([^\";\r\n]+)");
            if (name.Success)
                store["file|" + Path.GetFileName(name.Groups[1].Value)] = Convert.ToBase64String(Encoding.Latin1.GetBytes(part.Substring(head + 4, part.Length - head - 6)));
        }
    }

    static bool Handle(string name, NameValueCollection form, JsonData a)
    {
        string F(string field, string missing = "") { return form[field] == null ? missing : SecureManager.TotalDecrypt(form[field]); }
        string uid = F("uid");
        string slot = F("slot", "0");
        switch (name)
        {
            case "GetServerDate_Secure":
                a["connectdate"] = E(Today);
                break;
            case "ConnectUser_Secure":
                a["prevversion"] = E(Get(Key(uid, "version"), F("version")));
                foreach (var field in new[] { "did", "paid", "country", "os", "version" })
                    store[Key(uid, field)] = F(field);
                a["connectdate"] = E(Today);
                for (int s = 0; s < 3; s++)
                    SlotFields(a, uid, s, s == 0 ? "" : s.ToString());
                break;
            case "GetInventoryInfo_Secure":
            case "ChangeCrystal_Secure":
                if (name == "ChangeCrystal_Secure")
                    foreach (var field in new[] { "crystal", "buynumber" })
                        Add(Key(uid, field), int.Parse(F(field, "0")));
                foreach (var field in new[] { "buynumber", "crystal", "mapTier" })
                    a[field] = E(Get(Key(uid, field)));
                if (name == "GetInventoryInfo_Secure")
                    foreach (var field in new[] { "MongdangSkin", "DuckchunSkin" })
                        a[field] = E(Get(Key(uid, field), ""));
                break;
            case "GetMaxStage_Secure":
                a["maxstage"] = E(Get(Key(uid, "maxstage"), ""));
                break;
            case "GetStageInfo_Secure":
                for (var section = Section.Grass; section < Section.COUNT; section++)
                    a["stageclear" + section] = E(Get(Key(uid, "stageclear" + section), ""));
                break;
            case "GetAchievement_Secure":
                foreach (var field in new[] { "ShowOpening", "UsePen", "DamagedCount", "FailToJump", "UseFireAltar", "MapEditorRegist", "MapEditorRandom", "MapEditorVote", "MapEditorClear" })
                    a[field] = Get(Key(uid, field));
                break;
            case "GetMail_Secure":
                a["nowTime"] = E(Today);
                a["contents"] = E(Get(Key(uid, "contents"), Utf("Empty")));
                break;
            // These keep every field they send under the user.
            case "SetSkinInfo_Secure":
            case "SetStageInfo_Secure":
            case "SetAchievement_Secure":
            case "SetMail_Secure":
            case "PlayTime_Secure":
            case "LastTry_Secure":
            case "BSG_Secure":
            case "MyLast_Secure":
            case "StageInit":
            case "Receipt":
                foreach (var field in form.AllKeys.Where(k => k != "uid"))
                    store[Key(uid, field)] = F(field);
                break;
            case "AddMapEditorSlot_Secure":
                if (!store.ContainsKey(Key(uid, slot, "nickname")))
                    store[Key(uid, slot, "nickname")] = Utf("0");
                SlotFields(a, uid, int.Parse(slot), "");
                break;
            case "CreateNick_Secure":
                string nick = F("nick"), text = Encoding.UTF8.GetString(Convert.FromBase64String(nick));
                int width = text.Sum(c => c < 128 ? 1 : 2);
                bool taken = store.Any(kv => kv.Key.EndsWith("|nickname") && kv.Value == nick && kv.Key != Key(uid, slot, "nickname"));
                if (width < 1 || width > 16 || taken)
                {
                    a["type"] = "Fail";
                    a["result"] = E(taken ? "overlap" : "long or shot Sentence");
                    break;
                }
                store[Key(uid, slot, "nickname")] = nick;
                a["length"] = E(text.Length.ToString());
                a["nickname"] = E(nick);
                break;
            case "InsertMapEditInfo_Secure":
                string named = Get(Key(uid, slot, "nickname"), Utf("0"));
                a["result"] = E(named == Utf("0") ? "Not exist nick" : "OK");
                a["nickname"] = E(named);
                break;
            case "RegistMap_Secure":
                foreach (var field in new[] { "mapinfo", "mapType", "usedCost", "usedBlock", "usedTrigger" })
                    store[Key(uid, slot, field.ToLowerInvariant())] = F(field);
                foreach (var field in new[] { "visitor", "clear", "like", "unlike", "hard", "easy" })
                    store[Key(uid, slot, field)] = "0";
                break;
            // A map that another user registered: at random, or by its name.
            case "EnterRandomMap_Secure":
            case "EnterFriendMap_Secure":
                var maps = store.Keys.Where(k => k.EndsWith("|mapinfo")).Select(k => k.Split('|'))
                    .Where(k => name == "EnterRandomMap_Secure" ? k[0] != uid : Get(Key(k[0], k[1], "nickname"), null) == F("nickname")).ToList();
                if (maps.Count == 0)
                {
                    a["type"] = "Fail";
                    break;
                }
                var map = maps[random.Next(maps.Count)];
                a["uid"] = E(map[0]);
                a["slot"] = E(map[1]);
                a["mapinfo"] = E(Get(Key(map[0], map[1], "mapinfo"), ""));
                a["maptype"] = E(Get(Key(map[0], map[1], "maptype")));
                a["mapTier"] = E(Get(Key(map[0], "mapTier")));
                SlotFields(a, map[0], int.Parse(map[1]), "");
                break;
            case "VisitMap_Secure":
                Add(Key(uid, slot, "visitor"), 1);
                break;
            case "VoteMap_Secure":
                if (votes.Contains(F("vote")))
                    Add(Key(uid, slot, F("vote")), 1);
                goto case "CallVoteInfo_Secure";
            case "CallVoteInfo_Secure":
                foreach (var field in votes)
                    a[field] = E(Get(Key(uid, slot, field)));
                break;
            case "thumbna1li/imgProcess":
                break;
            // Billing stays unpaid: no purchase can be verified here.
            case "Verify":
                a["type"] = "Fail";
                break;
            default:
                return false;
        }
        return true;
    }

    // The fields of one of a user's map slots; a slot not opened yet has the name "Empty".
    static void SlotFields(JsonData a, string uid, int slot, string suffix)
    {
        bool open = slot == 0 || store.ContainsKey(Key(uid, slot, "nickname"));
        a["nickname" + suffix] = E(open ? Get(Key(uid, slot, "nickname"), Utf("0")) : Utf("Empty"));
        foreach (var field in new[] { "usedblock", "usedtrigger", "visitor", "clear" })
            a[field + suffix] = E(Get(Key(uid, slot, field)));
    }
}
