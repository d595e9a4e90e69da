/*
 * Turns a received ProtocolMessage into a typed model. The message's Type picks the model class,
 * and Json.NET deserializes the Payload string, itself JSON, into that class. Only twelve of the
 * twenty-five MsgType values have a case. For the rest, such as FW_ENABLED or SERVICE_PING, the
 * switch falls through and null is returned, so null covers unknown types, bad JSON and a null
 * message alike.
 */
using System;
using Newtonsoft.Json;
using SELRIZA.HelperProtocol.Models;

namespace SELRIZA.HelperProtocol
{
    /// <summary>
    ///  Msg Types
    /// </summary>
    public enum MsgType
    {
        /// <summary>
        /// No string enum converter appears in the shown serializer settings, so Json.NET writes
        /// these as integer positions: FW_ALLOW_ADDRESS travels as 0 and APP_TERMINATE_PROCESS as
        /// 24. Inserting or reordering members changes what the other side reads.
        /// </summary>
        FW_ALLOW_ADDRESS,
        FW_DENY_ADDRESS,
        FW_ENABLE,
        FW_DISABLE,
        FW_ENABLED,
        FW_DISABLED,
        FW_ADDRESS_ALLOWED,
        FW_ADDRESS_DENIED,
        OVPN_STARTED,
        OVPN_EXITED,
        OVPN_OUTPUT_DATA,
        OVPN_ERROR,
        OVPN_START_PROCESS,
        OVPN_STOP_PROCESS,
        ROUTE_ADD_ROUTE,
        ROUTE_DELETE_ROUTE,
        SERVICE_START,
        SERVICE_STARTED,
        SERVICE_ERROR,
        SERVICE_PING,
        SENTRY_USER_LOGIN,
        SENTRY_USER_LOGOUT,
        APP_CONNECTED,
        APP_SHOW_WINDOW,
        APP_TERMINATE_PROCESS
    }

    public static class ModelsFactory
    {
        /// <summary>
        /// Construct an IProtocolModel from a MessageType enum
        /// </summary>
        /// <param name="msg">Received message</param>
        /// <returns>Returns IProtocolModel</returns>
        public static IProtocolModel GetMessagePayload(ProtocolMessage msg)
        {
            // Any exception in the switch, such as from a null msg or a null or malformed Payload,
            // is swallowed, so the method returns null instead of throwing.
            try
            {
                switch (msg.Type)
                {
                    case MsgType.FW_ALLOW_ADDRESS:
                        // Missing JSON properties leave the model's strings null, unknown
                        // properties are ignored, and a payload of the literal null yields a null
                        // model.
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
                }
            }
            catch
            {
                // ignored
            }
            // Reached for every MsgType without a case and after any swallowed exception.
            return null;
        }
    }
}
