namespace BELROBEX.NetworkConfigurator.STP
{
    using System.Collections.Generic;

    using Common;
    using Interface;
    using Protocol;
	
    /// <summary>
    /// Wizard step for getting available instance IDs
    /// </summary>
    public class GetAvailableInstanceIdsStepHandler : RstpWizardStepHandler
    {
        /// <summary>
        /// Initializes wizard step factory protocol base class.
        /// </summary>
        /// <param name="nc">The network configurator on which the object will work.</param>
        public GetAvailableInstanceIdsStepHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// Implements life of wizard step.
        /// </summary>
        /// <param name="wizardDataHandler">Specific wizard data handler.</param>
        /// <param name="cookie">The cookie.</param>
        /// <param name="result">[out] The result of this operation.</param>
        public override void HandleThisStep(IRstpWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            IProtocolType protocolType = NetworkConfigurator.GetProtocolTypeHandler(MstpProtocol.ProtocolTypeName);
            List<int> availableInstanceIDs = new List<int>();

            // The range is inclusive, so IDs 0 through MAX_INSTANCE_ID are offered, which includes
            // the default instance 0.
            for (int i = 0; i <= MstpProtocol.MAX_INSTANCE_ID; ++i)
            {
                availableInstanceIDs.Add(i);
            }
            foreach (MstpProtocol protocol in protocolType.FindProtocols<MstpProtocol>(protocolType.ProtocolTypeName))
            {
                // An ID used by several protocols is still removed by its first match, because the
                // list holds each ID once. For example, with 0 and 2 in use, the list starts 1, 3,
                // 4.
                availableInstanceIDs.Remove(protocol.InstanceId);
            }
            wizardDataHandler.AvailableInstanceIDs = availableInstanceIDs;
            // If every ID is taken, the list is empty and MstpInstanceId keeps its previous value.
            // Otherwise the lowest free ID is proposed.
            if (availableInstanceIDs.Count > 0)
            {
                wizardDataHandler.MstpInstanceId = availableInstanceIDs[0];
            }
        }
    }
}
