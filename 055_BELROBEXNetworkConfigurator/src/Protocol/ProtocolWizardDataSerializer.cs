using System;
using BELROBEX.Common;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Protocol
{

	/// <summary>
	/// Adapts the untyped IProtocolWizardDataSerializable calls to typed handler and protocol
	/// parameters. It throws ArgumentException when a type does not match.
	/// </summary>
	public abstract class ProtocolWizardDataSerializer<TIProtocolWizardDataHandler, TINCProtocol> : IProtocolWizardDataSerializable
		where TIProtocolWizardDataHandler : class, IProtocolWizardDataHandler
		where TINCProtocol : class, INCProtocol
	{

		protected abstract TINCProtocol CreateNewProtocol(TIProtocolWizardDataHandler wizardDataHandler, ref MethodResult result);
		protected abstract void SerializeToWizardData(TIProtocolWizardDataHandler wizardDataHandler, TINCProtocol protocol, ref MethodResult result);

		protected INetworkConfigurator NetworkConfigurator
		{
			get { return IoContainer.Container.GetInstanceOf<INetworkConfigurator>(); }
		}

		/// <summary>
		/// The default implementation will create a new protocol if the <see cref="IProtocolWizardDataHandler.CreatedProtocolAddress"/>
		/// is set to <c>null</c>. If the <see cref="IProtocolWizardDataHandler.CreatedProtocolAddress"/> is set while modifying, then it will
		/// try to find the protocol based on its address. The <see cref="BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator"/> container is
		/// used as the source where the item is being searched. If the protocol is not found, then an error will be added to the
		/// result.
		/// </summary>
		protected virtual TINCProtocol DeserializeFromWizardData(TIProtocolWizardDataHandler wizardDataHandler, ref MethodResult result)
		{
			TINCProtocol protocol = null;
			// Both conditions are needed for a lookup. An address seen during creation, or
			// modification with no address, still creates a new protocol.
			if (wizardDataHandler.CreatedProtocolAddress != null && wizardDataHandler.IsModifying)
			{
				protocol = NetworkConfigurator.FindElement<TINCProtocol>(wizardDataHandler.CreatedProtocolAddress);
				if (protocol == null)
				{
					// Returns null together with the error code, so callers must check both the
					// result and the protocol.
					result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedProtocolAddress));
				}
			}
			else
			{
				protocol = CreateNewProtocol(wizardDataHandler, ref result);
			}
			return protocol;
		}

		public INCProtocol DeserializeFromWizardData(IProtocolWizardDataHandler wizardDataHandler, ref MethodResult result)
		{
			var dataHandler = wizardDataHandler as TIProtocolWizardDataHandler;
			if (dataHandler == null)
			{
				throw new ArgumentException(
					string.Format("wizardDataHandler is not of type {0}", typeof (TIProtocolWizardDataHandler)),
					"wizardDataHandler");
			}
			return DeserializeFromWizardData(dataHandler, ref result);
		}

		public void SerializeToWizardData(IProtocolWizardDataHandler wizardDataHandler,
		                                                INCProtocol protocol, ref MethodResult result)
		{
			var dataHandler = wizardDataHandler as TIProtocolWizardDataHandler;
			// The cast is to TINCProtocol, even though the variable is named pseudoWire.
			var pseudoWire = protocol as TINCProtocol;
			if (dataHandler == null)
			{
				throw new ArgumentException(
					string.Format("wizardDataHandler is not of type {0}", typeof (TIProtocolWizardDataHandler)),
					"wizardDataHandler");
			}
			if (pseudoWire == null)
			{
				throw new ArgumentException(string.Format("protocol is not of type {0}", typeof (TINCProtocol)),
				                            "protocol");
			}
			SerializeToWizardData(dataHandler, pseudoWire, ref result);
		}

	}
}
