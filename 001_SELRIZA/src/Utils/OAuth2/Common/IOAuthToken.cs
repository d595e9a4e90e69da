namespace SELRIZA.Utils.OAuth2.Common
{
    /// <summary>
    /// The token a backend hands on after sign-in, with the user's name and e-mail.
    /// </summary>
    public interface IOAuthToken
    {
        string IdToken { get; }
        string Name { get; set; }
        string Email { get; set; }
    }
}
