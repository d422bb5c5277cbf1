// A local replacement for the three web services part 007 (GARTEBEX.DataExchange) calls: the cloud project
// service ("connect"), the TCC file space service ("tcc") and the identity service ("identity", a plain
// stand-in that signs in any user with a non-empty password). It serves only the endpoints the part calls,
// over HTTP on a loopback port, keeping projects and file spaces as folders of a data folder:
// <data>/connect/<project>/... and <data>/tcc/<file space>/... . Ids of the cloud service are the
// URL-safe base64 of a path below <data>/connect.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ObveDex.Stubs.Cloud
{
    public class CloudServer : IDisposable
    {
        private readonly string m_Data;
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly HashSet<string> m_IdTokens = new HashSet<string>();
        private readonly HashSet<string> m_Sessions = new HashSet<string>();
        private Thread m_Thread;

        /// <summary>A server on the loopback port keeping its files under the data folder.</summary>
        public CloudServer(string dataFolder, int port)
        {
            m_Data = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(Path.Combine(m_Data, "connect"));
            Directory.CreateDirectory(Path.Combine(m_Data, "tcc"));
            BaseUrl = "http://127.0.0.1:" + port;
            m_Listener.Prefixes.Add(BaseUrl + "/");
        }

        public string BaseUrl { get; private set; }

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: CloudServer DATA_FOLDER [PORT]");
                return 2;
            }
            using (CloudServer server = new CloudServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 8642))
            {
                server.Start();
                Console.WriteLine("OBVEDEX_IDENTITY_URL=" + server.BaseUrl + "/identity");
                Console.WriteLine("OBVEDEX_CONNECT_URL=" + server.BaseUrl + "/connect");
                Console.WriteLine("OBVEDEX_TCC_URL=" + server.BaseUrl + "/tcc");
                Console.WriteLine("Serving " + server.m_Data + "; press Enter to stop.");
                Console.ReadLine();
            }
            return 0;
        }

        public void Start()
        {
            m_Listener.Start();
            m_Thread = new Thread(Serve) { IsBackground = true };
            m_Thread.Start();
        }

        public void Dispose()
        {
            if (m_Listener.IsListening) m_Listener.Stop();
            m_Listener.Close();
        }

        private void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(delegate { Answer(context); });
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                lock (m_Sessions)
                {
                    switch (path[0])
                    {
                        case "identity": Identity(context); break;
                        case "connect": Connect(context, path.Skip(1).ToArray()); break;
                        case "tcc": Tcc(context, path.Length > 1 ? path[1] : string.Empty); break;
                        default: Error(response, 404, "No such service"); break;
                    }
                }
            }
            catch (Exception e)
            {
                try
                {
                    Error(response, (e is FileNotFoundException || e is DirectoryNotFoundException) ? 404 : 400, e.Message);
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                try { response.Close(); } catch (Exception) { }
            }
        }

        private void Identity(HttpListenerContext context)
        {
            string password = context.Request.QueryString["password"];
            if (context.Request.HttpMethod != "POST" || string.IsNullOrEmpty(context.Request.QueryString["username"]) || string.IsNullOrEmpty(password))
            {
                Error(context.Response, 401, "Sign-in refused");
                return;
            }
            string idToken = NewToken();
            m_IdTokens.Add(idToken);
            // expires_in is reported as 3600, but this stub keeps every token it hands out valid
            // for as long as it runs, unlike a token service that honours expires_in; the
            // access_token is never recorded either, so only the id_token can be traded at
            // connect/auth.
            Json(context.Response, new JObject { { "token_type", "Bearer" }, { "expires_in", "3600" }, { "access_token", NewToken() }, { "id_token", idToken } });
        }

        private void Connect(HttpListenerContext context, string[] path)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            string root = Path.Combine(m_Data, "connect");
            if (path.Length == 0 || path[0] == string.Empty)
            {
                Json(response, new JObject());
                return;
            }
            if (path[0] == "auth")
            {
                string jwt = (string)JObject.Parse(ReadText(request))["jwt"];
                if (!m_IdTokens.Contains(jwt ?? string.Empty))
                {
                    Error(response, 401, "Unknown sign-in");
                    return;
                }
                string session = NewToken();
                m_Sessions.Add(session);
                Json(response, new JObject { { "token", session } });
                return;
            }
            if (!m_Sessions.Contains(request.Headers["Authorization"] ?? string.Empty))
            {
                Error(response, 401, "Not signed in");
                return;
            }
            string id = path.Length > 1 ? path[1] : null;
            switch (path[0] + (path.Length > 2 ? "/" + path[2] : string.Empty) + ":" + request.HttpMethod)
            {
                case "projects:GET":
                    if (id == null) Json(response, new JArray(Directory.GetDirectories(root).Select(d => (object)Project(root, d))));
                    else Json(response, Project(root, ExistingDirectory(root, id)));
                    break;
                case "folders:GET":
                    string folder = Path.Combine(root, request.QueryString["path"].Replace('/', Path.DirectorySeparatorChar));
                    Json(response, Directory.Exists(folder) ? new JArray(Item(root, folder)) : new JArray());
                    break;
                case "folders/items:GET":
                    Json(response, new JArray(Directory.GetFileSystemEntries(ExistingDirectory(root, id)).Select(e => (object)Item(root, e))));
                    break;
                case "folders:POST":
                    JObject body = JObject.Parse(ReadText(request));
                    if (string.IsNullOrEmpty((string)body["name"]))
                    {
                        Error(response, 400, "A folder needs a name");
                        break;
                    }
                    string created = Path.Combine(ExistingDirectory(root, (string)body["parentId"]), (string)body["name"]);
                    Directory.CreateDirectory(created);
                    Json(response, Item(root, created));
                    break;
                case "files:POST":
                    Part file = ReadParts(request).Single(part => part.FileName != null);
                    string stored = Path.Combine(ExistingDirectory(root, request.QueryString["parentId"]), Path.GetFileName(file.FileName));
                    File.WriteAllBytes(stored, file.Data);
                    Json(response, Item(root, stored));
                    break;
                case "files/content:GET":
                    Content(response, ToPath(root, id));
                    break;
                default:
                    Error(response, 404, "No such call");
                    break;
            }
        }

        private void Tcc(HttpListenerContext context, string command)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            string root = Path.Combine(m_Data, "tcc");
            if (command == string.Empty)
            {
                Json(response, new JObject());
                return;
            }
            if (command == "Login")
            {
                // Login here accepts any non-empty username and password without checking them,
                // unlike a real sign-in service, which refuses wrong credentials.
                bool signedIn = !string.IsNullOrEmpty(request.QueryString["username"]) && !string.IsNullOrEmpty(request.QueryString["password"]);
                string ticket = signedIn ? NewToken() : null;
                if (signedIn) m_Sessions.Add(ticket);
                Json(response, new JObject { { "success", signedIn }, { "ticket", ticket }, { "message", signedIn ? null : "Sign-in refused" } });
                return;
            }
            string cookie = (request.Headers["Cookie"] ?? string.Empty).Split(';').Select(c => c.Trim()).FirstOrDefault(c => c.StartsWith("ticket="));
            if (cookie == null || !m_Sessions.Contains(cookie.Substring("ticket=".Length)))
            {
                Error(response, 401, "Not signed in");
                return;
            }
            if (command == "GetFileSpaces")
            {
                Json(response, new JObject { { "filespaces", new JArray(Directory.GetDirectories(root).Select(d => (object)new JObject
                    { { "fileSpaceId", Path.GetFileName(d) }, { "shortname", Path.GetFileName(d) }, { "title", Path.GetFileName(d) } })) } });
                return;
            }
            if (command == "PutFile")
            {
                List<Part> parts = ReadParts(request);
                Func<string, string> field = name => Encoding.UTF8.GetString(parts.Single(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)).Data);
                Part upload = parts.Single(p => p.FileName != null);
                if (Hex(MD5.Create().ComputeHash(upload.Data)) != field("md5hash").ToLowerInvariant())
                {
                    Error(response, 400, "MD5 does not match the file");
                    return;
                }
                string putPath = SpacePath(root, field("filespaceId"), field("path"));
                Directory.CreateDirectory(Path.GetDirectoryName(putPath));
                File.WriteAllBytes(putPath, upload.Data);
                Json(response, new JObject { { "success", true } });
                return;
            }
            string target = SpacePath(root, request.QueryString["filespaceid"], request.QueryString["path"]);
            switch (command)
            {
                case "dir":
                    JArray entries;
                    if (Directory.Exists(target)) entries = Entries(target, target, request.QueryString["recursive"] == "True");
                    else if (File.Exists(target)) entries = new JArray(Entry(Path.GetDirectoryName(target), target, false));
                    else throw new DirectoryNotFoundException();
                    Json(response, new JObject { { "entries", entries } });
                    break;
                case "MkDir":
                    Directory.CreateDirectory(target);
                    Json(response, new JObject { { "success", true } });
                    break;
                case "getFile":
                    Content(response, target);
                    break;
                default:
                    Error(response, 404, "No such call");
                    break;
            }
        }

        /// <summary>The entries of a folder, named relative to the folder listed; with recursive, each folder's own within it.</summary>
        private static JArray Entries(string listed, string folder, bool recursive)
        {
            return new JArray(Directory.GetFileSystemEntries(folder).OrderBy(e => e).Select(e => (object)Entry(listed, e, recursive)));
        }

        private static JObject Entry(string listed, string path, bool recursive)
        {
            bool isFolder = Directory.Exists(path);
            JObject entry = new JObject
            {
                { "entryName", path.Substring(listed.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/') },
                { "isFolder", isFolder },
                { "size", isFolder ? "0" : new FileInfo(path).Length.ToString() },
                { "modifyTime", Time(path) },
                { "createTime", Time(path) },
            };
            if (isFolder && recursive) entry.Add("entries", Entries(listed, path, true));
            return entry;
        }

        private static string SpacePath(string root, string space, string path)
        {
            return Path.Combine(Path.Combine(root, space), (path ?? string.Empty).TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        }

        private static JObject Project(string root, string folder)
        {
            return new JObject { { "id", Id(root, folder) }, { "name", Path.GetFileName(folder) }, { "rootId", Id(root, folder) }, { "modifiedOn", Time(folder) } };
        }

        private static JObject Item(string root, string path)
        {
            bool isFolder = Directory.Exists(path);
            return new JObject
            {
                { "id", Id(root, path) },
                { "name", Path.GetFileName(path) },
                { "type", isFolder ? "FOLDER" : "FILE" },
                { "size", isFolder ? 0 : new FileInfo(path).Length },
                { "modifiedOn", Time(path) },
                { "parentId", Id(root, Path.GetDirectoryName(path)) },
                { "hasChildren", isFolder && Directory.GetFileSystemEntries(path).Length > 0 },
            };
        }

        private static string Id(string root, string path)
        {
            string relative = path.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(relative)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private static string ToPath(string root, string id)
        {
            string base64 = id.Replace('-', '+').Replace('_', '/');
            base64 += new string('=', (4 - base64.Length % 4) % 4);
            string relative = Encoding.UTF8.GetString(Convert.FromBase64String(base64));
            return Path.Combine(root, relative.Replace('/', Path.DirectorySeparatorChar));
        }

        private static string ExistingDirectory(string root, string id)
        {
            string path = ToPath(root, id);
            if (!Directory.Exists(path)) throw new DirectoryNotFoundException();
            return path;
        }

        private static string Time(string path)
        {
            return File.GetLastWriteTimeUtc(path).ToString("yyyy-MM-ddTHH:mm:ssZ");
        }

        /// <summary>A file's bytes, with their MD5 in Content-MD5.</summary>
        private static void Content(HttpListenerResponse response, string path)
        {
            byte[] data = File.ReadAllBytes(path);
            response.ContentType = "application/octet-stream";
            response.Headers.Add("Content-MD5", Convert.ToBase64String(MD5.Create().ComputeHash(data)));
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
        }

        private static void Json(HttpListenerResponse response, JToken json)
        {
            byte[] data = Encoding.UTF8.GetBytes(json.ToString(Formatting.None));
            response.ContentType = "application/json";
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
        }

        private static void Error(HttpListenerResponse response, int status, string message)
        {
            response.StatusCode = status;
            Json(response, new JObject { { "Errorid", status.ToString() }, { "Message", message } });
        }

        private static string ReadText(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static string NewToken()
        {
            return Guid.NewGuid().ToString("N");
        }

        private static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
        }

        /// <summary>One part of a multipart/form-data body: a field, or a file when it has a file name.</summary>
        private class Part
        {
            public string Name;
            public string FileName;
            public byte[] Data;
        }

        private static List<Part> ReadParts(HttpListenerRequest request)
        {
            string boundary = request.ContentType.Split(';').Select(p => p.Trim()).First(p => p.StartsWith("boundary=")).Substring("boundary=".Length);
            byte[] body;
            using (MemoryStream memory = new MemoryStream())
            {
                memory.Write(new byte[] { 13, 10 }, 0, 2);
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            byte[] delimiter = Encoding.ASCII.GetBytes("\r\n--" + boundary);
            List<int> starts = new List<int>();
            for (int i = IndexOf(body, delimiter, 0); i >= 0; i = IndexOf(body, delimiter, i + delimiter.Length)) starts.Add(i);
            List<Part> parts = new List<Part>();
            for (int k = 0; k + 1 < starts.Count; k++)
            {
                int from = starts[k] + delimiter.Length + 2;
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), from);
                string headers = Encoding.UTF8.GetString(body, from, headerEnd - from);
                Part part = new Part { Name = HeaderValue(headers, "name"), FileName = HeaderValue(headers, "filename") };
                part.Data = body.Skip(headerEnd + 4).Take(starts[k + 1] - headerEnd - 4).ToArray();
                parts.Add(part);
            }
            return parts;
        }

        private static string HeaderValue(string headers, string key)
        {
            string marker = " " + key + "=\"";
            int at = headers.IndexOf(marker, StringComparison.Ordinal);
            if (at < 0) return null;
            at += marker.Length;
            return headers.Substring(at, headers.IndexOf('"', at) - at);
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }
    }
}
