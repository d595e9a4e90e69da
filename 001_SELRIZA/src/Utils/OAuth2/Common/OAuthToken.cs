/*
 * Holds a sign-in result. The token fields map to the token endpoint's snake_case JSON names, and
 * the profile fields, filled in later from user-info replies, serialize under their own property
 * names. ExpirationDate has no DataMember, so the serializer skips it, and code sets it from
 * ExpiresIn.
 */
using System;
using System.Runtime.Serialization;

namespace SELRIZA.Utils.OAuth2.Common
{
    [DataContract]
    public class OAuthToken : IOAuthToken
    {
        [DataMember(Name = "access_token")]
        public string AccessToken { get; set; }

        [DataMember(Name = "id_token")]
        public string IdToken { get; set; }

        [DataMember(Name = "token_type")]
        public string TokenType { get; set; }

        [DataMember(Name = "expires_in")]
        public int ExpiresIn { get; set; }

        [DataMember(Name = "refresh_token")]
        public string RefreshToken { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Picture { get; set; }

        [DataMember]
        public string Locale { get; set; }

        [DataMember]
        public string FamilyName { get; set; }

        [DataMember]
        public string GivenName { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Profile { get; set; }

        [DataMember]
        public string[] Scopes { get; set; }

        public DateTime ExpirationDate { get; set; }
    }
}
