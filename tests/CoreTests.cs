/*
 * Checks the Core storage helpers. StorageHelper saves a model as JSON under its type name and
 * loads it back, giving null when nothing was saved or the text does not parse. ImagesHelper
 * saves, finds and opens image files by name.
 */
using System.IO;
using SELRIZA.Core;
using Xunit;

namespace SELRIZA.Tests
{
    public class CoreTests
    {
        public class SavedSetting
        {
            public string Name { get; set; }
            public int Value { get; set; }
        }

        /// <summary>
        /// No test saves this type, so loading it finds nothing.
        /// </summary>
        public class NeverSaved
        {
        }

        [Fact]
        public void StorageHelper_SavesModelAsJsonUnderTypeName_AndLoadsItBack()
        {
            StorageHelper.Save(new SavedSetting { Name = "port", Value = 443 });

            var loaded = StorageHelper.Load<SavedSetting>();

            Assert.Equal("port", loaded.Name);
            Assert.Equal(443, loaded.Value);
            Assert.Contains("\"Value\":443", StorageHelper.Load(nameof(SavedSetting)));
        }

        [Fact]
        public void StorageHelper_LoadsDefault_WhenMissingOrUnreadable()
        {
            Assert.Null(StorageHelper.Load<NeverSaved>());

            // Raw text stored under the type's name, which Load<SavedSetting> then fails to parse.
            StorageHelper.Save(nameof(SavedSetting), "{ not json");

            Assert.Null(StorageHelper.Load<SavedSetting>());
        }

        [Fact]
        public void ImagesHelper_SavesFindsAndOpensImages()
        {
            ImagesHelper.Init();
            WriteImage(new byte[] { 1, 2, 3, 4 });
            // Saving the same name again must replace the content entirely: the earlier four bytes
            // must leave nothing behind the single new one.
            WriteImage(new byte[] { 9 });

            Assert.True(ImagesHelper.Exists("flag.png"));
            Assert.False(ImagesHelper.Exists("missing.png"));
            using (var stream = ImagesHelper.Open("flag.png"))
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                Assert.Equal(new byte[] { 9 }, copy.ToArray());
            }
        }

        private static void WriteImage(byte[] bytes)
        {
            using (var stream = ImagesHelper.Save("flag.png"))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
