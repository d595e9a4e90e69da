/*
 * Lists the message kinds of the helper protocol, grouped by the prefixes FW, OVPN, ROUTE,
 * SERVICE, SENTRY and APP.
 */
namespace SELRIZA.HelperProtocol
{
    public enum MsgType
    {
        /// <summary>
        /// No member has an explicit value, so each is numbered by its position, and inserting or
        /// reordering members shifts every later number.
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
        APP_TERMINATE_PROCESS,

    }
}
