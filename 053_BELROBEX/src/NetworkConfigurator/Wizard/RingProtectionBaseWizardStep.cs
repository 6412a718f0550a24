/*
 * Common base for the ring-protection wizard steps: it holds the helper that carries out each
 * step's work and gives that helper the network configurator it needs before any step runs.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.MRP;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Wizard
{
	abstract class RingProtectionBaseWizardStep<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice> : WizardStepHandler<TRingProtectionDataHandler, TRingProtectionBase>
		where TRingProtectionDataHandler : class, IRingProtectionDataHandler
		where TRingProtectionBase : RingProtectionBase<TRingProtectionNode, TRingProtectionExternalDevice>
		where TRingProtectionNode : class, MSTP.IRingProtectionNode
		where TRingProtectionExternalDevice : class, IRingProtectionExternalDevice
	{
		protected RingProtectionWizardStepHelper<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice> Helper { get; private set; }
		
		protected RingProtectionBaseWizardStep(INetworkConfigurator nc, RingProtectionWizardStepHelper<TRingProtectionDataHandler, TRingProtectionBase, TRingProtectionNode, TRingProtectionExternalDevice> helper) : base(nc)
		{
			Helper = helper;
			// Each step's constructor assigns its own configurator to the helper, so when one
			// helper is passed to several steps, the last assignment is the one its methods use.
			Helper.NetworkConfigurator = nc;           
		}
	}
}
