/*
 * Shows live RGERP ring state on the network graph: the node whose role property reads as master
 * gets an owner icon, and the link at the port named by that master's blocked-port property gets a
 * "//" label. DrawMonitoringData stores the data, which subscribes OnGraphPropertyChanged to each
 * node's role and blocked-port properties, so every change there redraws. Master is resolved
 * before BlockedPort, and here the graph is edited directly on the calling thread, without the
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class GuiRGERPInfo : GuiRingProtectionInfo
    {
        private RGERPMonitoringData monitoringData;
        private ConfiguredNode master;
        private Port blockedPort;

        private RGERPMonitoringData MonitoringData
        {
            get { return monitoringData; }
            set
            {
                // An identical reference returns early, so a redraw from OnGraphPropertyChanged
                // never attaches the handler a second time.
                if (ReferenceEquals(MonitoringData, value))
                {
                    return;
                }
                UnsubscribeFromProperties();
                monitoringData = value;
                SubscribeToProperties();
            }
        }

        /// <summary>
        /// Moves the owner icon from the previous master to the new one; null only removes it.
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
                    GraphBaseVM.GraphRemoveIcon(Master);
                }

                master = value;

                if (Master != null)
                {
                    GraphBaseVM.GraphAddIcon(master, new MyIconLabelStyle(MyIcons.OwnerIcon(), ExteriorLabelModel.North, ""));
                }
            }
        }

        /// <summary>
        /// Replacing the port removes the old "//" label if the graph still holds it, then draws
        /// one for the new port; the same port keeps its label untouched.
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

                if (InterruptedLinkLabel != null && GraphBaseVM.ItsGraphVM.Contains(InterruptedLinkLabel))
                {
                    GraphBaseVM.ItsGraphVM.Remove(InterruptedLinkLabel);
                }

                InterruptedLinkLabel = null;

                blockedPort = value;

                DrawInterruptedPortLabel();
            }
        }

        private ILabel InterruptedLinkLabel { get; set; }

        /// <summary>
        /// Handlers are detached only when disposing explicitly and not already disposed.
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
            DataHandler = new RGERPDataHandler(data);
        }

        /// <summary>
        /// Ignores other data types. Master must be known before GetBlockedPort, which reads
        /// Master.ElementAddress, and with no master the label is cleared.
        /// </summary>
        protected override void DrawMonitoringData(MonitoringData monitoringData)
        {
            var data = monitoringData as RGERPMonitoringData;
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
        /// Returns the first node in Nodes order whose role property reads as master with a
        /// successful read, or null.
        /// </summary>
        private static ConfiguredNode GetMasterExternalDevice(RGERPMonitoringData monitoringData)
        {
            foreach (var node in monitoringData.Nodes)
            {
                var device = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(node.Address);
                // A device missing from the model is treated as not master.
                var masterStateProperty = device?.GetProperty(node.DeviceRole);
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
        /// The stored reference is unchanged, so only Master and BlockedPort are worked out again.
        /// </summary>
        private void OnGraphPropertyChanged(object sender, EventArgs e)
        {
            DrawMonitoringData(MonitoringData);
        }

        /// <summary>
        /// Requires Master. The master's blocked-port property is read as text and parsed as an
        /// integer, which is then matched as text against each child Port's IfTableIndex; for
        /// example "12" parses to 12 and selects the port whose IfTableIndex is "12". Text that
        /// does not parse, a failed read or no matching port gives null.
        /// </summary>
        private Port GetBlockedPort(RGERPMonitoringData monitoringData)
        {
            foreach (var node in monitoringData.Nodes)
            {
                if (Equals(node.Address, Master.ElementAddress))
                {
                    var externalDevice = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(node.Address);
                    if (externalDevice != null)
                    {
                        var blockedPortProperty = externalDevice.GetProperty(node.BlockedPort);
                        
                        var methodResult = MethodResult.OK;

                        if (blockedPortProperty != null)
                        {
                            int portNumber;
                            if (int.TryParse(blockedPortProperty.GetMeasuredValue<string>().Get(ref methodResult), out portNumber) && methodResult.Success)
                            {
                                return externalDevice.GetListChildren(ref methodResult)
                                    .OfType<Port>()
                                    .ToList()
                                    .FirstOrDefault(p => p.IfTableIndex == portNumber.ToString());
                            }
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

        /// <summary>
        /// Must detach from exactly the two properties per node that SubscribeToProperties attached
        /// to, found again through the model by each node's address.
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

                var deviceRoleProperty = externalDevice?.GetProperty(node.DeviceRole);
                if (deviceRoleProperty != null)
                {
                    deviceRoleProperty.GuiBaseContent.PropertyChanged -= OnGraphPropertyChanged;
                }

                var blockedPortProperty = externalDevice?.GetProperty(node.BlockedPort);
                if (blockedPortProperty != null)
                {
                    blockedPortProperty.GuiBaseContent.PropertyChanged -= OnGraphPropertyChanged;
                }   
            }
        }

        /// <summary>
        /// Attaches OnGraphPropertyChanged to each resolved node's role and blocked-port
        /// properties, so a change in either redraws the icon and label.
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

                var deviceRoleProperty = externalDevice?.GetProperty(node.DeviceRole);
                if (deviceRoleProperty != null)
                {
                    deviceRoleProperty.GuiBaseContent.PropertyChanged += OnGraphPropertyChanged;
                }

                var blockedPortProperty = externalDevice?.GetProperty(node.BlockedPort);
                if (blockedPortProperty != null)
                {
                    blockedPortProperty.GuiBaseContent.PropertyChanged += OnGraphPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Looks only at links configured on the master and takes the first whose source or target
        /// is the blocked port, testing source first. It places "//" near that end: 0.1 along the
        /// link when the port is the source, 0.9 when it is the target.
        /// </summary>
        private void DrawInterruptedPortLabel()
        {
            if (BlockedPort == null)
            {
                return;
            }

            var links = Statics.ItsIModel.GetConfiguredLinks(Master).ToList();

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
                // Only a graph item that can carry labels receives the marker; otherwise nothing
                // is drawn.
                GraphBaseVM.GetElementFromGraph(link, ref itemLink);
                var labeledItem = itemLink as ILabeledItem;
                if (labeledItem != null)
                {
                    InterruptedLinkLabel = GraphBaseVM.ItsGraphVM.AddLabel(labeledItem, RotatedSliderEdgeLabelModel.CreateParameterFromSource(0, segmentRatio), InterruptedLabelStyle, "//");
                }
            }
        }

        /// <summary>
        /// Builds a new monitor each call; other data types reach it as null.
        /// </summary>
        public override IElementMonitor GetMonitoringControl(MonitoringData data, IElement element)
        {
            return new RGERPMonitor(data as RGERPMonitoringData);
        }

        /// <summary>
        /// Data that is not RGERPWizardData is passed on as null.
        /// </summary>
        public override BaseControl GetPropertiesControl(WCFWizardData data)
        {
            return new RGERPPropertiesControlVM(data as RGERPWizardData, true);
        }
    }
}
