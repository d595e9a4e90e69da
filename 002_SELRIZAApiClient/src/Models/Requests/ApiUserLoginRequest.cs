/*
 * Request model for signing in with email and password. It also sends mode, client version,
 * platform, browser details, type, a user version and the device token, all as strings in one
 * Body-tagged block, with no Header-tagged member.
 */
using Newtonsoft.Json;
using SELRIZA.ApiClient.Attributes;

namespace SELRIZA.ApiClient.Models.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiUserLoginRequest
    {
        [Body]
        [JsonProperty("body"), JsonRequired]
        public InnerBody Body { get; set; }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerBody
        {
            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("password")]
            public string Password { get; set; }

            [JsonProperty("mode")]
            public string Mode { get; set; }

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

            /// <summary>
            /// Separate from Version above: both are written, under "user_version" and "version".
            /// </summary>
            [JsonProperty("user_version")]
            public string UserVersion { get; set; }

            [JsonProperty("device_token")]
            public string DeviceToken { get; set; }
        }
    }
}
