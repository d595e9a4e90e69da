/*
 * Response model that reads msg and type as strings, with data and link kept as raw JToken values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SELRIZA.ApiClient.Models.Responses
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ApiPaddleSubscriptionUpgradeResponse
    {
        [JsonProperty("msg")]
        public string Msg { get; set; }

        /// <summary>
        /// Kept as a JToken; callers must convert it themselves.
        /// </summary>
        [JsonProperty("data")]
        public JToken Data { get; set; }

        [JsonProperty("link")]
        public JToken Link { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
