using Newtonsoft.Json;

namespace SELRIZA.ApiClient.Models.Responses
{
    /// <summary>
    /// Response model holding only the IP, the country code, the country name and the city. It is a
    /// smaller version of ApiGeoIpResponse.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class GetGeoIpResponse
    {
        [JsonProperty("ip")]
        public string Ip { get; set; }

        [JsonProperty("country_code")]
        public string CountryCode { get; set; }

        [JsonProperty("country_name")]
        public string CountryName { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }
    }
}
