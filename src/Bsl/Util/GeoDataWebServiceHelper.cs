/*
 * Provides the list of geodetic data files, held in memory and backed by a geolist.json file in
 * the cache directory. ListGeodeticDatas returns the list from memory or loads it from that file.
 * RefreshGeoDataList first calls RefreshGeoData and, when that succeeds, re-reads the same file
 * into memory. GetMD5HashFromFile produces a lowercase hex digest of a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsl.Util
{
    partial class GeoDataWebServiceHelper
    {
        private readonly string GeodeticApiUrl = ServiceAddress("https://api.geoservice.example/t/geoservice.example/geodeticdataservice/0.1/service.json");
        private readonly string TokenUrl = ServiceAddress("https://identity.geoservice.example/token?grant_type=password&username=<USERNAME>&password=<PASSWORD>");
        private readonly string BasicAuth = "Basic <BASIC_AUTH_CREDENTIALS>";
        private string geoListCache;
        private string geoDir;

        internal class TokenInfo
        {
            public string token_type;
            public int expires_in;
            public string refresh_token;
            public string access_token;
        }
        /// <summary>
        /// Deserialized from geolist.json, where the lowercase field names serve as the JSON keys.
        /// </summary>
        public class GeodeticDataInfo
        {
            public string url;
            public string file_name;
            public int file_size;
            public string md5;

        }

        public GeoDataWebServiceHelper(string cache, string dir)
        {
            // For cache "/data/cache" the list file is "/data/cache/geolist.json".
            geoListCache = Path.Combine(cache, "geolist.json");
            geoDir = dir;
        }

        private List<GeodeticDataInfo> geoList;
        public List<GeodeticDataInfo> ListGeodeticDatas
        {
            get
            {
                // An empty list counts as not loaded, so every read of an empty list goes back to
                // the cache file.
                if (geoList != null && geoList.Count > 0)
                {
                    return geoList;
                }
                else
                {
                    if (File.Exists(geoListCache))
                    {
                        using (var fileReader = new StreamReader(new FileStream(geoListCache, FileMode.Open, FileAccess.Read), Encoding.UTF8))
                        {
                            //json str to list object
                            geoList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<GeodeticDataInfo>>(fileReader.ReadToEnd());
                            return geoList;
                        }
                    }
                    else
                    {
                        // Null, rather than an empty list, tells the caller that no list has been
                        // cached yet.
                        return null;
                    }
                }
            }
        }

        public List<GeodeticDataInfo> RefreshGeoDataList()
        {
            // Only a successful refresh leads to a reload, and the reload replaces the in-memory
            // list even when it was already filled.
            if (RefreshGeoData())
            {
                if (File.Exists(geoListCache))
                {
                    using (var fileReader = new StreamReader(new FileStream(geoListCache, FileMode.Open, FileAccess.Read), Encoding.UTF8))
                    {
                        //json str to list object
                        geoList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<GeodeticDataInfo>>(fileReader.ReadToEnd());
                        return geoList;
                    }
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        private string GetMD5HashFromFile(string fileName)
        {
            try
            {
                using (var fileStream = new FileStream(fileName, FileMode.Open))
                {
                    // The 16-byte MD5 digest becomes 32 hex characters, two per byte, so the byte
                    // 0x0A is written as "0a".
                    var md5 = new MD5CryptoServiceProvider().ComputeHash(fileStream);
                    var sb = new StringBuilder();
                    for (int i = 0; i < md5.Length; i++)
                    {
                        sb.Append(md5[i].ToString("x2").ToLower());
                    }
                    return sb.ToString();
                }
            }
            catch (Exception ex)
            {
                // Errors such as a missing or locked file are logged and turned into a null result
                // instead of being thrown.
                Log.Logger<GeoDataWebServiceHelper>(this).ErrorException("GetMD5HashFromFile fail, error:", ex);
                return null;
            }
        }
    }
}
