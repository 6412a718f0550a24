using BELROBEX.NetworkConfigurator.Layer2;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    /// <summary>
    /// LSP creation data for one node, carrying the LSP's start and end node.
    /// </summary>
    public class CreateLspData : BaseLspData
    {
        public INode Node { get; set; }
        public INode StartNode { get; set; }
        public INode EndNode { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int CrossConnectionIndex { get; set; }

        /// <summary>
        ///     Get the InLabel of the LSP for a port.
        /// </summary>
        /// <param name="port"> The port of the lsp to get the inlabel.</param>
        /// <returns> The InLabel of this LSP on the port, or null if there is none. </returns>
        public LabelConfigurationData GetInLabelConfigurationForPort(INCPort port)
        {
            // Only the in labels are checked, forward first, so when both match the port the
            // forward label is returned.
            LabelConfigurationData labelConfigurationData = null;
            if (ForwardInLabel != null && ForwardInLabel.Port == port)
            {
                labelConfigurationData = ForwardInLabel;
            }
            else if (ReverseInLabel != null && ReverseInLabel.Port == port)
            {
                labelConfigurationData = ReverseInLabel;
            }
            return labelConfigurationData;
        }
    }
}
