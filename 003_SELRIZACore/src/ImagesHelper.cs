/*
 * Keeps image files in an Images folder under the Root folder of the isolated store that
 * StorageHelper opens. Init creates both folders, and Save can only create a file once the Images
 * folder exists. Exists, Open and Save each map a plain file name to that folder through GetPath.
 * Open and Save hand back a stream, which the caller owns and must dispose.
 */
using System.IO;
using System.IO.IsolatedStorage;

namespace SELRIZA.Core
{
    public static class ImagesHelper
    {
        #region Constants

        private const string ImageDir = "Images";

        #endregion

        #region Methods

        public static void Init()
        {
            // create dir
            using (var store = StorageHelper.GetStore())
            {
                // Calling Init again is harmless, because CreateDirectory does nothing to a folder
                // that already exists.
                store.CreateDirectory(StorageHelper.Root);
                store.CreateDirectory($"{StorageHelper.Root}/{ImageDir}");
            }
        }

        private static string GetPath(string fileName)
        {
            // Gives "Selriza_v3/Images/name"; fileName is used as given, so a name with slashes
            // reaches a subfolder.
            return $"{StorageHelper.Root}/{ImageDir}/{fileName}";
        }

        public static bool Exists(string fileName)
        {
            using (var store = StorageHelper.GetStore())
            {
                var path = GetPath(fileName);
                return store.FileExists(path);
            }
        }

        public static FileStream Open(string fileName)
        {
            using (var store = StorageHelper.GetStore())
            {
                var path = GetPath(fileName);
                return store.OpenFile(path, FileMode.Open, FileAccess.Read);
            }
        }

        public static FileStream Save(string fileName)
        {
            using (var store = StorageHelper.GetStore())
            {
                var path = GetPath(fileName);
                // An existing file is cut to zero length so that bytes from a longer old image
                // cannot stay past the new end; a missing file is created instead.
                return store.FileExists(path)
                    ? store.OpenFile(path, FileMode.Truncate, FileAccess.Write)
                    : store.CreateFile(path);
            }
        }

        #endregion
    }
}
