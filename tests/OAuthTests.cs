/*
 * Tests the Google OAuth request builder and the redirect handler. The first test rebuilds the
 * PKCE S256 challenge from the verifier that BuildRequest stores on the context, then compares it
 * and the other query parameters with the authorization URI. The second test lets PageHandler
 * listen on the context's ListenUri and sends it a redirect through HttpClient. It checks that the
 * code comes back only when no error is given and the state matches.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using SELRIZA.Utils.OAuth2.Common;
using SELRIZA.Utils.OAuth2.GoogleOAuth2;
using Xunit;

namespace SELRIZA.Tests
{
    public class OAuthTests
    {
        [Fact]
        public void GoogleRequest_CarriesThePkceChallengeOfItsVerifier_AndAState()
        {
            var context = new OAuthContext { ClientId = "client-id" };

            var request = OAuthRequest.BuildRequest(context);

            var query = HttpUtility.ParseQueryString(new Uri(request.AuthorizationRequestUri).Query);
            using (var sha256 = SHA256.Create())
            {
                // This is base64url without padding: the SHA-256 of the ASCII verifier, with '='
                // trimmed, '+' turned into '-' and '/' into '_'.
                var challenge = Convert.ToBase64String(sha256.ComputeHash(Encoding.ASCII.GetBytes(context.CodeVerifier)))
                    .TrimEnd('=').Replace('+', '-').Replace('/', '_');
                Assert.Equal(challenge, query["code_challenge"]);
            }
            Assert.Equal("S256", query["code_challenge_method"]);
            Assert.False(string.IsNullOrEmpty(request.State));
            Assert.Equal(request.State, query["state"]);
            Assert.Equal(context.RedirectUri, query["redirect_uri"]);
            Assert.Equal("client-id", query["client_id"]);
        }

        /// <summary>
        /// string.Format puts the request's own state in place of {0}; rows with no placeholder
        /// pass through unchanged. An error gives NetException, a foreign state gives
        /// ResponseException, and the matching state yields code "4".
        /// </summary>
        [Theory]
        [InlineData("error=access_denied", typeof(NetException))]
        [InlineData("state=another&code=4", typeof(ResponseException))]
        [InlineData("state={0}&code=4", null)]
        public async Task GooglePageHandler_RefusesARedirectWithAnErrorOrAnotherState(string query, Type refusal)
        {
            var context = new OAuthContext();
            var request = OAuthRequest.BuildRequest(context);
            // The browser is played by this test: the page handler starts a command that does nothing.
            request.AuthorizationRequestUri = "true";

            // The handler is started before the GET is sent, so it is already listening when the
            // redirect arrives.
            var handled = PageHandler.HandleRequest(context, request);
            using (var browser = new HttpClient())
            {
                await browser.GetAsync(context.ListenUri + "?" + string.Format(query, request.State));
            }

            if (refusal == null)
            {
                Assert.Equal("4", (await handled)["code"]);
            }
            else
            {
                // Record.ExceptionAsync catches what the awaited task throws and returns it, so
                // its type can be checked.
                Assert.IsType(refusal, await Record.ExceptionAsync(() => handled));
            }
        }
    }
}
