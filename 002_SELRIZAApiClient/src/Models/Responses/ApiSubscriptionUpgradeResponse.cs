/*
 * Response model for the upgrade call. Data and Link are kept as raw JTokens of any shape, and
 * ErrorCode stays 0 when error_code is absent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SELRIZA.ApiClient.Models.Responses
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ApiSubscriptionUpgradeResponse
    {
        [JsonProperty("msg")]
        public string Msg { get; set; }

        [JsonProperty("error_code")]
        public int ErrorCode { get; set; }

        [JsonProperty("data")]
        public JToken Data { get; set; }

        [JsonProperty("link")]
        public JToken Link { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
