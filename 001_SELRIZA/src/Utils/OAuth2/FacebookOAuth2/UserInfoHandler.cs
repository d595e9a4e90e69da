/*
 * Fetches the signed-in user's email and name from the Graph endpoint and writes them onto the
 * given token. It POSTs a JSON body holding the access token taken from IdToken, then reads the
 * reply as a UserInfo. Network and HTTP errors from GetResponse propagate to the caller.
 */
using System;
using System.IO;
using System.Net;
using SELRIZA.Utils.OAuth2.Common;

namespace SELRIZA.Utils.OAuth2.FacebookOAuth2
{
    public class UserInfoHandler
    {
        private const string UserInfoEndpoint = "https://graph.facebook.com/me?fields=email,name";

        public static void GetUserInfo(IOAuthToken token)
        {
            var webRequest = (HttpWebRequest) WebRequest.Create(UserInfoEndpoint);
            webRequest.Method = "POST";
            webRequest.ContentType = "application/json";

            // CreateRequestBody throws ArgumentNullException when IdToken is null, before the
            // request stream is opened.
            var requestStream = CreateRequestBody(token.IdToken);

            using (var myStream = webRequest.GetRequestStream())
            {
                requestStream.CopyTo(myStream);
            }

            var webResponse = webRequest.GetResponse();

            using (var responseStream = webResponse.GetResponseStream())
            {
                var userInfo = Common.Utils.Deserialize<UserInfo>(responseStream);
                token.Name = userInfo.Name;
                token.Email = userInfo.Email;
            }
        }

        private static Stream CreateRequestBody(string token)
        {
            if (token == null)
            {
                throw new ArgumentNullException(nameof(token));
            }

            // Only AccessToken varies; the token type and lifetime are fixed values.
            var userInfoRequest = new UserInfoRequest
            {
                AccessToken = token,
                TokenType = "bearer",
                ExpiresIn = 5183946 //~2 month, https://developers.facebook.com/docs/facebook-login/reauthentication/
            };

            return Common.Utils.Serialize(userInfoRequest);
        }
    }
}
