/*
 * Describes an installer analytics event: the base event fields plus a data block of integer and
 * dollar values. Both values default to zero.
 */
using Newtonsoft.Json;

namespace SELRIZA.ApiClient.Models.AnalyticsEvents
{
    public class InstallerEvent : BaseEvent
    {
        [JsonProperty("data")]
        public InnerData Data { get; set; }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerData
        {
            [JsonProperty("value")]
            public int Value { get; set; } = 0;

            /// <summary>
            /// Note the casing ValueUSD here, against ValueUsd in AppRunEvent, for the same key.
            /// </summary>
            [JsonProperty("value_usd")]
            public double ValueUSD { get; set; } = 0;
        }
    }
}
