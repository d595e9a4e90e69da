/*
 * Lists the DNS-over-HTTPS resolver choices; None is the default value.
 */
namespace SELRIZA.DnsService
{
    public enum DoHServer
    {
        None,
        Cloudflare,
        Google,
        Quad9,
        OpenDNS,
        AdBlocking
    }
}
