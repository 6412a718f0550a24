/*
 * Thin wrapper over RGERPMonitoringData that sets the protocol and appends nodes. Nodes returns
 * the data's own list, so nodes added through AddInvolvedNode or through the property appear in
 * the wrapped data.
 */
using BELROBEX.Common;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public class RGERPMonitoringDataHandler : MonitoringDataHandler<RGERPMonitoringData>
    {
        #region Constructors

        /// <inheritdoc />
        public RGERPMonitoringDataHandler(RGERPMonitoringData data)
            : base(data)
        {
        }

        #endregion

        #region Public methods

        public void SetProtocolData(RGERPProtocolData protocolData)
        {
            Data.Protocol = protocolData;
        }

        public List<RGERPNode> Nodes
        {
            get { return Data.Nodes; }
        }

        /// <summary>
        /// Properties are assigned in the RGERPNode constructor's positional order.
        /// </summary>
        public void AddInvolvedNode(Address address, List<FullPropertyIdentifier> properties)
        {
            Nodes.Add(new RGERPNode(address, properties));
        }
        #endregion

    }
}
