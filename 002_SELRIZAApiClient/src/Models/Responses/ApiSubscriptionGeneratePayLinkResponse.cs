/*
 * Response model for the pay-link call. Link and Data stay raw JTokens so any JSON shape passes
 * through, and a missing error_code leaves ErrorCode at 0.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SELRIZA.ApiClient.Models.Responses
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ApiSubscriptionGeneratePayLinkResponse
    {
        [JsonProperty("msg")]
        public string Msg { get; set; }

        [JsonProperty("link")]
        public JToken Link { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("data")]
        public JToken Data { get; set; }

        [JsonProperty("error_code")]
        public int ErrorCode { get; set; }
    }
}
