/*
 * Resolves relative paths against the folder of the executing assembly, not the current working
 * directory, then passes them to the matching System.IO file and path calls.
 */
#region using directives

using System.IO;
using System.Reflection;

#endregion

namespace SELRIZA.Utils
{
    public static class FileHelper
    {
        private static readonly string AppDirectory;

        static FileHelper()
        {
            // Computed once in the static constructor; Assembly.Location is the loaded assembly
            // file, so this is the folder that holds it.
            AppDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        public static string GetFullPath(string path)
        {
            // Rooted paths pass through unchanged; "cfg\a.txt" becomes AppDirectory\cfg\a.txt.
            if (!Path.IsPathRooted(path))
                return Path.Combine(AppDirectory, path);

            return path;
        }

        public static bool Exists(string path)
        {
            path = GetFullPath(path);

            return File.Exists(path);
        }

        public static string[] ReadAllLines(string path)
        {
            path = GetFullPath(path);

            return File.ReadAllLines(path);
        }

        public static void Delete(string path)
        {
            path = GetFullPath(path);

            File.Delete(path);
        }

        /// <summary>
        /// Only the first argument is resolved; path2 is appended as given, and a rooted path2
        /// makes Path.Combine return path2 alone.
        /// </summary>
        public static string Combine(string path, string path2)
        {
            path = GetFullPath(path);

            return Path.Combine(path, path2);
        }

        public static string GetDirectoryName(string path)
        {
            path = GetFullPath(path);

            return Path.GetDirectoryName(path);
        }
    }
}
