/*
 * Request model asking for a payment link for one plan: an Authorization value tagged Header, plus
 * a body tagged Body carrying the plan's uuid and a return URL.
 */
using Newtonsoft.Json;

using System.ComponentModel.DataAnnotations;

using SELRIZA.ApiClient.Attributes;

#pragma warning disable CS0649

namespace SELRIZA.ApiClient.Models.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ApiSubscriptionGeneratePayLinkRequest
    {
        [JsonRequired, Header, JsonProperty("Authorization")]
        public string Authorization { get; set; }

        [JsonRequired, Body, JsonProperty("body")]
        public InnerBody Body { get; set; }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerBody
        {
            /// <summary>
            /// Neither body field is JsonRequired, so a null uuid or return URL is written as JSON
            /// null instead of being rejected.
            /// </summary>
            [JsonProperty("payment_plan_uuid")]
            public string PaymentPlanUuid { get; set; }

            [JsonProperty("return_url")]
            public string ReturnUrl { get; set; }
        }
    }
}
