/*
 * An installer event plus a nullable user_id, written as null when unset.
 */
using Newtonsoft.Json;

namespace SELRIZA.ApiClient.Models.AnalyticsEvents
{
    public class UninstallEvent : InstallerEvent
    {
        [JsonProperty("user_id")]
        public int? UserId { get; set; }
    }
}
