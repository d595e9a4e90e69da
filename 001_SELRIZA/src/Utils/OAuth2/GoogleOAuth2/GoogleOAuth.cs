/*
 * Runs the Google sign-in: it builds a PKCE authorization request, waits for the browser callback,
 * and exchanges the returned code for tokens and profile data through TokenExchanger. The method
 * is async void, so results and any logged exception reach the caller only through onSuccess or
 * onError.
 */
using System;
using SELRIZA.Logger;
using SELRIZA.Utils.OAuth2.Common;

namespace SELRIZA.Utils.OAuth2.GoogleOAuth2
{
    public class GoogleOAuth : OAuthBackend
    {
        private const string Name = "google";

        public override async void HandleOAuth(
            Action<IOAuthToken> onSuccess,
            Action<Exception> onError
        )
        {
            var oauthContext = new OAuthContext
            {
                ClientId = ClientId
            };

            try
            {
                var oauthRequest = OAuthRequest.BuildRequest(oauthContext);
                var queryString = await PageHandler.HandleRequest(oauthContext, oauthRequest);
                // A missing code reaches CreateRequestBody as null and fails there with
                // ArgumentNullException.
                var token = TokenExchanger.ExchangeToken(oauthContext, queryString["code"]);
                LoggerFacade.Log("Google OAuth success.", LogType.DebugError);
                onSuccess(token);
            }
            catch (Exception e)
            {
                LoggerFacade.LogException("Google OAuth error.", e);
                onError(e);
            }
        }

        public override string GetName()
        {
            return Name;
        }
    }
}
