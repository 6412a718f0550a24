/*
 * Gives wizard steps typed access to VRRP wizard data through IVRRPDataHandler. The constructor
 * wraps the incoming WCFWizardData in a new VRRPWizardData and hands it to the base; that wrapper
 * copies the VRRP members when the source already is one. Every property then reads and writes
 * straight through to that object, and the handler holds no state of its own.
 */
using BELROBEX.Common;
using BELROBEX.DataHandler;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.VRRP;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// VRRP Data Handler.
    /// </summary>
    public class VRRPDataHandler : WCFWizardDataHandler, IVRRPDataHandler
    {
        /// <summary>
        /// Wrapping lets a plain WCFWizardData be used here, with every VRRP list except
        /// AvailableVRRPIds created empty when the source carried none.
        /// </summary>
        public VRRPDataHandler(WCFWizardData wizardData)
            : base(new VRRPWizardData(wizardData))
        {
            // Both flags are set on every handler built, replacing whatever values they held after
            // the wrapper was constructed.
            this.VRRPWizardData.CheckBeforeSend = true;
            this.VRRPWizardData.OnlyIntegerTableIndex = false;
        }
        /// <summary>
        /// Property with WizardData as VRRPWizardData. 
        /// </summary>
        private VRRPWizardData VRRPWizardData { get { return WizardData as VRRPWizardData; } }

        /// <summary>
        /// This can be null, because VRRPWizardData assigns this list only in ClearAllData or by
        /// copying it from a source VRRPWizardData.
        /// </summary>
        public List<int> AvailableVRRPIds
        {
            get { return this.VRRPWizardData.AvailableVRRPIds; }
            set { this.VRRPWizardData.AvailableVRRPIds = value; }
        }

        public int VRRPId 
        {
            get { return this.VRRPWizardData.VRRPId; }
            set { this.VRRPWizardData.VRRPId = value; }
        }

        public List<Address> OldNodes
        {
            get { return this.VRRPWizardData.OldNodes; }
            set { this.VRRPWizardData.OldNodes = value; }
        }

        public string ProtocolName
        {
            get { return this.VRRPWizardData.ProtocolName; }
            set { this.VRRPWizardData.ProtocolName = value; }
        }

        public List<SelectedInterface> SelectedInterfaces
        {
            get { return this.VRRPWizardData.SelectedInterfaces; }
            set { this.VRRPWizardData.SelectedInterfaces = value; }
        }

        public List<VRFData> VRFs
        {
            get { return this.VRRPWizardData.VRFs; }
            set { this.VRRPWizardData.VRFs = value; }
        }

        public List<VRRPDetail> VRRPDetails
        {
            get { return this.VRRPWizardData.VRRPDetails; }
            set { this.VRRPWizardData.VRRPDetails = value; }
        }

        /// <summary>
        /// Gets or sets the IP addresses of the interfaces per node.
        /// </summary>
        /// <value>The interface IP addresses.</value>
        public Dictionary<Address, InterfaceIpAdressList> InterfacesIpAddresses
        {
            get
            {
                // The live dictionary is returned rather than a copy, so changes made through it
                // change the wizard data directly.
                return this.VRRPWizardData.InterfacesIpAddresses;
            }
            set
            {
                this.VRRPWizardData.InterfacesIpAddresses = value;
            }
        }

        /// <summary>
        /// Gets or sets the table indexes.
        /// </summary>
        /// <value>The table indexes.</value>
        public Dictionary<Address, Dictionary<string, int>> TableIndexes
        {
            get
            {
                return this.VRRPWizardData.TableIndexes;
            }
            set
            {
                this.VRRPWizardData.TableIndexes = value;
            }
        }
    }
}
