/*
 * Shared Google social sign-in and sign-up logic. Authenticate runs GoogleOAuth with a fixed
 * client id, sends the resulting token to the app's backend through ApiMethodAsync, and reports
 * the outcome through its own callbacks. SignInWithGoogle builds the store request, stores and
 * saves the returned session in AppConfig.Current, and records success or failure with the login
 * tracker. Subclasses supply only the API call.
 */
using System;
using System.Threading.Tasks;
using SELRIZA.ApiClient;
using SELRIZA.ApiClient.Models.Requests;
using SELRIZA.ApiClient.Models.Responses;
using SELRIZA.Core;
using SELRIZA.Logger;
using SELRIZA.Models;
using SELRIZA.Utils.OAuth2.Common;
using SELRIZA.Utils.OAuth2.GoogleOAuth2;

namespace SELRIZA.Utils.OAuth2.Helpers
{
    public abstract class GoogleHelper
    {
        private const string clientID = "YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com";
        protected readonly Client _apiClient;
        private readonly ILoginTracker _tracker;

        public GoogleHelper(Client client, ILoginTracker tracker)
        {
            _apiClient = client;
            _tracker = tracker;
        }

        /// <summary>
        /// The token callback is an async lambda passed as an Action, so HandleOAuth does not wait
        /// for the backend call. SignInWithGoogle already tracks a failed backend call, so only the
        /// OAuth error path calls TrackFailedLogin here.
        /// </summary>
        public void Authenticate(Action onSuccess, Action<OperationResult> onError)
        {
            new GoogleOAuth {ClientId = clientID}.HandleOAuth(
                async token =>
                {
                    // ConfigureAwait(true) resumes on the captured context, so onSuccess and
                    // onError run there.
                    var result = await SignInWithGoogle(token).ConfigureAwait(true);

                    if (result.IsSuccess)
                    {
                        LoggerFacade.Log("Google social authentication success.", LogType.DebugInfo);
                        onSuccess();
                        return;
                    }

                    LoggerFacade.LogException("Google social authentication error.", result.Exception);
                    onError(result);
                }, ex =>
                {
                    LoggerFacade.LogException("Google social authentication error.", ex);
                    _tracker.TrackFailedLogin(ex.Message);
                    onError(new OperationResult(ex));
                });
        }

        private async Task<OperationResult<ApiSocialStoreResponse>> SignInWithGoogle(IOAuthToken token)
        {
            // Looks up a device token stored for this email by an earlier sign-in.
            var deviceToken = AppConfig.Current.GetDeviceToken(token.Email);

            // The Google ID token, not the access token, goes in the AccessToken field.
            var request = new ApiSocialStoreRequest
            {
                Body = new ApiSocialStoreRequest.InnerBody
                {
                    Version = App.Version,
                    Platform = "windows",
                    Browser = "-",
                    BrowserLang = "En-us",
                    DeviceToken = deviceToken,
                    Type = "windows-application",
                    Provider = "google",
                    AccessToken = token.IdToken
                }
            };

            var result = await ApiMethodAsync(request);

            if (result.IsSuccess)
            {
                LoggerFacade.Log("Google social sign in success.", LogType.DebugInfo);
                // The new session is kept in AppConfig and persisted by StorageHelper.Save. The
                // returned device token is stored per email for the next sign-in's lookup.
                AppConfig.Current.User.Login = result.Result.Data.Email;
                AppConfig.Current.User.SignedInWithSocials = true;
                AppConfig.Current.User.AuthToken = result.Result.Data.AuthToken;
                AppConfig.Current.AddDeviceToken(result.Result.Data.Email, result.Result.Data.DeviceToken);
                AppConfig.Current.User.UrlToken = result.Result.Data.UrlToken;
                AppConfig.Current.User.HasPaidSubscription = result.Result.Data.SubscriptionStatus == "paid";
                StorageHelper.Save(AppConfig.Current);
                _tracker.TrackSuccessLogin("Google");
            }
            else
            {
                LoggerFacade.Log("Google social sign in error: " + result.Exception.Message, LogType.DebugInfo);
                _tracker.TrackFailedLogin(result.Exception.Message);
            }

            return result;
        }

        /// <summary>
        /// Picks the backend call; the sign-in and sign-up subclasses differ only here.
        /// </summary>
        protected abstract Task<OperationResult<ApiSocialStoreResponse>> ApiMethodAsync(
            ApiSocialStoreRequest args);
    }
}
