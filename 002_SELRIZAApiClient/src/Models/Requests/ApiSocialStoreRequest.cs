/*
 * Request model that sends a social provider name and its access token, along with client
 * descriptors: version, platform, browser, browser language, type and device token. It has no
 * Header-tagged member, so it carries no Authorization value.
 */
using Newtonsoft.Json;
using SELRIZA.ApiClient.Attributes;

namespace SELRIZA.ApiClient.Models.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiSocialStoreRequest
    {
        [Body]
        [JsonProperty("body"), JsonRequired]
        public InnerBody Body { get; set; }

        /// <summary>
        /// Opt-in serialization writes only these eight JsonProperty strings, and any left null
        /// appear as JSON null.
        /// </summary>
        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerBody
        {
            [JsonProperty("provider")]
            public string Provider { get; set; }

            [JsonProperty("access_token")]
            public string AccessToken { get; set; }

            [JsonProperty("version")]
            public string Version { get; set; }

            [JsonProperty("platform")]
            public string Platform { get; set; }

            [JsonProperty("browser_lang")]
            public string BrowserLang { get; set; }

            [JsonProperty("browser")]
            public string Browser { get; set; }

            [JsonProperty("type")]
            public string Type { get; set; }

            [JsonProperty("device_token")]
            public string DeviceToken { get; set; }
        }
    }
}
