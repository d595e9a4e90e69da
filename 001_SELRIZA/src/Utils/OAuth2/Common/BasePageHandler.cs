/*
 * Runs the browser leg of an OAuth sign-in. The constructor starts an HttpListener on the
 * context's ListenUri. HandleRequestImpl opens the authorization URI, waits for one callback
 * request, answers it with a redirect page, and passes the request's query string to the
 * subclass's GetResultValue for checking. The listener is stopped after that request or on
 * failure, so each sign-in builds a new handler.
 */
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace SELRIZA.Utils.OAuth2.Common
{
    public abstract class BasePageHandler
    {
        private readonly HttpListener listener;
        protected readonly IOAuthRequest request;

        protected BasePageHandler(IOAuthContext oauthContext, IOAuthRequest request)
        {
            this.request = request;
            listener = new HttpListener();
            listener.Prefixes.Add(oauthContext.ListenUri);
            listener.Start();
        }

        protected async Task<NameValueCollection> HandleRequestImpl()
        {
            HttpListenerContext context;
            try
            {
                Process.Start(request.AuthorizationRequestUri);
                context = await listener.GetContextAsync();
            }
            catch
            {
                // Frees the listen address for the next sign-in.
                listener.Stop();
                throw;
            }

            string data = "<html><head><meta http-equiv=\"refresh\" content=\"0; url=https://vpnservice.example\"></head><body></body></html>";
            byte[] buffer = Encoding.UTF8.GetBytes(data);
            context.Response.ContentLength64 = buffer.Length;
            Stream output = context.Response.OutputStream;
            // The write is not awaited. The continuation closes the response and stops the
            // listener once the write ends, while the query string is returned at once.
            output.WriteAsync(buffer, 0, buffer.Length).ContinueWith(
                task =>
                {
                    output.Close();
                    listener.Stop();
                });
            // If GetResultValue throws, the exception reaches the caller, and the pending
            // continuation still stops the listener.
            return GetResultValue(context.Request.QueryString);
        }

        protected abstract NameValueCollection GetResultValue(NameValueCollection queryString);
    }
}
