/*
 * Wraps a set of log items with platform, device and app version fields for JSON output; those
 * three fields are computed on every read rather than stored.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SELRIZA.Logger.Models
{
    [Serializable]
    public class LogContainer
    {
        [JsonProperty("platform")]
        public string Platform => "Windows";

        [JsonProperty("device")]
        public string Device
        {
            get
            {
                // If the key or value is missing, the null default is used and nothing follows
                // "OS:" in the result.
                object productName = Registry.GetValue(
                    @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows NT\CurrentVersion",
                    "ProductName",
                    null);

                string osVersion = Environment.OSVersion.VersionString;
                bool is64Bit = Environment.Is64BitOperatingSystem;
                return $"OS: {productName}; Version: {osVersion} (x{(is64Bit ? 64 : 32)});";
            }
        }

        [JsonProperty("app_version")]
        public string AppVersion => $"{Assembly.GetExecutingAssembly().GetName().Name} {Assembly.GetExecutingAssembly().GetName().Version}";

        [JsonProperty("logs")]
        public IEnumerable<LogItem> Logs
        {
            get; set;
        }

    }
}
