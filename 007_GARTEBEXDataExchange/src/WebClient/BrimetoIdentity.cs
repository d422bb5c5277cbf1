/*
 * Fetches an access token from the identity service with a password grant and keeps it in memory
 * until its computed expiry. GetAccessToken returns the cached token while it is valid. Otherwise
 * it posts the user's credentials in the query string, authenticates the client with the consumer
 * key and secret as HTTP Basic, and deserializes the JSON reply into the nested AccessTokenData.
 * The expiry is derived from the reply's expires_in seconds at the moment of receipt, and ID_Token
 * is updated alongside. Any failure is logged and rethrown.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using GARTEBEX.DataExchange.Utilities;


namespace GARTEBEX.DataExchange.WebClient
{
    public class BrimetoIdentity
    {
        private string _consumerKey;
        private string _consumerSecret;
        private AccessTokenData _accessTokenData;

        public BrimetoIdentity(string consumerKey, string consumerSecret)
        {
            _consumerKey = consumerKey;
            _consumerSecret = consumerSecret;
        }

        public string ID_Token { get; private set; }

        public string GetAccessToken(string user, string password)
        {
            // The cache is not keyed by user, so a valid cached token is returned whichever user
            // and password are passed.
            if (_accessTokenData != null && _accessTokenData.IsValid()) return _accessTokenData.AccessToken;
            
            try
            {
                // Null credentials become empty strings because EscapeDataString rejects null. The
                // body stays empty (ContentLength 0) because every grant parameter travels in the
                // query string.
                string requestUrl = DevStageConstants.BrimetoIdentityUrlBase + "/token/?grant_type=password&" +
                                    string.Format("username={0}&password={1}&",
                                        Uri.EscapeDataString(user ?? string.Empty),
                                        Uri.EscapeDataString(password ?? string.Empty)) +
                                    "tenantDomain=brimeto.com&scope=openid";

                HttpWebRequest httpWebRequest = (HttpWebRequest) WebRequest.Create(requestUrl);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
                // Basic scheme: "key:secret" encoded as UTF-8, then Base64.
                var val = Encoding.UTF8.GetBytes(string.Format("{0}:{1}", _consumerKey, _consumerSecret));
                var key = Convert.ToBase64String(val);
                httpWebRequest.Headers.Add("Cache-Control", "no-cache");
                httpWebRequest.Headers.Add("Authorization", "Basic " + key);
                httpWebRequest.ContentLength = 0;

                using (WebResponse httpWebResponse = httpWebRequest.GetResponse())
                using (StreamReader reader = new StreamReader(httpWebResponse.GetResponseStream()))
                {
                    string json = reader.ReadToEnd();
                    _accessTokenData = JsonConvert.DeserializeObject<AccessTokenData>(json);
                    var sec = _accessTokenData.SecondsUntilExpiry;
                    var seconds = 0;
                    // expires_in arrives as a string. A missing or non-numeric value throws here
                    // after _accessTokenData is already set, which leaves Expiry at its default,
                    // so the next call fetches again.
                    seconds = int.Parse(sec);
                    // For expires_in "3600", the token counts as valid for one hour from now.
                    _accessTokenData.Expiry = DateTime.UtcNow.AddSeconds(seconds);

                    // ID_Token changes only when a new token is fetched, not on cache hits.
                    ID_Token = _accessTokenData.id_token;
                }

            }
            catch (Exception ex)
            {
                Log.Error("Failed to get BrimetoId Access Token", ex);
                throw;
            }

            return _accessTokenData.AccessToken;
        }

        private class AccessTokenData {
            [JsonProperty(PropertyName = "token_type")]
            public string Type { get; set; }

            [JsonProperty(PropertyName = "expires_in")]
            public string SecondsUntilExpiry { get; set; }


            [JsonProperty(PropertyName = "access_token")]
            public string AccessToken { get; set; }

            public string id_token { get; set; }
            
            public DateTime Expiry { get; set; }

            public bool IsValid() {
                // An unset Expiry is DateTime.MinValue, so an instance without a computed expiry
                // always reports invalid.
                return DateTime.UtcNow < Expiry;
            }
        }

    }
}
