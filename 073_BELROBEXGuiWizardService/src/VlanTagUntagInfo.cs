namespace BELROBEX.Gui.WizardService
{
    using System.Collections.Generic;
    using BELROBEX.Common;
    using BELROBEX.GUIModel;
    using BELROBEX.EvveLia;
    using BELROBEX.GuiRD;
    using BELROBEX.NetworkConfigurator.Service;
    using BELROBEX.NetworkConfigurator.ServiceWizard;

    /// <summary>
    /// Row tag for one Ethernet port in the wizard grid. Ingress, egress and port VLAN edits are
    /// pushed to the view model as an EthernetPortVlanTagUntagConfig, and some of them also go to
    /// the view model's sync and check methods.
    /// </summary>
    public class VlanTagUntagInfo : ElementRowTag
    {
        private readonly WizardVlanTagUntagSelectionViewModel itsVM;

        private Address portAddress;

        private bool portBased;

        private int ingressUntagged;

        private Address ingressUntaggedServiceAddress;

        private int ingressUntaggedSelection;

        private int ingressPriorityTagged;

        private Address ingressPriorityTaggedServiceAddress;

        private int ingressPriorityTaggedSelection;

        private int ingressDoubleTagged;

        private Address ingressDoubleTaggedServiceAddress;

        private int ingressDoubleTaggedSelection;

        private int egressMode;

        private string egressModeString;

        private int egressModeSelection;

        private int egressVlanSelection = -1; // Not available option

        /// <summary>
        /// Egress mode value that marks egress as owned by another service; while egressMode equals
        /// it, EgressModeSelection ignores writes.
        /// </summary>
        private readonly int egressControlledByOtherService = -1; // Not available option

        private int egressVlan;

        private int portVlan;

        private bool portVlanIsConfigurable;

        private string cardType;

        private enum IngressType
        {
          Untagged,
          PriorityTagged,
          DoubleTagged
        }

        /// <summary>
        /// Builds the tooltip for an ingress option that is owned by another service. The service
        /// address is appended after ": " when there is one, otherwise only the translated text is
        /// returned.
        /// </summary>
        private string CreateToolTip(IngressType frametype, Address service)
        {
            string message = string.Empty;
            const ModuleType type = ModuleType.Wizard;
            switch (frametype)
            {
                case IngressType.Untagged:
                    message = GuiTranslation.Translate("VlanTagUntagUntaggedFramesToOtherService", type);
                    break;
                case IngressType.PriorityTagged:
                    message = GuiTranslation.Translate("VlanTagUntagPriorityTaggedFramesToOtherService", type);
                    break;
                case IngressType.DoubleTagged:
                    message = GuiTranslation.Translate("VlanTagUntagDoubleTaggedFramesToOtherService", type);
                    break;
            }

            if (service != null)
            {
                return message + ": " + service;
            }

            return message;
        }

        /// <summary>
        /// Gets IngressConversionItems for comboboxes.
        /// </summary>
        public List<string> IngressConversionItems
        {
            get
            {
                // Index 0 is drop and index 1 is tag. The tag text includes the current port VLAN,
                // so PortVlan and PortVlanUpdate raise IngressConversionItems so that the labels
                // are rebuilt.
                var items = new List<string>
                    {
                        GuiTranslation.Translate("VlanTagUntagDrop", ModuleType.MainApp),
                        GuiTranslation.Translate("VlanTagUntagTag", ModuleType.MainApp) + " (VLAN ID " + portVlan + " )"
                    };

                return items;
            }
        }

        /// <summary>
        /// Gets EgressConversionModeItems for comboboxes.
        /// </summary>
        public List<string> EgressConversionModeItems
        {
            get
            {
                return this.itsVM.EgressConversionModeItems;
            }
        }

        /// <summary>
        /// gets the port address.
        /// </summary>
        public string PortAddress
        {
            get
            {
                // Throws if the element had no address when the tag was built.
                return this.portAddress.ToString();
            }
        }

        /// <summary>
        /// gets the card type.
        /// </summary>
        public string CardType
        {
            get
            {
                return this.cardType;
            }

            set
            {
                this.cardType = value;
                this.OnPropertyChanged("CardType");
            }
        }

        /// <summary>
        /// Set and Get the 'Untagged' state.
        /// Update the selected Ingress Untagged state name and index.
        /// </summary>
        public int IngressUntaggedSelection
        {
            get
            {
                return this.ingressUntaggedSelection;
            }

            set
            {
                // Writes of -1, and writes while untagged ingress belongs to another service, are
                // ignored.
                if (value == -1 || this.ingressUntagged == -1)
                {
                    return;
                }

                this.ingressUntaggedSelection = value;
                // The first argument is false for untagged and true for priority tagged, which
                // lets the view model sync the two options for this port; the port's row config is
                // sent afterwards.
                this.itsVM.VMSyncIngressTaggedOptions(false, this.portAddress, value);
                this.OnPropertyChanged("IngressUntagged");
                this.UpdateVlanTagUntagConfigRow();
            }
        }

        /// <summary>
        /// Gets Ingress Untagged state and update.
        /// </summary>
        public string IngressUntagged
        {
            get
            {
                return this.IngressConversionItems[this.ingressUntaggedSelection];
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets a value indicating whether IngressUntagged is configurable
        /// </summary>
        public bool IngressUntaggedIsConfigurable
        {
            get
            {
                return this.ingressUntagged != -1 && !this.portBased;
            }
        }

        /// <summary>
        /// Gets IngressUntaggedToolTip.
        /// </summary>
        public string IngressUntaggedToolTip { get; set; }

        /// <summary>
        /// Get and Set the Ingress Priority Tagged state, update its value and
        /// Only update it if it's configurable.
        /// </summary>
        public string IngressPriorityTagged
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
        /// Gets a value indicating whether IngressPriorityTagged is configurable.
        /// </summary>
        public bool IngressPriorityTaggedIsConfigurable
        {
            get
            {
                return this.ingressPriorityTagged != -1 && !this.portBased;
            }
        }

        /// <summary>
        /// Set and Get the Ingress Priority Tagged state.
        /// Only update Ingress Priority Tagged state if it's configurable.
        /// Update the selected Ingress Priority Tagged state name and index.
        /// </summary>
        public int IngressPriorityTaggedSelection
        {
            get
            {
                return this.ingressPriorityTaggedSelection;
            }

            set
            {
                if (value == -1 || this.ingressPriorityTagged == -1)
                {
                    return;
                }

                this.ingressPriorityTaggedSelection = value;
                this.itsVM.VMSyncIngressTaggedOptions(true, this.portAddress, value);
                this.OnPropertyChanged("IngressPriorityTagged");
                this.UpdateVlanTagUntagConfigRow();
            }
        }

        /// <summary>
        /// Gets IngressPriorityTaggedToolTip.
        /// </summary>
        public string IngressPriorityTaggedToolTip { get; set; }

        /// <summary>
        /// Get and Set the Ingress Double Tagged state, update its value and
        /// Only update it if it's configurable.
        /// </summary>
        public string IngressDoubleTagged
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
        /// Gets a value indicating whether IngressDoubleTagged is configurable.
        /// </summary>
        public bool IngressDoubleTaggedIsConfigurable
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
        public int IngressDoubleTaggedSelection
        {
            get
            {
                return this.ingressDoubleTaggedSelection;
            }

            set
            {
                if (value == -1 || this.ingressDoubleTagged == -1)
                {
                    return;
                }

                // Unlike the untagged and priority-tagged setters, this does not call
                // VMSyncIngressTaggedOptions.
                this.ingressDoubleTaggedSelection = value;
                this.OnPropertyChanged("IngressDoubleTagged");
                this.UpdateVlanTagUntagConfigRow();
            }
        }

        /// <summary>
        /// Gets IngressDoubleTaggedToolTip.
        /// </summary>
        public string IngressDoubleTaggedToolTip { get; set; }

        /// <summary>
        /// Set and Get the Egress Ingress Mode
        /// </summary>
        public string EgressMode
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
                    this.OnPropertyChanged("EgressMode");
                    this.OnPropertyChanged("EgressModeString");
                }
            }
        }

        /// <summary>
        /// Set and Get the Egress Ingress Mode State.
        /// Update the selected Egress Modestate name and index.
        /// </summary>
        public int EgressModeSelection
        {
            get
            {
                return this.egressModeSelection;
            }

            set
            {
                // Writes of -1 are rejected, and so are all writes while another service controls
                // egress.
                if (value == this.egressControlledByOtherService || this.egressMode == this.egressControlledByOtherService)
                {
                    return;
                }

                this.egressModeSelection = value;

                if(this.itsVM.EgressModeSelectionWithRestoreVlanTag(this.egressModeSelection))
                {
                    // For modes that restore the VLAN tag, the stored egress VLAN is shown again
                    // when the service is not port based; in port-based mode it is shown as 0.
                    this.egressVlanSelection = !this.portBased ? this.egressVlan : 0;
                }
                else if (this.portBased && (this.itsVM.EgressSelectionToMode[this.egressModeSelection] == (int)EthernetDefines.VlanTagConversionMode.DoubleTag
                    || this.itsVM.EgressSelectionToMode[this.egressModeSelection] == (int)EthernetDefines.VlanTagConversionMode.OtherTag))
                {
                    // Port Based Push or Translate
                    this.egressVlanSelection = this.egressVlan > 0 ? this.egressVlan : 2;
                    // Only a negative egressVlan takes the shown value; 0 stays 0.
                    if (this.egressVlan < 0)
                    {
                        this.egressVlan = this.egressVlanSelection;
                    }
                }

                // Set before the row update so that the config sent to the view model is built
                // from the new selection and egress VLAN.
                this.EgressMode = this.EgressConversionModeItems[this.egressModeSelection];
                this.UpdateVlanTagUntagConfigRow();
                this.OnPropertyChanged("EgressModeSelection");
                this.OnPropertyChanged("EgressModeIsConfigurable");
                this.OnPropertyChanged("EgressVlanIsConfigurable");
                this.OnPropertyChanged("EgressVlan");
            }
        }

        /// <summary>
        /// Gets a value indicating whether EgressMode is configurable
        /// </summary>
        public bool EgressModeIsConfigurable
        {
            get
            {
                return this.egressMode != this.egressControlledByOtherService;
            }
        }

        /// <summary>
        /// Set and Get the Egress Vlan Tag state
        /// </summary>
        public int EgressVlan
        {
            get
            {
                return this.egressVlanSelection;
            }

            set
            {
                // An egressVlan of -1 marks the egress VLAN as unavailable, so writes are ignored.
                if (this.egressVlan != -1)
                {
                    this.egressVlanSelection = value;
                    // The view model checks the new egress VLAN against this port's full config
                    // before the row itself is updated.
                    this.itsVM.CheckUpdatePortEgressVlan(this.portAddress, this.GetEthernetPortVlanTagUntagConfig());
                    this.UpdateVlanTagUntagConfigRow();
                    this.OnPropertyChanged("EgressVlan");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether EgressVlan is configurable
        /// </summary>
        public bool EgressVlanIsConfigurable
        {
            get
            {
                // Editable only when the egress VLAN is available, when double tagging is
                // supported or the service is port based, and when the selected combo box index is
                // Add, Translate or Merge.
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
        public int PortVlan
        {
            get
            {
                return this.portVlan;
            }

            set
            {
                if (this.PortVlanIsConfigurable)
                {
                    this.portVlan = value;
                    // The VLAN is checked for this port first, then the view model updates this
                    // row and the rows of dependent ports.
                    this.itsVM.CheckUpdatePortVlan(this.portAddress, this.portVlan, this.GetEthernetPortVlanTagUntagConfig());
                    this.itsVM.VMUpdateVlanTagUntagConfigRowAndDependentPorts(this.portAddress, this.portVlan);
                    this.OnPropertyChanged("PortVlan");
                    this.OnPropertyChanged("IngressConversionItems");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether Port Vlan is config urable.
        /// </summary>
        public bool PortVlanIsConfigurable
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

        /// <summary>
        /// Update its value and raise property changed.
        /// </summary>
        public int PortVlanUpdate
        {
            // Write-only entry point for the view model. It skips the PortVlanIsConfigurable check
            // and the view model calls, so setting it does not trigger another round of
            // dependent-port updates.
            set
            {
                this.portVlan = value;
                this.OnPropertyChanged("PortVlan");
                this.OnPropertyChanged("IngressConversionItems");
            }
        }

        /// <summary>
        /// Ingress options that cannot be configured, either because another service owns them or
        /// because the service is port based, are sent as -1 cast to IngressConvertMode. The
        /// service addresses are passed unchanged and may be null.
        /// </summary>
        private EthernetPortVlanTagUntagConfig GetEthernetPortVlanTagUntagConfig()
        {
            return new EthernetPortVlanTagUntagConfig(
                this.portAddress,
                (EthernetDefines.IngressConvertMode)(this.IngressUntaggedIsConfigurable ? this.IngressUntaggedSelection : -1),
                this.ingressUntaggedServiceAddress != null ? this.ingressUntaggedServiceAddress : null,
                (EthernetDefines.IngressConvertMode)(this.IngressPriorityTaggedIsConfigurable ? this.IngressPriorityTaggedSelection : -1),
                this.ingressPriorityTaggedServiceAddress != null ? this.ingressPriorityTaggedServiceAddress : null,
                (EthernetDefines.IngressConvertMode)(this.IngressDoubleTaggedIsConfigurable ? this.IngressDoubleTaggedSelection : -1),
                this.ingressDoubleTaggedServiceAddress != null ? this.ingressDoubleTaggedServiceAddress : null,
                (EthernetDefines.VlanTagConversionMode)this.itsVM.EgressSelectionToMode[this.EgressModeSelection],
                this.EgressVlan);
        }

        private void UpdateVlanTagUntagConfigRow()
        {
            EthernetPortVlanTagUntagConfig config = this.GetEthernetPortVlanTagUntagConfig();
            this.itsVM.UpdatePortVlanTagUntagConfig(this.portAddress, config);
        }

        private void UpdateVlanTagUntagConfigRowAndDependentPorts()
        {
            this.itsVM.VMUpdateVlanTagUntagConfigRowAndDependentPorts(this.portAddress, this.portVlan);
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="vm">
        /// The view model.
        /// </param>
        /// <param name="elementPort">
        /// The port element.
        /// </param>
        /// <param name="ingressUntagged">
        /// The ingress untagged value.
        /// </param>
        /// <param name="ingressUntaggedServiceAddress">
        /// The ingress untagged servies address.
        /// </param>
        /// <param name="ingressPriorityTagged">
        /// The ingress priority tagged value.
        /// </param>
        /// <param name="ingressPriorityTaggedServiceAddress">
        /// The ingress priority tagged service address.
        /// </param>
        /// <param name="ingressDoubleTagged">
        /// The ingress double tagged value.
        /// </param>
        /// <param name="ingressDoubleTaggedServiceAddress">
        /// The ingress double tagged service address.
        /// </param>
        /// <param name="egressVlanMode">
        /// The egress vlan mode.
        /// </param>
        /// <param name="egressVlan">
        /// The egress vlan.
        /// </param>
        /// <param name="portBased">
        /// The port based.
        /// </param>
        public VlanTagUntagInfo(WizardVlanTagUntagSelectionViewModel vm, IElement elementPort, int ingressUntagged, Address ingressUntaggedServiceAddress, int ingressPriorityTagged, Address ingressPriorityTaggedServiceAddress, int ingressDoubleTagged, Address ingressDoubleTaggedServiceAddress, int egressVlanMode, int egressVlan, bool portBased)
            : base(elementPort, null, false, false, string.Empty, string.Empty)
        {
            this.portAddress = elementPort.ElementAddress;
            this.cardType = elementPort.Parent.ElementType;
            this.portBased = portBased;
            this.ingressUntagged = ingressUntagged;
            // Any incoming value other than Tag, including -1 for "owned by another service", is
            // shown as Drop, so the selection index is always valid for IngressConversionItems.
            this.ingressUntaggedSelection = ingressUntagged == (int)EthernetDefines.IngressConvertMode.Tag ? (int)EthernetDefines.IngressConvertMode.Tag : (int)EthernetDefines.IngressConvertMode.Drop;
            this.ingressUntaggedServiceAddress = ingressUntaggedServiceAddress;
            // A tooltip is built only when the option is owned by another service (value -1).
            this.IngressUntaggedToolTip = ingressUntagged != -1 ? string.Empty : this.CreateToolTip(IngressType.Untagged, ingressUntaggedServiceAddress);
            this.ingressPriorityTagged = ingressPriorityTagged;
            this.ingressPriorityTaggedSelection = ingressPriorityTagged == (int)EthernetDefines.IngressConvertMode.Tag ? (int)EthernetDefines.IngressConvertMode.Tag : (int)EthernetDefines.IngressConvertMode.Drop;
            this.ingressPriorityTaggedServiceAddress = ingressPriorityTaggedServiceAddress;
            this.IngressPriorityTaggedToolTip = ingressPriorityTagged != -1 ? string.Empty : this.CreateToolTip(IngressType.PriorityTagged, ingressPriorityTaggedServiceAddress);
            this.ingressDoubleTagged = ingressDoubleTagged;
            this.ingressDoubleTaggedSelection = ingressDoubleTagged == (int)EthernetDefines.IngressConvertMode.Tag ? (int)EthernetDefines.IngressConvertMode.Tag : (int)EthernetDefines.IngressConvertMode.Drop;
            this.ingressDoubleTaggedServiceAddress = ingressDoubleTaggedServiceAddress;
            this.IngressDoubleTaggedToolTip = ingressDoubleTagged != -1 ? string.Empty : this.CreateToolTip(IngressType.DoubleTagged, ingressDoubleTaggedServiceAddress);
            this.egressMode = egressVlanMode;
            this.egressVlan = egressVlan;
            // Ports on a switch card never get a configurable port VLAN, whatever portBased says.
            if (elementPort.Parent is ISwitchCard)
            {
                this.portVlanIsConfigurable = false;
            }
            else
            {
                this.portVlanIsConfigurable = !portBased;
            }

            // The port VLAN starts from the egress VLAN argument, so -1 here gives a port VLAN of
            // -1.
            this.portVlan = egressVlan;
            // itsVM must be assigned before the next two lines, which use it for the mode mapping
            // and the item list.
            this.itsVM = vm;
            this.egressModeSelection = this.itsVM.EgressModeToSelection(this.egressMode);
            this.egressModeString = this.EgressConversionModeItems[this.egressModeSelection];
            // Example: an egressVlan of -1 shows VLAN 2, and an egressVlan of 100 shows 100.
            this.egressVlanSelection = this.egressVlan != -1 ? this.egressVlan : 2;
        }
    }
}
