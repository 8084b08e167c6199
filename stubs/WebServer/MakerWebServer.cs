// Stands in for the maker's web server (the host in GeneralWebService.serverUrl) and for the user and
// app-tournament web interfaces (their URLs are settings): an HttpListener on 127.0.0.1 on a free port with the
// endpoints the web services call. It keeps what is posted and serves it back. The lock ("Sperrung") endpoint always
// refuses: it orders a change with a token the program cannot accept, so the program leaves the counter as it is.
// Firmware lists and files come from a folder of *.hfw files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace WebServer
{
    public sealed class MakerWebServer : IDisposable
    {
        public sealed class Received
        {
            public string Endpoint;
            public string UrlTail;
            public string Body;
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly object sync = new object();
        private readonly Dictionary<string, string> held = new Dictionary<string, string>();
        private readonly List<Received> received = new List<Received>();

        /// <summary>Folder with the firmware files, one "<version>.hfw" per version.</summary>
        public string FirmwareFolder { get; set; }

        /// <summary>The newest program version the server announces.</summary>
        public string SoftwareVersion { get; set; } = "";

        public string BaseUrl { get; }

        public MakerWebServer()
        {
            for (int attempt = 0; ; attempt++)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                listener.Prefixes.Clear();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    listener.Start();
                    BaseUrl = "http://127.0.0.1:" + port;
                    break;
                }
                catch (HttpListenerException) when (attempt < 10)
                {
                }
            }
            Task.Run(Serve);
        }

        /// <summary>Puts data on the server as its own users would (a payment, a user-interface answer, ...).</summary>
        public void Put(string kind, int id, string json)
        {
            lock (sync) { held[kind + "/" + id] = json; }
        }

        public string Held(string kind, int id)
        {
            lock (sync) { return held.TryGetValue(kind + "/" + id, out string json) ? json : null; }
        }

        public List<Received> ReceivedAt(string endpoint)
        {
            lock (sync) { return received.Where(r => r.Endpoint == endpoint).ToList(); }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string method = context.Request.HttpMethod;
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            string answer = method == "POST" ? Post(path, body) : Get(path);
            if (answer == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] data = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = answer.StartsWith("{") || answer.StartsWith("[") ? "application/json" : "text/plain";
            context.Response.OutputStream.Write(data, 0, data.Length);
        }

        private string Post(string path, string body)
        {
            string endpoint = Endpoint(path, out string tail);
            if (endpoint == null)
            {
                return null;
            }
            lock (sync)
            {
                received.Add(new Received { Endpoint = endpoint, UrlTail = tail, Body = body });
                switch (endpoint)
                {
                    case "livematch/set":
                        held["livematch/" + Id(body, "firmwareId")] = body;
                        break;
                    case "remotecontrol/set":
                        held["remotecontrol/" + Id(body, "firmwareId")] = body;
                        break;
                    case "cashlesspayment/deletemoney":
                        held.Remove("cashlesspayment/" + Id(body, "kickerFirmwareId"));
                        break;
                    case "sperrung/set":
                        held["sperrung/" + Id(body, "firmwareId")] = body;
                        break;
                    case "user":
                    case "apptourn":
                        held[endpoint + "out/" + Id(body, "firmwareId")] = body;
                        break;
                }
            }
            return "";
        }

        private string Get(string path)
        {
            string endpoint = Endpoint(path, out string tail);
            string id = tail.Split('/')[0];
            switch (endpoint)
            {
                case "root":
                    return "";
                case "software/onlinecheck":
                    return "online";
                case "software/version":
                    return SoftwareVersion;
                case "livematch/get":
                    return Held("livematch", id);
                case "remotecontrol/get":
                    return Held("remotecontrol", id);
                case "cashlesspayment/getmoney":
                    return Held("cashlesspayment", id);
                case "programsettings/get":
                    return Held("programsettings", id);
                case "user":
                case "apptourn":
                    return Held(endpoint, id);
                case "sperrung/get":
                    // The lock is managed by the maker alone: the change order carries no token the program accepts.
                    return "{\"firmwareId\":" + int.Parse(id) + ",\"doChange\":true,\"changeValue\":800,\"token\":\"\"}";
                case "firmware/versions":
                    return JsonSerializer.Serialize(FirmwareVersions());
                case "firmware/latest":
                    return FirmwareVersions().Select(FirmwareFile).LastOrDefault();
                case "firmware/get":
                    return FirmwareVersions().Contains(Uri.UnescapeDataString(id)) ? FirmwareFile(Uri.UnescapeDataString(id)) : null;
            }
            return null;
        }

        private string Held(string kind, string id)
        {
            lock (sync) { return held.TryGetValue(kind + "/" + id, out string json) ? json : null; }
        }

        private List<string> FirmwareVersions()
        {
            if (FirmwareFolder == null || !Directory.Exists(FirmwareFolder))
            {
                return new List<string>();
            }
            return Directory.GetFiles(FirmwareFolder, "*.hfw")
                .Select(Path.GetFileNameWithoutExtension)
                .OrderBy(v => Version.TryParse(v, out Version parsed) ? parsed : new Version())
                .ThenBy(v => v, StringComparer.Ordinal)
                .ToList();
        }

        private string FirmwareFile(string version)
        {
            return File.ReadAllText(Path.Combine(FirmwareFolder, version + ".hfw"));
        }

        private static string Id(string json, string name)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return document.RootElement.GetProperty(name).GetInt32().ToString();
            }
        }

        /// <summary>Name of the endpoint a path belongs to, and what follows it in the path.</summary>
        private static string Endpoint(string path, out string tail)
        {
            string[] prefixes =
            {
                "/api/livematch/public/set/", "/api/livematch/public/get/",
                "/api/remotecontrol/public/set/", "/api/remotecontrol/public/get/",
                "/api/moneystatistics/public/set/", "/api/gamedetails/public/set/", "/api/fehlerbericht/public/set/",
                "/api/cashlesspayment/public/getmoney/", "/api/cashlesspayment/public/deletemoney/",
                "/programsettings/get/", "/programsettings/confirm/",
                "/api/software/public/onlinecheck", "/api/software/public/version",
                "/api/sperrung/public/get/", "/api/sperrung/public/set/",
                "/api/firmware/public/versions", "/api/firmware/public/latest", "/api/firmware/public/get/",
                "/user", "/apptourn",
            };
            foreach (string prefix in prefixes)
            {
                if (path.StartsWith(prefix))
                {
                    tail = path.Substring(prefix.Length).TrimStart('/');
                    return prefix.Replace("/api/", "/").Replace("/public/", "/").Trim('/');
                }
            }
            tail = "";
            return path == "/" ? "root" : null;
        }
    }
}
