namespace SELRIZA.Utils.OAuth2.Common
{
    /// <summary>
    /// The provider's authorization address opened in the browser, and the state it must send back.
    /// </summary>
    public interface IOAuthRequest
    {
        string State { get; }
        string AuthorizationRequestUri { get; }
    }
}
