/*
 * Async DNS contract: Test reports a boolean result, and Resolve returns records for a host.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SELRIZA.DnsService.Services
{
    public interface IDnsService
    {
        Task<bool> Test();
        Task<IEnumerable<DNSRecord>> Resolve(string host);
    }
}
