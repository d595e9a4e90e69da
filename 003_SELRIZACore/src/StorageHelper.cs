/*
 * Persists plain text, and objects serialized as JSON, as files under the Root folder of the
 * current user's isolated store. The generic Save and Load convert between a model and JSON, name
 * the file after the type, and pass the text to the string overloads. Those overloads do the file
 * work while holding one shared lock, so reads and writes from different threads do not
 * interleave. Errors are swallowed: loads return null or default(T), and saves return null.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;

namespace SELRIZA.Core
{
    public static class StorageHelper
    {
        #region Constants

        public const string Root = "Selriza_v3";

        #endregion

        private static readonly object Sync = new object();

        #region Methods

        /// <summary>
        /// A UserConfig model, for example, is written to "Selriza_v3/UserConfig". The result is
        /// the path returned by the string Save, or null if it failed.
        /// </summary>
        public static string Save<T>(T model)
        {
            var data = JsonConvert.SerializeObject(model);
            return Save(typeof(T).Name, data);
        }

        /// <summary>
        /// A missing file, empty text, invalid JSON and any other exception all give default(T), so
        /// callers cannot tell these cases apart.
        /// </summary>
        public static T Load<T>()
        {
            try
            {
                var data = Load(typeof(T).Name);

                if (string.IsNullOrEmpty(data))
                {
                    return default(T);
                }

                return JsonConvert.DeserializeObject<T>(data);
            }
            catch
            {
                return default(T);
            }
        }

        public static string Save(string fileName, string text)
        {
            lock (Sync)
            {
                try
                {
                    using (var store = GetStore())
                    {
                        // Creates Root first because CreateFile fails in a fresh store where that
                        // folder does not exist yet.
                        store.CreateDirectory(Root);
                        var path = $"{ Root }/{ fileName }";
                        var stream = store.FileExists(path)
                            ? store.OpenFile(path, FileMode.Truncate, FileAccess.Write)
                            : store.CreateFile(path);

                        using (var sw = new StreamWriter(stream))
                        {
                            sw.Write(text);
                        }

                        // Reads the stream's full path from a non-public field through reflection
                        // and replaces backslashes with forward slashes. If that field is not
                        // found, the result is null.
                        return stream.GetType().GetField("m_FullPath", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(stream).ToString().Replace("\\", "/");
                    }
                }
                catch
                {
                    return null;
                }
            }
        }

        public static string Load(string fileName)
        {
            lock (Sync)
            {
                try
                {
                    using (var store = GetStore())
                    {
                        if (!store.FileExists($"{ Root }/{ fileName }"))
                        {
                            return null;
                        }

                        using (var sr = new StreamReader(store.OpenFile($"{ Root }/{ fileName }", FileMode.Open, FileAccess.Read)))
                        {
                            return sr.ReadToEnd();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return null;
                }
            }
        }

        public static IsolatedStorageFile GetStore()
        {
            // storage for current user and assembly
            return IsolatedStorageFile.GetUserStoreForAssembly();
        }

        #endregion
    }
}
