/*
 * Generic social sign-in and sign-up for any OAuthBackend with a parameterless constructor; SignIn
 * and SignUp differ only in the API helper they pass to Authenticate. Authenticate creates the
 * backend with ClientID, runs its OAuth flow, and hands the provider name and token to the helper.
 * It then reports the outcome through onSuccess or onError, and tracks a failed login here only
 * when the OAuth step itself fails.
 */
using System;
using System.Threading.Tasks;
using SELRIZA.ApiClient;
using SELRIZA.ApiClient.Models.Requests;
using SELRIZA.ApiClient.Models.Responses;
using SELRIZA.Logger;
using SELRIZA.Utils.OAuth2.ApiHelpers;
using SELRIZA.Utils.OAuth2.Common;

namespace SELRIZA.Utils.OAuth2
{
    public class SocialAuthenticator<Backend> where Backend : OAuthBackend, new()
    {
        private readonly Client _apiClient;
        private readonly ILoginTracker _tracker;
        /// <summary>
        /// Must be set before SignIn or SignUp, since each call copies it into a new backend
        /// instance.
        /// </summary>
        public string ClientID { get; set; }

        public SocialAuthenticator(Client client, ILoginTracker tracker)
        {
            _apiClient = client;
            _tracker = tracker;
        }

        public void SignIn(Action onSuccess, Action<OperationResult> onError)
        {
            var apiHelper = new SignInApiHelper(_apiClient, _tracker);
            Authenticate(apiHelper, onSuccess, onError);
        }

        public void SignUp(Action onSuccess, Action<OperationResult> onError)
        {
            var apiHelper = new SignUpApiHelper(_apiClient, _tracker);
            Authenticate(apiHelper, onSuccess, onError);
        }

        private void Authenticate(BaseApiHelper apiHelper, Action onSuccess, Action<OperationResult> onError)
        {
            var backend = new Backend
            {
                ClientId = ClientID
            };
            backend.HandleOAuth(async token =>
            {
                // GetName gives the provider key, facebook or google for the backends defined
                // here. ConfigureAwait(true) keeps the callbacks on the captured context.
                var result = await apiHelper.Authenticate(backend.GetName(), token).ConfigureAwait(true);

                if (result.IsSuccess)
                {
                    LoggerFacade.Log($"Login with {typeof(Backend)} success.", LogType.DebugInfo);
                    onSuccess();
                    return;
                }

                LoggerFacade.Log($"Login with {typeof(Backend)} failed: {result.Exception.Message}", LogType.DebugError);
                onError(result);
            }, ex =>
            {
                LoggerFacade.Log(ex.Message, LogType.DetailedError);
                _tracker.TrackFailedLogin(ex.Message);
                onError(new OperationResult(ex));
            });
        }
    }
}
