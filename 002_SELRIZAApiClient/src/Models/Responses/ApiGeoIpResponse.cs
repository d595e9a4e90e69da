/*
 * Response model for an IP geolocation lookup. It reads the IP, the country and the city, with
 * coordinates as strings and raw icon, link and data tokens, alongside the msg and type fields.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SELRIZA.ApiClient.Models.Responses
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiGeoIpResponse
    {
        [JsonProperty("ip")]
        public string Ip { get; set; }

        [JsonProperty("country_code")]
        public string CountryCode { get; set; }

        [JsonProperty("country_name")]
        public string CountryName { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("icon")]
        public JToken Icon { get; set; }

        /// <summary>
        /// Coordinates are read as strings, so callers must parse them before doing any arithmetic.
        /// </summary>
        [JsonProperty("lat")]
        public string Lat { get; set; }

        [JsonProperty("lng")]
        public string Lng { get; set; }

        /// <summary>
        /// Any of these fields missing from the JSON is simply left null.
        /// </summary>
        [JsonProperty("msg")]
        public string Msg { get; set; }
        
        [JsonProperty("link")]
        public JToken Link { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("data")]
        public JToken Data { get; set; }
    }
}
