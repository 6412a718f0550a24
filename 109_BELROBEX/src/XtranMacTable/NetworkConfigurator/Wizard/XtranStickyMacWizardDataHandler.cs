/*
 * Typed view over XtranStickyMacWizardData, used by the sticky MAC wizard steps, with every
 * property reading and writing through to the loaded data object. Besides plain access, it keeps
 * the trusted-port map consistent. A service entry disappears when its last port is removed, and
 * disabling sticky MAC for a service drops its trusted ports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Wizard
{
    public class XtranStickyMacWizardDataHandler : WizardDataHandler, IXtranStickyMacWizardDataHandler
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
            return new XtranStickyMacWizardData(type);
        }

        /// <summary>
        /// Throws for null or wrongly typed data. The three dictionaries are created together, and
        /// only when ServiceStickyMacEnabled is null; a non-null value there leaves
        /// AvailableTrustedPorts and TrustedPorts as loaded.
        /// </summary>
        public override void LoadWizardData(WCFWizardData wizardData)
        {
            if (wizardData == null)
            {
                throw new Exception("WizardData is null!");
            }

            if (!(wizardData is XtranStickyMacWizardData))
            {
                throw new Exception("Invalid WizardData object. Wrong type.");
            }

            base.LoadWizardData(wizardData);


            if (ServiceStickyMacEnabled == null)
            {
                ServiceStickyMacEnabled = new Dictionary<Address, bool>();
                AvailableTrustedPorts = new Dictionary<Address, List<Address>>();
                TrustedPorts = new Dictionary<Address, List<Address>>();
            }
        }

        #endregion

        #region Casted and redirected

        /// <summary>
        /// Null if WizardData is not of this type, which the type check in LoadWizardData rules out
        /// after a successful load.
        /// </summary>
        private XtranStickyMacWizardData CastedWizardData { get { return WizardData as XtranStickyMacWizardData; } }

        /// <summary>
        /// Casts between the enum and the int kept in the base data.
        /// </summary>
        public XtranStickyMacWizardStep WizardStep
        {
            get { return (XtranStickyMacWizardStep)WizardData.WizardStep; }
            set { WizardData.WizardStep = (int)value; }
        }

        public Dictionary<Address, bool> ServiceStickyMacEnabled
        {
            get { return CastedWizardData.ServiceStickyMacEnabled; }
            set { CastedWizardData.ServiceStickyMacEnabled = value; }
        }

        public Address ServiceAddress
        {
            get { return CastedWizardData.ServiceAddress; }
            set { CastedWizardData.ServiceAddress = value; }
        }

        public bool ServiceStickyMacState
        {
            get { return CastedWizardData.ServiceStickyMacState; }
            set { CastedWizardData.ServiceStickyMacState = value; }
        }

        /// <summary>
        /// Creates an empty list the first time a service is seen, so the add below always has a
        /// list to add to.
        /// </summary>
        public void AddTrustedPort(Address service, Address port)
        {
            if (!TrustedPorts.ContainsKey(service))
            {
                TrustedPorts.Add(service, new List<Address>());
            }
            TrustedPorts[service].AddIfNotInList(port);
        }

        /// <summary>
        /// Removing a port that is not listed, or from an unknown service, changes nothing. Once a
        /// service's last port is removed, its key is dropped; for example, removing port P from
        /// {S: [P]} leaves TrustedPorts without S.
        /// </summary>
        public void RemoveTrustedPort(Address service, Address port)
        {
            if (TrustedPorts.ContainsKey(service))
            {
                TrustedPorts[service].Remove(port);
                if (!TrustedPorts[service].Any())
                {
                    TrustedPorts.Remove(service);
                }
            }
        }

        /// <summary>
        /// Only read and replaced as a whole; no method in this handler changes its contents.
        /// </summary>
        public Dictionary<Address, List<Address>> AvailableTrustedPorts
        {
            get { return CastedWizardData.AvailableTrustedPorts; }
            set { CastedWizardData.AvailableTrustedPorts = value; }
        }

        public Dictionary<Address, List<Address>> TrustedPorts
        {
            get { return CastedWizardData.TrustedPorts; }
            set { CastedWizardData.TrustedPorts = value; }
        }

        /// <summary>
        /// Enables or disables sticky MAC for the given service
        /// </summary>
        /// <param name="serviceAddress">The address of the service</param>
        /// <param name="enabled">Whether sticky MAC is enabled</param>
        public void ConfigureStickyMacEnabledForService(Address serviceAddress, bool enabled)
        {
            // The indexer adds or overwrites the flag. Disabling also removes all of the service's
            // trusted ports, so enabling it again starts with none; Remove on a missing key does
            // nothing.
            CastedWizardData.ServiceStickyMacEnabled[serviceAddress] = enabled;
            if (!enabled)
            {
                TrustedPorts.Remove(serviceAddress);
            }
        }

        #endregion
    }
}
