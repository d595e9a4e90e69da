/*
 * Request model for changing a password. It carries the old password, the new one and its
 * confirmation in the body, along with a Header-tagged Authorization value.
 */
using Newtonsoft.Json;
using SELRIZA.ApiClient.Attributes;

namespace SELRIZA.ApiClient.Models.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiUserPasswordChangeRequest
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
            [JsonProperty("password_old")]
            public string PasswordOld { get; set; }

            [JsonProperty("password")]
            public string Password { get; set; }

            [JsonProperty("password_confirmation")]
            public string PasswordConfirmation { get; set; }
        }
    }
}
