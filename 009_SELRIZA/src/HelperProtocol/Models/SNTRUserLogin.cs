/*
 * Payload carrying Login and UserId for a SENTRY_USER_LOGIN message.
 */
namespace SELRIZA.HelperProtocol.Models
{
    public class SNTRUserLogin : IProtocolModel
    {
        public string Login { get; set; }
        public string UserId { get; set; }
    }
}
