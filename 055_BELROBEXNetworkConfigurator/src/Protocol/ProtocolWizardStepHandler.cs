/*
 * Gives protocol wizard steps two helpers over the inherited Protocol. One resolves it from the
 * wizard data through a serializer looked up by protocol type name. The other writes it back into
 * the wizard data.
 */
using BELROBEX.Common;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.Protocol
{

	public abstract class ProtocolWizardStepHandler<TIProtocolWizardDataHandler, TINCProtocol> : WizardStepHandler<TIProtocolWizardDataHandler, TINCProtocol> 
		where TIProtocolWizardDataHandler : IProtocolWizardDataHandler 
		where TINCProtocol : class, INCProtocol
	{

		public ProtocolWizardStepHandler(INetworkConfigurator nc) : base(nc)
		{
			NetworkConfigurator = nc;
		}

		protected void SerializeToWizardData(TIProtocolWizardDataHandler dataHandler, ref MethodResult result)
		{
			// Nothing is written back when no protocol was resolved or an earlier step failed.
			if (Protocol == null || !result.Success)
				return;
			Protocol.RetrieveProtocol(dataHandler, ref result);
		}

		protected void DeserializeFromWizardData(TIProtocolWizardDataHandler dataHandler, ref MethodResult result)
		{
			IProtocolWizardDataSerializable dataSerializable = IoContainer.Container.GetInstanceOfTypeByName<IProtocolWizardDataSerializable>(dataHandler.ProtocolType);
			// The as cast leaves Protocol null when the serializer returns another protocol type,
			// and callers then apply nothing.
			Protocol = dataSerializable.DeserializeFromWizardData(dataHandler, ref result) as TINCProtocol;
		}

	}
}
