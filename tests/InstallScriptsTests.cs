/*
 * Runs the post-install and pre-install programs in process through their entry points, with an
 * extern alias keeping their same-named helper protocol types apart. The tests check what the
 * programs leave under HKLM and what they send to the helper service. A test plays the helper
 * service by listening on a loopback port written to the Port value, then reads one
 * length-prefixed JSON ProtocolMessage. Field initializers record the registry values the programs
 * touch, and Dispose writes them back, deleting any that were absent.
 */
extern alias PostInstall;
extern alias PreInstall;

using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using PostMsgType = PostInstall::SELRIZA.HelperProtocol.MsgType;
using PostProtocolMessage = PostInstall::SELRIZA.HelperProtocol.ProtocolMessage;
using PreMsgType = PreInstall::SELRIZA.HelperProtocol.MsgType;
using PreProtocolMessage = PreInstall::SELRIZA.HelperProtocol.ProtocolMessage;

namespace SELRIZA.Tests
{
    // The uninstall test kills every process named SELRIZA, the launcher test's among them.
    [Collection("SELRIZA processes")]
    public class InstallScriptsTests : IDisposable
    {
        private const string AppKey = @"SOFTWARE\Lanvitor Limited\selriZa";
        private const string CryptographyKey = @"SOFTWARE\Lanvitor Limited\Cryptography";
        private const string HelperServiceKey = @"SOFTWARE\Lanvitor Limited\HelperService";

        /// <summary>
        /// Taking each assembly from one of its types lets RunMain call that program's entry point
        /// without starting a process.
        /// </summary>
        private static readonly Assembly PostInstallAssembly = typeof(PostInstall::SELRIZA.InstallScriptsHelpers.ScriptArgsHelper).Assembly;
        private static readonly Assembly PreInstallAssembly = typeof(PreInstall::SELRIZA.InstallScriptsHelpers.ScriptArgsHelper).Assembly;

        /// <summary>
        /// These run when xUnit builds the class, once per test, so each test restores what was
        /// there before it ran.
        /// </summary>
        private readonly object installs = GetValue(AppKey, "Installs");
        private readonly object adCampaignId = GetValue(AppKey, "AdCampaignId");
        private readonly object machineGuid = GetValue(CryptographyKey, "MachineGuid");
        private readonly object port = GetValue(HelperServiceKey, "Port");

        public void Dispose()
        {
            SetValue(AppKey, "Installs", installs);
            SetValue(AppKey, "AdCampaignId", adCampaignId);
            SetValue(CryptographyKey, "MachineGuid", machineGuid);
            SetValue(HelperServiceKey, "Port", port);
        }

        [Fact]
        public void PostInstall_CountsEachInstall()
        {
            // Starting with no value, each run adds one: absent becomes 1, then 2.
            SetValue(AppKey, "Installs", null);

            RunMain(PostInstallAssembly);
            RunMain(PostInstallAssembly);

            Assert.Equal(2, GetValue(AppKey, "Installs"));
        }

        /// <summary>
        /// A stored value that is not a number is dropped, as is a negative count, so the next
        /// install counts as 1.
        /// </summary>
        [Theory]
        [InlineData("many")]
        [InlineData(-4)]
        public void PostInstall_RestartsABadOrNegativeCountFromZero(object stored)
        {
            SetValue(AppKey, "Installs", stored);

            RunMain(PostInstallAssembly);

            Assert.Equal(1, GetValue(AppKey, "Installs"));
        }

        [Fact]
        public async Task PostInstallUninstall_AsksHelperServiceToCloseApp_ThenKillsWhatStillRuns()
        {
            var listener = StartHelperServiceListener();
            var received = Task.Run(() => ReceiveFramedMessage<PostProtocolMessage>(listener));
            // This process outlives the uninstall, so only the kill can end it within the
            // five-second wait below.
            var selriza = StartLingeringSelriza("60");
            // Still there at the tenth check, gone on its own before the kill a second later.
            var leaving = StartLingeringSelriza("9.5");

            RunMain(PostInstallAssembly, "/uninstall");

            var message = await received;
            Assert.Equal(PostMsgType.APP_CONNECTED, message.Type);
            Assert.False(JObject.Parse(message.Payload).Value<bool>("IsSelrizaApplication"));
            Assert.True(selriza.WaitForExit(5000));
            // An exit code of 0 shows the process ended by itself rather than being killed.
            Assert.Equal(0, leaving.ExitCode);
            // An uninstall leaves the install count as it was.
            Assert.Equal(GetValue(AppKey, "Installs"), installs);
        }

        [Fact]
        public async Task PreInstall_ClosesApp_KeepsValidMachineGuid_SetsAdCampaignId()
        {
            var listener = StartHelperServiceListener();
            var received = Task.Run(() => ReceiveFramedMessage<PreProtocolMessage>(listener));
            // An unparsable MachineGuid must be replaced with a new guid.
            SetValue(CryptographyKey, "MachineGuid", "not a guid");
            SetValue(AppKey, "AdCampaignId", null);

            RunMain(PreInstallAssembly);

            var message = await received;
            Assert.Equal(PreMsgType.APP_CONNECTED, message.Type);
            Assert.False(JObject.Parse(message.Payload).Value<bool>("IsSelrizaApplication"));
            var newGuid = (string)GetValue(CryptographyKey, "MachineGuid");
            Assert.True(Guid.TryParse(newGuid, out _));
            // The expected AdCampaignId is the string embedded in the pre-install program's
            // resources.
            var resources = new ResourceManager("SELRIZA.PreInstall.Properties.Resources", PreInstallAssembly);
            Assert.Equal(resources.GetString("AdCampaignId"), GetValue(AppKey, "AdCampaignId"));

            // Without a helper service the app is not asked to close, and a valid guid stays.
            SetValue(HelperServiceKey, "Port", null);
            // ReceiveFramedMessage has already stopped the listener above.
            RunMain(PreInstallAssembly);

            Assert.Equal(newGuid, GetValue(CryptographyKey, "MachineGuid"));
        }

        [Fact]
        public void PreInstallUninstall_ChangesNothing()
        {
            // On uninstall, even an invalid MachineGuid is left alone.
            SetValue(CryptographyKey, "MachineGuid", "not a guid");

            RunMain(PreInstallAssembly, "/uninstall");

            Assert.Equal("not a guid", GetValue(CryptographyKey, "MachineGuid"));
        }

        [Fact]
        public void ProtocolAdapter_ReadsAMessageWhoseLengthArrivesInPieces()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (var sender = new TcpClient())
            {
                sender.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
                var adapter = new PostInstall::SELRIZA.HelperProtocol.ProtocolAdapter(listener.AcceptSocket());
                var received = new TaskCompletionSource<PostProtocolMessage>();
                adapter.OnMessageReceived += message => received.TrySetResult(message);
                adapter.Start();
                var json = Encoding.ASCII.GetBytes(JsonConvert.SerializeObject(new PostProtocolMessage { Type = PostMsgType.APP_CONNECTED, Payload = "{}" }));
                // Four bytes, in the machine's byte order.
                var length = BitConverter.GetBytes(json.Length);

                // Two bytes, a pause, then the other two, so the adapter's first read sees only
                // half the length and must keep reading.
                sender.Client.Send(length, 0, 2, SocketFlags.None);
                Thread.Sleep(200);
                sender.Client.Send(length, 2, 2, SocketFlags.None);
                sender.Client.Send(json);

                // Bounds the wait in case the adapter never completes the message.
                Assert.True(received.Task.Wait(5000));
                Assert.Equal(PostMsgType.APP_CONNECTED, received.Task.Result.Type);
                adapter.Stop();
            }
            listener.Stop();
        }

        private static void RunMain(Assembly program, params string[] args)
        {
            // Main takes a string[]. Wrapping args in an object[] passes it as the single
            // parameter rather than spreading it out.
            program.EntryPoint.Invoke(null, new object[] { args });
        }

        private static TcpListener StartHelperServiceListener()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Pointing this value at the test's port makes the programs' message arrive here.
            SetValue(HelperServiceKey, "Port", ((IPEndPoint)listener.LocalEndpoint).Port);
            return listener;
        }

        private static T ReceiveFramedMessage<T>(TcpListener listener)
        {
            try
            {
                using (var client = listener.AcceptTcpClient())
                using (var reader = new BinaryReader(client.GetStream()))
                {
                    // Frame: a four-byte little-endian length, then that many bytes of ASCII JSON.
                    var length = reader.ReadInt32();
                    return JsonConvert.DeserializeObject<T>(Encoding.ASCII.GetString(reader.ReadBytes(length)));
                }
            }
            finally
            {
                // Stopping in finally frees the port even when accepting or reading fails.
                listener.Stop();
            }
        }

        /// <summary>
        /// A native process named SELRIZA that does not close when asked, and ends after the given
        /// seconds.
        /// </summary>
        private static Process StartLingeringSelriza(string seconds)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "SELRIZA");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The copy runs under the process name SELRIZA. A fresh folder per call keeps the
            // copies from clashing.
            File.Copy("/bin/sleep", path);
            return Process.Start(path, seconds);
        }

        private static object GetValue(string key, string name)
        {
            using (var regKey = Registry.LocalMachine.OpenSubKey(key))
            {
                // Null when the key or the value is absent, which Dispose hands back to SetValue
                // to delete.
                return regKey?.GetValue(name);
            }
        }

        private static void SetValue(string key, string name, object value)
        {
            using (var regKey = Registry.LocalMachine.CreateSubKey(key))
            {
                // Null means absent. Deleting without throwing when the value is already gone
                // restores a value that never existed.
                if (value == null)
                {
                    regKey.DeleteValue(name, false);
                }
                else
                {
                    // The kind follows the object: an int becomes a DWORD and a string a string
                    // value.
                    regKey.SetValue(name, value);
                }
            }
        }
    }
}
