/*
 * Request model with the same shape as ApiUserPingRequest. It sends an id, an Lt string and a
 * device token in the body, with a Header-tagged Authorization value.
 */
using Newtonsoft.Json;
using SELRIZA.ApiClient.Attributes;

namespace SELRIZA.ApiClient.Models.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiUserPingLockRequest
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
            [JsonProperty("id")]
            public string Id { get; set; }

            /// <summary>
            /// All three body fields are strings, written as null when unset.
            /// </summary>
            [JsonProperty("lt")]
            public string Lt { get; set; }

            [JsonProperty("device_token")]
            public string DeviceToken { get; set; }
        }
    }
}
