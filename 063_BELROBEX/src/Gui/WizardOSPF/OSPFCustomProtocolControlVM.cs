/*
 * Builds a two-level list of OSPF protocols grouped under their autonomous system. For the
 * selected autonomous system, it supplies a properties control and draws its graph.
 * UpdateProtocols fills Protocols with one header row per autonomous system and protocol rows
 * whose ParentId names that system. GetPropertiesControl and RetrieveGraph then take the rows
 * whose ParentId equals the Id of SelectedRowTag. RetrieveGraph stores the OSPF wizard info in a
 * field that RemoveGraphEvents uses, so RemoveGraphEvents does nothing until a graph has been
 * retrieved with at least one protocol.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BELROBEX.Gui.VRF;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardOSPF
{
    #region Menu
    /// <summary>
    /// Implements ICustomProtocolControl for OSPF. The create, modify and delete commands are only
    /// stored here and raise a property change when set; ShowTypeGraphCommand and
    /// SelectedProtocolRowTagCommand are plain auto-properties.
    /// </summary>
    public class OSPFCustomProtocolControlVM : BaseControl, ICustomProtocolControl
    {
        /// <summary>
        ///   Gets or sets SelectedProtocol
        /// </summary>
        public Protocol SelectedProtocol { get; set; }

        /// <summary>
        ///   Gets or sets the create command
        /// </summary>
        public ICommand CreateCommand
        {
            get
            {
                return this.createCommand;
            }

            set
            {
                this.createCommand = value;
                this.OnPropertyChanged("CreateCommand");
            }
        }

        /// <summary>
        ///   Gets or sets the modify command
        /// </summary>
        public ICommand ModifyCommand
        {
            get
            {
                return this.modifyCommand;
            }

            set
            {
                this.modifyCommand = value;
                this.OnPropertyChanged("ModifyCommand");
            }
        }

        /// <summary>
        ///   Gets or sets the delete command
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return this.deleteCommand;
            }

            set
            {
                this.deleteCommand = value;
                this.OnPropertyChanged("DeleteCommand");
            }
        }

        /// <summary>
        ///   Gets or sets the protocol rows
        /// </summary>
        public ObservableCollection<ProtocolRowTag> Protocols { get; } = new ObservableCollection<ProtocolRowTag>();

        /// <summary>
        /// Gets or sets the custom protocol command.
        /// </summary>
        public ICommand SelectedProtocolRowTagCommand { get; set; }

        /// <summary>
        /// Names of autonomous systems that already have a header row in Protocols, so that each
        /// system gets exactly one header.
        /// </summary>
        private readonly List<string> autonomousSystemsNames = new List<string>();

        /// <summary>
        /// Updates the protocols.
        /// </summary>
        /// <param name="protocolRowTags">The protocol row tags.</param>
        public void UpdateProtocols(IList<ProtocolRowTag> protocolRowTags)
        {
            // Both lists are cleared together so the header-tracking names always match the rows
            // now in Protocols.
            this.Protocols.Clear();
            this.autonomousSystemsNames.Clear();
            foreach (ProtocolRowTag protocolRowTag in protocolRowTags)
            {
                var protocol = protocolRowTag.ItsElement as Protocol;
                // A row is dropped entirely, with no header or row, when its element is not a
                // Protocol or its data handler is not an OSPFDataHandler.
                if (protocol == null) { continue; }
                var ospfDataHandler = ((ElementGui)protocol).GetDatahandler(false) as OSPFDataHandler;
                if (ospfDataHandler == null) { continue; }

                // Example: rows A (AS1), B (AS2), C (AS1) give AS1 header, A, AS2 header, B, C,
                // because AS1's header is added only on first sight.
                if (!this.autonomousSystemsNames.Contains(ospfDataHandler.AutonomousSystem))
                {
                    var autonomousRowTag = new ProtocolRowTag(ospfDataHandler.AutonomousSystem)
                    {
                        ElementDisplayName = ospfDataHandler.AutonomousSystem
                    };
                    this.autonomousSystemsNames.Add(ospfDataHandler.AutonomousSystem);
                    this.Protocols.Add(autonomousRowTag);
                }

                // Skips a tag passed twice. ParentId ties the row to its header through the
                // autonomous-system name.
                if (!this.Protocols.Contains(protocolRowTag))
                {
                    protocolRowTag.ParentId = ospfDataHandler.AutonomousSystem;
                    this.Protocols.Add(protocolRowTag);
                }
            }
        }

        /// <summary>
        /// Gets the properties control
        /// </summary>
        /// <returns>The properties-control</returns>
        public BaseControl GetPropertiesControl()
        {
            List<Protocol> selectedProtocols = new List<Protocol>();
            foreach (ProtocolRowTag protocolRowTag in this.Protocols)
            {
                if (protocolRowTag.ItsElement == null) continue;
                // With no selection, Equals(null) is false for every row, so the list stays empty
                // and the method returns null below.
                if (protocolRowTag.ParentId.Equals(this.SelectedRowTag?.Id)) // then the row tag is of the correct autonomous system.
                {
                    selectedProtocols.Add(protocolRowTag.ItsElement as Protocol);
                }
            }

            if (selectedProtocols.Count == 0) return null;
            // The wizard is found by name, built from the first protocol's type element name plus
            // "wizard". The other selected protocols are handed to that same wizard.
            var wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName(((ElementGui)selectedProtocols[0].ProtocolType).GetElementName() + "wizard");
            if (wizard == null)
            {
                return null;
            }

            // Yields null when the wizard info is not a GuiOSPFInfo.
            return (wizard.GetWizardInfo() as GuiOSPFInfo)?.GetPropertiesControlOnAtonomousLevel(selectedProtocols);
        }

        /// <summary>
        /// Gets the monitoring control
        /// </summary>
        /// <returns>The monitoring control</returns>
        public IElementMonitor GetMonitoringControl()
        {
            return null;
        }

        /// <summary>
        /// Removes all graph events.
        /// </summary>
        public void RemoveGraphEvents()
        {
            // guiOspfInfo is only assigned in RetrieveGraph. It is cast to
            // ProtocolWizardToMiniAppInfo to call that type's RemoveGraphEvents.
            if (this.guiOspfInfo != null)
            {
                ((ProtocolWizardToMiniAppInfo)this.guiOspfInfo).RemoveGraphEvents();
            }
        }

        /// <summary>
        /// Retrieves the graph.
        /// </summary>
        /// <param name="graphBase">The graph base.</param>
        public void RetrieveGraph(IMyGraphBase graphBase)
        {
            List<Address> vrfAddresses = new List<Address>();
            List<Protocol> nodeModels = new List<Protocol>();
            // Gathers the distinct protocols of the selected autonomous system and the union of
            // their selected VRF addresses.
            foreach (ProtocolRowTag protocolRowTag in this.Protocols)
            {
                if (protocolRowTag.ItsElement == null) continue;
                if (protocolRowTag.ParentId.Equals(this.SelectedRowTag?.Id)) // then the row tag is of the correct autonomous system.
                {
                    var nodeModel = protocolRowTag.ItsElement as Protocol;
                    if ((nodeModel != null) && (!nodeModels.Contains(nodeModel)))
                    {
                        nodeModels.Add(nodeModel);  // For setting the legenda colors
                    }
                    var ospfDataHandler = (nodeModel?.GetDatahandler(false)) as IOSPFDataHandler;
                    if (ospfDataHandler != null)
                    {
                        // Example: protocol P1 with VRFs {V1, V2} and P2 with {V2, V3} give V1,
                        // V2, V3, each once.
                        foreach (Address vrfAddress in ospfDataHandler.SelectedVRFs.Keys.ToList())
                        {
                            if (!vrfAddresses.Contains(vrfAddress))
                            {
                                vrfAddresses.Add(vrfAddress);
                            }
                        }
                    }
                }
            }

            // Colors the nodes
            var firstNode = nodeModels.FirstOrDefault();
            // When no protocol is under the selection, guiOspfInfo keeps whatever an earlier call
            // stored.
            if (firstNode != null)
            {
                GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(firstNode.GetType().Name);
                // Returning here means neither the VRF graph nor the legend is drawn.
                if (wizard == null) { return; }
                this.guiOspfInfo = wizard.GetWizardInfo() as OspfWizardToMiniAppInfo;
                this.guiOspfInfo?.InitGraph(graphBase);
            }

            // Only the first VirtualRouter in the model is used, and only to locate the VRF wizard
            // that draws the base graph for the collected addresses.
            var vrf = Statics.ItsIModel.GetProtocols().OfType<VirtualRouter>().FirstOrDefault();
            if (vrf != null)
            {
                GuiWizard wizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(vrf.GetType().Name);
                if (wizard == null) { return; }
                var vrfToOspfMiniAppInfo = wizard.GetWizardInfo() as IVrfWizardToMiniAppInfo;
                if (vrfToOspfMiniAppInfo != null)
                {
                    // Layout is switched off here so the graph is laid out once, at the end, after
                    // the OSPF nodes and properties are added.
                    vrfToOspfMiniAppInfo.LayoutOnRetrieveGraph = false; // Don't layout
                    vrfToOspfMiniAppInfo.RetrieveVrfBaseGraph(graphBase, vrfAddresses);
                }
            }

            // Steps run in order: legend, then the node list for the legend colours, then config
            // properties, then layout.
            if (this.guiOspfInfo != null)
            {
                this.guiOspfInfo.AddLegend();
                this.guiOspfInfo.OspfsInGraph.Clear();
                this.guiOspfInfo.OspfsInGraph = nodeModels;
                this.guiOspfInfo.AddConfigProperties();
                this.guiOspfInfo.LayoutGraph();
            }
        }

        /// <summary>
        ///   Gets the selected protocol
        /// </summary>
        public ProtocolRowTag SelectedRowTag
        {
            get
            {
                return this.selectedRowTag;
            }
            set
            {
                // The reference check keeps SelectedProtocolRowTagCommand from running again when
                // the same tag is reassigned.
                if (ReferenceEquals(this.selectedRowTag, value))
                {
                    return;
                }

                this.selectedRowTag = value;
                this.OnPropertyChanged("SelectedRowTag");

                // The command receives the new selection, which may be null.
                if (this.SelectedProtocolRowTagCommand != null)
                    this.SelectedProtocolRowTagCommand.Execute(this.selectedRowTag);
            }
        }

        /// <summary>
        /// Writes the field directly, so unlike the setter it clears the selection without
        /// executing SelectedProtocolRowTagCommand.
        /// </summary>
        public void ResetProtocolSelection()
        {
            this.selectedRowTag = null;
            this.OnPropertyChanged("SelectedRowTag");
        }

        public void UpdateElement(Protocol protocol)
        {
        }

        /// <summary>
        ///   Gets the mode
        /// </summary>
        public ProtocolListMode Mode
        {
            get
            {
                return this.mode;
            }

            set
            {
                // No notification is raised when the mode does not change.
                if (this.mode == value)
                {
                    return;
                }

                this.mode = value;
                this.OnPropertyChanged("Mode");
            }
        }

        /// <summary>
        /// Gets the OSPF graph command to show the graph
        /// </summary>
        public ICommand ShowTypeGraphCommand { get; set; }

        /// <summary>
        /// the protocol.
        /// </summary>
        private ProtocolRowTag selectedRowTag;

        /// <summary>
        ///   API for create command
        /// </summary>
        private ICommand createCommand;

        /// <summary>
        ///   API for modify command
        /// </summary>
        private ICommand modifyCommand;

        /// <summary>
        ///   API for delete command
        /// </summary>
        private ICommand deleteCommand;

        /// <summary>
        ///   the mode
        /// </summary>
        private ProtocolListMode mode;

        /// <summary>
        /// the guiOspfInfo info used for the graphs.
        /// </summary>
        private OspfWizardToMiniAppInfo guiOspfInfo;
    }
    #endregion
}
