/*
 * Result of probing an API domain; both DEAD and BLOCKED get the domain banned.
 */
namespace SELRIZA.ApiClient
{
    public enum DomainStatus
    {
        ALIVE,
        DEAD,
        BLOCKED
    }
}
