/*
 * Request model for updating a device's recorded version. It pairs a Header-tagged Authorization
 * string with a Body-tagged block that carries the device token and the version string.
 */
using Newtonsoft.Json;
using SELRIZA.ApiClient.Attributes;

namespace SELRIZA.ApiClient.Models.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiDeviceUpdateVersionRequest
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
            [JsonProperty("device_token")]
            public string DeviceToken { get; set; }

            [JsonProperty("version")]
            public string Version { get; set; }
        }
    }
}
