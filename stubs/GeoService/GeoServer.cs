// Stands in for the geodetic-data web service and its identity (token) service, the two
// remote servers called by GeoDataWebServiceHelper and GeoDataWebServiceHelperV2. It serves
// the files of one folder over HTTP on 127.0.0.1, with the paths, queries and JSON fields the
// two clients use.
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace GeoService
{
    /// <summary>
    /// Serves the files of a folder: tokens (password grant with Basic auth, or client
    /// credentials), the file list with sizes and MD5s, the geoid list, one geoid, a file's size
    /// and a file's bytes. Data requests need an unexpired bearer token.
    /// </summary>
    public sealed class GeoServer : IDisposable
    {
        private const string ListPath = "/t/geoservice.example/geodeticdataservice/0.1/service.json";
        private const string V2Path = "/t/geoservice.example/coordinates/1.0/coordinatesystems";

        private readonly string folder;
        private readonly int expirySeconds;
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, DateTime> tokens = new ConcurrentDictionary<string, DateTime>();
        private int tokensIssued;

        /// <summary>
        /// Starts serving folder on http://127.0.0.1:port/; each token lasts expirySeconds.
        /// </summary>
        public GeoServer(string folder, int port, int expirySeconds = 3600)
        {
            this.folder = Path.GetFullPath(folder);
            this.expirySeconds = expirySeconds;
            BaseAddress = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseAddress + "/");
            listener.Start();
            Task.Run(Listen);
        }

        /// <summary>
        /// The address the service answers on, without a trailing slash.
        /// </summary>
        public string BaseAddress { get; private set; }

        /// <summary>
        /// How many tokens have been issued.
        /// </summary>
        public int TokensIssued
        {
            get { return tokensIssued; }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private async Task Listen()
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
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                var path = request.Url.AbsolutePath.TrimEnd('/');
                if (path == "/token")
                {
                    Token(request, response);
                }
                else if (!Authorized(request.Headers["Authorization"]))
                {
                    response.StatusCode = 401;
                }
                else if (path == ListPath)
                {
                    var root = BaseAddress + V2Path + "/geodataFiles?filename=";
                    WriteJson(response, Files().Select(f => new
                    {
                        url = root + Uri.EscapeDataString(Path.GetFileName(f)),
                        file_name = Path.GetFileName(f),
                        file_size = new FileInfo(f).Length,
                        md5 = Md5(f)
                    }));
                }
                else if (path == V2Path + "/geoids")
                {
                    WriteJson(response, Files().Select((f, i) => new { GeoidName = Path.GetFileNameWithoutExtension(f), GeoidSystemId = i + 1 }));
                }
                else if (path.StartsWith(V2Path + "/geoids/"))
                {
                    var files = Files();
                    int id;
                    if (int.TryParse(path.Substring(V2Path.Length + 8), out id) && id >= 1 && id <= files.Length)
                    {
                        var f = files[id - 1];
                        WriteJson(response, new { GeoidName = Path.GetFileNameWithoutExtension(f), GeoidSystemId = id, GeoidFileName = Path.GetFileName(f) });
                    }
                    else
                    {
                        response.StatusCode = 404;
                    }
                }
                else if (path == V2Path + "/geodataFiles/size" || path == V2Path + "/geodataFiles")
                {
                    var file = FindFile(request.QueryString["filename"]);
                    if (file == null)
                    {
                        response.StatusCode = 404;
                    }
                    else if (path.EndsWith("/size"))
                    {
                        WriteJson(response, new FileInfo(file).Length);
                    }
                    else
                    {
                        response.ContentType = "application/octet-stream";
                        using (var stream = File.OpenRead(file))
                        {
                            response.ContentLength64 = stream.Length;
                            stream.CopyTo(response.OutputStream);
                        }
                    }
                }
                else
                {
                    response.StatusCode = 404;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("GeoService: " + ex.Message);
                try
                {
                    response.StatusCode = 500;
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                try
                {
                    response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        // The first client posts a password grant in the query, the second a client credentials
        // grant in a form body; both send Basic auth.
        private void Token(HttpListenerRequest request, HttpListenerResponse response)
        {
            NameValueCollection form = new NameValueCollection();
            if (request.HasEntityBody)
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    form = HttpUtility.ParseQueryString(reader.ReadToEnd());
                }
            }
            Func<string, string> value = name => request.QueryString[name] ?? form[name];
            var auth = request.Headers["Authorization"];
            var grant = value("grant_type");
            // Any non-empty Basic header is accepted here, and so is any non-empty username and
            // password; an OAuth 2.0 token endpoint instead authenticates the client and, for the
            // password grant, checks the resource owner's credentials.
            var granted = request.HttpMethod == "POST" && auth != null && auth.StartsWith("Basic ") && auth.Trim().Length > 6
                && (grant == "client_credentials" || grant == "password" && !string.IsNullOrEmpty(value("username")) && !string.IsNullOrEmpty(value("password")));
            if (!granted)
            {
                response.StatusCode = 401;
                return;
            }
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = DateTime.UtcNow.AddSeconds(expirySeconds);
            System.Threading.Interlocked.Increment(ref tokensIssued);
            // For the password grant a refresh token is returned, but it is never stored, and a
            // request with grant_type refresh_token gets 401 here. An OAuth 2.0 token endpoint
            // that issues refresh tokens accepts them for a new access token.
            WriteJson(response, new
            {
                token_type = "Bearer",
                expires_in = expirySeconds,
                access_token = token,
                refresh_token = grant == "password" ? Guid.NewGuid().ToString("N") : null
            });
        }

        private bool Authorized(string auth)
        {
            DateTime expiry;
            return auth != null && auth.StartsWith("Bearer ") && tokens.TryGetValue(auth.Substring(7).Trim(), out expiry) && expiry > DateTime.UtcNow;
        }

        private string[] Files()
        {
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        private string FindFile(string name)
        {
            if (string.IsNullOrEmpty(name) || Path.GetFileName(name) != name)
            {
                return null;
            }
            var file = Path.Combine(folder, name);
            return File.Exists(file) ? file : null;
        }

        private static string Md5(string file)
        {
            using (var stream = File.OpenRead(file))
            {
                return Convert.ToHexStringLower(MD5.HashData(stream));
            }
        }

        private static void WriteJson(HttpListenerResponse response, object value)
        {
            var bytes = JsonSerializer.SerializeToUtf8Bytes(value);
            response.ContentType = "application/json";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
