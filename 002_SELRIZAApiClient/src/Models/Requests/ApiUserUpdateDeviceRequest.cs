/*
 * Request model that sends a mode string and a device token in the body, with a Header-tagged
 * Authorization value.
 */
using Newtonsoft.Json;
using SELRIZA.ApiClient.Attributes;

namespace SELRIZA.ApiClient.Models.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiUserUpdateDeviceRequest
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
            [JsonProperty("mode")]
            public string Mode { get; set; }

            [JsonProperty("device_token")]
            public string DeviceToken { get; set; }
        }
    }
}
