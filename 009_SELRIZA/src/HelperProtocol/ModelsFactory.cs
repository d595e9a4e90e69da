/*
 * Turns a received ProtocolMessage into its typed payload by choosing the model class from the
 * message type and deserializing the JSON Payload string into it. Only twelve types have a case;
 * responses and notices such as FW_ENABLED, OVPN_OUTPUT_DATA or SERVICE_PING fall to default and
 * give null. Callers get null rather than an exception, both for a type without a case and for a
 * failed parse.
 */
using Newtonsoft.Json;
using System;
using SELRIZA.HelperProtocol.Models;

namespace SELRIZA.HelperProtocol
{
    public static class ModelsFactory
    {
        public static IProtocolModel GetMessagePayload(ProtocolMessage msg)
        {
            try
            {
                // A null msg throws here, and a null or malformed Payload throws inside
                // DeserializeObject; the empty catch below turns both into a null result.
                switch (msg.Type)
                {
                    case MsgType.FW_ALLOW_ADDRESS:
                        return JsonConvert.DeserializeObject<FWAllowAddress>(msg.Payload);
                    case MsgType.FW_DENY_ADDRESS:
                        return JsonConvert.DeserializeObject<FWDenyAddress>(msg.Payload);
                    case MsgType.FW_ENABLE:
                        return JsonConvert.DeserializeObject<FWEnable>(msg.Payload);
                    case MsgType.FW_DISABLE:
                        return JsonConvert.DeserializeObject<FWDisable>(msg.Payload);
                    case MsgType.OVPN_START_PROCESS:
                        return JsonConvert.DeserializeObject<OVPNStartProcess>(msg.Payload);
                    case MsgType.OVPN_STOP_PROCESS:
                        return JsonConvert.DeserializeObject<OVPNStopProcess>(msg.Payload);
                    case MsgType.ROUTE_ADD_ROUTE:
                        return JsonConvert.DeserializeObject<RAddRoute>(msg.Payload);
                    case MsgType.ROUTE_DELETE_ROUTE:
                        return JsonConvert.DeserializeObject<RDeleteRoute>(msg.Payload);
                    case MsgType.SERVICE_START:
                        return JsonConvert.DeserializeObject<SRVStart>(msg.Payload);
                    case MsgType.SENTRY_USER_LOGIN:
                        return JsonConvert.DeserializeObject<SNTRUserLogin>(msg.Payload);
                    case MsgType.SENTRY_USER_LOGOUT:
                        return JsonConvert.DeserializeObject<SNTRUserLogout>(msg.Payload);
                    case MsgType.APP_CONNECTED:
                        return JsonConvert.DeserializeObject<APPConnected>(msg.Payload);
                    // A new message type needs its own case and model class here, or it comes back
                    // as null.
                    default:
                        break;
                }
            }
            catch { }
            return null;
        }
    }
}
