/*
 * Hashes an object by serializing it with DataContractSerializer, using its runtime type, and
 * hashing the resulting bytes. The result is returned as Base64. GetSHA256Hash fixes the algorithm
 * to SHA-256, and GetHash creates a fresh algorithm instance for each call.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.Serialization;

namespace SELRIZA.Utils
{
    public static class HashHelper
    {
        public static string GetSHA256Hash(Object instance)
        {
            return HashHelper.GetHash<SHA256CryptoServiceProvider>(instance);
        }

        public static string GetHash<T>(Object instance) where T : HashAlgorithm, new()
        {
            var cryptoServiceProvider = new T();
            return HashHelper.ComputeHash(instance, cryptoServiceProvider);
        }

        private static string ComputeHash<T>(Object instance, T cryptoServiceProvider) where T : HashAlgorithm, new()
        {
            // The serializer is built from the runtime type, so a null instance throws here.
            var ser = new DataContractSerializer(instance.GetType());
            using (var ms = new MemoryStream())
            {
                ser.WriteObject(ms, instance);
                cryptoServiceProvider.ComputeHash(ms.ToArray());
                // Hash holds the digest from the preceding ComputeHash call; SHA-256's 32 bytes
                // become 44 Base64 characters.
                return Convert.ToBase64String(cryptoServiceProvider.Hash);
            }
        }
    }
}
