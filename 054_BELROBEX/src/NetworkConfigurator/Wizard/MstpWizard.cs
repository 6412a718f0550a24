/*
 * Drives the MSTP wizard by turning the step stored in the session data into a step handler
 * object. Construction registers the MSTP protocol type with the owner's protocol factory. Each
 * FindHandler call then picks a handler from the current WizardStep and sets CommitChanges for
 * that step.
 */
using BELROBEX;
using BELROBEX.NetworkConfigurator.MSTP;
using BELROBEX.NetworkConfigurator.Interface;

using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Wizard
{
	/// <summary>
	/// The Mstp wizard.
	/// This wizard enables to create MSTP instances.
	/// </summary>
	public class MstpWizard : NCWizard<MstpDataHandler, MSTP.MSTP>
	{
		public MstpWizard(INetworkConfigurator owner)
			: base(owner)
		{
			// Registration happens once per wizard instance, tying the MSTP protocol type name to
			// its class and an MstpType built for this owner.
			owner.ProtocolFactory.RegisterProtocolType(MSTP.MSTP.ProtocolTypeName, typeof(MSTP.MSTP), new MstpType(owner));
		}

		public static string WizardType
		{
			// This is the class name "MstpWizard", so renaming the class changes the wizard type
			// key.
			get { return typeof(MstpWizard).Name; }
		}

		public override WizardStepHandler<MstpDataHandler, MSTP.MSTP> FindHandler(MstpDataHandler wizardDataHandler)
		{
			// Reset on every call so a commit flag from an earlier step does not carry over. Only
			// the create, modify-instance and modify-region steps set it back to true.
			CommitChanges = false;
			WizardStepHandler<MstpDataHandler, MSTP.MSTP> handler = null;

			// All thirteen enum members are handled. VerifyName and VerifyMstpInstanceStep both
			// get a VerifyMstpInstanceStep handler. A stored number outside the enum falls through
			// and returns null.
			switch(wizardDataHandler.WizardStep) 
			{
				case MstpDataHandler.WizardSteps.GetRegions:
					handler = new GetRegions(this.Owner);
					break;
				case MstpDataHandler.WizardSteps.GetRegionInfo:
					handler = new GetRegionInfo(this.Owner);
					break;
				case MstpDataHandler.WizardSteps.GetServices:
					handler =  new GetServices(this.Owner);
					break;
				case MstpDataHandler.WizardSteps.VerifyName:
					handler =  new VerifyMstpInstanceStep(this.Owner);
					break;
				case MstpDataHandler.WizardSteps.GetVlanServices:
					handler =  new GetVlanServices(this.Owner);
					break;
				case MstpDataHandler.WizardSteps.RetrievePropertiesForMstpInstanceStep:
					handler =  new RetrievePropertiesForMstpInstanceStep(this.Owner);
					break;
				case MstpDataHandler.WizardSteps.CreateMstpInstance :
					CommitChanges = true;
					handler = new CreateMstpInstanceStep(this.Owner);
					break;
				case MstpDataHandler.WizardSteps.VerifyMstpInstanceStep:
					handler =  new VerifyMstpInstanceStep(this.Owner);
					break;
				case MstpDataHandler.WizardSteps.RetrieveMstpInstance :
					handler = new RetrieveMstpInstanceStep(this.Owner);
					break;
				case MstpDataHandler.WizardSteps.ModifyMstpInstance :
					CommitChanges = true;
					handler = new ModifyMstpInstanceStep(this.Owner);
					break;
				case MstpDataHandler.WizardSteps.ModifyRegion :
					CommitChanges = true;
					handler = new ModifyRegionStep(this.Owner);
					break;
				case MstpDataHandler.WizardSteps.VerifyRegionStep:
					handler =  new VerifyRegionStep(this.Owner);
					break;
				case MstpDataHandler.WizardSteps.RetrieveRegionInstance :
					handler = new RetrieveRegionInstanceStep(this.Owner);
					break;
			}
			return handler;
		}

		public override MstpDataHandler GetWizardDataHandler(WCFWizardData wizardData)
		{
			// Data of any other type throws InvalidCastException. Null passes the cast and is
			// rejected by the MstpDataHandler constructor.
			return new MstpDataHandler((MstpWizardData)wizardData);
		}
	}
}
