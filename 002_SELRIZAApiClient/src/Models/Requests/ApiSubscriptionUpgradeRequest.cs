/*
 * Request model for a subscription upgrade, sending an Authorization value tagged Header and a
 * body tagged Body whose single field is a uuid.
 */
using Newtonsoft.Json;

using System.ComponentModel.DataAnnotations;

using SELRIZA.ApiClient.Attributes;

#pragma warning disable CS0649

namespace SELRIZA.ApiClient.Models.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiSubscriptionUpgradeRequest
    {
        /// <summary>
        /// JsonRequired here and on Body makes Newtonsoft refuse a null value for either.
        /// </summary>
        [JsonRequired, Header, JsonProperty("Authorization")]
        public string Authorization { get; set; }

        [JsonRequired, Body, JsonProperty("body")]
        public InnerBody Body { get; set; }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerBody
        {
            [JsonProperty("uuid")]
            public string UUID { get; set; }
        }
    }
}
