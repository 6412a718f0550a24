/*
 * Wraps protocol wizard data so callers can read and write the created protocol address and read
 * the protocol type. Both properties forward to the wrapped data, which must be a
 * ProtocolWizardData.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Protocol
{
	public class ProtocolWizardDataHandler : WizardDataHandler, IProtocolWizardDataHandler
	{
		protected ProtocolWizardDataHandler()
		{
		}

		public ProtocolWizardDataHandler(WCFWizardData data)
			: base(data)
		{
		}

		public ProtocolWizardDataHandler(string wizardType)
			: base(wizardType)
		{
		}

		/// <summary>
		/// Load Wizard Data
		/// </summary>
		/// <param name="wizardData">wizard data to handle</param>
		public override void LoadWizardData(WCFWizardData wizardData)
		{
			ProtocolWizardData protocolWizardData = wizardData as ProtocolWizardData;
			if (wizardData == null)
			{
				throw new Exception("WizardData is null!");
			}
			// Both checks run before the base load is called, so a wrong type is rejected before
			// anything is loaded.
			if (protocolWizardData == null)
			{
				throw new Exception("Invalid WizardData object. Wrong type.");
			}
			base.LoadWizardData(wizardData);
			CreatedProtocolAddress = protocolWizardData.CreatedProtocolAddress;
		}

		private ProtocolWizardData ProtocolWizardData
		{
			// Yields null when the wrapped data is another type, and the properties below then
			// throw NullReferenceException.
			get { return WizardData as ProtocolWizardData; }
		}

		public Address CreatedProtocolAddress
		{
			set { ProtocolWizardData.CreatedProtocolAddress = value; }
			get { return ProtocolWizardData.CreatedProtocolAddress; }
		}

		public string ProtocolType
		{
			get { return ProtocolWizardData.ProtocolType; }
		}

	}
}
