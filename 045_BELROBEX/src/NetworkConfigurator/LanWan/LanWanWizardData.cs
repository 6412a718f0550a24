using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.LanWan
{
    /// <summary>
    /// The LAN/WAN wizard's data: the LAN or WAN value per port, and the ports that carry links.
    /// As 045's GUI half (Gui/WizardProperty/LanWanWizard.variant.cs) holds it; built here since the
    /// network configurator reads it too.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class LanWanWizardData : WCFWizardData
    {
        #region Properties

        [DataMember] public List<LanWanValueDao> LanWanValuesDao { get; set; }
        
        [DataMember] public List<Address> LinkPorts { get; set; } 

        #endregion

        #region Constructor

        public LanWanWizardData() : base("LanWanWizard")
        {
            InitLists();
        }

        public LanWanWizardData(WCFWizardData sourceData) : base(sourceData)
        {
            InitLists();
            var data = sourceData as LanWanWizardData;

            if (data != null)
            {
                LanWanValuesDao = data.LanWanValuesDao;
                LinkPorts = data.LinkPorts;

            }
        }

        #endregion

        #region Overrides

        public override void ClearAllData()
        {
            base.ClearAllData();
            InitLists();
        }

        #endregion
        private void InitLists()
        {
            LanWanValuesDao = new List<LanWanValueDao>();
            LinkPorts = new List<Address>();
        }

    }
}
