/*
 * Runs the Facebook sign-in. It builds a context and an authorization request, waits for the
 * browser callback, and turns its access_token and expires_in values into an OAuthToken. It then
 * fills in name and email from the Graph user-info call. Any exception along the way, including a
 * missing or non-numeric expires_in, is logged and passed to onError.
 */
using System;
using SELRIZA.Logger;
using SELRIZA.Utils.OAuth2.Common;

namespace SELRIZA.Utils.OAuth2.FacebookOAuth2
{
    public class FacebookOAuth : OAuthBackend
    {
        private const string Name = "facebook";

        /// <summary>
        /// Because the method is async void, the caller gets no task and learns the outcome only
        /// through the callbacks. onSuccess runs inside the try, so an exception it throws
        /// synchronously also reaches onError.
        /// </summary>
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
                // The access token is stored in IdToken, the field UserInfoHandler sends.
                // ExpirationDate is left unset here.
                var token = new OAuthToken
                {
                    IdToken = queryString["access_token"],
                    //https://developers.facebook.com/docs/facebook-login/reauthentication/
                    ExpiresIn = int.Parse(queryString["expires_in"]),
                };
                UserInfoHandler.GetUserInfo(token);
                LoggerFacade.Log("Facebook OAuth success.", LogType.DebugError);
                onSuccess(token);
            }
            catch (Exception e)
            {
                LoggerFacade.LogException("Facebook OAuth failed.", e);
                onError(e);
            }
        }

        public override string GetName()
        {
            return Name;
        }
    }
}
