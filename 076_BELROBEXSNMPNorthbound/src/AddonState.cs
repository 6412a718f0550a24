/*
 * Publishes the add-on's own health to the SNMP agent. InitInSnmp first adds the state and info
 * scalars, plus the system contact, name, location and object id values built from the brand.
 * After that, a change to IsNormal or Info rewrites only that one scalar. Both setters share one
 * lock object, and assigning the value already held causes no SNMP write.
 */
using Dart.Snmp;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.GuiRD;
using BELROBEX.IocContainer;

namespace BELROBEX.SNMPNorthbound
{
    public class AddonState : IAddonState
    {
        #region SNMPKyes
        /// <summary>
        /// Keys under which values are added with AddVariableToSNMPTable and later rewritten with
        /// ChangeValueInSNMP, so the add and change calls must use the same string.
        /// </summary>
        private static string stateKey = "xtranAddonState";
        private static string infoKey = "xtranAddonStateInfo";
        private static string sysContactKey = "sysContact";
        private static string sysNameKey = "sysName";
        private static string sysLocationKey = "sysLocation";
        private static string sysObjectIdKey = "sysObjectID";
        #endregion
        private readonly object lockingObject = new object();
        /// <summary>
        /// Starts true, so the state scalar is first published as "1" unless IsNormal is set to
        /// false before InitInSnmp.
        /// </summary>
        private bool isNormal = true;
        private string info = string.Empty;

        private ISNMPNorthbound SNMPNorthbound => IoContainer.Container.GetInstanceOf<ISNMPNorthbound>();

        private IBrand Brand => IoContainer.Container.GetInstanceOf<IBrand>();

        public bool IsNormal
        {
            get
            {
                return isNormal;
            } 
            set
            {
                // Assigning the value already held returns without touching SNMP.
                if (isNormal != value)
                {
                    lock (lockingObject)
                    {
                        isNormal = value;
                        // Uses the same mapping as InitInSnmp: true is published as "1" and false
                        // as "2".
                        SNMPNorthbound.ChangeValueInSNMP(stateKey, isNormal ? 1.ToString() : 2.ToString());
                    }
                }
            }
        }

        public string Info
        {
            get
            {
                return info;
            }
            set
            {
                if (info != value)
                {
                    lock (lockingObject)
                    {
                        info = value;
                        SNMPNorthbound.ChangeValueInSNMP(infoKey, info);
                    }
                }
            }
        }

        public void InitInSnmp()
        {
            // The brand is resolved once so all system values come from one instance. The setters
            // only call ChangeValueInSNMP, so these keys are first added here.
            var brand = Brand;
            SNMPNorthbound.AddVariableToSNMPTable(stateKey, isNormal ? 1.ToString() : 2.ToString());
            SNMPNorthbound.AddVariableToSNMPTable(infoKey, Info);
            SNMPNorthbound.AddVariableToSNMPTable(sysContactKey, brand.FullCompanyName);
            // Composed from program name, fixed text and network name, e.g. "X Management System
            // for Y devices" for program X and network Y.
            SNMPNorthbound.AddVariableToSNMPTable(sysNameKey, brand.ProgramName + " Management System for " + brand.NetworkName + " devices");
            SNMPNorthbound.AddVariableToSNMPTable(sysLocationKey, brand.CompanyName + " " + brand.ProgramName);
            // Fixed object identifier published as sysObjectID.
            SNMPNorthbound.AddVariableToSNMPTable(sysObjectIdKey, "1.3.6.1.4.1.31850.3.36.1");
        }
    }
}
