/*
 * Response model that reads msg, type and error_code as strings, and link and data as raw JToken
 * values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SELRIZA.ApiClient.Models.Responses
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiIosReceiptResponse
    {
        [JsonProperty("msg")]
        public string Msg { get; set; }

        [JsonProperty("link")]
        public JToken Link { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Left as a JToken, so callers must inspect or convert it themselves.
        /// </summary>
        [JsonProperty("data")]
        public JToken Data { get; set; }

        [JsonProperty("error_code")]
        public string ErrorCode { get; set; }
    }
}
