/*
 * Response model for the plan list. The "data" payload is first kept as a raw JToken, and the Data
 * property converts it into typed InnerData items each time it is read. Because of OptIn, only
 * JsonProperty members take part in JSON, so the computed Data array is never written back out.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SELRIZA.ApiClient.Models.Responses
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiPlansListVersion2Response
    {
        [JsonProperty("msg")]
        public string Msg { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Holding the raw token lets the response deserialize even when "data" is not an array of
        /// plan objects.
        /// </summary>
        [JsonProperty("data")]
        public JToken JData { get; set; }

        /// <summary>
        /// Each read builds a new array from JData, so edits to the returned items are not kept. A
        /// missing or JSON-null "data" gives null, not an empty array.
        /// </summary>
        public InnerData[] Data
        {
            get
            {
                try
                {
                    return JData?.ToObject<InnerData[]>();
                }
                catch (JsonSerializationException)
                {
                    // Only JsonSerializationException is caught. A single bad item, such as a null
                    // bill_period_index, empties the whole list, while other exception types still
                    // propagate.
                    return new InnerData[] { };
                }
            }
        }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerData
        {
            [JsonProperty("id")]
            public string Id { get; set; }

            [JsonProperty("uuid")]
            public string Uuid { get; set; }

            [JsonProperty("price")]
            public string Price { get; set; }

            /// <summary>
            /// Ignore skips a JSON null here, leaving the nullable int null, and omits it when
            /// writing.
            /// </summary>
            [JsonProperty("max_devices_count", NullValueHandling = NullValueHandling.Ignore)]
            public int? MaxDevicesCount { get; set; }

            [JsonProperty("public_key")]
            public string PublicKey { get; set; }

            [JsonProperty("platform")]
            public string Platform { get; set; }

            [JsonProperty("featured", NullValueHandling = NullValueHandling.Ignore)]
            public bool? IsFeatured { get; set; }

            [JsonProperty("most_popular")]
            public bool? IsMostPopular { get; set; }

            [JsonProperty("grace_period")]
            public string GracePeriod { get; set; }

            [JsonProperty("user_current_active", NullValueHandling = NullValueHandling.Ignore)]
            public bool? IsUserCurrentActive { get; set; }

            [JsonProperty("grace_period_title")]
            public string GracePeriodTitle { get; set; }

            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("promo_info")]
            public string PromoInfo { get; set; }

            [JsonProperty("footer_text")]
            public string FooterText { get; set; }

            [JsonProperty("guarantee_text")]
            public string GuaranteeText { get; set; }

            [JsonProperty("checkout_button_text")]
            public string CheckoutButtonText { get; set; }

            [JsonProperty("bill_period")]
            public string BillPeriod { get; set; }

            /// <summary>
            /// Unlike the nullable fields, a missing value leaves 0, but a JSON null fails
            /// conversion and makes Data return an empty array.
            /// </summary>
            [JsonProperty("bill_period_index")]
            public int BillPeriodIndex { get; set; }

            [JsonProperty("price_monthly")]
            public string PriceMonthly { get; set; }

            [JsonProperty("position", NullValueHandling = NullValueHandling.Ignore)]
            public int? Position { get; set; }

            [JsonProperty("subscription_type")]
            public string SubscriptionType { get; set; }
        }
    }
}
