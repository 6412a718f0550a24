/*
 * Sends group-editing and SNMP-northbound counter requests to the server, and builds, registers
 * and removes the model's client-side elements. Each group or counter method creates a background
 * worker, passes it the element addresses and Statics.UserCookie, hooks a static completion
 * handler and starts it, then returns at once. The handler shows a translated error box only when
 * the server reports failure. The ModelLoad* methods look up a registered concrete type by name,
 * build it by reflection, record it in the matching model collection and subscribe to its server
 * notifications. ModelDeleteElement undoes this bookkeeping according to the element's address
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.GuiRD;
using BELROBEX.IocContainer;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Main Model class.
    /// Holds the tree of network monitor elements, and the tree of network config elements      
    /// </summary>
    public partial class Model : IModel
    {
        /// <summary>
        /// Asks the server to create a top-level group named groupName containing the given
        /// elements. The call does not wait for the result and does not touch the local Groups
        /// collection; only a failure is reported, through the completion handler.
        /// </summary>
        public void CreateGroup(string groupName, List<IElement> elements)
        {
            // A null elements list is passed on as a null address list rather than causing an
            // error, so a group can be created with no members.
            BWCreateGroup bwCreateGroup = new BWCreateGroup(groupName, elements != null ? elements.Select(e => e.ElementAddress).ToList() : null, Statics.UserCookie);
            // The handler is attached before RunWorkerAsync so that a worker finishing quickly
            // cannot raise BwDoneEvent before anyone listens.
            bwCreateGroup.BwDoneEvent += BwCreateGroup_BwDoneEvent;
            bwCreateGroup.RunWorkerAsync();
        }

        /// <summary>
        /// Shared shape of every completion handler in this file: it stays silent on success and on
        /// event args of any other type. On failure it shows only the first error code.
        /// </summary>
        static void BwCreateGroup_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs args = e as BWResultEventArgs;
            // The "as" cast yields null for event args that are not BWResultEventArgs, and that
            // case is ignored.
            if (args != null && false == args.Result.Success)
            {
                // The message is the code, a blank line, then the translated error text. For
                // example, SimpleCode 17 with translated text "Name in use" becomes "17", an empty
                // line, and "Name in use".
                string message = args.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(args.Result.ErrorCodes[0].ErrorText);
                // The box title is also translated, from the key "TitleActionFailed", so it
                // follows the current GUI language.
                DXMessageBox.Show(message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }   
     //CreateGroupInGroup
        public void CreateGroupInGroup(string groupName, IElement parentGroup, List<IElement> elements)
        {
            // Creates a group nested under parentGroup. parentGroup must be non-null because its
            // address is read directly, while a null elements list is passed through as null, as
            // in CreateGroup.
            BWCreateGroupInGroup bwCreateGroupInGroup = new BWCreateGroupInGroup(groupName, parentGroup.ElementAddress, elements != null ? elements.Select(e => e.ElementAddress).ToList() : null, Statics.UserCookie);
            bwCreateGroupInGroup.BwDoneEvent += BwCreateGroupInGroup_BwDoneEvent;
            bwCreateGroupInGroup.RunWorkerAsync();
        }

        /// <summary>
        /// Reports a failed nested-group creation in the same way as BwCreateGroup_BwDoneEvent.
        /// </summary>
        static void BwCreateGroupInGroup_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs args = e as BWResultEventArgs;
            if (args != null && false == args.Result.Success)
            {
                string message = args.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(args.Result.ErrorCodes[0].ErrorText);
                DXMessageBox.Show(message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
     //RenameGroup
        public void RenameGroup(GroupNode groupNode, string newName)
        {
            // Sends the group's address and the new name. The local GroupNode keeps its old name;
            // this method does not change it.
            BWRenameGroup bwRenameGroupNode = new BWRenameGroup(groupNode.ElementAddress, newName, Statics.UserCookie);
            bwRenameGroupNode.BwDoneEvent += BwRenameGroupNode_BwDoneEvent;
            bwRenameGroupNode.RunWorkerAsync();
        }

        /// <summary>
        /// Reports a failed rename with the first error code and its translated text.
        /// </summary>
        static void BwRenameGroupNode_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs args = e as BWResultEventArgs;
            if (args != null && false == args.Result.Success)
            {
                string message = args.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(args.Result.ErrorCodes[0].ErrorText);
                DXMessageBox.Show(message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

     //DeleteGroup
        public void DeleteGroup(GroupNode groupNode, GroupElementMoveMode groupElementMoveMode)
        {
            // The move mode goes to the server with the request. It is the same
            // GroupElementMoveMode type used by the Move…FromGroup calls.
            BWDeleteGroup bwDeleteGroupNode = new BWDeleteGroup(groupNode.ElementAddress, groupElementMoveMode, Statics.UserCookie);
            bwDeleteGroupNode.BwDoneEvent += BwDeleteGroupNode_BwDoneEvent;
            bwDeleteGroupNode.RunWorkerAsync();
        }

        /// <summary>
        /// Reports a failed group deletion.
        /// </summary>
        private static void BwDeleteGroupNode_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs args = e as BWResultEventArgs;
            if (args != null && false == args.Result.Success)
            {
                string message = args.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(args.Result.ErrorCodes[0].ErrorText);
                // Unlike the other handlers, this box is owned by the application's main window,
                // so it is shown over and modal to that window.
                DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
       
     //AddElementInGroup
        public void AddElementInGroup(GroupNode groupNode, IElement element)
        {
            // Adds one element to the group by sending both addresses. Neither argument may be
            // null.
            BWAddInGroup bwAddElementInGroup = new BWAddInGroup(groupNode.ElementAddress, element.ElementAddress, Statics.UserCookie);
            bwAddElementInGroup.BwDoneEvent += BwAddElementToGroup_BwDoneEvent;
            bwAddElementInGroup.RunWorkerAsync();
        }

        /// <summary>
        /// Reports a failed single-element add.
        /// </summary>
        private static void BwAddElementToGroup_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs args = e as BWResultEventArgs;
            if (args != null && false == args.Result.Success)
            {
                string message = args.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(args.Result.ErrorCodes[0].ErrorText);
                DXMessageBox.Show(message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    
     //AddElementsInGroup
        public void AddElementsInGroup(GroupNode groupNode, List<IElement> elements)
        {
            // Batch variant of AddElementInGroup. Here elements must not be null, since
            // Enumerable.Select throws ArgumentNullException on a null source, unlike the null
            // handling in CreateGroup.
            BWAddElementsInGroup bwAddElementsInGroup = new BWAddElementsInGroup(groupNode.ElementAddress, elements.Select(e => e.ElementAddress).ToList(), Statics.UserCookie);
            bwAddElementsInGroup.BwDoneEvent += BwAddElementsToGroup_BwDoneEvent;
            bwAddElementsInGroup.RunWorkerAsync();
        }

        /// <summary>
        /// Reports a failed batch add.
        /// </summary>
        private static void BwAddElementsToGroup_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs args = e as BWResultEventArgs;
            if (args != null && false == args.Result.Success)
            {
                string message = args.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(args.Result.ErrorCodes[0].ErrorText);
                DXMessageBox.Show(message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

     //RemoveElementFromGroup
        public void RemoveElementFromGroup(GroupNode groupNode, IElement element)
        {
            // Removes one element from the group, identified by the two addresses.
            BWRemoveFromGroup bwRemoveFromGroup = new BWRemoveFromGroup(groupNode.ElementAddress, element.ElementAddress, Statics.UserCookie);
            bwRemoveFromGroup.BwDoneEvent += BwRemoveOneElementFromGroup_BwDoneEvent;
            bwRemoveFromGroup.RunWorkerAsync();
        }

        /// <summary>
        /// Reports a failed single-element removal.
        /// </summary>
        private static void BwRemoveOneElementFromGroup_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs args = e as BWResultEventArgs;
            if (args != null && false == args.Result.Success)
            {
                string message = args.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(args.Result.ErrorCodes[0].ErrorText);
                DXMessageBox.Show(message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

     //RemoveElementsFromGroup
        public void RemoveElementsFromGroup(GroupNode groupNode, List<IElement> elements)
        {
            // Batch removal. The element list must be non-null for the address projection to run.
            BWRemoveElementsFromGroup bwRemoveElementsFromGroup = new BWRemoveElementsFromGroup(groupNode.ElementAddress, elements.Select(e => e.ElementAddress).ToList(), Statics.UserCookie);
            bwRemoveElementsFromGroup.BwDoneEvent += BwRemoveElementsFromGroup_BwDoneEvent;
            bwRemoveElementsFromGroup.RunWorkerAsync();
        }

        /// <summary>
        /// Reports a failed batch removal.
        /// </summary>
        private static void BwRemoveElementsFromGroup_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs args = e as BWResultEventArgs;
            if (args != null && false == args.Result.Success)
            {
                string message = args.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(args.Result.ErrorCodes[0].ErrorText);
                DXMessageBox.Show(message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

     //MoveGroupElementFromGroup
        public void MoveGroupElementFromGroup(GroupNode groupNode, IElement element, GroupElementMoveMode groupElementMoveMode)
        {
            // Moves one element out of the group. The move mode is forwarded unchanged with the
            // group and element addresses.
            BWMoveGroupElementFromGroup bwMoveGroupElementFromGroup = new BWMoveGroupElementFromGroup(groupNode.ElementAddress, element.ElementAddress, groupElementMoveMode, Statics.UserCookie);
            bwMoveGroupElementFromGroup.BwDoneEvent += BWMoveGroupElementFromGroup_BwDoneEvent;
            bwMoveGroupElementFromGroup.RunWorkerAsync();
        }

        /// <summary>
        /// Reports a failed move out of a group.
        /// </summary>
        private static void BWMoveGroupElementFromGroup_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs args = e as BWResultEventArgs;
            if (args != null && false == args.Result.Success)
            {
                string message = args.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(args.Result.ErrorCodes[0].ErrorText);
                DXMessageBox.Show(message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

     //MoveGroupElementsFromGroup
        public void MoveGroupElementsFromGroup(GroupNode groupNode, List<IElement> elements, GroupElementMoveMode groupElementMoveMode)
        {
            // Batch form of MoveGroupElementFromGroup. It uses one move mode for all listed
            // elements.
            BWMoveGroupElementsFromGroup bwMoveGroupElementsFromGroup = new BWMoveGroupElementsFromGroup(groupNode.ElementAddress, elements.Select(e => e.ElementAddress).ToList(), groupElementMoveMode, Statics.UserCookie);
            bwMoveGroupElementsFromGroup.BwDoneEvent += BWMoveGroupElementsFromGroup_BwDoneEvent;
            bwMoveGroupElementsFromGroup.RunWorkerAsync();
        }

        /// <summary>
        /// Reports a failed batch move out of a group.
        /// </summary>
        private static void BWMoveGroupElementsFromGroup_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs args = e as BWResultEventArgs;
            if (args != null && false == args.Result.Success)
            {
                string message = args.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(args.Result.ErrorCodes[0].ErrorText);
                DXMessageBox.Show(message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

     //MoveGroupElementToGroup
        public void MoveGroupElementToGroup(GroupNode groupNode, IElement element)
        {
            // Moves a single element into the given group. Unlike the "From" variants, this
            // request carries no move mode.
            BWMoveGroupElementToGroup bwMoveGroupElementToGroup = new BWMoveGroupElementToGroup(groupNode.ElementAddress, element.ElementAddress, Statics.UserCookie);
            bwMoveGroupElementToGroup.BwDoneEvent += BWMoveGroupElementToGroup_BwDoneEvent;
            bwMoveGroupElementToGroup.RunWorkerAsync();
        }

        /// <summary>
        /// Reports a failed move into a group.
        /// </summary>
        private static void BWMoveGroupElementToGroup_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs args = e as BWResultEventArgs;
            if (args != null && false == args.Result.Success)
            {
                string message = args.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(args.Result.ErrorCodes[0].ErrorText);
                DXMessageBox.Show(message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

     //MoveGroupElementsToGroup
        public void MoveGroupElementsToGroup(GroupNode groupNode, List<IElement> elements)
        {
            // Batch move into the group. elements must be non-null.
            BWMoveGroupElementsToGroup bwMoveGroupElementsToGroup = new BWMoveGroupElementsToGroup(groupNode.ElementAddress, elements.Select(e => e.ElementAddress).ToList(), Statics.UserCookie);
            bwMoveGroupElementsToGroup.BwDoneEvent += BWMoveGroupElementsToGroup_BwDoneEvent;
            bwMoveGroupElementsToGroup.RunWorkerAsync();
        }

        /// <summary>
        /// Reports a failed batch move into a group.
        /// </summary>
        private static void BWMoveGroupElementsToGroup_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs args = e as BWResultEventArgs;
            if (args != null && false == args.Result.Success)
            {
                string message = args.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(args.Result.ErrorCodes[0].ErrorText);
                DXMessageBox.Show(message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

     //AddCountersToSnmpNorthbound
        public void AddCountersToSnmpNorthbound(List<CounterData> counters)
        {
            // Counters are handed to the worker as CounterData objects, not reduced to addresses
            // as the group calls do.
            BWAddCountersToSNMPNorthbound bwAddCountersToSNMPNorthbound = new BWAddCountersToSNMPNorthbound(counters, Statics.UserCookie);
            bwAddCountersToSNMPNorthbound.BwDoneEvent += BWAddCountersToSNMPNorthbound_BwDoneEvent;
            bwAddCountersToSNMPNorthbound.RunWorkerAsync();
        }

        /// <summary>
        /// Reports a failed request to add counters to SNMP northbound.
        /// </summary>
        private static void BWAddCountersToSNMPNorthbound_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs args = e as BWResultEventArgs;
            if (args != null && false == args.Result.Success)
            {
                string message = args.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(args.Result.ErrorCodes[0].ErrorText);
                DXMessageBox.Show(message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

     //RemoveCountersFromSnmpNorthbound
        public void RemoveCountersFromSnmpNorthbound(List<CounterData> counters)
        {
            // Removal uses the worker class named BWRemoveCountersToSNMPNorthbound, with the same
            // counter list and cookie as the add call.
            BWRemoveCountersToSNMPNorthbound bwRemoveCountersFromSNMPNorthbound = new BWRemoveCountersToSNMPNorthbound(counters, Statics.UserCookie);
            bwRemoveCountersFromSNMPNorthbound.BwDoneEvent += BWRemoveCountersFromSNMPNorthbound_BwDoneEvent;
            bwRemoveCountersFromSNMPNorthbound.RunWorkerAsync();
        }

        /// <summary>
        /// Reports a failed SNMP northbound counter removal.
        /// </summary>
        private static void BWRemoveCountersFromSNMPNorthbound_BwDoneEvent(object sender, EventArgs e)
        {
            BWResultEventArgs args = e as BWResultEventArgs;
            if (args != null && false == args.Result.Success)
            {
                string message = args.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(args.Result.ErrorCodes[0].ErrorText);
                DXMessageBox.Show(message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Builds a VLAN element as active, registers it in Services under its ElementId and
        /// subscribes to all of its property changes. Any exception thrown by these steps is caught
        /// and null is returned instead of an element.
        /// </summary>
        public IModelElement ModelLoadVlanElement(Address elementAddress)
        {
            MethodResult methodResult = MethodResult.OK;
            try
            {
                Vlan vlan = new Vlan(elementAddress, EnumLedStatus.Active);
                // The VLAN is registered before subscribing, so it can already be found in
                // Services by its id when the subscription is made.
                Services.Add(vlan.ElementId, vlan);
                // The out parameter overwrites the MethodResult.OK value assigned above.
                IWCF_NC.Subscribe(vlan.ElementAddress, NotificationProfile.AllPropertyChanges, Statics.UserCookie, out methodResult);
                return vlan;
            }
            catch (Exception)
            {
                // The error code is added only to the local methodResult; the caller sees just the
                // null return.
                methodResult.AddErrorCode(new GuiMethodResult(GuiErrorCode.InvalidInput));
                return null;
            }
        }

        /// <summary>
        /// Resolves the registered service class for the type name. It creates the service as
        /// active under parentElement and subscribes to both property and composition changes. It
        /// returns null when the name is unregistered or the class is not a Service subclass.
        /// </summary>
        public IModelElement ModelLoadServiceElement(IModelElement parentElement, Address elementAddress, string type, bool loadChildren)
        {
            Type ctype = null;
            // registeredServices
            if (registeredServiceTypes.ContainsType(type))
            {
                // ctype stays null for unknown type names, and that makes the check below fail and
                // return null.
                ctype = registeredServiceTypes.GetType(type);
            }

            if (ctype != null && ctype.IsSubclassOf(typeof(Service)))
            {
                // The registered class must have a public constructor taking exactly (Address,
                // EnumLedStatus). Otherwise GetConstructor returns null and the call throws.
                Service service = ctype.GetConstructor(new[] { typeof(Address), typeof(EnumLedStatus) }).Invoke(new object[] { elementAddress, EnumLedStatus.Active }) as Service;
                // The parent is set after construction. Unlike VLANs, services created here are
                // not added to the Services collection.
                service.ElementParent = parentElement;
                MethodResult methodResult;
                // Two subscriptions are made: property changes update the service's fields, and
                // composition changes report changes in what it contains.
                IWCF_NC.Subscribe(service.ElementAddress, NotificationProfile.AllPropertyChanges, Statics.UserCookie, out methodResult);
                IWCF_NC.Subscribe(service.ElementAddress, NotificationProfile.CompositionChanges, Statics.UserCookie, out methodResult);
                return service;
            }
            return null;
        }

        /// <summary>
        /// Builds one service per wizard-data entry and returns them in dictionary enumeration
        /// order. A null dictionary gives an empty list. Entries whose type is unregistered or not
        /// a Service subclass are skipped without error.
        /// </summary>
        public List<IModelElement> ModelLoadServiceElements(IModelElement parentElement, Dictionary<Address, WCFWizardData> servicesWizardData)
        {
            Type ctype = null;
            List<IModelElement> serviceElements = new List<IModelElement>();
            if (null != servicesWizardData)
            {
                foreach (KeyValuePair<Address, WCFWizardData> serviceData in servicesWizardData)
                {
                    // The service type name is not passed in. It is the Name of the key address's
                    // ParentAddress, so every key must have a non-null parent address.
                    string type = serviceData.Key.ParentAddress.Name;
                    // ctype is reset on each pass; otherwise an unregistered entry would reuse the
                    // class resolved for the previous entry.
                    ctype = null;
                    // registeredServices
                    if (registeredServiceTypes.ContainsType(type))
                    {
                        ctype = registeredServiceTypes.GetType(type);
                    }

                    if (ctype != null && ctype.IsSubclassOf(typeof(Service)))
                    {
                        // This path needs a three-argument constructor (Address, EnumLedStatus,
                        // WCFWizardData), which is a different signature from
                        // ModelLoadServiceElement's.
                        Service service = ctype.GetConstructor(new[] { typeof(Address), typeof(EnumLedStatus), typeof(WCFWizardData) }).Invoke(new object[] { serviceData.Key, EnumLedStatus.Active, serviceData.Value }) as Service;
                        service.ElementParent = parentElement;
                        MethodResult methodResult;
                        IWCF_NC.Subscribe(service.ElementAddress, NotificationProfile.AllPropertyChanges, Statics.UserCookie, out methodResult);
                        IWCF_NC.Subscribe(service.ElementAddress, NotificationProfile.CompositionChanges, Statics.UserCookie, out methodResult);
                        serviceElements.Add(service);
                    }
                }
            }

            // The list may be shorter than the dictionary, because skipped entries leave no
            // placeholder.
            return serviceElements;
        }

        /// <summary>
        /// Resolves the measurement class from summary.Type, so summary must be non-null. It
        /// registers the measurement in Measurements keyed by its ElementAddressName rather than by
        /// id. It returns null if the type is unknown or not a GuiMeasurement.
        /// </summary>
        public IModelElement ModelLoadMeasurementElement(IModelElement parentElement, Address elementAddress, MeasurementSummary summary)
        {
            Type ctype = null;

            if (registeredMeasurementTypes.ContainsType(summary.Type))
            {
                ctype = registeredMeasurementTypes.GetType(summary.Type);
            }

            if (ctype != null && ctype.IsSubclassOf(typeof(GuiMeasurement)))
            {
                // The address name is passed separately as the constructor's string argument, next
                // to the address and summary.
                GuiMeasurement measurement = ctype.GetConstructor(new[] { typeof(Address), typeof(string), typeof(MeasurementSummary) }).Invoke(new object[] { elementAddress, elementAddress.Name, summary }) as GuiMeasurement;
                // Measurements is keyed by name, so ModelDeleteElement looks measurements up by
                // ElementAddressName as well.
                Measurements.Add(measurement.ElementAddressName, measurement);
                return measurement;
            }
            return null;
        }

        /// <summary>
        /// Creates a result object from summary.Type. The result is not stored in any model
        /// collection here and receives no subscription. The parent is handed to its constructor.
        /// </summary>
        public IModelElement ModelLoadResultElement(ElementGui parentElement, Address elementAddress, ResultSummary summary)
        {
            Type ctype = null;

            if (registeredResultTypes.ContainsType(summary.Type))
            {
                ctype = registeredResultTypes.GetType(summary.Type);
            }

            if (ctype != null && ctype.IsSubclassOf(typeof(GuiResult)))
            {
                // The constructor order is (ElementGui, Address, ResultSummary). A registered
                // result class without this exact public signature cannot be built.
                GuiResult result = ctype.GetConstructor(new[] {typeof (ElementGui), typeof (Address), typeof (ResultSummary)}).Invoke(new object[] { parentElement, elementAddress, summary }) as GuiResult;
                return result;
            }
            return null;
        }

        /// <summary>
        /// Resolves the configured-link class by linkType and constructs it with the address, type
        /// and name. It returns null when the type is unregistered or not a ConfiguredLink
        /// subclass.
        /// </summary>
        public ConfiguredLink ModelLoadConfiguredLink(LinkAddress address, string linkType, string linkName)
        {
            Type ctype = null;

            if (registeredConfiguredLinkProperties.ContainsType(linkType))
                ctype = registeredConfiguredLinkProperties.GetType(linkType);
            if (ctype != null && ctype.IsSubclassOf(typeof(ConfiguredLink)))
            {
                // The caller's LinkAddress object itself gets linkName as its Name. This happens
                // only once the type is known to be usable, so a null return leaves the address
                // unchanged.
                address.Name = linkName;
                ConfiguredLink result = ctype.GetConstructor(new[] { typeof(LinkAddress), typeof(string), typeof(string) }).Invoke(new object[] { address, linkType, linkName }) as ConfiguredLink;
                return result;
            }
            return null;
        }

        /// <summary>
        /// Same pattern as ModelLoadVlanElement, except the E-LAN is stored in Connections rather
        /// than Services. Failures are turned into a null return.
        /// </summary>
        public IModelElement ModelLoadElanElement(Address elementAddress)
        {
            MethodResult methodResult = MethodResult.OK;
            try
            {
                // E-LANs are always created with the Active LED status.
                Elan elan = new Elan(elementAddress, EnumLedStatus.Active);
                Connections.Add(elan.ElementId, elan);
                IWCF_NC.Subscribe(elan.ElementAddress, NotificationProfile.AllPropertyChanges, Statics.UserCookie, out methodResult);
                return elan;
            }
            catch (Exception)
            {
                methodResult.AddErrorCode(new GuiMethodResult(GuiErrorCode.InvalidInput));
                return null;
            }
        }

        /// <summary>
        /// Builds a cross-connection element, stores it in Connections and subscribes to both
        /// property and composition changes. Any exception in these steps returns null.
        /// </summary>
        public IModelElement ModelLoadConnectionElement(Address elementAddress)
        {
            MethodResult methodResult = MethodResult.OK;
            try
            {
                XtranConnection xtranConnection = new XtranConnection(elementAddress, EnumLedStatus.Active);
                Connections.Add(xtranConnection.ElementId, xtranConnection);
                IWCF_NC.Subscribe(xtranConnection.ElementAddress, NotificationProfile.AllPropertyChanges, Statics.UserCookie, out methodResult);
                IWCF_NC.Subscribe(xtranConnection.ElementAddress, NotificationProfile.CompositionChanges, Statics.UserCookie, out methodResult);
                return xtranConnection;
            }
            catch (Exception)
            {
                methodResult.AddErrorCode(new GuiMethodResult(GuiErrorCode.InvalidInput));
                return null;
            }
        }

        /// <summary>
        /// Create S-LAN element
        /// </summary>
        /// <param name="elementAddress"></param>
        /// <returns></returns>
        public IModelElement ModelLoadSlanElement(Address elementAddress)
        {
            // Has no try/catch, unlike the VLAN and E-LAN loaders, so an exception from the
            // constructor, Connections.Add or Subscribe reaches the caller.
            MethodResult methodResult;
            Slan slan = new Slan(elementAddress, EnumLedStatus.Active);
            Connections.Add(slan.ElementId, slan);
            IWCF_NC.Subscribe(slan.ElementAddress, NotificationProfile.AllPropertyChanges, Statics.UserCookie, out methodResult);
            return slan;
        }

        /// <summary>
        /// Resolves a ServiceType class by name. It constructs it with this model and the address,
        /// stores it in ServiceTypes by ElementId and subscribes to property changes only.
        /// </summary>
        public IModelElement ModelLoadServiceTypeElement(Address elementAddress, string type, bool loadChildren)
        {
            Type ctype = null;
            // registeredServiceTypeTypes
            if (registeredServiceTypeTypes.ContainsType(type))
            {
                ctype = registeredServiceTypeTypes.GetType(type);
            }

            if (ctype != null && ctype.IsSubclassOf(typeof(ServiceType)))
            {
                // Service types receive the Model itself, which gives them access to the model's
                // collections and methods.
                ServiceType serviceType = ctype.GetConstructor(new[] { typeof(Model), typeof(Address) }).Invoke(new object[] { this, elementAddress }) as ServiceType;
                ServiceTypes.Add(serviceType.ElementId, serviceType);
                MethodResult methodResult;
                IWCF_NC.Subscribe(serviceType.ElementAddress, NotificationProfile.AllPropertyChanges, Statics.UserCookie, out methodResult);
                return serviceType;
            }
            return null;
        }

        /// <summary>
        /// Same pattern for protocol types, stored in ProtocolTypes. They subscribe to composition
        /// changes only, not property changes.
        /// </summary>
        public IModelElement ModelLoadProtocolTypeElement(Address elementAddress, string type, bool loadChildren)
        {
            Type ctype = null;

            // registeredProtocolTypeTypes
            if (registeredProtocolTypeTypes.ContainsType(type))
            {
                ctype = registeredProtocolTypeTypes.GetType(type);
            }

            if (ctype != null && ctype.IsSubclassOf(typeof(ProtocolType)))
            {
                ProtocolType protocolType = ctype.GetConstructor(new[] { typeof(Model), typeof(Address) }).Invoke(new object[] { this, elementAddress }) as ProtocolType;
                ProtocolTypes.Add(protocolType.ElementId, protocolType);
                MethodResult methodResult;
                // Only composition changes are subscribed here, so property updates of a protocol
                // type are not requested by this method.
                IWCF_NC.Subscribe(protocolType.ElementAddress, NotificationProfile.CompositionChanges, Statics.UserCookie, out methodResult);

                return protocolType;
            }
            return null;
        }

        /// <summary>
        /// Creates a protocol under parentElement from the registered class for type. It is not
        /// added to any model collection, and null is returned for unknown types.
        /// </summary>
        public IModelElement ModelLoadProtocolElement(IModelElement parentElement, Address elementAddress, string type, bool loadChildren)
        {
            Type ctype = null;
            // registeredProtocolTypes
            if (registeredProtocolTypes.ContainsType(type))
            {
                ctype = registeredProtocolTypes.GetType(type);
            }

            if (ctype != null && ctype.IsSubclassOf(typeof(Protocol)))
            {
                // The constructor takes the model plus the address's Id and Name as separate
                // arguments before the address itself. For example, an address with Id 5 and Name
                // "P1" gives arguments (this, 5, "P1", address).
                Protocol protocol = ctype.GetConstructor(new[] { typeof(Model), typeof(int), typeof(string), typeof(Address) }).Invoke(new object[] { this, elementAddress.Id, elementAddress.Name, elementAddress }) as Protocol;
                protocol.ElementParent = parentElement;
                MethodResult methodResult;
                IWCF_NC.Subscribe(protocol.ElementAddress, NotificationProfile.CompositionChanges, Statics.UserCookie, out methodResult);
                IWCF_NC.Subscribe(protocol.ElementAddress, NotificationProfile.CompositionChanges, Statics.UserCookie, out methodResult);
                return protocol;
            }

            return null;
        }

        /// <summary>
        /// Returns the GroupNode for the address id, creating and registering one if none exists.
        /// Repeated loads of the same id therefore share one instance.
        /// </summary>
        public GroupNode ModelLoadGroupElement(Address elementAddress)
        {
            GroupNode group = null;
            // Groups is keyed by the address Id, which is the same key as group.ElementId used on
            // insert below.
            if (Groups.ContainsKey(elementAddress.Id))
            {
                // For an existing group, the code after this branch copies the address Number into
                // NetworkMonitorId. A newly created group returns early, before that assignment.
                group = Groups[elementAddress.Id];
            }
            else
            {
                // A new group takes its display name from the address name.
                group = new GroupNode(elementAddress, elementAddress.Name);
                Groups.Add(group.ElementId, group);
                return group;
            }
            // update group properties
            group.NetworkMonitorId = elementAddress.Number;
         
            return group;
        }

        /// <summary>
        /// Removes an element from the model's bookkeeping and raises the matching deletion
        /// notification, chosen by the element's address type. Address types not listed here are
        /// ignored, with no removal and no notification.
        /// </summary>
        public void ModelDeleteElement<T>(T element) where T : IModelElement
        {
            // Each case removes from a different collection and uses a different notifier:
            // network-config (nc), assurance or network-monitor (nm).
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.ExternalLanAddress:
                    // The ContainsKey guard makes deleting an element that was never registered a
                    // no-op for this collection.
                    if (Connections.ContainsKey(element.ElementId))
                    {
                        Connections.Remove(element.ElementId);
                    }

                    // Connections of this type can appear as members of configured links, so their
                    // entries are removed from every link's ContainingElements.
                    foreach (ConfiguredLink configuredLink in configuredLinks)
                    {
                        if (configuredLink.ContainingElements.ContainsKey(element.ElementAddress))
                        {
                            configuredLink.ContainingElements.Remove(element.ElementAddress);
                        }
                    }

                    // Connections was already updated above, so this loop does not modify the
                    // collection it enumerates; it only edits each connection's ItsChildren.
                    foreach (Connection conn in Connections.Values)
                    {
                        if (conn.ItsChildren.ContainsKey(element.ElementAddress))
                        {
                            conn.ItsChildren.Remove(element.ElementAddress);
                        }
                    }

                    // Listeners are told before Dispose runs, so they still see a live object. The
                    // cast requires the element to be a Connection.
                    ncElementsNotifier.ElementDeleted(null, element);
                    (element as Connection).Dispose();
                
                    break;

                // Services are detached from every connection's ContainingElements after being
                // removed from Services.
                case AddressType.ServiceAddress:
                    if (Services.ContainsKey(element.ElementId))
                    {
                        Services.Remove(element.ElementId);
                    }

                    foreach (Connection conn in Connections.Values)
                    {
                        if (conn.ContainingElements.ContainsKey(element.ElementAddress))
                        {
                            conn.ContainingElements.Remove(element.ElementAddress);
                        }
                    }
                    ncElementsNotifier.ElementDeleted(null, element);

                    // Only VLAN-subtype services are disposed, and they must be Vlan instances for
                    // the cast to succeed.
                    if (element.ElementAddress.AddressSubtype == AddressSubtypes.VLAN)
                        (element as Vlan).Dispose();
                    break;

                // Protocol deletion removes the entry from ProtocolTypes by ElementId. This
                // collection is filled by ModelLoadProtocolTypeElement.
                case AddressType.ProtocolAddress:
                    if (ProtocolTypes.ContainsKey(element.ElementId))
                    {
                        ProtocolTypes.Remove(element.ElementId);
                    }

                    ncElementsNotifier.ElementDeleted(null, element);
                    break;
                // Measurements are stored by name, so removal uses ElementAddressName, matching
                // ModelLoadMeasurementElement.
                case AddressType.MeasurementAddress:
                    if (Measurements.ContainsKey(element.ElementAddressName))
                    {
                        Measurements.Remove(element.ElementAddressName);
                    }

                    assuranceNotifier.ElementDeleted(null, element);
                    break;
                case AddressType.ResultAddress:
                    // A result has no model collection of its own. It is detached from its parent
                    // measurement when the parent is a GuiMeasurement.
                    GuiMeasurement measurement = element.Parent as GuiMeasurement;
                    if (null != measurement)
                    {
                        measurement.RemoveResult(element);
                    }

                    // The measurement, which may be null, is passed as the first notifier
                    // argument, unlike the other cases, which pass null.
                    assuranceNotifier.ElementDeleted(measurement, element);
                    break;
                // Groups are removed by ElementId, matching how ModelLoadGroupElement registers
                // them.
                case AddressType.GroupAddress:
                    if (Groups.ContainsKey(element.ElementId))
                    {
                        Groups.Remove(element.ElementId);
                    }
                    // Here the element is disposed before the notification is sent, the reverse of
                    // the order used for external LAN connections.
                    element.Dispose();
                    nmElementsNotifier.ElementDeleted(null, element);
                    break;		
            }
        }

    }
}
