/*
 * JSON body for the Facebook user-info POST, mapped to access_token, token_type and expires_in.
 */
using System.Runtime.Serialization;

namespace SELRIZA.Utils.OAuth2.FacebookOAuth2
{
    [DataContract]
    public class UserInfoRequest
    {
        [DataMember(Name = "access_token")]
        public string AccessToken { get; set; }

        [DataMember(Name = "token_type")]
        public string TokenType { get; set; }

        [DataMember(Name = "expires_in")]
        public int ExpiresIn { get; set; }
    }
}
