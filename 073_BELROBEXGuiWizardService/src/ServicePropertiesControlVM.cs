/*
 * Shows the properties of a service built by the service wizard as up to three monitoring tables:
 * service properties, pseudowires and, for Ethernet services, the packet size distribution. The
 * constructor wraps the wizard data in one ServiceWizardDataHandler, and each table builder reads
 * its rows from that handler. The pseudowire table carries a PseudoWireFollowMe holding the graph,
 * and OnDispose releases it through Clear before base disposal. The packet size table comes first
 * when present, then service properties, then pseudowires.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MethodResult = BELROBEX.Common.MethodResult;
using ConfiguredNode = BELROBEX.GUIModel.ConfiguredNode;
using DEFINES = BELROBEX.Common.DEFINES;
using ModuleType = BELROBEX.GuiRD.ModuleType;
using PacketSizePreset = BELROBEX.NetworkConfigurator.Service.PacketSizePreset;
using ServiceWizardDataHandler = BELROBEX.NetworkConfigurator.ServiceWizard.ServiceWizardDataHandler;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;

namespace BELROBEX.Gui.WizardService
{
    public class ServicePropertiesControlVM : MonitoringControlVM
    {
        public Monitoring PseudoWire { get; set; }

        /// <summary>
        /// Virtual so derived views can supply their own rows. Each pseudowire becomes a row on its
        /// source node, and RefForTag stores the PseudowireInfo itself alongside the displayed
        /// strings.
        /// </summary>
        protected virtual ObservableCollection<ElementPropertyRowTag> GetPseudoWireTable(ServiceWizardDataHandler handler)
        {
            var collection = new ObservableCollection<ElementPropertyRowTag>();
            foreach (PseudowireInfo pw in handler.PseudowireInfo)
            {
                var pseudowire = new ElementPropertyRowTag(Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(pw.SourceAddress));
                // The tunnel name fills DEFINES.TUNNELNAME_FORMAT with all tunnel names joined by
                // "; ", then the source and destination names. For example, tunnels T1 and T2 give
                // "T1; T2" as the first argument.
                pseudowire.AddValue("TunnelName", string.Format(DEFINES.TUNNELNAME_FORMAT, string.Join("; ", pw.TunnelAddressList.Select(c => c.Name)), pw.SourceAddress.Name, pw.DestinationAddress.Name));
                pseudowire.AddValue("PwId", pw.PseudowireId.ToString());
                pseudowire.AddValue("PwName", pw.PwName);
                pseudowire.AddValue("SourceNode", pw.SourceAddress.ToString());
                pseudowire.AddValue("SourcePwId", pw.SourcePwIndex.ToString());
                pseudowire.AddValue("DestinationNode", pw.DestinationAddress.ToString());
                pseudowire.AddValue("DestinationPwId", pw.DestinationPwIndex.ToString());
                // LocalLabel is shown as the forward label and RemoteLabel as the reverse label,
                // the same mapping the label selection page uses when it builds its rows.
                pseudowire.AddValue("ForwardLabel", pw.LocalLabel.ToString());
                pseudowire.AddValue("ReverseLabel", pw.RemoteLabel.ToString());
                pseudowire.AddValue("UseHQos", pw.UseHQos);
                pseudowire.AddValue("Priority", pw.Priority.ToString());
                pseudowire.RefForTag = pw;
                collection.Add(pseudowire);
            }
            return collection;
        }

        public Monitoring ServiceProperties { get; set; }

        /// <summary>
        /// Builds a single row for the created service. ServiceType holds the translation of
        /// "ServiceWizard" plus the handler's service type. The Ethernet type and VLAN columns are
        /// always added, as empty strings where they do not apply, so the row always has the same
        /// columns.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetServicePropertiesTable(ServiceWizardDataHandler handler)
        {
            var service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(handler.CreatedService);
            var serviceCollection = new ObservableCollection<ElementPropertyRowTag>();
            var row = new ElementPropertyRowTag(service);
            row.AddValue("ServiceName", handler.ServiceName);
            row.AddValue("ServiceType", GuiTranslation.Translate("ServiceWizard" + handler.ServiceType, ModuleType.Wizard));
            row.AddValue("Priority", handler.ServicePriority.ToString());
            row.AddValue("PacketSize", handler.AveragePacketSize.ToString());
            if (handler.WizardData is NetworkConfigurator.ServiceWizardEthernetWizardData)
            {
                var cast = new DatahandlerServiceWizardEthernet(handler.WizardData);
                if (cast.VlanBased)
                {
                    row.AddValue("EthernetType", GuiTranslation.Translate("ServiceWizardLabelEthernetUsageVLANBased", ModuleType.Wizard));
                    // When any per-node VLAN entry exists the column shows "Multiple"; otherwise
                    // it shows DefaultVlan.
                    if (cast.VlanPerNode.Any())
                    {
                        row.AddValue("UsedVlanId", "Multiple");
                    }
                    else
                    {
                        row.AddValue("UsedVlanId", cast.DefaultVlan.ToString());
                    }
                }
                else
                {
                    row.AddValue("EthernetType", GuiTranslation.Translate("ServiceWizardLabelEthernetUsagePortBased", ModuleType.Wizard));
                    row.AddValue("UsedVlanId", "");
                }
            }
            else
            {
                row.AddValue("EthernetType", "");
                row.AddValue("UsedVlanId", "");
            }

            // Sticky MAC stays disabled unless the MAC limit wizard is found and its info
            // implements IMacToMiniAppInfo. That wizard's data is cleared before it is asked about
            // this service.
            var macLimitWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("GuiXtranMacLimitWizard");
            var stickyMacEnabled = false;
            if (macLimitWizard != null)
            {
                macLimitWizard.WizardData.ClearAllData();
                if (macLimitWizard.GetWizardInfo() is IMacToMiniAppInfo wizard)
                {
                    stickyMacEnabled = wizard.RetrieveStickyMacForService(service);
                }
            }
            var stickyMacTranslation = stickyMacEnabled
                ? GuiTranslation.Translate("CommonEnabled", ModuleType.MainApp)
                : GuiTranslation.Translate("CommonDisabled", ModuleType.MainApp);
            row.AddValue("StickyMac", stickyMacTranslation);

            serviceCollection.Add(row);
            return serviceCollection;
        }

        /// <summary>
        /// True when any service row's ServiceType value equals "Ethernet". It reads
        /// ServiceProperties, so that table must be built before this is called, as the constructor
        /// does.
        /// </summary>
        public bool IsEthernetService
        {
            get
            {
                return ServiceProperties.Collection.Any(row => row.ColumnValues["ServiceType"].Value == "Ethernet");
            }
        }

        public Monitoring PacketSize { get; set; }

        /// <summary>
        /// Builds three rows, tagged small, medium and large. The SmallPackets preset forces
        /// 100/0/0 percent and LargePackets forces 0/0/100. Any other preset keeps the handler's
        /// custom percentages, so custom 20/50/30 stays 20/50/30.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetPacketSizePropertiesTable(ServiceWizardDataHandler handler)
        {
            var packetSizeCollection = new ObservableCollection<ElementPropertyRowTag>();
            var smallPackets = handler.CustomPacketSizeSmallPacketsPercentage;
            var mediumPackets = handler.CustomPacketSizeMediumPacketsPercentage;
            var largePackets = handler.CustomPacketSizeLargePacketsPercentage;

            switch (handler.PacketSize)
            {
                case PacketSizePreset.SmallPackets:
                    smallPackets = 100;
                    mediumPackets = 0;
                    largePackets = 0;
                    break;
                case PacketSizePreset.LargePackets:
                    smallPackets = 0;
                    mediumPackets = 0;
                    largePackets = 100;
                    break;
            }
            var service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(handler.CreatedService);

            var smallPacketsRow = new ElementPropertyRowTag(service, "small");
            smallPacketsRow.AddValue("Mode", GuiTranslation.Translate("ServiceWizardComboSmallPackets", ModuleType.Wizard));
            smallPacketsRow.AddValue("Percentage", smallPackets.ToString());
            // The small row always shows a size of 64, the medium row uses the custom medium size
            // and the large row uses the service's maximum frame size.
            smallPacketsRow.AddValue("PacketSize", 64.ToString());
            packetSizeCollection.Add(smallPacketsRow);

            var mediumPacketsRow = new ElementPropertyRowTag(service, "medium");
            mediumPacketsRow.AddValue("Mode", GuiTranslation.Translate("ServiceWizardComboCustomPackets", ModuleType.Wizard));
            mediumPacketsRow.AddValue("Percentage", mediumPackets.ToString());
            mediumPacketsRow.AddValue("PacketSize", handler.CustomPacketSizeMediumPacketsSize.ToString());
            packetSizeCollection.Add(mediumPacketsRow);

            var largePacketsRow = new ElementPropertyRowTag(service, "large");
            largePacketsRow.AddValue("Mode", GuiTranslation.Translate("ServiceWizardComboLargePackets", ModuleType.Wizard));
            largePacketsRow.AddValue("Percentage", largePackets.ToString());
            largePacketsRow.AddValue("PacketSize", handler.ServiceMaximumFrameSize.ToString());
            packetSizeCollection.Add(largePacketsRow);

            return packetSizeCollection;
        }


        public ServicePropertiesControlVM(WCFWizardData data, IMyGraphBase graph, bool performRefresh = true)
        {
            var serviceHandler = new ServiceWizardDataHandler(data);
            this.ServiceProperties = new Monitoring("ServiceProperties")
            {
                Collection = GetServicePropertiesTable(serviceHandler)
            };

            this.PseudoWire = new Monitoring("PseudoWire")
            {
                Collection = GetPseudoWireTable(serviceHandler),
                ItsFollowMe = new PseudoWireFollowMe(graph, serviceHandler)
            };

            // The packet size table exists only for Ethernet services and is hidden for child
            // services; otherwise PacketSize stays null.
            if (IsEthernetService)
            {
                this.PacketSize = new Monitoring("PacketSize")
                {
                    Collection = GetPacketSizePropertiesTable(serviceHandler)
                };
                this.PacketSize.IsVisible = !serviceHandler.IsChildService;
                this.Tables.Add(this.PacketSize);
            }

            this.Tables.Add(this.ServiceProperties);
            this.Tables.Add(this.PseudoWire);

            // Unlike ServiceMonitoringControlVM, this view calls CheckFirstTable only when a
            // refresh is requested.
            if (performRefresh)
            {
                Refresh();
                CheckFirstTable();
            }
        }

        /// <summary>
        /// This method gets called by the <see cref="BaseControl"/> and the <see cref="MonitoringControlVM"/>
        /// to free all backend-data related to this view model. Therefore any instances used inside of this view model must be released here.
        /// </summary>
        protected override void OnDispose()
        {
            // Any exception from clearing the follow-me or from base disposal is logged and not
            // rethrown.
            try
            {
                this.PseudoWire.ItsFollowMe.Clear();

                base.OnDispose();
            }
            // we only want to log the exception, do not throw it and do not let it propagate!
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, e.ToString());
            }
        }

        /// <summary>
        /// Follow-me handler for the pseudowire table. It keeps the graph view model and the data
        /// handler, plus a label style and an edge label model for labels drawn on the graph.
        /// </summary>
        internal class PseudoWireFollowMe : FollowMe
        {
            private IMyGraphBase graphBaseVM;
            private ServiceWizardDataHandler serviceDataHandler;

            private ILabelStyle labelStyle;
            private RotatedSideSliderEdgeLabelModel labelModel;
            private List<ILabel> labelViews = new List<ILabel>();

            public PseudoWireFollowMe(IMyGraphBase graph, ServiceWizardDataHandler handler)
            {
                this.graphBaseVM = graph;
                this.serviceDataHandler = handler;
                this.labelStyle = new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 10, System.Windows.Media.Brushes.Black);
                this.labelModel = new RotatedSideSliderEdgeLabelModel(2.0, 0, false, true);
            }

            public override void HandleFollowMe()
            {
                // After Clear, or when no graph control exists, the row is only un-highlighted and
                // nothing on the graph is touched.
                if (null == this.graphBaseVM || null == this.graphBaseVM.ItsGraphControl)
                {
                    this.RowFollowMe.RowHighlighted = false;
                    return;
                }

                ((yWorks.yFiles.UI.GraphControl)this.graphBaseVM.ItsGraphControl).HighlightPaintManager.ClearHighlights();

                // Each label recorded in labelViews is removed from the graph view model. The list
                // is then emptied so the same labels are not removed again on the next call.
                foreach (var label in this.labelViews)
                {
                    this.graphBaseVM.ItsGraphVM.Remove(label);
                }
                this.labelViews.Clear();
            }

            /// <summary>
            /// Only drops the graph reference, so later HandleFollowMe calls take the early return.
            /// </summary>
            public override void Clear()
            {
                this.graphBaseVM = null;
            }
        }
    }
}
