/*
 * Calls a coordinates web service to list geoids, fetch one geoid's details, query a data file's
 * size and download that file into geoDir. Every request builds its own HttpClient, blocks on
 * .Result and sends a bearer token read from TPaaSApplicationToken. That property fetches a
 * client-credentials token on first use, and again once the cached token has expired. Errors are
 * logged and turned into a fallback value (an empty list, null, -1 or false) instead of being
 * thrown. This includes a failure to get the token, because each method reads the token inside its
 * try block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsl.Util
{
    class GeoDataWebServiceHelperV2
    {
        /// <summary>
        /// Shape of the token endpoint's JSON response; the code treats expires_in as a number of
        /// seconds.
        /// </summary>
        private class Token
        {
            public string token_type;
            public int expires_in;
            public string access_token;
        }

        /// <summary>
        /// Adds the local time at which the cached token stops being reused.
        /// </summary>
        private class TokenInfo : Token
        {
            public DateTime expiredTime;
        }

        /// <summary>
        /// One entry of the geoid list, deserialized from the service's JSON by property name.
        /// </summary>
        internal class GeoidX
        {
            public string GeoidName { get; set; }

            public int GeoidSystemId { get; set; }
        }

        /// <summary>
        /// Returned by GetGeoDataInfo; adds GeoidFileName to the summary fields.
        /// </summary>
        internal class GeoidInfo : GeoidX
        {
            public string GeoidFileName { get; set; }
        }

        private string baseUrl = GeoDataWebServiceHelper.ServiceAddress("https://api.geoservice.example/t/geoservice.example/coordinates/1.0");
        private readonly string tpaasAuthUrl = GeoDataWebServiceHelper.ServiceAddress("https://identity.geoservice.example/token/");
        private readonly string tpaasClientKey = "<CLIENT_KEY>";
        private readonly string tpaasClientSecret = "<CLIENT_SECRET>";
        private string geoDir;
        /// <summary>
        /// The cached token shared by all requests of this instance; it is replaced only through
        /// TPaaSApplicationToken.
        /// </summary>
        private TokenInfo tpaasApplicationToken;

        public GeoDataWebServiceHelperV2(string dir)
        {
            geoDir = dir;
        }

        public List<GeoidX> ListGeodeticDatas()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TPaaSApplicationToken.access_token);
                    Uri uri = new Uri(string.Format("{0}/coordinatesystems/geoids", baseUrl));
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri);
                    // Blocks the caller until the response arrives; a failed task surfaces here as
                    // an AggregateException, which the catch below also handles.
                    HttpResponseMessage response = client.SendAsync(request).Result;

                    if (!response.IsSuccessStatusCode)
                    {
                        // A non-success status is turned into an exception so it takes the same
                        // log-and-fallback path as a network error.
                        throw new Exception(response.ToString());
                    }
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<List<GeoidX>>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                Log.Logger<GeoDataWebServiceHelperV2>(this).Error(ex.ToString());
                // Because failure returns an empty list, callers cannot tell a failed call from a
                // service that has no geoids.
                return new List<GeoidX>();
            }
        }

        public GeoidInfo GetGeoDataInfo(int id)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TPaaSApplicationToken.access_token);
                    // The id is appended after the trailing slash, so id 42 requests
                    // .../coordinatesystems/geoids/42.
                    Uri uri = new Uri(string.Format("{0}/coordinatesystems/geoids/", baseUrl) + id);
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri);

                    HttpResponseMessage response = client.SendAsync(request).Result;

                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception(response.ToString());
                    }
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<GeoidInfo>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                Log.Logger<GeoDataWebServiceHelperV2>(this).Error(ex.ToString());
                return null;
            }
        }

        public long GetGeoDataFileSize(string fileName)
        {
            try
            {
                using (var client = new HttpClient())
                {

                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TPaaSApplicationToken.access_token);

                    // The file name is appended to the query string, so "a.ggf" requests
                    // .../geodataFiles/size?filename=a.ggf.
                    Uri uri = new Uri(string.Format("{0}/coordinatesystems/geodataFiles/size?filename=", baseUrl) + fileName);
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri);
                    HttpResponseMessage response = client.SendAsync(request).Result;

                    if (!response.IsSuccessStatusCode)
                    {
                        throw new Exception(response.ToString());
                    }
                    // The response body is a bare JSON number, deserialized directly to a long.
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<Int64>(response.Content.ReadAsStringAsync().Result);

                }
            }
            catch (Exception ex)
            {
                Log.Logger<GeoDataWebServiceHelperV2>(this).Error(ex.ToString());
                // A result of -1 marks failure, since a real file size is never negative.
                return -1;
            }
        }

        public bool DownloadGeodeticData(string fileName, long fileSize, System.Threading.CancellationToken ct, IProgress<DownloadProgress> progressReporter = null)
        {
            // The response body is copied in chunks of 16384 bytes.
            const int defaultLen = 16384;

            // Without a file name or an existing target directory, nothing is requested and false
            // is returned; the directory is not created.
            if (string.IsNullOrWhiteSpace(fileName) || !Directory.Exists(geoDir))
            {
                return false;
            }

            var savedFullPath = Path.Combine(geoDir, fileName);
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TPaaSApplicationToken.access_token);

                    Uri uri = new Uri(string.Format("{0}/coordinatesystems/geodataFiles?filename=", baseUrl) + fileName);
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri);

                    // ResponseHeadersRead completes once the headers arrive, so the body is
                    // streamed rather than held in memory, and ct can also cancel the send itself.
                    using (var t = client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct))
                    {
                        var response = t.Result;

                        if (!response.IsSuccessStatusCode)
                        {
                            throw new Exception(response.ToString());
                        }
                        if (progressReporter != null)
                        {
                            // A first report with 0 bytes is sent before any data arrives, so a
                            // progress display can start at zero.
                            progressReporter.Report(new DownloadProgress(fileName, 0, fileSize));
                        }

                        var buffer = new byte[defaultLen];
                        int receivedLen = 0;
                        int percent = 0;

                        using (var stream = response.Content.ReadAsStreamAsync().Result)
                        {
                            // Data is written to a .tmp file first, so a partial download never
                            // replaces an existing file of the same name.
                            using (var fileStream = new FileStream(savedFullPath + ".tmp", FileMode.Create, FileAccess.Write))
                            {
                                int len = stream.Read(buffer, 0, buffer.Length);
                                // Cancellation is checked between chunks, so a cancel stops the
                                // copy before the next chunk is written.
                                while (len > 0 && !ct.IsCancellationRequested)
                                {
                                    fileStream.Write(buffer, 0, len);
                                    if (progressReporter != null)
                                    {
                                        receivedLen += len;
                                        // Progress is reported only when the whole percentage
                                        // rises. With fileSize 100000, the first 16384 bytes give
                                        // 16 and trigger a report, while a later chunk that still
                                        // rounds to the same value does not. fileSize comes from
                                        // the caller, not from the response.
                                        var p = (int)(((double)receivedLen) / fileSize * 100);
                                        if (p > percent)
                                        {
                                            progressReporter.Report(new DownloadProgress(fileName, receivedLen, fileSize));
                                            percent = p;
                                        }
                                    }
                                    len = stream.Read(buffer, 0, buffer.Length);
                                }
                            }

                            //download cancelled
                            if (ct.IsCancellationRequested)
                            {
                                // On cancel, only the temporary file is removed; an earlier
                                // copy of the same file is kept.
                                if (File.Exists(savedFullPath + ".tmp"))
                                {
                                    File.Delete(savedFullPath + ".tmp");
                                }
                                return false;
                            }

                            // File.Move throws when the destination already exists, so an older
                            // copy is deleted first.
                            if (File.Exists(savedFullPath))
                            {
                                File.Delete(savedFullPath);
                            }
                            File.Move(savedFullPath + ".tmp", savedFullPath);

                            //remove .tmp file
                            if (File.Exists(savedFullPath + ".tmp"))
                            {
                                File.Delete(savedFullPath + ".tmp");
                            }

                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger<GeoDataWebServiceHelperV2>(this).ErrorException(fileName + " downloading fail:", ex);
                // Any failure, including a bad status or an I/O error, removes only the temporary
                // file, keeping an earlier copy, and then reports false instead of throwing.
                if (File.Exists(savedFullPath + ".tmp"))
                {
                    File.Delete(savedFullPath + ".tmp");
                }
                return false;
            }

        }

        private TokenInfo TPaaSApplicationToken
        {
            get
            {
                if (IsTokenMissingOrExpired())
                {
                    // When GetApplicationAccessToken throws, the old token stays in place and the
                    // exception reaches the calling method's catch.
                    tpaasApplicationToken = GetApplicationAccessToken();
                }
                return tpaasApplicationToken;
            }
        }

        /// <summary>
        /// Expiry is compared with the local DateTime.Now, the same clock used to set expiredTime,
        /// so a token is reused up to the end of its stated lifetime.
        /// </summary>
        private bool IsTokenMissingOrExpired()
        {
            if (tpaasApplicationToken == null)
            {
                return true;
            }
            else if (tpaasApplicationToken.expiredTime <= DateTime.Now)
            {
                return true;
            }
            return false;
        }

        private TokenInfo GetApplicationAccessToken()
        {
            Uri tpaasAuthUri = new Uri(tpaasAuthUrl);
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                // The Basic header carries the client key and secret joined by a colon and
                // Base64-encoded, the usual form of client authentication for this grant.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(tpaasClientKey + ":" + tpaasClientSecret)));

                // The form body asks for the client_credentials grant, so the token stands for the
                // application and not for a user.
                var requestContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string,string>("grant_type", "client_credentials")
        });
                var response = client.PostAsync(tpaasAuthUri.AbsoluteUri, requestContent).Result;

                // Unlike the request methods, this method throws on a non-success status; it is
                // reached only through TPaaSApplicationToken.
                response.EnsureSuccessStatusCode();
                var token = Newtonsoft.Json.JsonConvert.DeserializeObject<Token>(response.Content.ReadAsStringAsync().Result);
                // expiredTime is set from the local clock when the token is received, so an
                // expires_in of 3600 makes the token expire one hour after it was fetched.
                return new TokenInfo()
                {
                    token_type = token.token_type,
                    expires_in = token.expires_in,
                    access_token = token.access_token,
                    expiredTime = DateTime.Now.AddSeconds(token.expires_in)
                };
            }
        }
    }
}
