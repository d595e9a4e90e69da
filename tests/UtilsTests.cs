/*
 * Tests small helpers: resolving relative paths, SHA-256 hashing of an object's state, dotted-path
 * lookups in JSON, and RouteManager's refusal of host strings it will not pass on.
 */
using System.ComponentModel;
using System.IO;
using Newtonsoft.Json.Linq;
using SELRIZA.Utils;
using SELRIZA.Utils.OAuth2.Common;
using SELRIZA.Utils.Route;
using Xunit;

namespace SELRIZA.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void FileHelper_ResolvesRelativePathsAgainstTheAppFolder_LeavesRootedOnes()
        {
            var appFolder = Path.GetDirectoryName(typeof(FileHelper).Assembly.Location);

            // A relative path is joined to the folder of the assembly that holds FileHelper; the
            // rooted "/tmp/x.txt" comes back unchanged.
            Assert.Equal(Path.Combine(appFolder, "data", "x.txt"), FileHelper.GetFullPath(Path.Combine("data", "x.txt")));
            Assert.Equal("/tmp/x.txt", FileHelper.GetFullPath("/tmp/x.txt"));
        }

        [Fact]
        public void HashHelper_GivesEqualHashesForEqualState_DifferentForDifferent()
        {
            // The hash follows the object's values and not its identity: two separate tokens with
            // the same Email hash alike.
            var hash = HashHelper.GetSHA256Hash(new OAuthToken { Email = "a@example.com" });

            Assert.Equal(hash, HashHelper.GetSHA256Hash(new OAuthToken { Email = "a@example.com" }));
            Assert.NotEqual(hash, HashHelper.GetSHA256Hash(new OAuthToken { Email = "b@example.com" }));
        }

        [Fact]
        public void Extensions_GetValueOrDefault_ReturnsDefaultWhenThePathSelectsNothing()
        {
            var json = JObject.Parse("{\"data\":{\"count\":3}}");

            Assert.Equal(3, json.GetValueOrDefault<int>("data.count"));
            // A missing segment gives default(int), which is 0, instead of throwing.
            Assert.Equal(0, json.GetValueOrDefault<int>("data.missing"));
        }

        [Theory]
        [InlineData("10.0.0.1 -p")]
        [InlineData("10.0.0.1\"")]
        [InlineData("")]
        public void RouteManager_RefusesAnUnsafeHost_BeforeStartingRouteExe(string host)
        {
            var manager = new RouteManager();

            // For these hosts DeleteRoute returns without throwing, because it never starts
            // route.exe. The valid host below does try to start it and throws Win32Exception.
            manager.DeleteRoute(host);

            // A safe host does reach route.exe, which is not on this machine.
            Assert.Throws<Win32Exception>(() => manager.DeleteRoute("10.0.0.1"));
        }
    }
}
