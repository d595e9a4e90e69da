/*
 * Shared helpers for the OAuth flows: a free loopback port for the callback listener, random
 * base64url strings and SHA-256 digests for state values and PKCE challenges, and JSON reading and
 * writing of data contracts through one configured DataContractJsonSerializer. The Deserialize
 * overloads chain string to bytes to stream, and each returns default for empty input.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;

namespace SELRIZA.Utils.OAuth2.Common
{
    public class Utils
    {
        public static int GetRandomUnusedPort()
        {
            // Port 0 lets the system pick a free port; the listener is stopped at once, so only
            // the number is kept.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint) (listener.LocalEndpoint)).Port;
            listener.Stop();
            return port;
        }

        public static string RandomDataBase64Url(int length)
        {
            using (var rng = new RNGCryptoServiceProvider())
            {
                var bytes = new byte[length];
                rng.GetBytes(bytes);
                // Example: 32 random bytes give 44 base64 characters ending in one '=', so 43
                // characters remain once padding is dropped.
                return Base64UrlEncodeNoPadding(bytes);
            }
        }

        public static byte[] Sha256(string text)
        {
            using (var sha256Hash = new SHA256Managed())
            {
                // ASCII is enough for the base64url verifier hashed here; other characters would
                // be encoded as '?'.
                return sha256Hash.ComputeHash(Encoding.ASCII.GetBytes(text));
            }
        }

        // spec: https://tools.ietf.org/html/rfc7636#appendix-A
        public static string Base64UrlEncodeNoPadding(byte[] buffer)
        {
            var base64 = Convert.ToBase64String(buffer);

            // Converts base64 to base64url.
            return base64
                .Replace("+", "-")
                .Replace("/", "_")
                .Replace("=", "");
        }

        #region Serialization

        public static T Deserialize<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default;
            }

            return Deserialize<T>(Encoding.UTF8.GetBytes(json));
        }

        public static T Deserialize<T>(byte[] json)
        {
            if (json == null || json.Length == 0)
            {
                return default;
            }

            using (var stream = new System.IO.MemoryStream(json))
            {
                return Deserialize<T>(stream);
            }
        }

        public static T Deserialize<T>(Stream json)
        {
            if (json == null)
            {
                return default;
            }

            // ReadObject throws a SerializationException when the JSON does not fit the contract.
            return (T) CreateSerializer(typeof(T)).ReadObject(json);
        }

        public static Stream Serialize<T>(T obj)
        {
            if (obj == null)
            {
                return null;
            }

            var stream = new System.IO.MemoryStream();
            CreateSerializer(typeof(T)).WriteObject(stream, obj);
            // Rewinds so the caller reads the written JSON from the start.
            stream.Position = 0L;
            return stream;
        }

        public static DataContractJsonSerializer CreateSerializer(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            // DateTime members are written and read in an ISO 8601 style with milliseconds and a
            // zone suffix, not the serializer's default date form.
            var settings = new DataContractJsonSerializerSettings
            {
                DateTimeFormat = new DateTimeFormat("yyyy-MM-dd'T'HH:mm:ss.fffK")
            };
            return new DataContractJsonSerializer(type, settings);
        }

        #endregion
    }
}
