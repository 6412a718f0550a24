/*
 * Wizard step that checks the protocols on the ring-protection ports by handing the wizard data to
 * the helper, which received its configurator in the base constructor.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.MRP;
using BELROBEX.NetworkConfigurator.Interface;


namespace BELROBEX.NetworkConfigurator.Wizard
{
	class VerifyProtocolsOnPort<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice> : RingProtectionBaseWizardStep<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice>
		where TRingProtectionDataHandler : class, IRingProtectionDataHandler
		where TRingProtectionBase : RingProtectionBase<TRingProtectionNode, TRingProtectionExternalDevice>
		where TRingProtectionNode : class, MSTP.IRingProtectionNode
		where TRingProtectionExternalDevice : class, IRingProtectionExternalDevice
	{
		public VerifyProtocolsOnPort(INetworkConfigurator nc, RingProtectionWizardStepHelper<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice> helper)
			: base(nc, helper)
		{
		}

		public override void HandleThisStep(TRingProtectionDataHandler wizardDataHandler, Cookie cookie,
			ref MethodResult result)
		{
			// The step adds no logic of its own; whatever the helper writes into the result,
			// passed by reference, is what the caller of this step gets back.
			Helper.VerifyProtocols(wizardDataHandler, ref result);
		}
	}
}
