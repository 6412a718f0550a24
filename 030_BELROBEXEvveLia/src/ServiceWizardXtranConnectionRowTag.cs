/*
 * Row tag for the wizard's Xtran connection grid holding three display strings, TopologyType,
 * HQosAppPrio and NrMatchingNodes, which the constructor sets and callers may overwrite; no change
 * notices are raised.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class ServiceWizardXtranConnectionRowTag : ElementRowTag
    {
        public string TopologyType
        {
            get;
            set;
        }

        public string HQosAppPrio
        {
            get;
            set;
        }

        public string NrMatchingNodes
        {
            get;
            set;
        }
        public ServiceWizardXtranConnectionRowTag(IElement element, string topologyType, string hqosAppPrio, string nrMatchingNodes)
            : base(element)
        {
            TopologyType = topologyType;
            HQosAppPrio = hqosAppPrio;
            NrMatchingNodes = nrMatchingNodes;
        }
    }
}
