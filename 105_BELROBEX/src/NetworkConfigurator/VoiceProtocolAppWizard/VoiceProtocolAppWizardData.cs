using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard
{
    /// <summary>
    /// Represents the wizard data of the Voice Protocol Application wizard.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class VoiceProtocolAppWizardData : ProtocolWizardData
    {
        /// <summary>
        /// Creates a new instance of <see cref="VoiceProtocolAppWizardData"/>.
        /// </summary>
        /// <param name="wizardType">
        /// The <see cref="VoiceProtocolAppWizard"/>.
        /// </param>
        public VoiceProtocolAppWizardData(string wizardType) : base(wizardType)
        {
            // Lists are created in both constructors so the collections are never null after
            // construction.
            InitLists();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VoiceProtocolAppWizardData"/> class.
        /// </summary>
        /// <param name="sourceData">
        /// The source data.
        /// </param>
        public VoiceProtocolAppWizardData(WCFWizardData sourceData) : base(sourceData)
        {
            // Fresh lists are created before copying, so a source of a different type still leaves
            // empty, non-null collections.
            InitLists();

            var srcData = sourceData as VoiceProtocolAppWizardData;

            if (srcData != null)
            {
                this.CreatedProtocolAddress = srcData.CreatedProtocolAddress;
                // The lists and dictionary are shared with the source by reference, not copied.
                AvailableVoiceServiceAddresses = srcData.AvailableVoiceServiceAddresses;
                SelectedServiceAddress = srcData.SelectedServiceAddress;
                ServiceProperties = srcData.ServiceProperties;
                // SelectedServiceMode is copied by value.
                SelectedServiceMode = srcData.SelectedServiceMode;
                FxsPortPropertiesDictionary = srcData.FxsPortPropertiesDictionary;
            }
        }
        /// <summary>
        /// Clears all of the VoiceProtocolAppWizard data to prepare to pick a new protocol
        /// </summary>
        public override void ClearAllData()
        {
            base.ClearAllData();

            // SelectedServiceMode is not reset here and survives a clear.
            this.CreatedProtocolAddress = null;
            SelectedServiceAddress = null;
            ServiceProperties = null;
            InitLists();
        }

        private void InitLists()
        {
            // Private setters mean the lists can only be replaced here; callers fill the existing
            // instances.
            AvailableVoiceServiceAddresses = new List<Address>();
            FxsPortPropertiesDictionary = new Dictionary<Address, FxsPortProperties>();
        }

        /// <summary>
        /// Gets the protocol type of the Voice Protocol Application wizard.
        /// </summary>
        public override string ProtocolType
        {
            get { return VoiceProtocolApp.VoiceProtocolApp.ProtocolTypeName; }
        }
        /// <summary>
        /// Gets the available voice service addresses.
        /// </summary>
        [DataMember]
        public List<Address> AvailableVoiceServiceAddresses { get; private set; }

        /// <summary>
        /// Gets the selected service address.
        /// </summary>
        [DataMember]
        public Address SelectedServiceAddress { get; set; }

        /// <summary>
        /// Gets or sets the selected service mode.
        /// </summary>
        [DataMember]
        public Mode SelectedServiceMode { get; set; }

        /// <summary>
        /// Gets or sets the service properties.
        /// </summary>
        [DataMember]
        public VoiceServiceProperties ServiceProperties { get; set; }

        /// <summary>
        /// Gets the FXS port properties dictionary.
        /// </summary>
        [DataMember]
        public Dictionary<Address, FxsPortProperties> FxsPortPropertiesDictionary { get; private set; }
    }
}
