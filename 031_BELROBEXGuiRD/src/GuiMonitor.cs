/*
 * Base for monitors of one wizard type. The constructor fixes the wizard type, the address type
 * and an optional protocol type, and creates an empty DataSet for results and an empty
 * ResourceDictionary for view resources. Subclasses override RetrieveData and
 * MonitorCountersAvailable, whose defaults report that nothing was retrieved and that no counters
 * exist.
 */
using System.Data;
using System.Reflection;
using System.Windows;
using BELROBEX.Common;

namespace BELROBEX.GuiRD
{
    public abstract class GuiMonitor
    {
        public AddressType AddressType
        {
            get;
            private set;
        }

        public string ProtocolType
        {
            get;
            private set;
        }

        public Address ElementAddress
        {
            get;
            set;
        }

        public DataSet MonitorData
        {
            get;
            set;
        }

        public ConstructorInfo MonitorPage
        {
            get;
            set;
        }

        public ResourceDictionary WizardXamlResourceDict
        {
            get;
            set;
        }

        public IAppControlFactory AppControlFactory
        {
            get;
            set;
        }

        #region private storage

        private string wizardType = string.Empty;
        private Address wizardTag;

        #endregion

        public GuiMonitor(string wizardType, AddressType addresstype, string protocolType = null)
        {
            WizardXamlResourceDict = new ResourceDictionary();
            AddressType = addresstype;
            MonitorData = new DataSet();

            ProtocolType = protocolType;
            this.wizardType = wizardType;
        }

        public virtual string WizardName
        {
            get
            {
                return wizardType;
            }
        }

        /// <summary>
        /// Built from ProtocolType on first read and cached after that. ProtocolType has a private
        /// setter and is only set in the constructor, so the cached address stays consistent with
        /// it.
        /// </summary>
        public virtual Address WizardTag
        {
            get
            {
                if (wizardTag == null)
                {
                    wizardTag = Address.CreateProtocolTypeAddress(ProtocolType);
                }
                return wizardTag;
            }
        }

        public virtual bool RetrieveData()
        {
            return false;
        }

        /// <summary>
        /// When this default returns false, the out parameter is always null.
        /// </summary>
        public virtual bool MonitorCountersAvailable(out ICounterProperties counterProperties)
        {
            counterProperties = null;
            return false;
        }
    }
}
