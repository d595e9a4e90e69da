/*
 * Has no members; with opt-in serialization it writes as an empty JSON object.
 */
using Newtonsoft.Json;

namespace SELRIZA.ApiClient.Models.Requests
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class ApiVcsCheckRequest
    {
    }
}
