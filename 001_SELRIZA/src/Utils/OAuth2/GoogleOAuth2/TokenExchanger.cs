/*
 * Swaps an authorization code for tokens at Google's token endpoint, then adds profile data to the
 * token. It POSTs a form body with the code, the redirect URI and client id used in the
 * authorization request, and the PKCE code verifier, which must match the earlier challenge. The
 * JSON reply becomes an OAuthToken whose ExpirationDate is computed from ExpiresIn before
 * UserInfoHandler adds the profile fields.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using SELRIZA.Utils.OAuth2.Common;

namespace SELRIZA.Utils.OAuth2.GoogleOAuth2
{
    internal class TokenExchanger
    {
        private const string TokenEndpoint = "https://oauth2.googleapis.com/token";

        private readonly IOAuthContext oauthContext;

        private TokenExchanger(IOAuthContext oauthContext)
        {
            this.oauthContext = oauthContext;
        }

        public static IOAuthToken ExchangeToken(IOAuthContext oauthContext, string code)
        {
            var handler = new TokenExchanger(oauthContext);
            return handler.TokenRequest(code);
        }

        private string CreateRequestBody(string code)
        {
            if (code == null)
            {
                throw new ArgumentNullException(nameof(code));
            }

            return
                $"code={code}&redirect_uri={Uri.EscapeDataString(oauthContext.RedirectUri)}&client_id={oauthContext.ClientId}&code_verifier={oauthContext.CodeVerifier}&scope=openid%20email%20profile&grant_type=authorization_code";
        }

        public OAuthToken TokenRequest(string code)
        {
            var requestBody = CreateRequestBody(code);

            var webRequest = (HttpWebRequest) WebRequest.Create(TokenEndpoint);
            webRequest.Method = "POST";
            webRequest.ContentType = "application/x-www-form-urlencoded";

            var byteArray = Encoding.ASCII.GetBytes(requestBody);
            using (var dataStream = webRequest.GetRequestStream())
            {
                dataStream.Write(byteArray, 0, byteArray.Length);
            }

            // GetResponse throws WebException for an error status, and GoogleOAuth passes it to
            // onError.
            var webResponse = webRequest.GetResponse();
            using (var responseStream = webResponse.GetResponseStream())
            {
                var token = Common.Utils.Deserialize<OAuthToken>(responseStream);
                // Local time plus the lifetime in seconds; for example, expires_in 3599 gives a
                // time one second short of an hour from now.
                token.ExpirationDate = DateTime.Now + new TimeSpan(0, 0, token.ExpiresIn);
                UserInfoHandler.GetUserInfo(token);
                return token;
            }
        }
    }
}
