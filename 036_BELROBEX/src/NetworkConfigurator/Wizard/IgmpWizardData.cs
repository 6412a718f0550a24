/*
 * Holds the IGMP wizard's three address lists as data members on top of the base wizard data. The
 * constructors and ClearAllData keep the lists non-null. The copy constructor shares the source's
 * list objects instead of duplicating them.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    [DataContract(Namespace = "BELROBEX")]
    public class IgmpWizardData : WCFWizardData
    {
        public IgmpWizardData()
            : base(typeof(IGMPWizard).Name)
        {
            InitLists();
        }

        public IgmpWizardData(IgmpWizardData sourceData)
            : base(sourceData)
        {
            InitLists(sourceData);
        }

        void InitLists(IgmpWizardData data = null)
        {
            // When copying, the new object reuses the same list instances, so a change made
            // through either object is visible in both.
            AvailableVlans = (data != null) ? data.AvailableVlans : new List<Address>();
            AvailableVRFs = (data != null) ? data.AvailableVRFs : new List<Address>();
            SelectedVRFs = (data != null) ? data.SelectedVRFs : new List<Address>();
        }

        public override void ClearAllData()
        {
            base.ClearAllData();
            // After the base reset, the lists are replaced with new empty ones, and the old list
            // objects are left untouched.
            InitLists();
        }

        [DataMember]
        public List<Address> AvailableVlans { get; set; }

        [DataMember]
        public List<Address> AvailableVRFs { get; set; }

        [DataMember]
        public List<Address> SelectedVRFs { get; set; }
    }

}  // End namespace
