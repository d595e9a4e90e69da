/*
 * Describes the JSON for an app-run analytics event. It adds a nullable user id and a value block
 * to the inherited event fields, and its public properties are written under the names set by
 * JsonProperty.
 */
using Newtonsoft.Json;

namespace SELRIZA.ApiClient.Models.AnalyticsEvents
{
    public class AppRunEvent : BaseEvent
    {
        [JsonProperty("user_id")]
        public int? UserId { get; set; }

        [JsonProperty("data")]
        public InnerData Data { get; set; }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerData
        {
            [JsonProperty("value_usd")]
            public double ValueUsd { get; set; } = 0;

            [JsonProperty("value")]
            public int Value { get; set; } = 0;
        }
    }
}
