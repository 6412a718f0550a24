namespace BELROBEX.Gui.WizardService
{
    using BELROBEX.Common;
    using BELROBEX.GUIModel;
    using BELROBEX.EvveLia;
    using BELROBEX.GuiRD;
    using BELROBEX.NetworkConfigurator.Service;
    using BELROBEX.NetworkConfigurator.ServiceWizard;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Row tag for the multiple-selection row of the wizard grid. It holds one set of ingress,
    /// egress and port VLAN values meant for every selected port; its setters only store the value
    /// and raise change notifications, since UpdateMultipleSelection has an empty body.
    /// </summary>
    public class MultipleSelectionTag : RowTag
    {
        private readonly WizardVlanTagUntagSelectionViewModel itsVM;

        private List<object> selectedMultipleSelectionElements;

        private bool portBased;
        
        private int ingressUntagged;
        
        private int ingressUntaggedSelection;
        
        private int ingressPriorityTagged;
        
        private int ingressPriorityTaggedSelection;
        
        private int ingressDoubleTagged;
        
        private int ingressDoubleTaggedSelection;
        
        private int egressMode;

        private string egressModeString;

        private int egressModeSelection;

        /// <summary>
        /// -1 marks an option that cannot be set here; the setters compare against it to refuse
        /// changes.
        /// </summary>
        private int egressVlanSelection = -1; // Not available option
        
        /// <summary>
        /// Egress mode value meaning the port's egress is controlled by another service. While
        /// egressMode equals it, MsEgressModeSelection ignores every write and
        /// MsEgressModeIsConfigurable returns false.
        /// </summary>
        private readonly int egressControlledByOtherService = -1; // Not available option

        private int egressVlan;
     
        private int portVlan;

        private bool portVlanIsConfigurable;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultipleSelectionTag"/> class. 
        /// Constructor
        /// </summary>
        /// <param name="vm">
        /// The view model.
        /// </param>
        /// <param name="doubleTagSupported">
        /// The double Tag Support.
        /// </param>
        /// <param name="portBased">
        /// The port based.
        /// </param>
        /// <param name="serviceVlan">
        /// The service VLAN.
        /// </param>
        public MultipleSelectionTag(WizardVlanTagUntagSelectionViewModel vm, bool doubleTagSupported, bool portBased, int serviceVlan)
        {
            this.itsVM = vm;
            this.MultipleSelectionPortAddresses = new List<Address>();
            this.selectedMultipleSelectionElements = new List<object>();
            this.portBased = portBased;
            this.ingressUntagged = 0;
            this.ingressUntaggedSelection = 0;
            this.ingressPriorityTagged = 0;
            this.ingressPriorityTaggedSelection = 0;
            // -1 marks double-tagged ingress as not configurable, so
            // MsIngressDoubleTaggedSelection ignores writes when double tagging is not supported.
            this.ingressDoubleTagged = doubleTagSupported ? 1 : -1;
            this.ingressDoubleTaggedSelection = 0;
            this.egressMode = 0;
            // The egress mode value is mapped to its combo box index by the view model. The next
            // assignment indexes EgressConversionModeItems with that index, so the mapping must
            // return a valid index for mode 0.
            this.egressModeSelection = this.itsVM.EgressModeToSelection(this.egressMode);
            // In port-based mode the egress VLAN starts at 0; otherwise it takes the service VLAN.
            this.egressVlan = !this.portBased ? serviceVlan : 0;
            this.egressVlanSelection = -1;
            // egressModeSelection has to be set before this line because it is the list index.
            this.egressModeString = this.EgressConversionModeItems[this.egressModeSelection];
            // This overwrites the -1 from two lines above. A service VLAN of -1 falls back to VLAN
            // 2, so with serviceVlan = -1 the egress VLAN shown starts at 2.
            this.egressVlanSelection = serviceVlan != -1 ? serviceVlan : 2;
            // Port VLAN is editable only when the service is not port based.
            this.portVlanIsConfigurable = !this.portBased;
            this.portVlan = serviceVlan;
        }

        /// <summary>
        /// This property contains the port addresses that have been selected in case
        /// more than one ports have been selected. This is need to store multiple selection port address correctly in ServiceWizardVM.
        /// </summary>
        public List<Address> MultipleSelectionPortAddresses { get; private set; }

        /// <summary>
        /// Gets or sets the multiple selection elements.
        /// </summary>
        public List<IElement> MultipleSelectionElements 
        {
            // This is rebuilt from the view model's selectable ports on every read, so the caller
            // gets a new list each time. Addresses with no configured element, and back-end ports,
            // are left out.
            get 
            {
                // Convert List<Address> over the network elements into a List<IElement>
                var networkelements = new List<IElement>();

                // Convert Addresses into Network Elements            
                foreach (var address in this.itsVM.ListOfSelectablePorts)
                {
                    var element = Statics.ItsIModel.ModelGetConfiguredElement<Port>(address);
                    // A null check comes first, so addresses that have no configured Port element
                    // are skipped instead of dereferenced.
                    if (element != null && (element as Port).IsBackEndPort() == false)
                    {
                        networkelements.Add(element);
                    }
                }

                return networkelements;
            }

            // Left empty on purpose in the sense that the list is always derived from the view
            // model; a binding that writes to it has no effect.
            set 
            {
              
            } 
        }

        /// <summary>
        /// Gets or sets the selected multiple selection elemets.
        /// </summary>
        public List<object> SelectedMultipleSelectionElements
        {
            get
            {
                return this.selectedMultipleSelectionElements;
            }

            // Replaces the selection and rebuilds MultipleSelectionPortAddresses from the Port
            // items in it, so the address list always mirrors the latest selection. Items that are
            // not ports are dropped.
            set
            {
                this.selectedMultipleSelectionElements = value;
                this.MultipleSelectionPortAddresses.Clear();
                // This loop reads the value that was just stored, so a null assignment throws
                // here.
                foreach (var element in this.SelectedMultipleSelectionElements)
                {
                    if (element is Port)
                    {
                        this.MultipleSelectionPortAddresses.Add((element as NetworkElementGui).ElementAddress);
                    }
                }

                // Raised so that the UI can refresh a count of the selected items.
                this.OnPropertyChanged("SelectedCount");
            }
        }

        /// <summary>
        /// The combo box index is the ingress mode: index 0 is drop and index 1 is tag. The
        /// Ms*Selection fields index into this list.
        /// </summary>
        public List<string> IngressConversionItems
        {
            get
            {
                var speed1 = GuiTranslation.Translate("VlanTagUntagDrop", ModuleType.MainApp);
                var speed2 = GuiTranslation.Translate("VlanTagUntagTag", ModuleType.MainApp);
                return new List<string> { speed1, speed2 };
            }
        }

        public List<string> EgressConversionModeItems
        {
            get
            {
                return this.itsVM.EgressConversionModeItems;
            }
        }

        /// <summary>
        /// Set and Get the multiple selection 'Untagged' value.
        /// </summary>
        public int MsIngressUntaggedSelection
        {
            get
            {
                return this.ingressUntaggedSelection;
            }

            set
            {
                // A selection of -1 (no combo box item) and an untagged option that cannot be
                // configured are both ignored, and the last valid index is kept.
                if (value == -1 || this.ingressUntagged == -1)
                {
                    return;
                }

                this.ingressUntaggedSelection = value;
                this.UpdateMultipleSelection();
                this.OnPropertyChanged("MsIngressUntagged");
            }
        }

        /// <summary>
        /// Gets Multiple Selection 'Untagged'  
        /// </summary>
        public string MsIngressUntagged
        {
            get
            {
                // Throws if ingressUntaggedSelection is outside 0..1; the setter never stores -1,
                // which keeps it in range.
                return this.IngressConversionItems[this.ingressUntaggedSelection];
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets a value indicating whether Multiple Selection 'Untagged' is configurable  
        /// </summary>
        public bool MsIngressUntaggedIsConfigurable
        {
            get
            {
                // Configurable only if the option is available and the service is not port based.
                return this.ingressUntagged != -1 && !this.portBased;
            }
        }

        /// <summary>
        /// Gets Multiple Selection 'Priority Tagged'  
        /// </summary>
        public string MsIngressPriorityTagged
        {
            get
            {
                return this.IngressConversionItems[this.ingressPriorityTaggedSelection];
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets a value indicating whether Multiple Selection 'Priority Tagged' is configurable  
        /// </summary>
        public bool MsIngressPriorityTaggedIsConfigurable
        {
            get
            {
                return this.ingressPriorityTagged != -1 && !this.portBased;
            }
        }

        /// <summary>
        /// Set and Get the Multiple Selection Ingress Priority Tagged state.
        /// Only update Ingress Priority Tagged state if it's configurable.
        /// Update the selected Ingress Priority Tagged state name and index.
        /// </summary>
        public int MsIngressPriorityTaggedSelection
        {
            get
            {
                return this.ingressPriorityTaggedSelection;
            }

            set
            {
                // Same guard as for the untagged selection: -1 input or an option marked -1 leaves
                // the state unchanged.
                if (value == -1 || this.ingressPriorityTagged == -1)
                {
                    return;
                }

                this.ingressPriorityTaggedSelection = value;
                this.UpdateMultipleSelection();
                this.OnPropertyChanged("MsIngressPriorityTagged");
            }
        }

        /// <summary>
        /// Gets Multiple Selection 'Double Tagged'  
        /// </summary>
        public string MsIngressDoubleTagged
        {
            get
            {
                return this.IngressConversionItems[this.ingressDoubleTaggedSelection];
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets a value indicating whether Multiple Selection 'Double Tagged' is configurable  
        /// </summary>
        public bool MsIngressDoubleTaggedIsConfigurable
        {
            get
            {
                return this.ingressDoubleTagged != -1 && !this.portBased;
            }
        }

        /// <summary>
        /// Set and Get the Ingress Double Tagged state.
        /// Only update Ingress Double Tagged state if it's configurable.
        /// Update the selected Ingress Double Tagged state name and index.
        /// </summary>
        public int MsIngressDoubleTaggedSelection
        {
            get
            {
                return this.ingressDoubleTaggedSelection;
            }

            set
            {
                // When double tagging is unsupported the constructor sets ingressDoubleTagged to
                // -1, which blocks every write here.
                if (value == -1 || this.ingressDoubleTagged == -1)
                {
                    return;
                }

                this.ingressDoubleTaggedSelection = value;
                this.UpdateMultipleSelection();
                this.OnPropertyChanged("MsIngressDoubleTagged");
            }
        }

        /// <summary>
        /// Set and Get the Multiple Selection Egress Ingress Mode.
        /// </summary>
        public string MsEgressMode
        {
            get
            {
                return this.egressModeString;
            }

            set
            {
                if (value != this.egressModeString)
                {
                    this.egressModeString = value;
                    this.OnPropertyChanged("MsEgressMode");
                    this.OnPropertyChanged("MsEgressVlan");
                }
            }
        }

        /// <summary>
        /// Set and Get the Multiple Selection Egress Ingress Mode State.
        /// Update the selected Egress Modestate name and index.
        /// </summary>
        public int MsEgressModeSelection
        {
            get
            {
                return this.egressModeSelection;
            }

            set
            {
                // Rejects writes of -1 and any write while another service controls egress.
                if (value == this.egressControlledByOtherService || this.egressMode == this.egressControlledByOtherService)
                {
                    return;
                }

                this.egressModeSelection = value;

                // For modes that restore the VLAN tag, the stored egress VLAN is shown again when
                // the service is not port based; in port-based mode it is shown as 0.
                if (this.itsVM.EgressModeSelectionWithRestoreVlanTag(this.egressModeSelection))
                {
                    this.egressVlanSelection = !this.portBased ? this.egressVlan : 0;
                }
                else if (this.portBased && (this.itsVM.EgressSelectionToMode[this.egressModeSelection] == (int)EthernetDefines.VlanTagConversionMode.DoubleTag
                    || this.itsVM.EgressSelectionToMode[this.egressModeSelection] == (int)EthernetDefines.VlanTagConversionMode.OtherTag))
                {
                    // Port Based Push or Translate
                    this.egressVlanSelection = this.egressVlan > 0 ? this.egressVlan : 2;
                    // Only a negative egressVlan is replaced by the shown value; an egressVlan of
                    // 0 keeps 0 while 2 is shown.
                    if (this.egressVlan < 0)
                    {
                        this.egressVlan = this.egressVlanSelection;
                    }
                }

                // Runs after the egress VLAN branch so that the MsEgressVlan notifications raised
                // by MsEgress Mode and by this setter carry the updated value.
                this.MsEgressMode = this.EgressConversionModeItems[this.egressModeSelection];
                this.UpdateMultipleSelection();
                this.OnPropertyChanged("MsEgressModeString");
                this.OnPropertyChanged("MsEgressModeIsConfigurable");
                this.OnPropertyChanged("MsEgressVlanIsConfigurable");
                this.OnPropertyChanged("MsEgressVlan");
            }
        }

        /// <summary>
        /// Gets a value indicating whether Multiple Selection Egress Ingress Mode is configurable  
        /// </summary>
        public bool MsEgressModeIsConfigurable
        {
            get
            {
                return this.egressMode != this.egressControlledByOtherService;
            }
        }

        /// <summary>
        /// Set and Get the Multiple Selection Egress Vlan Tag state  
        /// </summary>
        public int MsEgressVlan
        {
            get
            {
                return this.egressVlanSelection;
            }

            set
            {
                // An egressVlan of -1 marks the egress VLAN as not available, so writes are
                // ignored.
                if (this.egressVlan != -1)
                {
                    this.egressVlanSelection = value;
                    this.UpdateMultipleSelection();
                    this.OnPropertyChanged("MsEgressVlan");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether Multiple Selection Egress Vlan Tag is configurable  
        /// </summary>
        public bool MsEgressVlanIsConfigurable
        {
            get
            {
                // The egress VLAN is editable only when it is available, when double tagging is
                // supported or the service is port based, and when the selected mode is Add,
                // Translate or Merge. These are compared as WizardEgressMode values against the
                // combo box index, not the mapped mode.
                if (this.egressVlan == -1
                    || (!this.itsVM.IsDoubleTaggingSupported && !this.portBased)
                    || !(this.egressModeSelection == (int)WizardEgressMode.Add
                          || this.egressModeSelection == (int)WizardEgressMode.Translate
                          || this.egressModeSelection == (int)WizardEgressMode.Merge))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Set and Get the 'Ethernet Port' state.
        /// Update the visibility of the selected vlan combobox in Ethernet Port cell in the UI grid.
        /// </summary>
        public int MsPortVlan
        {
            get
            {
                return this.portVlan;
            }

            set
            {
                // Writes are dropped when the port VLAN is not configurable, which the constructor
                // sets for port-based services.
                if (this.MsPortVlanIsConfigurable)
                {
                    this.portVlan = value;
                    this.UpdateMultipleSelection();
                    this.OnPropertyChanged("MsPortVlan");
                    // Raises a change for "MsIngressConversionItems", a name no member of this
                    // class has; IngressConversionItems here does not contain the port VLAN
                    // anyway.
                    this.OnPropertyChanged("MsIngressConversionItems");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether Multiple Selection 'Port Vlan' is config urable.
        /// </summary>
        public bool MsPortVlanIsConfigurable
        {
            get
            {
                return this.portVlanIsConfigurable;
            }

            set
            {
                this.portVlanIsConfigurable = value;
            }
        }

        private void UpdateMultipleSelection()
        {
        }
    }
}
