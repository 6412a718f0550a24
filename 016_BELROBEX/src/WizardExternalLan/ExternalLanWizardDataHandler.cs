/*
 * Typed view over WCFWizardData for the external LAN wizard: each property reads or writes a named
 * entry. When an entry is unset, the defaults are an empty name, type 0 and trunking value 1. The
 * step selection is the data's WizardStep integer cast to the nested enum, whose order gives the
 * numbers 0 to 3. The LAN's address is kept as the first element of the ExternalLan
 * involved-element list and also serves as the wizard's ResultingAddress.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.WizardExternalLan
{
	public class ExternalLanWizardDataHandler : WizardDataHandler, IExternalLanWizardDataHandler, IPortDependentWizardDataHandler, IWizardDataHandler
	{
		public ExternalLanWizardDataHandler(WCFWizardData data) : base(data)
		{
		}

		public ExternalLanWizardDataHandler()
		{
		}

		public ExternalLanWizardDataHandler(string wizardType) : base(wizardType)
		{
		}

		public string ExternalLanName
		{
			get
			{
				return base.WizardData.GetProperty("ExternalLanName", "");
			}
			set
			{
				base.WizardData.SetProperty("ExternalLanName", value);
			}
		}

		public NCDefinitions.ConnectionTypes ExternallanType
		{
			get
			{
				return (NCDefinitions.ConnectionTypes) base.WizardData.GetProperty("ExternallanType", 0);
			}
			set
			{
				base.WizardData.SetProperty("ExternallanType", (int) value);
			}
		}

		public ExternalLan.TrunkingMode AcceptableFrameTypes
		{
			get
			{
				return (ExternalLan.TrunkingMode) base.WizardData.GetProperty("TrunkingMode", 1);
			}
			set
			{
				base.WizardData.SetProperty("TrunkingMode", (int) value);
			}
		}

		public ExternalLanWizardStep ExternalLanWizardStepSelection
		{
			get
			{
				return (ExternalLanWizardStep) base.WizardData.WizardStep;
			}
			set
			{
				base.WizardData.WizardStep = (int) value;
			}
		}

		public Address CreatedExternalLan
		{
			get
			{
				Address result = null;
				List<Address> involvedElements = base.WizardData.GetInvolvedElements<Address>("ExternalLan");
				if (involvedElements.Count > 0)
				{
					result = involvedElements[0];
				}
				return result;
			}
			set
			{
				// Cleared first, so the getter's first entry is the address just set.
				base.WizardData.ClearInvolvedElementList("ExternalLan");
				base.WizardData.AddInvolvedElement("ExternalLan", value);
			}
		}

		public override Address ResultingAddress
		{
			get
			{
				return this.CreatedExternalLan;
			}
		}

		/// <summary>
		/// Stored as integers, so reordering these members changes what stored step numbers mean.
		/// </summary>
		public enum ExternalLanWizardStep
		{
			findFreePorts,
			getExternalLanConfiguration,
			createExternalLanStep,
			modifyExternalLanConfiguration
		}
	}
}
