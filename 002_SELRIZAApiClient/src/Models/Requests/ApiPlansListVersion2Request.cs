/*
 * Request model for listing plans: an Authorization value tagged Header and a body tagged Body
 * holding a device token. Under OptIn only JsonProperty members are serialized, and JsonRequired
 * makes Newtonsoft reject a null Authorization or Body.
 */
using Newtonsoft.Json;

using System.ComponentModel.DataAnnotations;

using SELRIZA.ApiClient.Attributes;

#pragma warning disable CS0649

namespace SELRIZA.ApiClient.Models.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiPlansListVersion2Request
    {
        [JsonRequired, Header, JsonProperty("Authorization")]
        public string Authorization { get; set; }

        [JsonRequired, Body, JsonProperty("body")]
        public InnerBody Body { get; set; }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerBody
        {
            [JsonProperty("device_token")]
            public string DeviceToken { get; set; }
        }
    }
}
