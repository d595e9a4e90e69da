namespace SELRIZA.DnsService
{
    /// <summary>
    /// One resolved address; TTL is in seconds.
    /// </summary>
    public class DNSRecord
    {
        public string Address { get; set; }
        public int TTL { get; set; }
    }
}
