/*
 * Wizard step that checks the VLAN id of the ring-protection configuration by handing the wizard
 * data to the helper, which received its configurator in the base constructor.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.MRP;

namespace BELROBEX.NetworkConfigurator.Wizard
{
	class VerifyVlanId<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice> : RingProtectionBaseWizardStep<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice>
		where TRingProtectionDataHandler : class, IRingProtectionDataHandler
		where TRingProtectionBase : RingProtectionBase<TRingProtectionNode, TRingProtectionExternalDevice>
		where TRingProtectionNode : class, MSTP.IRingProtectionNode
		where TRingProtectionExternalDevice : class, IRingProtectionExternalDevice
	{
		public VerifyVlanId(INetworkConfigurator nc, RingProtectionWizardStepHelper<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice> helper) : base(nc, helper)
		{
		}

		public override void HandleThisStep(TRingProtectionDataHandler wizardDataHandler, Cookie cookie,
			ref MethodResult result)
		{
			// The step adds no logic of its own; whatever the helper writes into the result,
			// passed by reference, is what the caller of this step gets back.
			Helper.CheckVlanId(wizardDataHandler, ref result);
		}
	}
}
