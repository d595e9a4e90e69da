/*
 * Response model for storing an analytics event. It reads a message, a type, a data block holding
 * a token, and an optional list of field-level errors.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SELRIZA.ApiClient.Models.Responses
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class AnalyticsStoreEventResponse
    {
        [JsonProperty("msg")]
        public string Msg { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("data")]
        public InnerData Data { get; set; }

        /// <summary>
        /// Each entry pairs a field name with its message. The list stays null when the JSON has no
        /// "errors" key.
        /// </summary>
        [JsonProperty("errors")]
        public List<InnerError> Errors { get; set; }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerData
        {
            /// <summary>
            /// The token sits inside the "data" object, not at the top level of the response.
            /// </summary>
            [JsonProperty("token")]
            public string Token { get; set; }
        }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerError
        {
            [JsonProperty("field")]
            public string Field { get; set; }

            [JsonProperty("msg")]
            public string Msg { get; set; }
        }
    }
}
