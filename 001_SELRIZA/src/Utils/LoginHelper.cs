/*
 * Signs users in by email through the API client and starts Google or Facebook sign-in or sign-up
 * through SocialAuthenticator, passing itself as the login tracker. A successful email login
 * copies the returned tokens and subscription state into AppConfig.Current.User, stores the device
 * token for that email and saves the config. Each email login outcome is reported to the analytics
 * tracker.
 */
#region using directives

using System;
using System.ServiceModel;
using System.Threading.Tasks;
using SELRIZA.ApiClient;
using SELRIZA.ApiClient.Models.Requests;
using SELRIZA.ApiClient.Models.Responses;
using SELRIZA.Core;
using SELRIZA.GoogleAnalytics;
using SELRIZA.Logger;
using SELRIZA.Models;
using SELRIZA.Utils.OAuth2;
using SELRIZA.Utils.OAuth2.FacebookOAuth2;
using SELRIZA.Utils.OAuth2.GoogleOAuth2;
using Client = SELRIZA.ApiClient.Client;

#endregion

namespace SELRIZA.Utils
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class LoginHelper : ILoginTracker
    {
        private const string GoogleClientId = "YOUR_GOOGLE_CLIENT_ID";
        private const string FacebookAppID = "YOUR_FACEBOOK_APP_ID";


        private readonly Client _apiClient;

        private readonly MeasureProtocol _tracker;

        public LoginHelper(Client apiClient)
        {
            _apiClient = apiClient;
            _tracker = MeasureProtocol.GetInstance();
        }

        public async Task<OperationResult<ApiUserLoginResponse>> SignIn(string Email, string Password)
        {
            // The device token remembered for this email is sent, and the one returned on success
            // is stored through AddDeviceToken.
            var deviceToken = AppConfig.Current.GetDeviceToken(Email);

            var request = new ApiUserLoginRequest
            {
                Body = new ApiUserLoginRequest.InnerBody
                {
                    Version = App.Version,
                    Email = Email,
                    Password = Password,
                    Platform = "Windows",
                    Browser = "-",
                    BrowserLang = "En-us",
                    DeviceToken = deviceToken,
                    Mode = "vpn",
                    Type = "windows-application",
                    UserVersion = "UVPNv2"
                }
            };

            // ConfigureAwait(true) resumes on the captured context, so the config writes below run
            // on the caller's context.
            var result = await _apiClient.ApiUserLoginAsync(request).ConfigureAwait(true);

            if (result.IsSuccess)
            {
                // Login is marked as email-based, so SignedInWithSocials is reset even if an
                // earlier session used a social account.
                AppConfig.Current.User.Login = Email;
                AppConfig.Current.User.SignedInWithSocials = false;
                AppConfig.Current.User.AuthToken = result.Result.Data.AuthToken;
                AppConfig.Current.AddDeviceToken(Email, result.Result.Data.DeviceToken);
                AppConfig.Current.User.UrlToken = result.Result.Data.UrlToken;
                // Only the exact string "paid" counts; any other status, including null, gives
                // false.
                AppConfig.Current.User.HasPaidSubscription = result.Result.Data.SubscriptionStatus == "paid";
                // Saved after every field is set, so the stored config holds the complete login.
                StorageHelper.Save(AppConfig.Current);
                LoggerFacade.Log("Login successful.");

                TrackSuccessLogin("Email");
            }
            else
            {
                // On failure nothing in the config changes; the exception message is sent to
                // analytics as the label.
                LoggerFacade.LogException("Login failed.", result.Exception);
                TrackFailedLogin(result.Exception.Message);
            }

            // The result is returned in both cases, so callers must check IsSuccess themselves.
            return result;
        }

        /// <summary>
        /// Each call builds a new authenticator; passing this lets it report outcomes through
        /// TrackSuccessLogin and TrackFailedLogin.
        /// </summary>
        public void GoogleSignIn(Action onSuccess, Action<OperationResult> onError)
        {
            var oAuthHandler = new SocialAuthenticator<GoogleOAuth>(_apiClient, this) { ClientID = GoogleClientId };

            oAuthHandler.SignIn(onSuccess, onError);
        }

        /// <summary>
        /// Same setup as GoogleSignIn but starts the sign-up flow.
        /// </summary>
        public void GoogleSignUp(Action onSuccess, Action<OperationResult> onError)
        {
            var oAuthHandler = new SocialAuthenticator<GoogleOAuth>(_apiClient, this) { ClientID = GoogleClientId };
            oAuthHandler.SignUp(onSuccess, onError);
        }

        /// <summary>
        /// Facebook uses the app ID as its client ID.
        /// </summary>
        public void FacebookSignIn(Action onSuccess, Action<OperationResult> onError)
        {
            var oAuthHandler = new SocialAuthenticator<FacebookOAuth>(_apiClient, this) { ClientID = FacebookAppID };
            oAuthHandler.SignIn(onSuccess, onError);
        }

        public void FacebookSignUp(Action onSuccess, Action<OperationResult> onError)
        {
            var oAuthHandler = new SocialAuthenticator<FacebookOAuth>(_apiClient, this) { ClientID = FacebookAppID };
            oAuthHandler.SignUp(onSuccess, onError);
        }

        /// <summary>
        /// Sends a Login event with action "Windows Login" and the sign-in source as label; SignIn
        /// passes "Email".
        /// </summary>
        public void TrackSuccessLogin(string source)
        {
            var args = new MeasureArgs
            {
                ec = "Login",
                ea = "Windows Login",
                el = source
            };
            _tracker.TrackAction(args);
        }

        /// <summary>
        /// Same category as a success, with the action marked ERR and the error text as label.
        /// </summary>
        public void TrackFailedLogin(string error)
        {
            var args = new MeasureArgs
            {
                ec = "Login",
                ea = "Windows Login ERR",
                el = error
            };

            _tracker.TrackAction(args);
        }
    }
}
