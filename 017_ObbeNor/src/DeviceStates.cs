/*
 * Turns the connection-state enum values of a network interface and of a Wi-Fi device into
 * translated, human-readable sentences for display. Each of the two static classes has one switch
 * that passes a fixed English sentence through Localization.Translate for every value it lists.
 * Values it does not list fall back to the enum's own ToString text, untranslated. The classes
 * share no state and neither calls the other.
 */
using System;

namespace ObbeNor
{
    static class NetworkState
    {
        /// <summary>
        /// Matched value by value; the English literal given to Localization.Translate is the only
        /// input, so the text shown depends on what Translate returns for that exact string.
        /// </summary>
        public static String GetDescription(NetworkStateEnum e)
        {
            switch (e)
            {
                case NetworkStateEnum.NETWORK_STATE_UNKNOWN:
                    return (Localization.Translate("Interface is not UP or service is crashed."));
                case NetworkStateEnum.NETWORK_STATE_FLIGHTMMODE:
                    return (Localization.Translate("Flight mode enabled."));
                case NetworkStateEnum.NETWORK_STATE_DEACTIVATING:
                    return (Localization.Translate("Interface is going down."));
                case NetworkStateEnum.NETWORK_STATE_ACTIVATING:
                    return (Localization.Translate("Interface is going up."));
                case NetworkStateEnum.NETWORK_STATE_FAILED:
                    return (Localization.Translate("Interface failed for unknown reason."));
                case NetworkStateEnum.NETWORK_STATE_DISCONNECTED:
                    return (Localization.Translate("Interface is UP but not connected."));
                case NetworkStateEnum.NETWORK_STATE_PREPARE:
                    return (Localization.Translate("Interface preparing for use (WPA)."));
                case NetworkStateEnum.NETWORK_STATE_CONFIG:
                    return (Localization.Translate("Interface is being configured."));
                case NetworkStateEnum.NETWORK_STATE_AUTHENTICATING:
                    return (Localization.Translate("Interface is being configured."));
                case NetworkStateEnum.NETWORK_STATE_NEED_AUTH:
                    return (Localization.Translate("Access Point requires password or wrong password used."));
                case NetworkStateEnum.NETWORK_STATE_COMPLETED:
                    return (Localization.Translate("Interface has completed the connection, need to get IP."));
                case NetworkStateEnum.NETWORK_STATE_IP_CONFIG:
                    return (Localization.Translate("Configuration of IP started, set before actual during dhcp request etc."));
                case NetworkStateEnum.NETWORK_STATE_ACTIVATED:
                    return (Localization.Translate("Interface is up and running and ready for use."));

                // Any value with no case here, including an integer cast to the enum that has no
                // named member, returns ToString(): an unlisted named member gives its identifier,
                // and an unnamed value such as (NetworkStateEnum)99 gives the digits "99", neither
                // passed through Translate.
                default: return (e.ToString());
            }
        }
    }

    /// <summary>
    /// Same lookup pattern as NetworkState, but for BUWiFiStatusEnum values.
    /// </summary>
    static class BUWifiStatus
    {

        /// <summary>
        /// Each listed state maps to one translated sentence; no other processing is done on the
        /// input.
        /// </summary>
        public static String GetDescription(BUWiFiStatusEnum e)
        {
            switch (e)
            {
                case BUWiFiStatusEnum.NM_DEVICE_STATE_UNKNOWN:
                    return (Localization.Translate("The device is in an unknown state."));
                case BUWiFiStatusEnum.NM_DEVICE_STATE_UNMANAGED:
                    return (Localization.Translate("The device is recognized but not managed by NetworkManager."));
                case BUWiFiStatusEnum.NM_DEVICE_STATE_UNAVAILABLE:
                    return (Localization.Translate("The device cannot be used (carrier off, rfkill, etc)."));
                case BUWiFiStatusEnum.NM_DEVICE_STATE_DISCONNECTED:
                    return (Localization.Translate("The device is not connected."));
                case BUWiFiStatusEnum.NM_DEVICE_STATE_PREPARE:
                    return (Localization.Translate("The device is preparing to connect..."));
                case BUWiFiStatusEnum.NM_DEVICE_STATE_CONFIG:
                    return (Localization.Translate("The device is being configured..."));
                case BUWiFiStatusEnum.NM_DEVICE_STATE_NEED_AUTH:
                    return (Localization.Translate("The device is awaiting authentication..."));
                case BUWiFiStatusEnum.NM_DEVICE_STATE_IP_CONFIG:
                    return (Localization.Translate("The IP settings of the device are being configured..."));
                case BUWiFiStatusEnum.NM_DEVICE_STATE_IP_CHECK:
                    return (Localization.Translate("The IP configuration is being checked..."));
                case BUWiFiStatusEnum.NM_DEVICE_STATE_SECONDARIES:
                    return (Localization.Translate("The secondary configuration is being checked..."));
                case BUWiFiStatusEnum.NM_DEVICE_STATE_ACTIVATED:
                    return (Localization.Translate("The device is connected."));
                case BUWiFiStatusEnum.NM_DEVICE_STATE_DEACTIVATING:
                    return (Localization.Translate("The device is deactivating..."));
                case BUWiFiStatusEnum.NM_DEVICE_STATE_FAILED:
                    return (Localization.Translate("The device is in a failure state following an attempt to activate it."));
                
                // As in NetworkState, an unlisted or unnamed value returns its untranslated
                // ToString text rather than throwing.
                default: return (e.ToString());
            }
        }

    }

}
