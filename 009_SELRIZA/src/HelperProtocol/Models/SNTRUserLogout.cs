/*
 * Empty payload that ModelsFactory returns for a SENTRY_USER_LOGOUT message.
 */
namespace SELRIZA.HelperProtocol.Models
{
    public class SNTRUserLogout : IProtocolModel { }
}
