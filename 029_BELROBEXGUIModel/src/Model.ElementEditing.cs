/*
 * Provides the element-editing part of the model: it registers property groups per element type,
 * translates error keys, runs a server-liveness watchdog, and launches create, delete, clear and
 * reboot requests for nodes, cards, links, virtual ports and LAGs. Most edit methods build a
 * background worker that carries Statics.UserCookie, attach a completion handler, start the worker
 * and return at once. Their MethodResult therefore only says whether the request was dispatched,
 * not whether the server carried it out. The completion handlers read BWResultEventArgs and show
 * translated message boxes, usually built from the first error code only. PropertyChanged routes
 * incoming property updates to the model element found by address type and change originator, and
 * logs a warning when no element is found.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.NetworkConfigurator;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.GuiRD;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using Timer = System.Timers.Timer;
using BELROBEX.IocContainer;

namespace BELROBEX.GUIModel
{
    public partial class Model : IModel
    {
        #region Public methods
        #region Expander Groups

        /// <summary>
        /// Registers a group under a two-level map of element type and group id, creating the inner
        /// map on the first group for a type. A new PropertyGroup is built on every call. If
        /// groupId already exists for the type, the stored entry is left unchanged and the returned
        /// object is the new, unregistered instance.
        /// </summary>
        public PropertyGroup AddExpanderGroup(Type type, int groupId, string groupDef, string groupNameKey,
            bool expanded, bool expertExpanded, bool visible = true)
        {
            var group = new PropertyGroup(groupId, groupDef, groupNameKey, expanded, expertExpanded, visible);

            if (!expanderGroupDefs.ContainsKey(type))
            {
                var dictPg = new Dictionary<int, PropertyGroup>
                {
                    {groupId, group}
                };

                expanderGroupDefs.Add(type, dictPg);
            }
            else
            {
                var dictPg = expanderGroupDefs[type];
                if (!dictPg.ContainsKey(groupId))
                {
                    dictPg.Add(groupId, group);
                }
            }
            return group;
        }
        /// <summary>
        /// Does nothing when the type or the group id is unknown. The inner dictionary for the type
        /// stays in the map even after its last group is removed.
        /// </summary>
        public void RemoveExpanderGroup(Type type, int groupId)
        {
            if (this.expanderGroupDefs.ContainsKey(type) && this.expanderGroupDefs[type].ContainsKey(groupId))
            {
                this.expanderGroupDefs[type].Remove(groupId);
            }
        }
        /// <summary>
        /// When no translation exists, the key itself is returned and an Information-level trace
        /// entry is written. A missing key therefore shows up in the UI as the raw key rather than
        /// as an empty text.
        /// </summary>
        public string TranslateErrorText(string errorString)
        {
            var trans = GuiTranslation.TranslateOrNull(errorString);
            if (trans == null)
            {
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Translation failed for event {0}", errorString);
                trans = errorString;
            }
            return trans;
        }

        /// <summary>
        /// The interval and error threshold come from fields that ReadSettings fills, so
        /// ReadSettings must run before this method. Each call starts another watchdog with its own
        /// handler subscription.
        /// </summary>
        public void StartServerCheck()
        {
            BWServersAliveCheck watchdog = new BWServersAliveCheck(serverPingInterval, allowedConsecutivePingErrors);
            watchdog.BwPingErrorEvent += BwPingErrorEvent;
            watchdog.RunWorkerAsync();
        }

        /// <summary>
        /// Casts e to BWResultEventArgs without a check, so the watchdog must raise its event with
        /// that type. Only failed pings are handled, and only the text of the first error code is
        /// examined.
        /// </summary>
        private static void BwPingErrorEvent(object sender, EventArgs e)
        {
            if (!((BWResultEventArgs) e).Result.Success)
            {
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Warning, "Server ping failed: {0}", (e as BWResultEventArgs)?.Result.ErrorCodes[0].ErrorText);
                // For the two recognised server error texts, the message window is shown first,
                // then all WCF clients are disposed, then application shutdown is requested. Any
                // other failure text is only logged, and the GUI keeps running.
                if ((e as BWResultEventArgs)?.Result.ErrorCodes[0].ErrorText == "generalNCException")
                {
                    ToolWindowViewModel _errormsg = new ToolWindowViewModel(GuiTranslation.Translate("PingError"),
                        "",
                        GuiTranslation.Translate("ButtonOK"), GuiTranslation.Translate("NCserverPingFailed"),
                        ToolWindowViewModel.ToolWindowType.Message, Statics.Icon);
                    _errormsg.ShowWindow(Statics.MainWindow);
                    Statics.ItsIModel.DisposeAllWCFClients();

                    System.Windows.Application.Current.Shutdown();
                }
                else
                    if ((e as BWResultEventArgs)?.Result.ErrorCodes[0].ErrorText == "generalEMException")
                    {
                        ToolWindowViewModel _errormsg = new ToolWindowViewModel(GuiTranslation.Translate("PingError"),
                        "",
                        GuiTranslation.Translate("ButtonOK"), GuiTranslation.Translate("EMserverPingFailed"),
                        ToolWindowViewModel.ToolWindowType.Message, Statics.Icon);
                        _errormsg.ShowWindow(Statics.MainWindow);
                        Statics.ItsIModel.DisposeAllWCFClients();

                        System.Windows.Application.Current.Shutdown();
                    }
            }
        }

        #endregion

        #region read client settings

        /// <summary>
        /// Fixed values used by StartServerCheck: a ping interval of 2000 and three consecutive
        /// ping errors allowed before the watchdog reports.
        /// </summary>
        private void ReadSettings()
        {
            serverPingInterval = 2000;
            allowedConsecutivePingErrors = 3;
        }
        #endregion
        /// <summary>
        /// Load assemblies for supported cards and links.
        /// </summary>
        private void PopulateNetworkElementFactory()
        {
            // A fresh factory replaces any earlier one. Its assemblies are loaded for six
            // destination types: external LAN, VLAN, card, measured node, measured card and
            // measured link end point.
            GuiNetworkElementFactory = new NetworkElementFactory();

            GuiNetworkElementFactory.LoadAssemblies(TypeDestination.GUIeLan);
            GuiNetworkElementFactory.LoadAssemblies(TypeDestination.GUIvLan);
            GuiNetworkElementFactory.LoadAssemblies(TypeDestination.GUICard);
            GuiNetworkElementFactory.LoadAssemblies(TypeDestination.GUIMeasuredNode);
            GuiNetworkElementFactory.LoadAssemblies(TypeDestination.GUIMeasuredCard);
            GuiNetworkElementFactory.LoadAssemblies(TypeDestination.GUIMeasuredLinkEndPoint);
            
            // Runs last, after assemblies have been loaded for all six destination types.
            GuiNetworkElementFactory.LoadPortLinkCombinations();
        }

        /// <summary>
        /// Matches services by the short runtime type name (GetType().Name, without namespace), so
        /// serviceType must equal a class name exactly. The loop stops at the first service using
        /// the port. Elements whose type name matches but are not a Service give null from the
        /// as-cast and are skipped.
        /// </summary>
        public bool PortUsedInService(Address portAddress, string serviceType)
        
        {
            bool status = false;
            foreach (IElement el in GetServices())
            {
                if (el.GetType().Name == serviceType)
                {
                    Service serv = el as Service;
                    if (serv?.PortUsedinService(portAddress) == true)
                    {
                        status = true;
                        break;
                    }
                }
            }
            return status;
        }
        /// <summary>
        /// A null cookie is replaced by a new Cookie before resolution. The resolved model is
        /// stored in Statics.ItsIModel, which the other methods in this class use for element
        /// lookups.
        /// </summary>
        public static void ResolveModelStatic(Cookie cookie, bool debugEnabled, bool expertModeEnabled, bool exportEnabled = false, string language = "EN-gb")
        {
            if (cookie == null)
            {
                cookie = new Cookie();
            }
            Statics.ItsIModel = IoContainer.Container.GetInstanceOf<IModel>(new Dictionary<string, object> { { "userCookie", cookie }, { "language", language }, { "debugEnabled", debugEnabled }, { "expert", expertModeEnabled }, { "exportEnabled", exportEnabled } });
        }

       /// <summary>
       /// GetChildren reports through the ref MethodResult. On failure no node is touched. On
       /// success, each child value is treated as a ConfiguredNode and enabled or disabled.
       /// </summary>
       public void ModelEnableDisableNodes(bool enable)
        {
            var res = MethodResult.OK;
            var children = ConfiguredRoot.GetChildren(ref res);
            if (res.Success)
            {
                foreach (var node in children)
                {
                    (node.Value as ConfiguredNode).EnableDisableNode(enable);
                }
            }
        }

        /// <summary>
        /// Returns OK as soon as the worker has started, so a server-side failure is only seen
        /// through the completion handler. That handler reports failures only, so a successful card
        /// creation shows nothing.
        /// </summary>
        public MethodResult CreateCard(Address nodeAddress, string cardType, string slotName)
        {
            var res = new MethodResult(MethodResult.OK);

            var bwCr = new BWCreateCard(nodeAddress, cardType, slotName, Statics.UserCookie);
            bwCr.BwDoneEvent += BwCreateCard_BwDoneEvent;
            bwCr.RunWorkerAsync();

            return res;
        }

        /// <summary>
        /// Every error code is listed, one translated line each, and each line ends with CRLF. For
        /// example, two errors give "A\r\nB\r\n". The box is owned by the application's main
        /// window.
        /// </summary>
        private void BwCreateCard_BwDoneEvent(object sender, EventArgs e)
        {
            if (e is BWResultEventArgs bwCrEa)
            {
                if (!bwCrEa.Result.Success)
                {
                    string message = GuiTranslation.Translate("Error");
                    string messageTxt = string.Empty;

                    foreach (var err in bwCrEa.Result.ErrorCodes)
                    {
                        messageTxt += GuiTranslation.Translate(err.ErrorText) + "\r\n";
                    }

                    DXMessageBox.Show(System.Windows.Application.Current.MainWindow, messageTxt, message,
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                }
            }
        }

        /// <summary>
        /// Like CreateCard, this returns OK immediately. Unlike CreateCard, its completion handler
        /// reports success as well as failure.
        /// </summary>
        public MethodResult DeleteCard(Address elementAddress)
        {
            var res = new MethodResult(MethodResult.OK);

            var bwDel = new BWDeleteCard(elementAddress, Statics.UserCookie);
            bwDel.BwDoneEvent += BwDeleteCard_BwDoneEvent;
            bwDel.RunWorkerAsync();

            return res;
        }

        private void BwDeleteCard_BwDoneEvent(object sender, EventArgs e)
        {
            if (e is BWResultEventArgs bwDelEa)
            {
                if (bwDelEa.Result.Success)
                {
                    DXMessageBox.Show(GuiTranslation.Translate("ECDeleteCardTextOk", ModuleType.MainApp),
                        GuiTranslation.Translate("ECDeleteCardOk", ModuleType.MainApp), 
                        MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    // Failure text is the first error's SimpleCode, a blank line, then its
                    // translated ErrorText. Any further error codes are not shown.
                    var tx = bwDelEa.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" +
                             GuiTranslation.Translate(bwDelEa.Result.ErrorCodes[0].ErrorText);

                    DXMessageBox.Show(tx, GuiTranslation.Translate("TitleActionFailed"), 
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Both CreateLink overloads share the same completion handler, which reports only
        /// failures.
        /// </summary>
        public MethodResult CreateLink(LinkAddress linkAddress, string linkType)
        {
            var res = new MethodResult(MethodResult.OK);

            var bwCr = new BWCreateLink(linkAddress, linkType, Statics.UserCookie);
            bwCr.BwDoneEvent += BwCreateLink_BwDoneEvent;
            bwCr.RunWorkerAsync();
            return res;
        }

        /// <summary>
        /// Wraps the two end points into a LinkAddress, in the given order, and otherwise behaves
        /// like the LinkAddress overload.
        /// </summary>
        public MethodResult CreateLink(Address endPoint1, Address endPoint2, string linkType)
        {
            var res = new MethodResult(MethodResult.OK);

            var bwCr = new BWCreateLink(new LinkAddress(endPoint1, endPoint2), linkType, Statics.UserCookie);
            bwCr.BwDoneEvent += BwCreateLink_BwDoneEvent;
            bwCr.RunWorkerAsync();
            return res;
        }

        private void BwCreateLink_BwDoneEvent(object sender, EventArgs e)
        {
            if (e is BWResultEventArgs bwCr)
            {
                if (!bwCr.Result.Success)
                {
                    var tx = bwCr.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" +
                             GuiTranslation.Translate(bwCr.Result.ErrorCodes[0].ErrorText);

                    DXMessageBox.Show(tx, GuiTranslation.Translate("TitleActionFailed"), 
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// A null linkAddress sends no request but still returns OK. showOutcome travels through
        /// the worker into BWDeleteLinkArgs, so the handler can suppress the success message.
        /// </summary>
        public MethodResult Deletelink(LinkAddress linkAddress, bool showOutcome = true)
        {
            var res = new MethodResult(MethodResult.OK);
            if (linkAddress != null)
            {
                var bwDel = new BWDeleteLink(linkAddress, showOutcome, Statics.UserCookie);
                bwDel.BwDoneEvent += BwDelLink_BwDoneEvent;
                bwDel.RunWorkerAsync();

                return res;
            }
            return res;
        }

        public MethodResult DeleteLink(Address endPoint1, Address endPoint2, bool showOutcome = true)
        {
            var res = new MethodResult(MethodResult.OK);

            var bwDel = new BWDeleteLink(new LinkAddress(endPoint1, endPoint2), showOutcome, Statics.UserCookie);
            bwDel.BwDoneEvent += BwDelLink_BwDoneEvent;
            bwDel.RunWorkerAsync();

            return res;
        }

        /// <summary>
        /// Checks for BWDeleteLinkArgs rather than BWResultEventArgs, because ShowOutcome is read
        /// from it. Event args of any other type are ignored. Failures are shown whatever
        /// ShowOutcome says.
        /// </summary>
        private void BwDelLink_BwDoneEvent(object sender, EventArgs e)
        {
            if (e is BWDeleteLinkArgs bwDelEa)
            {
                if (bwDelEa.Result.Success)
                {
                    if (bwDelEa.ShowOutcome)
                    {
                        DXMessageBox.Show(GuiTranslation.Translate("ECDeleteLinkTextOk", ModuleType.MainApp),
                            GuiTranslation.Translate("ECDeleteLinkOk", ModuleType.MainApp),
                            MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else
                {
                    var tx = bwDelEa.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" +
                             GuiTranslation.Translate(bwDelEa.Result.ErrorCodes[0].ErrorText);
                    DXMessageBox.Show(tx, GuiTranslation.Translate("TitleActionFailed"), 
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// The new node is always created under the configured root's address. Validation of type,
        /// name, IP address and number is left to the worker and the server.
        /// </summary>
        public MethodResult CreateNode(string nodeType, string nodeName, string ipAddress, int nodeNumber)
        {
            var res = new MethodResult(MethodResult.OK);

            var bwCr = new BWCreateNode(ConfiguredRoot.GetElementAddress(), nodeType, nodeName, ipAddress, nodeNumber, Statics.UserCookie);
            bwCr.BwDoneEvent += BwCreateNode_BwDoneEvent;
            bwCr.RunWorkerAsync();

            return res;
        }

        private void BwCreateNode_BwDoneEvent(object sender, EventArgs e)
        {
            if (e is BWResultEventArgs bwCrN)
            {
                // Reports both failures and successful results that carry warnings.
                if (!bwCrN.Result.Success || bwCrN.Result.HasWarnings)   // there were errors or warnings
                {
                    // isWarn is true only for a successful result with warnings. It selects the
                    // trace level (Information for warnings, Warning for errors) and the window
                    // title key ("Warning" or "Error" from the Download module).
                    var isWarn = bwCrN.Result.Success && bwCrN.Result.HasWarnings;
                    var msg = GuiTranslation.Translate("ErrorCode", ModuleType.MainApp) + " : " +
                                           bwCrN.Result.SimpleCode.ToString() + " " + bwCrN.Result.ToString();
                    Logging.Write(KnownTracer.ElementManager, (isWarn ? TracingLevel.Information : TracingLevel.Warning), msg);

                    // The shown text uses ErrorCodes[0] in the warning case too, so the result is
                    // expected to hold at least one code whenever it has errors or warnings.
                    var tx = bwCrN.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" +
                             GuiTranslation.Translate(bwCrN.Result.ErrorCodes[0].ErrorText);

                     var _errormsg =
                        new ToolWindowViewModel(
                            GuiTranslation.Translate((isWarn ? "Warning" : "Error"), ModuleType.Download),
                            "",
                            GuiTranslation.Translate("ButtonOK"), tx,
                            ToolWindowViewModel.ToolWindowType.Message, Statics.Icon);
                    _errormsg.ShowWindow(Statics.MainWindow);
                }
            }
        }

        /// <summary>
        /// The node is looked up through Statics.ItsIModel rather than this instance. When no
        /// configured node exists, no worker starts and a fresh MethodResult carrying
        /// ElementNotFound is returned.
        /// </summary>
        public MethodResult DeleteNode(Address nodeAddress)
        {
            var res = new MethodResult(MethodResult.OK);
            var nodeCin = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(nodeAddress);
            if (nodeCin != null)
            {
                var bwDel = new BWDeleteNode(nodeCin.ElementAddress, Statics.UserCookie);
                bwDel.BwDoneEvent += BwDelNode_BwDoneEvent;
                bwDel.RunWorkerAsync();

                return res;
            }
            var res1 = new MethodResult();
            res1.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound));

            return res1; //noConfiguredElementExists
        }

        private static void BwDelNode_BwDoneEvent(object sender, EventArgs e)
        {
            if (e is BWResultEventArgs bwDelEa)
            {
                if (bwDelEa.Result.Success)
                {
                    DXMessageBox.Show(Application.Current.MainWindow, 
                        GuiTranslation.Translate("ECDeleteDeviceTextOk", ModuleType.MainApp),
                        GuiTranslation.Translate("ECDeleteDeviceOk", ModuleType.MainApp), 
                        MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    var tx = bwDelEa.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" +
                             GuiTranslation.Translate(bwDelEa.Result.ErrorCodes[0].ErrorText);

                    DXMessageBox.Show(Application.Current.MainWindow, tx,
                        GuiTranslation.Translate("TitleActionFailed"), 
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Completion goes to the caller's control through BaseControlFinished, not to a handler in
        /// this class, so control must be non-null whenever the node exists. The worker gets a
        /// one-element address list and the node's ElementManagerId.
        /// </summary>
        public MethodResult ClearNode(Address nodeAddress, BaseControl control, bool clearDcn)
        {
            var res = new MethodResult(MethodResult.OK);
            var nodeCin = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(nodeAddress);
            if (nodeCin != null)
            {
                var bwClr = new BWClearNode(new List<Address> { nodeCin.ElementAddress }, 
                    nodeCin.ElementManagerId, clearDcn, Statics.UserCookie);
                bwClr.BwDoneEvent += control.BaseControlFinished;
                bwClr.RunWorkerAsync();

                return res;
            }
            var res1 = new MethodResult();
            res1.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound));

            return res1;
        }

        public MethodResult RebootNode(Address nodeAddress, BaseControl control)
        {
            var res = new MethodResult(MethodResult.OK);
            var nodeCin = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(nodeAddress);
            if (nodeCin != null)
            {
                // Builds a map from the node's address to a single reboot type, EntireNode, to
                // match the list-based worker, which can take several addresses and reboot types.
                Dictionary<Address, List<RebootType>> rebTypes = new Dictionary<Address, List<RebootType>>();
                rebTypes.Add(nodeCin.ElementAddress, new List<RebootType> {RebootType.EntireNode});
                var bwClr = new BWRebootNode(new List<Address> { nodeCin.ElementAddress }, rebTypes,
                    nodeCin.ElementManagerId, Statics.UserCookie);
                bwClr.BwDoneEvent += control.BaseControlFinished;
                bwClr.RunWorkerAsync();

                return res;
            }
            var res1 = new MethodResult();
            res1.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound));

            return res1; //noConfiguredElementExists
        }

        /// <summary>
        /// Accepts only LAG ports. For a LAG, it calls Subscribe synchronously for
        /// CompositionChanges, no worker is started, and MethodResult.OK is returned. The out
        /// result of Subscribe lands in res. A non-LAG port gives InvalidInput.
        /// </summary>
        public MethodResult DeletePort(IElement portElement)
        {
            var res = new MethodResult(MethodResult.OK);

            if ((portElement as Port).IsLag)
            {
                ((IWCFNetworkConfigurator)IWCF_NC).Subscribe(portElement.ElementAddress, NotificationProfile.CompositionChanges, Statics.UserCookie, out res);
                return MethodResult.OK;
            }

            var res1 = new MethodResult();
            res1.AddErrorCode(new GuiMethodResult(GuiErrorCode.InvalidInput));

            return res1;
        }

        /// <summary>
        /// Uses the configured card's own address for the request. A card that cannot be found
        /// gives ElementNotFound and starts nothing.
        /// </summary>
        public MethodResult CreateVirtualPort(Address cardAddress)
        {
            var res = new MethodResult(MethodResult.OK);
            var cardCin = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(cardAddress);
            if (cardCin != null)
            {
                var bwCr = new BWCreateVirtualPort(cardCin.ElementAddress, Statics.UserCookie);
                bwCr.BwDoneEvent += BwCreateVirtualPort_BwDoneEvent;
                bwCr.RunWorkerAsync();

                return res;
            }
            var res1 = new MethodResult();
            res1.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound));

            return res1; //noConfiguredElementExists
        }

        private static void BwCreateVirtualPort_BwDoneEvent(object sender, EventArgs e)
        {
            if (e is BWResultEventArgs bwCr)
            {
                if (!bwCr.Result.Success)
                {
                    // Shows only the translated text of the first error, without the SimpleCode
                    // prefix that the other failure handlers add.
                    var tx = GuiTranslation.Translate(bwCr.Result.ErrorCodes[0].ErrorText);

                    DXMessageBox.Show(Application.Current.MainWindow, tx,
                        GuiTranslation.Translate("TitleActionFailed"), 
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// The port must both exist and be a loopback interface. An existing port that is not
        /// loopback also returns ElementNotFound.
        /// </summary>
        public MethodResult DeleteVirtualPort(Address portAddress)
        {
            var res = new MethodResult(MethodResult.OK);
            var portCin = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddress);
            if (portCin != null && portCin.IsLoopbackInterface())
            {
                var bwCr = new BWDeleteVirtualPort(portCin.ElementAddress, Statics.UserCookie);
                bwCr.BwDoneEvent += BwDeleteVirtualPort_BwDoneEvent;
                bwCr.RunWorkerAsync();

                return res;
            }
            var res1 = new MethodResult();
            res1.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound));

            return res1; //noConfiguredElementExists
        }

        private static void BwDeleteVirtualPort_BwDoneEvent(object sender, EventArgs e)
        {
            if (e is BWResultEventArgs bwCr)
            {
                if (!bwCr.Result.Success)
                {
                    var tx = GuiTranslation.Translate(bwCr.Result.ErrorCodes[0].ErrorText);

                    DXMessageBox.Show(Application.Current.MainWindow, tx,
                        GuiTranslation.Translate("TitleActionFailed"), 
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Any configured Port at the address is accepted; IsLag is not checked here. The success
        /// message reuses the ECDeleteDevice texts that node deletion shows.
        /// </summary>
        public MethodResult DeleteLag(Address lagAddress)
        {
            var res = new MethodResult(MethodResult.OK);
            var lagCin = Statics.ItsIModel.ModelGetConfiguredElement<Port>(lagAddress);
            if (lagCin != null)
            {
                var bwDel = new BWDeleteLag(lagCin.ElementAddress, Statics.UserCookie);
                bwDel.BwDoneEvent += BwDelLag_BwDoneEvent;
                bwDel.RunWorkerAsync();

                return res;
            }
            var res1 = new MethodResult();
            res1.AddErrorCode(new GuiMethodResult(GuiErrorCode.ElementNotFound));

            return res1; //noConfiguredElementExists
        }

        private static void BwDelLag_BwDoneEvent(object sender, EventArgs e)
        {
            if (e is BWResultEventArgs bwDelEa)
            {
                if (bwDelEa.Result.Success)
                {
                    DXMessageBox.Show(Application.Current.MainWindow, 
                        GuiTranslation.Translate("ECDeleteDeviceTextOk", ModuleType.MainApp),
                        GuiTranslation.Translate("ECDeleteDeviceOk", ModuleType.MainApp), 
                        MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    var tx = bwDelEa.Result.ErrorCodes[0].SimpleCode + "\r\n\r\n" +
                             GuiTranslation.Translate(bwDelEa.Result.ErrorCodes[0].ErrorText);

                    DXMessageBox.Show(Application.Current.MainWindow, tx,
                        GuiTranslation.Translate("TitleActionFailed"), 
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        #endregion

        #region update elements

        /// <summary>
        /// Picks the element by address type and originator. For node, card and port addresses, eRm
        /// selects the configured element and eIm the measured one. Link addresses take eEm, eNc or
        /// eNm for configured and eIm for measured. Any other originator leaves el null, and the
        /// warning at the end is logged.
        /// </summary>
        public void PropertyChanged(Address elAdd, PropertyData propData, ChangedPropertyType changedPropType, EnumPropertyChangeOrigin originator)
        {
            IModelElement el = null;
            switch (elAdd.AddressType)
            {
                case AddressType.NodeAddress:
                    if (originator == EnumPropertyChangeOrigin.eRm)
                    {
                        el = ModelGetConfiguredElement<ConfiguredNode>(elAdd);
                    }
                    else
                    {
                        if (originator == EnumPropertyChangeOrigin.eIm)
                        {
                            el = ModelGetMeasuredElement<MeasuredNode>(elAdd);
                        }
                    }
                    break;
                case AddressType.CardAddress:
                    if (originator == EnumPropertyChangeOrigin.eRm)
                    {
                        el = ModelGetConfiguredElement<ConfiguredCard>(elAdd);
                    }
                    else
                    {
                        if (originator == EnumPropertyChangeOrigin.eIm)
                        {
                            el = ModelGetMeasuredElement<MeasuredCard>(elAdd);
                        }
                    }
                    break;
                case AddressType.PortAddress:
                    if (originator == EnumPropertyChangeOrigin.eRm)
                    {
                        el = ModelGetConfiguredElement<Port>(elAdd);
                    }
                    else
                    {
                        if (originator == EnumPropertyChangeOrigin.eIm)
                        {
                            el = ModelGetMeasuredElement<LinkEndPoint>(elAdd);
                        }
                    }
                    break;
                case AddressType.LinkAddress:
                    if (originator == EnumPropertyChangeOrigin.eEm || originator == EnumPropertyChangeOrigin.eNc ||
                        originator == EnumPropertyChangeOrigin.eNm)
                    {
                        el = ModelGetConfiguredElement<ConfiguredLink>(elAdd);
                    }
                    else
                    {
                        if (originator == EnumPropertyChangeOrigin.eIm)
                        {
                            el = ModelGetMeasuredElement<MeasuredLink>(elAdd);
                        }
                    }

                    break;
                // External LAN addresses resolve to a Connection whatever the originator is.
                case AddressType.ExternalLanAddress:
                    el = ModelGetConfiguredElement<Connection>(elAdd);
                    break;
                case AddressType.ServiceAddress:
                    // Service addresses are checked in order: the VLAN subtype first, then
                    // service-type addresses, then ordinary services.
                    if (elAdd.AddressSubtype == AddressSubtypes.VLAN)
                        el = ModelGetConfiguredElement<Vlan>(elAdd);
                    else
                    {
                        if (elAdd.IsServiceTypeAddress)
                            el = ModelGetConfiguredElement<ServiceType>(elAdd);
                        else
                            el = ModelGetConfiguredElement<Service>(elAdd);
                    }
                    break;
                case AddressType.ProtocolAddress:
                    if (elAdd.IsProtocolTypeAddress)
                        el = ModelGetConfiguredElement<ProtocolType>(elAdd);
                    else
                        el = ModelGetConfiguredElement<Protocol>(elAdd);
                    break;
                case AddressType.RootAddress:
                    // Root updates are handled only when they come from eIm, and they go to a DCN
                    // entry point instead of a model element. The entry point is the first one
                    // whose ElementNumber equals the address Number. A match needs a non-empty
                    // collection and an address that has a number.
                    if (originator == EnumPropertyChangeOrigin.eIm)
                    {
                        EntryPoint ep = null;
                        if (dcnEntryPoints.Count > 0 && elAdd.HasNumber)
                            ep = dcnEntryPoints.FirstOrDefault(kvp => (kvp.Value.ElementNumber == elAdd.Number)).Value;
                        if (ep != null)
                            ep.ProcessProperty(propData);
                        else
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Warning, String.Format("PropertyChanged for unknown ROOT element {0} ({1}.{2}={3})", elAdd, propData.PropertyName, propData.RowIndex, propData.GetValue()));
                        }

                    }
                    break;
                case AddressType.GroupAddress:
                    // Group addresses resolve only for eNm updates.
                    if (originator == EnumPropertyChangeOrigin.eNm)
                        el = ModelGetConfiguredElement<GroupNode>(elAdd);
                    break;
                case AddressType.Unknown:
                    break;
            }
            // A found element applies the change itself, using the change type. The log message
            // includes the property name, row index and value so that unmatched updates can be
            // traced.
            if (el != null)
            {
                el.UpdateElementProperty(propData, changedPropType);
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, String.Format("PropertyChanged for unknown element {0} ({1}.{2}={3})", elAdd, propData.PropertyName, propData.RowIndex, propData.GetValue()));
            }

        }

        /// <summary>
        /// The looked-up protocol's parent is treated as its ProtocolType. Only when that type's
        /// ProcessProtocolChildren returns true does the protocol walk its children, collecting
        /// their addresses into a new list.
        /// </summary>
        public void ProtocolUpdated(Address protocolAdd)
        {
            MethodResult res = new MethodResult(MethodResult.OK);
            IModelElement el = null;
            el = ModelGetConfiguredElement<Protocol>(protocolAdd);

            if (el != null && ((el as Protocol).Parent as ProtocolType).ProcessProtocolChildren())
            {
                List<Address> childrenAddress = new List<Address>();
                (el as Protocol).ProcessProtocolChilds(childrenAddress);
            }

        }


        #endregion
    }
}
