/*
 * Reads a typed JSON value by path, or the type's default when nothing matches.
 */
using Newtonsoft.Json.Linq;

namespace SELRIZA.Utils
{
    public static class Extensions
    {
        public static T GetValueOrDefault<T>(this JToken jToken, string name)
        {
            var token = jToken.SelectToken(name);

            return token == null ? default : token.Value<T>();
        }
    }
}
