/*
 * DNS record types with their wire codes: A 1, CNAME 5, AAAA 28.
 */
namespace SELRIZA.DnsService
{
    public enum RecordType
    {
        NOT_SUPPORTED = 0,
        A,
        CNAME = 5,
        AAAA = 28
    }
}
