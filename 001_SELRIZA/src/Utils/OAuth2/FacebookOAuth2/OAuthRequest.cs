/*
 * Builds the Facebook authorization URL for a token response, so the access token comes back in
 * the callback itself instead of a code that needs exchanging.
 */
using System;
using SELRIZA.Utils.OAuth2.Common;

namespace SELRIZA.Utils.OAuth2.FacebookOAuth2
{
    public class OAuthRequest : IOAuthRequest
    {
        private const string AuthorizationEndpoint = "https://www.facebook.com/dialog/oauth";

        private const string FormatString =
            "{0}?client_id={1}&redirect_uri={2}&response_type=token%2Cgranted_scopes&scope=email&state={3}";

        public string State { get; set; }
        public string AuthorizationRequestUri { get; set; }

        private OAuthRequest()
        {
        }

        public static OAuthRequest BuildRequest(IOAuthContext oauthContext)
        {
            var request = new OAuthRequest();

            // The state value is the listener port from the context, and the redirect URI is
            // escaped as a query value. The State property itself stays null.
            request.AuthorizationRequestUri = string.Format(FormatString,
                AuthorizationEndpoint,
                oauthContext.ClientId,
                Uri.EscapeDataString(oauthContext.RedirectUri),
                oauthContext.Port
            );

            return request;
        }
    }
}
