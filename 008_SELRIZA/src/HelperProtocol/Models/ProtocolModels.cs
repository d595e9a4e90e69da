/*
 * Defines the typed payloads exchanged with the helper service, each a plain data class marked by
 * IProtocolModel. A sender serializes one to JSON and stores that string in
 * ProtocolMessage.Payload next to a MsgType, and ModelsFactory later picks the class back from
 * that MsgType. Many classes are empty, so the whole meaning of their message lies in its MsgType
 * and the payload is just {}. Prefixes group the classes by area: FW, OVPN, R, SNTR, SRV and APP.
 */
namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// APP Connected
    /// </summary>
    public class APPConnected : IProtocolModel
    {
        /// <summary>
        /// HelperServiceClientLight.TerminateProgramInstance sends this set to false, and
        /// ModelsFactory turns an APP_CONNECTED payload back into this class.
        /// </summary>
        public bool IsSelrizaApplication { get; set; }
    }

    /// <summary>
    /// APP Show Window
    /// </summary>
    public class APPShowWindow : IProtocolModel
    {
    }

    /// <summary>
    /// SELRIZA Firewall Docs
    /// </summary>
    public class FWAddressAllowed : IProtocolModel
    {
    }

    /// <summary>
    /// Like FWEnabled, FWDisabled, OVPNStarted, OVPNExited and SRVStarted, this type has no case in
    /// ModelsFactory.GetMessagePayload, so that method returns null for its message type.
    /// </summary>
    public class FWAddressDenied : IProtocolModel
    {
    }

    public class FWAllowAddress : IProtocolModel
    {
        public string Address { get; set; }
    }

    public class FWDenyAddress : IProtocolModel
    {
        public string Address { get; set; }
    }

    public class FWDisable : IProtocolModel
    {
    }

    public class FWDisabled : IProtocolModel
    {
    }

    public class FWEnable : IProtocolModel
    {
    }

    public class FWEnabled : IProtocolModel
    {
    }

    /// <summary>
    /// SELRIZA OVPN Process Docs
    /// </summary>
    public class OVPNErrorReceived: IProtocolModel
    {
        public string Data { get; set; }
    }

    public class OVPNExited : IProtocolModel
    {
    }

    public class OVPNOutputDataReceived : IProtocolModel
    {
        public string Data { get; set; }
    }

    public class OVPNStarted : IProtocolModel
    {
    }

    public class OVPNStartProcess : IProtocolModel
    {
        public string ExePath { get; set; }
        public string ConfigPath { get; set; }
    }

    public class OVPNStopProcess : IProtocolModel
    {
    }

    /// <summary>
    /// SELRIZA Router Docs
    /// </summary>
    public class RAddRoute : IProtocolModel
    {
        public string Host { get; set; }
    }

    public class RDeleteRoute : IProtocolModel
    {
        public string Host { get; set; }
    }

    /// <summary>
    /// SELRIZA Sentry Docs
    /// </summary>
    public class SNTRUserLogin : IProtocolModel
    {
        public string Login { get; set; }
        public string UserId { get; set; }
    }

    public class SNTRUserLogout : IProtocolModel
    {
    }

    /// <summary>
    /// SELRIZA Service Docs
    /// </summary>
    public class SRVError : IProtocolModel
    {
        public string ServiceName { get; set; }
    }

    public class SRVPing : IProtocolModel
    {
    }

    public class SRVStart : IProtocolModel
    {
        public string ServiceName { get; set; }
    }

    public class SRVStarted : IProtocolModel
    {
        public string ServiceName { get; set; }
    }

    public class APPTerminateProcess : IProtocolModel
    {
    }
}
