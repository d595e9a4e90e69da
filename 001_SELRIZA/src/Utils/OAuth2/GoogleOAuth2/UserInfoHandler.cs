/*
 * Reads the signed-in user's profile from Google's user-info endpoint, using the access token as a
 * bearer credential. It copies name, picture, email, locale, family and given names, subject id
 * and profile link onto the token. Fields absent from the reply come back null; Gender and Kind
 * are read but not copied.
 */
using System.IO;
using System.Net;
using SELRIZA.Utils.OAuth2.Common;

namespace SELRIZA.Utils.OAuth2.GoogleOAuth2
{
    internal class UserInfoHandler
    {
        private const string UserInfoEndpoint = "https://www.googleapis.com/oauth2/v3/userinfo";

        public static void GetUserInfo(OAuthToken token)
        {
            var webRequest = (HttpWebRequest) WebRequest.Create(UserInfoEndpoint);
            webRequest.Method = "GET";
            webRequest.Headers.Add($"Authorization: Bearer {token.AccessToken}");

            var webResponse = webRequest.GetResponse();

            using (var responseStream = webResponse.GetResponseStream())
            {
                var userInfo = Common.Utils.Deserialize<UserInfo>(responseStream);
                token.Name = userInfo.Name;
                token.Picture = userInfo.Picture;
                token.Email = userInfo.Email;
                token.Locale = userInfo.Locale;
                token.FamilyName = userInfo.FamilyName;
                token.GivenName = userInfo.GivenName;
                token.Id = userInfo.Id;
                token.Profile = userInfo.Profile;
            }
        }
    }
}
