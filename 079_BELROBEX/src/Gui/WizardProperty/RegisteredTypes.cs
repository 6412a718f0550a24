using System;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.SyncE;
using System.Collections.Generic;

namespace BELROBEX.Gui.WizardProperty
{
    /// <summary>
    /// Maps type names to wizard types so the host can create the SyncE wizard either as an
    /// extended operation or as a GUI wizard. (Named for SyncE: the NTP and LAN/WAN wizards' RegisteredTypes
    /// share this namespace in the GUI library; the registrations are found by their base type.)
    /// </summary>
    public class SyncERegisteredTypes : RegisteredTypesBase
    {
        #region IGUIWizardType
        /// <summary>
        /// Any other destination gets an empty dictionary.
        /// </summary>
        public override Dictionary<string, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<string, Type> Result = new Dictionary<string, Type>();
            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                Result.Add(typeof(SyncEWizard).Name, typeof(SyncEWizard));
            }
            else if (destination == TypeDestination.GuiWizard)
            {
                Result.Add(typeof(GuiSyncEWizard).Name, typeof(GuiSyncEWizard));
            }
            return Result;
        }
        #endregion
    }
}
