/*
 * Holds the startup flags, the port type and the DNS-over-HTTPS choice in one shared in-memory
 * instance reached through Current, with defaults set by the property initializers.
 */
using SELRIZA.DnsService;

namespace SELRIZA.Core
{
    public class PreferencesSettings
    {
        private static PreferencesSettings _preferencesSettings;

        private PreferencesSettings()
        {
        }

        public static PreferencesSettings Current
        {
            // The instance is created on first read and reused afterwards, and the private
            // constructor stops outside code from calling new.
            get => _preferencesSettings ?? (_preferencesSettings = new PreferencesSettings());
        }

        public bool IsStartupOptions { get; set; }
        public bool StartMinimized { get; set; }
        public bool KeepRunningOnClose { get; set; } = true;
        public bool IsOptimal { get; set; } = true;

        public bool IsLoggingEnabled { get; set; }

        public PortType Port { get; set; } = PortType.IPsec;

        #region DoH

        public bool IsDoHEnabled { get; set; } = true;
        public bool IsDoHAutomatic { get; set; } = true;
        public DoHServer ActiveDoHServer { get; set; } = DoHServer.AdBlocking;

        #endregion
    }

    /// <summary>
    /// Casting a PortType to int gives these explicit values rather than 0, 1, 2.
    /// </summary>
    public enum PortType
    {
        Tcp = 443,
        Udp = 1194,
        IPsec = 1
    }
}
