/*
 * Holds the LSP data shared by derived types: an index, a QoS priority-map flag, and label
 * configurations for each traffic direction, in and out.
 */
namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public class BaseLspData
    {
        public string Index { get; set; }
        public bool NeedsQoSPriorityMap { get; set; }

        public LabelConfigurationData ForwardInLabel { get; set; }

        public LabelConfigurationData ReverseOutLabel { get; set; }

        public LabelConfigurationData ForwardOutLabel { get; set; }

        public LabelConfigurationData ReverseInLabel { get; set; }
    }
}
