/*
 * Request model that sends the user's favorites as a string array, with a Header-tagged
 * Authorization value.
 */
using Newtonsoft.Json;
using SELRIZA.ApiClient.Attributes;

namespace SELRIZA.ApiClient.Models.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiUserFavoritesSyncRequest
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
            /// <summary>
            /// A null array is written as null and an empty array as [], so the two serialize
            /// differently.
            /// </summary>
            [JsonProperty("favorites")]
            public string[] Favorites { get; set; }
        }
    }
}
