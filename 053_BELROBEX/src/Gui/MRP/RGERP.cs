/*
 * Defines the RGERP protocol element and its protocol type. RGERP supplies the wizard data handler
 * for editing the protocol, preferring a cached handler, then one built over stored wizard data,
 * then an empty one. RGERPType is a Layer 2 type that always allows monitor mode and registers a
 * generic expander group on construction.
 */
using System;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MRP
{  
    public class RGERP : Protocol
    {
        public RGERP (Model guimodel, Int32 databaseId, String protocolName, Address protAdd) : 
            base (guimodel, EnumLedStatus.Active, protAdd)
        {
        }

        /// <summary>
        /// When createNew is true, any cached handler or stored data is ignored and an empty
        /// RGERPDataHandler is returned. Otherwise the cached handler wins over wrapping
        /// ItsWizardData.
        /// </summary>
        public override WizardDataHandler GetDatahandler(Boolean createNew = false)
        {
            if (!createNew)
            {
                if (ItsWizardDataHandler != null)
                    return ItsWizardDataHandler;
                // The as-cast gives null if the stored data is of another wizard data type.
                if (ItsWizardData != null)
                    return new RGERPDataHandler (ItsWizardData as RGERPWizardData);
            }

            return new RGERPDataHandler();
        }

        public override void SetDatahandler(WCFWizardData wcfWizardData)
        {
            ItsWizardDataHandler = new RGERPDataHandler (wcfWizardData as RGERPWizardData);
        }
    }

    [GuiModel.Model.HelperClasses.Order(Order = 130, DisplayNameKey = "RGERPType")]
    public class RGERPType : ProtocolType
    {   
        /// <summary>
        /// Only the monitor mode is forced to true; other modes follow the base type.
        /// </summary>
        public override bool SupportsProtocolListMode(ProtocolListMode protocolListMode)
        {
            if (protocolListMode == ProtocolListMode.Monitor)
                return true;

            return base.SupportsProtocolListMode(protocolListMode);
        }

        public RGERPType (Model guimodel, Address elementAddress) : base (elementAddress, EnumLedStatus.Active)
        {
            // Registers a "Generic" expander group for this concrete type on the shared model in
            // each constructor call.
            Statics.ItsIModel.AddExpanderGroup(GetType(), 0, "Generic", Model.GROUP_DEF_GENERIC_KEY, true, false);
        }

        public override ProtocolCategory ProtocolCategory
        {
            get { return ProtocolCategory.Layer2; }
        }
    }
}
