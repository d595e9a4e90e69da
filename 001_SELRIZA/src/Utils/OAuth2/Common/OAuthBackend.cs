/*
 * Base for a sign-in provider: the caller sets ClientId, HandleOAuth runs the provider's flow and
 * reports through the success or error callback, and GetName returns the provider key.
 */
using System;

namespace SELRIZA.Utils.OAuth2.Common
{
    public abstract class OAuthBackend
    {
        public string ClientId { get; set; }

        public abstract void HandleOAuth(Action<IOAuthToken> onSuccess, Action<Exception> onError);
        public abstract string GetName();
    }
}
