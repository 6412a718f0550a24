/*
 * Holds the user QoS wizard's serialized state, a map from port address to that port's QoS
 * settings. The constructors and ClearAllData ensure the map is never left null.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    [DataContract(Namespace = "BELROBEX")]
    public class UserQosWizardData : global::BELROBEX.WCFWizardData
    {
        public UserQosWizardData() : base(typeof(UserQosWizard).Name)
        {
            InitLists();
        }

        private void InitLists(UserQosWizardData data = null)
        {
            // The copy constructor assigns the source's dictionary reference, so both objects
            // share one map.
            UserQosPorts = data != null ? data.UserQosPorts : new Dictionary<Address, UserQosPortProperty>();
        }

        public override void ClearAllData()
        {
            base.ClearAllData();
            // Clearing replaces the port map with a new empty one after the base data is cleared.
            InitLists();
        }

        public UserQosWizardData(UserQosWizardData sourceData)
            : base(sourceData)
        {
            InitLists(sourceData);
        }

        #region Member

        [DataMember]
        public Dictionary<Address, UserQosPortProperty> UserQosPorts { get; set; }
        #endregion
    }
}
