/*
 * Request model for registration. Its body holds an email, a password and a type string, and it
 * has no Header-tagged Authorization member.
 */
using Newtonsoft.Json;
using SELRIZA.ApiClient.Attributes;

namespace SELRIZA.ApiClient.Models.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiUserRegisterRequest
    {
        [Body]
        [JsonProperty("body"), JsonRequired]
        public InnerBody Body { get; set; }

        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InnerBody
        {
            [JsonProperty("email")]
            public string Email { get; set; }

            [JsonProperty("password")]
            public string Password { get; set; }

            /// <summary>
            /// Type is a free string; the class does not check its value.
            /// </summary>
            [JsonProperty("type")]
            public string Type { get; set; }
        }
    }
}
