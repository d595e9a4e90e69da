namespace SELRIZA.Utils.OAuth2.Common
{
    /// <summary>
    /// What one sign-in needs: the client, where the provider redirects to and where the app
    /// listens for it, and the PKCE verifier.
    /// </summary>
    public interface IOAuthContext
    {
        string ClientId { get; }
        string RedirectUri { get; }
        string ListenUri { get; }
        string CodeVerifier { get; }
        int Port { get; }
    }
}
