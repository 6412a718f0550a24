/*
 * Typed view over XtranMacTableWizardData, used by the MAC-table wizard steps. LoadWizardData
 * checks the incoming object's type before handing it to the base. After that, every property
 * reads and writes straight through to that data object, so changes appear in the serialized data
 * without a copy step. The step enum is stored as an int in the base data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Wizard
{
    public class XtranMacTableWizardDataHandler : WizardDataHandler, IXtranMacTableWizardDataHandler
    {
        #region overrides of WizardDataHandler

        /// <summary>
        ///     Create WizardData for the given type. Do not use the keyword "new" or "CreateInstance()" as we need the correct
        ///     override.
        /// </summary>
        /// <param name="type">The wizard type</param>
        /// <returns>An instance of WizardData</returns>
        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new XtranMacTableWizardData(type);
        }

        /// <summary>
        /// Throws for null and for objects of any other wizard data type. It then makes sure
        /// ServiceMacAddressLimits is non-null, so SetMacLimitConfigurationForService and
        /// ClearMacLimitConfiguration work right after loading.
        /// </summary>
        public override void LoadWizardData(WCFWizardData wizardData)
        {
            if (wizardData == null)
            {
                throw new Exception("WizardData is null!");
            }

            if (!(wizardData is XtranMacTableWizardData))
            {
                throw new Exception("Invalid WizardData object. Wrong type.");
            }

            base.LoadWizardData(wizardData);

            if (ServiceMacAddressLimits == null)
            {
                ServiceMacAddressLimits = new Dictionary<Address, int>();
            }
        }

        #endregion

        #region Casted and redirected

        /// <summary>
        /// Null if WizardData is not of this type, which the type check in LoadWizardData rules out
        /// after a successful load.
        /// </summary>
        private XtranMacTableWizardData CastedWizardData { get { return WizardData as XtranMacTableWizardData; } }

        /// <summary>
        /// Casts between the enum and the int kept in the base data, so an int with no matching
        /// enum member comes back as an unnamed enum value.
        /// </summary>
        public XtranMacTableWizardStep WizardStep
        {
            get { return (XtranMacTableWizardStep)WizardData.WizardStep; }
            set { WizardData.WizardStep = (int)value; }
        }

        public Address NodeAddress
        {
            get { return CastedWizardData.NodeAddress; }
            set { CastedWizardData.NodeAddress = value; }
        }

        /// <summary>
        /// Exposed under a different name from the field it wraps: MacLimitsConfiguration holds the
        /// per-node enabled flags filled by the all-nodes step.
        /// </summary>
        public Dictionary<Address, bool> AllNodeMacLimitsEnabled
        {
            get { return CastedWizardData.MacLimitsConfiguration; }
            set { CastedWizardData.MacLimitsConfiguration = value; }
        }

        public bool MacLimitsEnabledForThisNode
        {
            get { return CastedWizardData.MacLimitsEnabledForThisNode; }
            set { CastedWizardData.MacLimitsEnabledForThisNode = value; }
        }

        public Dictionary<Address, int> ServiceMacAddressLimits
        {
            get { return CastedWizardData.ServiceMacAddressLimits; }
            set { CastedWizardData.ServiceMacAddressLimits = value; }
        }

        /// <summary>
        /// Sets the service addresslimit configuraton for the given service
        /// </summary>
        /// <param name="serviceAddress">The address of the service</param>
        /// <param name="newLimit">The new limit</param>
        public void SetMacLimitConfigurationForService(Address serviceAddress, int newLimit)
        {
            // The indexer adds a new entry or overwrites an existing one, so setting the same
            // service twice keeps only the last limit.
            ServiceMacAddressLimits[serviceAddress] = newLimit;
        }

        public void ClearMacLimitConfiguration()
        {
            // Empties the existing dictionary in place rather than replacing it with a new one.
            ServiceMacAddressLimits.Clear();
        }

        public DataTable CurrentMeasuredMacTable
        {
            get { return CastedWizardData.CurrentMacTable; }
            set { CastedWizardData.CurrentMacTable = value; }
        }

        #endregion
    }
}
