/*
 * Request model that sends a country string and a device token in its body, plus a Header-tagged
 * Authorization value.
 */
using Newtonsoft.Json;
using SELRIZA.ApiClient.Attributes;

namespace SELRIZA.ApiClient.Models.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiUserPacRequest
    {
        [Header]
        [JsonProperty("Authorization"), JsonRequired]
        public string Authorization { get; set; }
        
        [Body]
        [JsonProperty("body"), JsonRequired]
        public InnerBody Body { get; set; }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerBody
        {
            [JsonProperty("country")]
            public string Country { get; set; }
            
            [JsonProperty("device_token")]
            public string DeviceToken { get; set; }
        }
    }
}
