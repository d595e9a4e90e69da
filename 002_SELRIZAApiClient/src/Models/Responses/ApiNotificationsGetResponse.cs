/*
 * Response model for a notifications query. It keeps "data" as a raw JToken and exposes a typed
 * view of it that converts the token on demand.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SELRIZA.ApiClient.Models.Responses
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiNotificationsGetResponse
    {
        [JsonProperty("msg")]
        public string Msg { get; set; }

        [JsonProperty("link")]
        public object Link { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// The raw value is kept so that the typed view below can be built from it.
        /// </summary>
        [JsonProperty("data")]
        public JToken JData { get; set; }
        /// <summary>
        /// Has no JsonProperty, so opt-in serialization skips it. Each read converts JData again
        /// and returns a new object, so changes made to one result are not kept; a null JData gives
        /// null.
        /// </summary>
        public InnerData Data => JData?.ToObject<InnerData>();

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerData
        {
            /// <summary>
            /// Ignore leaves Has null when the key is null or absent, and omits it when writing.
            /// </summary>
            [JsonProperty("has", NullValueHandling = NullValueHandling.Ignore)]
            public bool? Has { get; set; }

            [JsonProperty("type")]
            public string Type { get; set; }

            [JsonProperty("text")]
            public string Text { get; set; }

            [JsonProperty("link")]
            public string Link { get; set; }
        }
    }
}
