using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsl.Util
{
    [Code(Developers.TSun)]
    partial class GeoDataWebServiceHelper
    {
        /// <summary>
        /// The coded address, or, when the environment variable GEOSERVICE_URL holds a base
        /// address, the same path and query on that base.
        /// </summary>
        internal static string ServiceAddress(string coded)
        {
            var setting = Environment.GetEnvironmentVariable("GEOSERVICE_URL");
            if (string.IsNullOrEmpty(setting))
            {
                return coded;
            }
            return setting.TrimEnd('/') + coded.Substring(coded.IndexOf('/', "https://".Length));
        }

        /// <summary>
        /// Fetches the list of geodetic data files and writes it to the cache file. Returns false
        /// on any failure, leaving the cache as it was.
        /// </summary>
        private bool RefreshGeoData()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", GetToken(client).access_token);
                    var response = client.GetAsync(GeodeticApiUrl).Result;
                    response.EnsureSuccessStatusCode();
                    var json = response.Content.ReadAsStringAsync().Result;
                    // Parsed first, so a reply that is not a list is never cached.
                    Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<GeodeticDataInfo>>(json);
                    File.WriteAllText(geoListCache, json, Encoding.UTF8);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Logger<GeoDataWebServiceHelper>(this).ErrorException("RefreshGeoData fail, error:", ex);
                return false;
            }
        }

        /// <summary>
        /// Downloads one geodetic data file from its url into the geodetic data folder under its
        /// file name. The file is kept only when its MD5 matches the listed one; an earlier copy
        /// stays when the download fails. Returns true when the file is kept.
        /// </summary>
        public bool DownloadGeodeticData(GeodeticDataInfo info)
        {
            Requires.NotNull(info, "info");
            var savedFullPath = Path.Combine(geoDir, info.file_name);
            var tmpPath = savedFullPath + ".tmp";
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", GetToken(client).access_token);
                    var response = client.GetAsync(info.url, HttpCompletionOption.ResponseHeadersRead).Result;
                    response.EnsureSuccessStatusCode();
                    using (var stream = response.Content.ReadAsStreamAsync().Result)
                    using (var fileStream = new FileStream(tmpPath, FileMode.Create, FileAccess.Write))
                    {
                        stream.CopyTo(fileStream);
                    }
                }
                var md5 = GetMD5HashFromFile(tmpPath);
                if (md5 != null && string.Equals(md5, info.md5, StringComparison.OrdinalIgnoreCase))
                {
                    File.Move(tmpPath, savedFullPath, true);
                    return true;
                }
                Log.Logger<GeoDataWebServiceHelper>(this).Warn(info.file_name + " MD5 mismatch, file dropped");
            }
            catch (Exception ex)
            {
                Log.Logger<GeoDataWebServiceHelper>(this).ErrorException(info.file_name + " downloading fail:", ex);
            }
            if (File.Exists(tmpPath))
            {
                File.Delete(tmpPath);
            }
            return false;
        }

        // A password grant: the credentials are in TokenUrl's query, the client's in BasicAuth.
        private TokenInfo GetToken(HttpClient client)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, TokenUrl);
            request.Headers.TryAddWithoutValidation("Authorization", BasicAuth);
            var response = client.SendAsync(request).Result;
            response.EnsureSuccessStatusCode();
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TokenInfo>(response.Content.ReadAsStringAsync().Result);
        }
    }
}
