/*
 * Applies a protocol wizard step, branching on IsModifying. Both branches resolve the protocol
 * through the registered serializer and write it back into the wizard data. They then run the
 * protocol's post-modification or post-creation actions and record it as a changed element. These
 * follow-up steps run only when deserialization succeeded and yielded a protocol.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Protocol
{
	public abstract class AbstractApplyProtocolWizardStep<TIWizardDataHandler, TINCProtocol> : ProtocolWizardStepHandler<TIWizardDataHandler, TINCProtocol>
		where TIWizardDataHandler : IProtocolWizardDataHandler
		where TINCProtocol : class, INCProtocol
	{

		public AbstractApplyProtocolWizardStep(INetworkConfigurator nc) : base(nc)
		{
			
		}

		public override void HandleThisStep(TIWizardDataHandler wizardDataHandler, Cookie cookie,
			ref MethodResult result)
		{
			if (wizardDataHandler.IsModifying)
			{
				DoProtocolModification(wizardDataHandler, cookie, ref result);
			}
			else
			{
				DoProtocolCreation(wizardDataHandler, cookie, ref result);
			}
		}

		private void DoProtocolModification(TIWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			DeserializeFromWizardData(wizardDataHandler, ref result);

			if (result.Success && Protocol != null)
			{
				SerializeToWizardData(wizardDataHandler, ref result);
				Protocol.DoPostModificationActions(cookie, ref result);
				AddChangedElement(Protocol);
			}
		}

		private void DoProtocolCreation(TIWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
		{
			// Clears any address left in the wizard data, so creation does not start from an
			// earlier protocol's address.
			wizardDataHandler.CreatedProtocolAddress = null;
			DeserializeFromWizardData(wizardDataHandler, ref result);

			if (result.Success && Protocol != null)
			{
				SerializeToWizardData(wizardDataHandler, ref result);
				Protocol.DoPostCreationActions(cookie, ref result);
				AddChangedElement(Protocol);
				// A failed post-creation result that carries warnings is copied onto the wizard
				// data as a warning.
				if (!result.Success && result.HasWarnings)
				{
					wizardDataHandler.AddWarning(result);
				}
			}
		}

	}
}
