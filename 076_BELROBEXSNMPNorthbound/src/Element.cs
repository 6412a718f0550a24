/*
 * Base for network elements published over SNMP. It gives each element a row index, a lock for its
 * setters, the northbound service and an element manager that can be inherited from the parent.
 */
using BELROBEX.Common.Model;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.SNMPNorthbound
{
    public abstract class Element : NetworkElement
    {
        #region Services
        private IWCFElementManager elementManager;

        public IWCFElementManager ElementManager
        {
            get
            {
                // Without its own element manager, an element uses its parent's, which may in turn
                // fall back further up. A parent that is not an IElement makes the cast throw.
                return elementManager ?? ((IElement)Parent).ElementManager;
            }
            set
            {
                elementManager = value;
            }
        }
        #endregion

        public ISNMPNorthbound SNMPNorthbound => IoContainer.Container.GetInstanceOf<ISNMPNorthbound>();
        public string RowIndex { get; set; }
        /// <summary>
        /// Used by derived setters to serialize a field change with its SNMP update.
        /// </summary>
        protected readonly object LockingObject = new object();

        public Element(NetworkElementData networkElementData)
            : base(networkElementData)
        {
        }
    }
}
