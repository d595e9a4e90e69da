/*
 * Tests the logger through LoggerFacade and, by reflection, through the internal
 * SELRIZA.Logger.Logger type, whose static LoggingSemaphore orders the writes. The constructor
 * turns logging on and deletes the log, so every test starts from an empty file, and Dispose turns
 * logging off. Each test calls WaitForWrite after logging and then reads the log back as a JSON
 * array of LogItem.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SELRIZA.Core;
using SELRIZA.Logger;
using SELRIZA.Logger.Models;
using Xunit;

namespace SELRIZA.Tests
{
    public class LoggerTests : IDisposable
    {
        public LoggerTests()
        {
            // PreferencesSettings.Current is shared and static, so each test sets the flag again
            // here.
            PreferencesSettings.Current.IsLoggingEnabled = true;
            // ReadLogsAsync creates an empty log when there is none, so RemoveLog always finds one.
            ReadLogs();
            LoggerFacade.RemoveLog(LoggerFacade.GetFileName());
        }

        public void Dispose()
        {
            PreferencesSettings.Current.IsLoggingEnabled = false;
        }

        [Fact]
        public void LogAndLogException_AppendJsonLines_ReadBackAsJson()
        {
            LoggerFacade.Log("connected");
            WaitForWrite();
            LoggerFacade.LogException("connect failed", new InvalidOperationException("no route"));
            WaitForWrite();

            var logs = ReadLogs();

            Assert.Equal("connected", logs[0].Data);
            Assert.Equal("Info", logs[0].LogType);
            // EntityOrScreen begins with the calling type's full name followed by " line ", so the
            // logger records where Log was called from.
            Assert.StartsWith(typeof(LoggerTests).FullName + " line ", logs[0].EntityOrScreen);
            Assert.Equal("Error", logs[1].LogType);
            // StartsWith allows more text after the exception message in Data.
            Assert.StartsWith("connect failed Error message: no route", logs[1].Data);
        }

        [Fact]
        public void Log_WritesNothing_WhenLoggingIsOff()
        {
            PreferencesSettings.Current.IsLoggingEnabled = false;

            LoggerFacade.Log("hidden");
            WaitForWrite();

            // The file the constructor created is still empty, because Log added nothing while
            // logging was off.
            Assert.Empty(ReadLogs());
        }

        [Fact]
        public void Log_DropsOldestLines_OnceTheFilePasses2MB()
        {
            // Random text hardly compresses: four records of 600 KB stay under 2 MB on disk, five
            // pass it.
            for (var i = 0; i < 5; i++)
            {
                // Each record starts with its index digit, so the check below can tell which
                // records were dropped.
                LoggerFacade.Log(i + RandomText(600 * 1024));
                WaitForWrite();
            }
            // The fifth record pushes the file past 2 MB, yet all five remain. Only the next Log
            // trims, here dropping record 0 and leaving 1, 2, 3, 4 and "newest".
            Assert.Equal(5, ReadLogs().Length);

            LoggerFacade.Log("newest");
            WaitForWrite();

            var logs = ReadLogs();
            Assert.Equal(new[] { "1", "2", "3", "4" }, logs.Take(4).Select(log => log.Data.Substring(0, 1)));
            Assert.Equal("newest", logs[4].Data);
        }

        [Fact]
        public void Write_KeepsEachFilesRecords_WhenWritersForTwoFilesWait()
        {
            // Logger is not public, so Write and ReadAsStringAsync are reached through reflection.
            var logger = typeof(LoggerFacade).Assembly.GetType("SELRIZA.Logger.Logger");
            var semaphore = LoggingSemaphore();
            // Holding the semaphore makes both Write calls wait. After the release, the test
            // checks that each record lands in its own file and not both in one.
            semaphore.Wait();
            foreach (var (file, data) in new[] { ("selriza.log.gz", "mine"), ("other.log.gz", "other") })
            {
                logger.GetMethod("Write").Invoke(null, new object[] { file, JsonConvert.SerializeObject(new LogItem { Data = data }) });
            }
            semaphore.Release();
            WaitForWrite();
            WaitForWrite();

            // Write takes a bare file name here, while ReadAsStringAsync and RemoveLog are given
            // it with the Selriza_v3\\ prefix.
            var other = ((Task<string>)logger.GetMethod("ReadAsStringAsync").Invoke(null, new object[] { "Selriza_v3\\other.log.gz" })).Result;
            // The second file is removed before the asserts, so a failing assert does not leave it
            // behind.
            LoggerFacade.RemoveLog("Selriza_v3\\other.log.gz");
            Assert.Equal(new[] { "mine" }, ReadLogs().Select(log => log.Data));
            Assert.Equal("other", JsonConvert.DeserializeObject<LogItem[]>(other).Single().Data);
        }

        private static string RandomText(int length)
        {
            // Base64 turns every 3 bytes into 4 characters: 600 × 1024 = 614400 gives 460800
            // bytes, which encode back to exactly 614400 characters.
            var bytes = new byte[length * 3 / 4];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            return Convert.ToBase64String(bytes);
        }

        private static LogItem[] ReadLogs()
        {
            // Result blocks until the read finishes.
            return JsonConvert.DeserializeObject<LogItem[]>(LoggerFacade.ReadLogsAsync().Result);
        }

        /// <summary>
        /// Log returns while its record is still being written, holding the logger's semaphore:
        /// takes it in turn, so the record is in the file.
        /// </summary>
        private static void WaitForWrite()
        {
            var semaphore = LoggingSemaphore();
            semaphore.Wait();
            semaphore.Release();
        }

        /// <summary>
        /// The field is static, so every call returns the same semaphore instance that the logger
        /// uses.
        /// </summary>
        private static SemaphoreSlim LoggingSemaphore()
        {
            return (SemaphoreSlim)typeof(LoggerFacade).Assembly.GetType("SELRIZA.Logger.Logger")
                .GetField("LoggingSemaphore", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }
    }
}
