/*
 * Response model for a token request. It keeps "data" as a raw JToken and exposes it typed through
 * Data, which holds the token string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SELRIZA.ApiClient.Models.Responses
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ApiUserTokenResponse
    {
        [JsonProperty("msg")]
        public string Msg { get; set; }

        [JsonProperty("data")]
        public JToken JData { get; set; }
        /// <summary>
        /// Not serialized, since it has no JsonProperty. Each read converts JData again into a new
        /// InnerData, and a null JData gives null.
        /// </summary>
        public InnerData Data => JData?.ToObject<InnerData>();

        [JsonProperty("link")]
        public object Link { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerData
        {
            [JsonProperty("token")]
            public string Token { get; set; }
        }
    }
}
