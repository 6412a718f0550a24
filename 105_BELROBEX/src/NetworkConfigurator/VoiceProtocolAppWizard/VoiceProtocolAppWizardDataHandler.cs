using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard
{
    /// <summary>
    /// Represents the wizard data handler of the Voice Protocol Application wizard.
    /// </summary>
    public class VoiceProtocolAppWizardDataHandler : ProtocolWizardDataHandler, IVoiceProtocolAppWizardDataHandler
    {
        /// <summary>
        /// Creates a new instance of <see cref="VoiceProtocolAppWizardDataHandler"/>.
        /// </summary>
        public VoiceProtocolAppWizardDataHandler()
        {
            // The default constructor always creates fresh wizard data of this wizard's type.
            WizardData = new VoiceProtocolAppWizardData(VoiceProtocolAppWizard.WizardType);
        }
        /// <summary>
        /// Creates a new instance of <see cref="VoiceProtocolAppWizardDataHandler"/> with the specified <see cref="VoiceProtocolAppWizardData"/> as input.
        /// </summary>
        /// <param name="data">
        /// The <see cref="VoiceProtocolAppWizardData"/> as input.
        /// </param>
        public VoiceProtocolAppWizardDataHandler(VoiceProtocolAppWizardData data) : base(data)
        {
            // The base constructor has already received data by this point, so the null check runs
            // after it.
            if (data == null)
            {
                throw new System.Exception("Invalid WCFWizardData, can not be null");
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="VoiceProtocolAppWizardData"/>
        /// </summary>
        /// <returns>
        /// A new instanceof <see cref="VoiceProtocolAppWizardData"/>.
        /// </returns>
        public static VoiceProtocolAppWizardData CreateWizardData()
        {
            return new VoiceProtocolAppWizardData(VoiceProtocolAppWizard.WizardType);
        }

        /// <summary>
        /// Gets the specified wizard data type and casts it as the specific <see cref="WCFWizardData"/>
        /// </summary>
        /// <param name="type">
        /// The wizard type.
        /// </param>
        /// <returns>
        /// An instance of <see cref="WCFWizardData"/>.
        /// </returns>
        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new VoiceProtocolAppWizardData(type);
        }
        /// <summary>
        /// Gets the Voice Protocol App wizard data.
        /// </summary>
        public VoiceProtocolAppWizardData VoiceProtocolAppWizardData
        {
            // Returns null when WizardData is some other type, and every property below then
            // throws.
            get { return WizardData as VoiceProtocolAppWizardData; }
        }

        /// <summary>
        /// Gets the current wizard step of the Voice Protocol Application wizard data.
        /// </summary>
        public VoiceProtocolAppWizardStep WizardStep
        {
            // The step is stored as an int in the shared wizard data and cast to and from the enum
            // here, so enum values must stay stable.
            get { return (VoiceProtocolAppWizardStep) VoiceProtocolAppWizardData.WizardStep; }
            set { VoiceProtocolAppWizardData.WizardStep = (int) value; }
        }
        /// <summary>
        /// Gets the available voice service addresses.
        /// </summary>
        public List<Address> AvailableVoiceServiceAddresses
        {
            get { return VoiceProtocolAppWizardData.AvailableVoiceServiceAddresses; }
        }

        /// <summary>
        /// Gets or sets the selected service address.
        /// </summary>
        public Address SelectedServiceAddress
        {
            get { return VoiceProtocolAppWizardData.SelectedServiceAddress; }
            set { VoiceProtocolAppWizardData.SelectedServiceAddress = value; }
        }

        /// <summary>
        /// Gets or sets the selected service mode.
        /// </summary>
        public Mode SelectedServiceMode
        {
            get { return VoiceProtocolAppWizardData.SelectedServiceMode; }
            set { VoiceProtocolAppWizardData.SelectedServiceMode = value; }
        }

        /// <summary>
        /// Gets or sets the voice service properties.
        /// </summary>
        public VoiceServiceProperties ServiceProperties
        {
            get { return VoiceProtocolAppWizardData.ServiceProperties; }
            set { VoiceProtocolAppWizardData.ServiceProperties = value; }
        }

        /// <summary>
        /// Gets the FXS ports properties dictionary.
        /// </summary>
        public Dictionary<Address, FxsPortProperties> FxsPortPropertiesDictionary
        {
            // Returns the live dictionary, so changes through it change the wizard data directly.
            get { return VoiceProtocolAppWizardData.FxsPortPropertiesDictionary; }
        }
    }
}
