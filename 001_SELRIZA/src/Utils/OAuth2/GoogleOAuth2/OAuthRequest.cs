/*
 * Builds the Google authorization URL for the authorization-code flow with PKCE, asking for the
 * openid, profile and email scopes.
 */
using System;
using SELRIZA.Utils.OAuth2.Common;

namespace SELRIZA.Utils.OAuth2.GoogleOAuth2
{
    internal class OAuthRequest : IOAuthRequest
    {
        private const string AuthorizationEndpoint = "https://accounts.google.com/o/oauth2/v2/auth";

        private const string FormatString =
            "{0}?response_type=code&scope=openid%20profile%20email&redirect_uri={1}&client_id={2}&state={3}&code_challenge={4}&code_challenge_method={5}";

        public string State { get; set; }
        public string AuthorizationRequestUri { get; set; }

        private OAuthRequest()
        {
        }

        public static OAuthRequest BuildRequest(IOAuthContext oauthContext)
        {
            var request = new OAuthRequest();

            // The S256 challenge is base64url(SHA-256(verifier)) without padding. A 32-byte digest
            // always yields 43 characters.
            var codeChallenge = Common.Utils.Base64UrlEncodeNoPadding(Common.Utils.Sha256(oauthContext.CodeVerifier));

            // A fresh random state per request, which PageHandler compares with the callback's
            // state.
            request.State = Common.Utils.RandomDataBase64Url(32);
            request.AuthorizationRequestUri = string.Format(FormatString,
                AuthorizationEndpoint,
                Uri.EscapeDataString(oauthContext.RedirectUri),
                oauthContext.ClientId,
                request.State,
                codeChallenge,
                "S256"
            );

            return request;
        }
    }
}
