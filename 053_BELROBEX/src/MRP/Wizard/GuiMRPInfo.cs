/*
 * Shows live MRP ring state on the network graph: the node whose role property reads as master
 * gets an owner icon, and the link at that master's blocked ring port gets a "//" label.
 * DrawMonitoringData stores the monitoring data, which subscribes OnGraphPropertyChanged to each
 * node's role, ring port state and ring port index properties, so any change there runs
 * DrawMonitoringData again. Master is resolved before BlockedPort because the blocked port is only
 * looked up on the master device. Graph edits are sent through the application dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.Gui.MRP;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.MRP.Wizard
{
    public class GuiMRPInfo : GuiRingProtectionInfo
    {
        /// <summary>
        /// Nodes whose properties currently have OnGraphPropertyChanged attached; it is only
        /// replaced through the MonitoringData property, so the handlers move with it.
        /// </summary>
        private MRPMonitoringData monitoringData;
        private ConfiguredNode master;
        private Port blockedPort;

        private MRPMonitoringData MonitoringData
        {
            get { return monitoringData; }
            set
            {
                // Same reference means the handlers are already attached; returning here stops a
                // redraw started by OnGraphPropertyChanged from attaching the handler a second
                // time.
                if (ReferenceEquals(MonitoringData, value))
                {
                    return;
                }
                // Detach from the old nodes first, so the old data no longer triggers redraws once
                // it is replaced.
                UnsubscribeFromProperties();
                monitoringData = value;
                SubscribeToProperties();
            }
        }

        /// <summary>
        /// Node currently marked with the owner icon; setting it moves the icon from the old node
        /// to the new one, and null only removes it.
        /// </summary>
        private ConfiguredNode Master
        {
            get { return master; }
            set
            {
                if (Equals(Master, value))
                {
                    return;
                }

                if (Master != null)
                {
                    // Dispatcher.Invoke runs the graph change synchronously on the application's
                    // dispatcher thread, so the setter continues only after the icon is gone.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        GraphBaseVM.GraphRemoveIcon(Master);
                    });
                }

                master = value;

                if (Master != null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        GraphBaseVM.GraphAddIcon(master, new MyIconLabelStyle(MyIcons.OwnerIcon(), ExteriorLabelModel.North, ""));
                    });
                }
            }
        }

        /// <summary>
        /// Master port whose link carries the "//" label; an unchanged value keeps the existing
        /// label, otherwise the old label is removed and one is drawn for the new port.
        /// </summary>
        private Port BlockedPort
        {
            get { return blockedPort; }
            set
            {
                if (Equals(BlockedPort, value))
                {
                    return;
                }

                // The label is removed only if the graph still holds it; the reference is cleared
                // below either way, so a label already gone from the graph is just forgotten.
                if (InterruptedLinkLabel != null && GraphBaseVM.ItsGraphVM.Contains(InterruptedLinkLabel))
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        GraphBaseVM.ItsGraphVM.Remove(InterruptedLinkLabel);
                    });
                }

                InterruptedLinkLabel = null;

                blockedPort = value;

                DrawInterruptedPortLabel();
            }
        }

        private ILabel InterruptedLinkLabel { get; set; }

        /// <summary>
        /// Detaches the property handlers only on an explicit dispose that has not already
        /// happened, then lets the base class finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed && disposing)
            {
                UnsubscribeFromProperties();
            }

            base.Dispose(disposing);
        }

        protected override void CreateDataHandler(WCFWizardData data)
        {
            DataHandler = new MRPDataHandler(data);
        }

        /// <summary>
        /// Entry point for monitoring updates and for OnGraphPropertyChanged; data of another type
        /// is ignored. Master is set first because GetBlockedPort reads Master.ElementAddress, and
        /// with no master the blocked-port label is cleared.
        /// </summary>
        protected override void DrawMonitoringData(MonitoringData monitoringData)
        {
            var data = monitoringData as MRPMonitoringData;
            if (data == null)
            {
                return;
            }

            MonitoringData = data;

            Master = GetMasterExternalDevice(data);
            BlockedPort = Master != null ? GetBlockedPort(data) : null;
        }

        /// <summary>
        /// Removes the icon and the label but keeps the subscriptions, so a later property change
        /// can draw them again.
        /// </summary>
        protected override void HideMonitoringData()
        {
            Master = null;
            BlockedPort = null;
        }

        /// <summary>
        /// Returns the first node, in Nodes order, whose role property reads as master with a
        /// successful read; nodes without the property are skipped, and null means no node
        /// qualified.
        /// </summary>
        private static ConfiguredNode GetMasterExternalDevice(MRPMonitoringData monitoringData)
        {
            foreach (var node in monitoringData.Nodes)
            {
                var device = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(node.Address);
                var masterStateProperty = device?.GetProperty(node.MRMRealRoleState);
                if (masterStateProperty != null)
                {
                    var methodResult = MethodResult.OK;
                    if (IsMasterState(masterStateProperty.GetMeasuredValue<int>().Get(ref methodResult)) && methodResult.Success)
                    {
                        return device;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The stored reference is unchanged, so the subscriptions stay as they are and only Master
        /// and BlockedPort are worked out again.
        /// </summary>
        private void OnGraphPropertyChanged(object sender, EventArgs e)
        {
            DrawMonitoringData(MonitoringData);
        }

        /// <summary>
        /// Requires Master to be set. On the master's node ring port 1 is checked before ring port
        /// 2, so if both read as blocked, port 1's interface index wins; the index is matched as
        /// text against each child Port's IfTableIndex, so index 7 picks the port whose
        /// IfTableIndex is "7". A missing index property, a failed read or no matching port gives
        /// null.
        /// </summary>
        private Port GetBlockedPort(MRPMonitoringData monitoringData)
        {
            foreach (var node in monitoringData.Nodes)
            {
                int? portNumber;
                if (Equals(node.Address, Master.ElementAddress))
                {
                    var externalDevice = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(node.Address);
                    if (externalDevice != null)
                    {
                        var ringport1OperStateProperty = externalDevice.GetProperty(node.Ringport1OperState);
                        var ringport2OperStateProperty = externalDevice.GetProperty(node.Ringport2OperState);
                        
                        // Starts empty so that, when neither ring port reads as blocked, no port
                        // is looked up.
                        portNumber = default(int?);
                        var methodResult = MethodResult.OK;
                        if (ringport1OperStateProperty != null && IsBlockedState(ringport1OperStateProperty.GetMeasuredValue<int>().Get(ref methodResult)) && methodResult.Success)
                        {
                            portNumber = externalDevice.GetProperty(node.Ringport1IfIndex)?.GetMeasuredValue<int>()?.Get(ref methodResult);
                        }
                        else if (ringport2OperStateProperty != null && IsBlockedState(ringport2OperStateProperty.GetMeasuredValue<int>().Get(ref methodResult)) && methodResult.Success)
                        {
                            portNumber = externalDevice.GetProperty(node.Ringport2IfIndex)?.GetMeasuredValue<int>()?.Get(ref methodResult);
                        }

                        if (portNumber.HasValue && methodResult.Success)
                        {
                            return externalDevice.GetListChildren(ref methodResult)
                                .OfType<Port>()
                                .ToList()
                                .FirstOrDefault(p => p.IfTableIndex == portNumber.Value.ToString());
                        }
                    }
                }
            }
            return null;
        }

        private static bool IsMasterState(int value)
        {
            return value == 2; // master_ok
        }

        private static bool IsBlockedState(int value)
        {
            return value == 2; // blocked
        }

        /// <summary>
        /// Must reach the same five properties per node that SubscribeToProperties attached to, or
        /// handlers stay attached; it finds them again by resolving each node's address through the
        /// model.
        /// </summary>
        private void UnsubscribeFromProperties()
        {
            if (MonitoringData == null)
            {
                return;
            }

            foreach (var node in MonitoringData.Nodes)
            {
                var externalDevice = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(node.Address);

                var deviceRoleProperty = externalDevice?.GetProperty(node.MRMRealRoleState);
                if (deviceRoleProperty != null)
                {
                    deviceRoleProperty.GuiBaseContent.PropertyChanged -= OnGraphPropertyChanged;
                }

                var ringport1State = externalDevice?.GetProperty(node.Ringport1OperState);
                if (ringport1State != null)
                {
                    ringport1State.GuiBaseContent.PropertyChanged -= OnGraphPropertyChanged;
                }

                var ringport1IfIndex = externalDevice?.GetProperty(node.Ringport1IfIndex);
                if (ringport1IfIndex != null)
                {
                    ringport1IfIndex.GuiBaseContent.PropertyChanged -= OnGraphPropertyChanged;
                }

                var ringport2State = externalDevice?.GetProperty(node.Ringport2OperState);
                if (ringport2State != null)
                {
                    ringport2State.GuiBaseContent.PropertyChanged -= OnGraphPropertyChanged;
                }

                var ringport2IfIndex = externalDevice?.GetProperty(node.Ringport2IfIndex);
                if (ringport2IfIndex != null)
                {
                    ringport2IfIndex.GuiBaseContent.PropertyChanged -= OnGraphPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Attaches OnGraphPropertyChanged to the role, both ring port states and both ring port
        /// indexes of every node the model resolves, so a change in any of them redraws the icon
        /// and label.
        /// </summary>
        private void SubscribeToProperties()
        {
            if (MonitoringData == null)
            {
                return;
            }

            foreach (var node in MonitoringData.Nodes)
            {
                var externalDevice = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(node.Address);

                var deviceRoleProperty = externalDevice?.GetProperty(node.MRMRealRoleState);
                if (deviceRoleProperty != null)
                {
                    deviceRoleProperty.GuiBaseContent.PropertyChanged += OnGraphPropertyChanged;
                }

                var ringport1State = externalDevice?.GetProperty(node.Ringport1OperState);
                if (ringport1State != null)
                {
                    ringport1State.GuiBaseContent.PropertyChanged += OnGraphPropertyChanged;
                }

                var ringport1IfIndex = externalDevice?.GetProperty(node.Ringport1IfIndex);
                if (ringport1IfIndex != null)
                {
                    ringport1IfIndex.GuiBaseContent.PropertyChanged += OnGraphPropertyChanged;
                }

                var ringport2State = externalDevice?.GetProperty(node.Ringport2OperState);
                if (ringport2State != null)
                {
                    ringport2State.GuiBaseContent.PropertyChanged += OnGraphPropertyChanged;
                }

                var ringport2IfIndex = externalDevice?.GetProperty(node.Ringport2IfIndex);
                if (ringport2IfIndex != null)
                {
                    ringport2IfIndex.GuiBaseContent.PropertyChanged += OnGraphPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Searches all configured links for the first whose source or target is the blocked port,
        /// testing source before target, and labels it "//" near that end: 0.1 along the link when
        /// the port is its source, 0.9 when it is its target. Nothing is drawn when no link matches
        /// or the graph item cannot carry labels.
        /// </summary>
        private void DrawInterruptedPortLabel()
        {
            if (BlockedPort == null)
            {
                return;
            }

            var methodResult = MethodResult.OK;
            var links = Statics.ItsIModel.GetConfiguredLinks(ref methodResult).OfType<ConfiguredLink>().ToList();

            IElement link = null;
            double segmentRatio = 0.5;

            foreach (var l in links)
            {
                if (l.SourcePort.Equals(BlockedPort))
                {
                    link = l;
                    segmentRatio = 0.1;
                    break;
                }

                if (l.TargetPort.Equals(BlockedPort))
                {
                    link = l;
                    segmentRatio = 0.9;
                    break;
                }
            }

            if (link != null)
            {
                IModelItem itemLink = null;
                // The model link is mapped to its graph item; only items that can carry labels
                // receive the marker.
                GraphBaseVM.GetElementFromGraph(link, ref itemLink);
                var labeledItem = itemLink as ILabeledItem;
                if (labeledItem != null)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        InterruptedLinkLabel = GraphBaseVM.ItsGraphVM.AddLabel(labeledItem, RotatedSliderEdgeLabelModel.CreateParameterFromSource(0, segmentRatio), InterruptedLabelStyle, "//");
                    });
                }
            }
        }

        /// <summary>
        /// Builds a new monitor each call; data of another type reaches the constructor as null.
        /// </summary>
        public override IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            return new MRPMonitor(data as MRPMonitoringData);
        }

        /// <summary>
        /// Data that is not MRPWizardData is passed on as null.
        /// </summary>
        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new MRPPropertiesControlVM(data as MRPWizardData, true);
        }
    }
}
