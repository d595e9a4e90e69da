/*
 * Per-sign-in settings for Facebook. The local listener runs on a fresh loopback port, while the
 * redirect URI sent to Facebook is a fixed remote page, so the two differ. CodeVerifier is not
 * set.
 */
using System.Net;
using SELRIZA.Utils.OAuth2.Common;

namespace SELRIZA.Utils.OAuth2.FacebookOAuth2
{
    public class OAuthContext : IOAuthContext
    {
        public string ClientId { get; set; }
        public string RedirectUri { get; set; }
        public string ListenUri { get; set; }
        public string CodeVerifier { get; set; }
        public int Port { get; set; }

        public OAuthContext()
        {
            Port = Common.Utils.GetRandomUnusedPort();
            ListenUri = $"http://{IPAddress.Loopback}:{Port}/";
            RedirectUri = "https://manage.vpnservice.example/redirect/facebook/";
        }
    }
}
