/*
 * Has no members, so any JSON body is read without being mapped to anything.
 */
using Newtonsoft.Json;

namespace SELRIZA.ApiClient.Models.Responses
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiHealthCheckResponse
    {
    }
}
