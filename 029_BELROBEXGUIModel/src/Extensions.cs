using System;
using System.Linq;
using System.Collections.Generic;
using BELROBEX.Alarms;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public static class Extensions
    {
        /// <summary>
        /// Gets the first parent element of the element parameter which has the network element type.
        /// </summary>
        /// <param name="element">The element containing a parent.</param>
        /// <returns>The first parent element of the element parameter which has the network element type.</returns>
        public static IElement GetNode(this IElement element)
        {
            // Walks up the Parent chain until it reaches an element with a network address.
            // Returns null if none is found.
            if (element.ElementAddress.AddressType == AddressType.NetworkAddress)
            {
                return element;
            }

            if (element.Parent != null)
            {
                return GetNode(element.Parent);
            }

            return null;
        }

        /// <summary>
        /// Gets the source node of the link parameter by firstly finding the local address of the link and the local port of the link
        /// </summary>
        /// <param name="link">The link containing paths to the network elements</param>
        /// <returns>The source node of the link</returns>
        public static IElement GetSourceNodeFromLink(this IElement link)
        {
            LinkAddress linkAddress = link.ElementAddress as LinkAddress;
            // FirstEndPoint is taken as the local end. Non-link addresses and unknown ports give
            // null.
            Port localPort = linkAddress != null ? Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint) : null;
            if (localPort == null)
            {
                return null;
            }

            return GetNode(localPort);
        }

        /// <summary>
        /// Gets the target node of the link parameter by firstly finding the remote address of the link and the remote port of the link
        /// </summary>
        /// <param name="link">The link containing paths to the network elements</param>
        /// <returns>The target node of the link</returns>
        public static IElement GetTargetNodeFromLink(this IElement link)
        {
            LinkAddress linkAddress = link.ElementAddress as LinkAddress;
            // SecondEndPoint is taken as the remote end. Non-link addresses and unknown ports give
            // null.
            Port remotePort = linkAddress != null ? Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint) : null;
            if (remotePort == null)
            {
                return null;
            }

            return GetNode(remotePort);
        }

        /// <summary>
        /// Gets the full card name with cardtype and slot number
        /// </summary>
        /// <param name="element">The element containing the name of the element</param>
        /// <returns>The full card type followed by the slot number of the card</returns>
        public static string GetNodeCardName(this IElement element)
        {
            char[] separator = new char[] { '/' };
            var nodeElementNameStrings = element.ElementAddressName.Split(separator, StringSplitOptions.RemoveEmptyEntries);

            // Only a three-part name qualifies. "n/c/s" gives "c/s"; any other depth gives an
            // empty string.
            return nodeElementNameStrings.Length == 3
                         ? nodeElementNameStrings[1] + "/" + nodeElementNameStrings[2]
                         : string.Empty;
        }

        /// <summary>
        /// Gets the card and port name without node name
        /// </summary>
        /// <param name="element">The element containg paths to the cardname and port</param>
        /// <returns>The full card type name, the slot number and the port number of the port seperated by "/"</returns>
        public static string GetCardPortName(this IElement element)
        {
            char[] separator = new char[] { '/' };
            var nodeElementNameStrings = element.ElementAddressName.Split(separator, StringSplitOptions.RemoveEmptyEntries);

            // Only a four-part name qualifies. "n/c/s/p" gives "s/p".
            return nodeElementNameStrings.Length == 4
                         ? nodeElementNameStrings[2] + "/" + nodeElementNameStrings[3]
                         : string.Empty;
        }

        /// <summary>
        /// Gets the full node name with card type, slot number and the port number
        /// </summary>
        /// <param name="element">The element containing paths to the node name, cardtype, slot and port number</param>
        /// <returns>The full nodename, followed by the card type and slot number and port number all seperated by "/".</returns>
        public static string GetNodeCardPortName(this IElement element)
        {
            char[] separator = new char[] { '/' };
            var nodeElementNameStrings = element.ElementAddressName.Split(separator, StringSplitOptions.RemoveEmptyEntries);

            // Only a four-part name qualifies. "n/c/s/p" gives "c/s/p".
            return nodeElementNameStrings.Length == 4
                         ? nodeElementNameStrings[1] + "/" + nodeElementNameStrings[2] + "/" + nodeElementNameStrings[3]
                         : string.Empty;
        }

        /// <summary>
        /// Binds a eventhandler to the AlarmChange event for each AlarmServer
        /// </summary>
        /// <param name="alarmServers">A dictionary containing a AlarmServerClient per engine</param>
        /// <param name="handler">A event handler for the AlarmChange event</param>
        public static void HandleAlarmChangesEvent(this Dictionary<Guid, WCFAlarmServerClient> alarmServers, WCFAlarmServerClient.AlarmChangesOccuredDelegate handler)
        {
            foreach (KeyValuePair<Guid, WCFAlarmServerClient> kvp in alarmServers)
            {
                kvp.Value.AlarmChangesEvent += handler;
            }
        }

        /// <summary>
        /// Binds a eventhandler to the TileNotification event for each AlarmServer
        /// </summary>
        /// <param name="alarmServers">A dictionary containing a AlarmServerClient per engine</param>
        /// <param name="handler">A event handler for the TileNotification event</param>
        public static void HandleTileNotificationEvent(this Dictionary<Guid, WCFAlarmServerClient> alarmServers, WCFAlarmServerClient.TileNotificationDelegate handler)
        {
            foreach (KeyValuePair<Guid, WCFAlarmServerClient> kvp in alarmServers)
            {
                kvp.Value.TileNotificationEvent += handler;
            }
        }

        /// <summary>
        /// Gets a AlarmServerClient by a id
        /// </summary>
        /// <param name="alarmServers">A dictionary containing a AlarmServerClient per engine</param>
        /// <param name="id">The id of the alarmserver wanted</param>
        /// <returns>A AlarmServerClient with the id wanted</returns>
        public static WCFAlarmServerClient AlarmServerById(this Dictionary<Guid, WCFAlarmServerClient> alarmServers, Guid id)
        {
            WCFAlarmServerClient alarmServer;
            // Returns null when no server is registered under the id.
            alarmServers.TryGetValue(id, out alarmServer);

            return alarmServer;
        }

        /// <summary>
        /// Sets a component setting value for each AlarmServer
        /// </summary>
        /// <param name="alarmServers">A dictionary containing a AlarmServerClient per engine</param>
        /// <param name="settingKey">The setting in the AlarmServer to change</param>
        /// <param name="value">The new value of the setting</param>
        /// <param name="result">The result of the operation</param>
        public static void UpdateComponentSetting(this Dictionary<Guid, WCFAlarmServerClient> alarmServers, string settingKey, string value, out MethodResult result)
        {
            result = MethodResult.OK;
            foreach (KeyValuePair<Guid, WCFAlarmServerClient> kvp in alarmServers)
            {
                // Each call overwrites result, so the caller sees only the last server's outcome.
                // An empty dictionary returns OK.
                kvp.Value.UpdateComponentSetting(settingKey, value, out result);
            }
        }

        /// <summary>
        /// Unbinds a eventhandler from the AlarmChange event for each AlarmServer
        /// </summary>
        /// <param name="alarmServers">A dictionary containing a AlarmServerClient per engine</param>
        /// <param name="handler">A event handler for the AlarmChange event</param>
        public static void DisposeAlarmChangesEvent(this Dictionary<Guid, WCFAlarmServerClient> alarmServers, WCFAlarmServerClient.AlarmChangesOccuredDelegate handler)
        {
            foreach (KeyValuePair<Guid, WCFAlarmServerClient> kvp in alarmServers)
            {
                kvp.Value.AlarmChangesEvent -= handler;
            }
        }

        /// <summary>
        /// Unbinds a eventhandler from the TileNotification event for each AlarmServer
        /// </summary>
        /// <param name="alarmServers">A dictionary containing a AlarmServerClient per engine</param>
        /// <param name="handler">A event handler for the TileNotification event</param>
        public static void DisposeTileNotificationEvent(this Dictionary<Guid, WCFAlarmServerClient> alarmServers, WCFAlarmServerClient.TileNotificationDelegate handler)
        {
            foreach (KeyValuePair<Guid, WCFAlarmServerClient> kvp in alarmServers)
            {
                kvp.Value.TileNotificationEvent -= handler;
            }
        }

        /// <summary>
        /// Subscribes the alarmservers with the given subscriptionprofile
        /// </summary>
        /// <param name="alarmServers">A dictionary containing a AlarmServerClient per engine</param>
        /// <param name="subscriptionprofile">The profile of the subscription</param>
        /// <param name="cookie">The information about the subscriber; If it is a user or not</param>
        /// <param name="result">TThe result of the operation</param>
        public static void Subscribe(this Dictionary<Guid, WCFAlarmServerClient> alarmServers, BELROBEX.Alarms.SubscriptionProfile subscriptionprofile, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;
            foreach (KeyValuePair<Guid, WCFAlarmServerClient> kvp in alarmServers)
            {
                // Each call overwrites result, so only the last server's outcome is returned. An
                // empty dictionary returns OK.
                kvp.Value.Subscribe(subscriptionprofile, cookie, out result);
            }
        }

        /// <summary>
        /// Aggregates the errorcodes to a localized messagestring
        /// </summary>
        /// <param name="result">A method result</param>
        /// <param name="maxNumberErrorTexts">The maximum number of error texts to show</param>
        /// <returns>The aggregated error texts</returns>
        public static string GetAggregatedLocalizedErrorMessages(this MethodResult result, int maxNumberErrorTexts = 4)
        {
            return GetAggregatedLocalizedErrorMessages(result, ModuleType.Default, maxNumberErrorTexts);
        }

        /// <summary>
        /// As above, the error texts translated with the resources of the given module
        /// </summary>
        public static string GetAggregatedLocalizedErrorMessages(this MethodResult result, ModuleType moduleType, int maxNumberErrorTexts = 4)
        {
            // At most maxNumberErrorTexts texts are shown. With 6 errors and the default 4, four
            // texts are listed and one more line carries the hidden count, 2.
            List<string> errors = result.ErrorCodes.Take(maxNumberErrorTexts).Select(ec => GuiTranslation.Translate(ec.ErrorText, moduleType)).ToList();

            if (result.ErrorCodes.Count > maxNumberErrorTexts)
            {
                errors.Add(String.Format(GuiTranslation.Translate("MoreHiddenErrorMessages", ModuleType.MainApp), result.ErrorCodes.Count - maxNumberErrorTexts));
            }

            // Messages are separated by a blank line.
            return String.Join(Environment.NewLine + Environment.NewLine, errors);
        }

        /// <summary>
        /// Uses the parameters on control Content in a view
        /// </summary>
        /// <param name="value">The Boolean value to translate</param>
        /// <returns>The translated yes or no value</returns>
        public static string ToYesNoLabel(this bool value)
        {
            return GuiTranslation.Translate(value ? "Yes" : "No", ModuleType.MainApp);
        }
    }
}
