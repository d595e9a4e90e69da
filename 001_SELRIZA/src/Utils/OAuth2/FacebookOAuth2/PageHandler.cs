/*
 * Facebook callback handler: it opens the listener through BasePageHandler and accepts any
 * callback without an error parameter, returning the full query string. No state check is made
 * here.
 */
using System.Collections.Specialized;
using System.Threading.Tasks;
using SELRIZA.Utils.OAuth2.Common;

namespace SELRIZA.Utils.OAuth2.FacebookOAuth2
{
    public class PageHandler : BasePageHandler
    {
        private PageHandler(IOAuthContext oauthContext, IOAuthRequest request) : base(oauthContext, request)
        {
        }

        public static async Task<NameValueCollection> HandleRequest(IOAuthContext oauthContext, IOAuthRequest request)
        {
            var handler = new PageHandler(oauthContext, request);

            return await handler.HandleRequestImpl();
        }

        protected override NameValueCollection GetResultValue(NameValueCollection queryString)
        {
            var error = queryString["error"];

            // A present error value, even an empty one, aborts with a NetException carrying it.
            if (error != null)
            {
                throw new NetException(error);
            }

            return queryString;
        }
    }
}
