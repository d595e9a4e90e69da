/*
 * Per-sign-in settings for Google. The redirect URI is a loopback address on a free port and
 * doubles as the listener address. A new 43-character code verifier is made for PKCE.
 */
using System.Net;
using SELRIZA.Utils.OAuth2.Common;

namespace SELRIZA.Utils.OAuth2.GoogleOAuth2
{
    public class OAuthContext : IOAuthContext
    {
        public string ClientId { get; set; }
        public string RedirectUri { get; set; }
        public string CodeVerifier { get; set; }

        public string ListenUri
        {
            get => RedirectUri;
            // Writes are ignored, so ListenUri always follows RedirectUri. Port is never assigned
            // and stays 0.
            set { }
        }

        public int Port { get; set; }

        public OAuthContext()
        {
            RedirectUri = $"http://{IPAddress.Loopback}:{Common.Utils.GetRandomUnusedPort()}/";
            CodeVerifier = Common.Utils.RandomDataBase64Url(32);
        }
    }
}
