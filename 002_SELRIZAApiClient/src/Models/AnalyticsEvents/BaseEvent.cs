/*
 * Holds the fields shared by every analytics event: event name, token, UTM campaign data and a
 * device block. The class has no JsonObject attribute, so each public property is serialized under
 * its JsonProperty name, and subclasses add their own user id or data members beside these.
 */
using Newtonsoft.Json;

namespace SELRIZA.ApiClient.Models.AnalyticsEvents
{
    public class BaseEvent
    {
        [JsonProperty("event")]
        public string Event { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// A null block is still written, as "utm_data": null, because the default null handling
        /// includes nulls.
        /// </summary>
        [JsonProperty("utm_data")]
        public InnerUtmData UtmData { get; set; }

        [JsonProperty("device")]
        public InnerDevice Device { get; set; }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerUtmData
        {
            [JsonProperty("source")]
            public string Source { get; set; }

            [JsonProperty("campaign")]
            public string Campaign { get; set; }

            [JsonProperty("medium")]
            public string Medium { get; set; }
            
            [JsonProperty("content")]
            public string Content { get; set; }
        }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerDevice
        {
            [JsonProperty("platform")]
            public string Platform { get; } = "windows";

            [JsonProperty("version")]
            public string Version { get; set; }
        }
    }
}
