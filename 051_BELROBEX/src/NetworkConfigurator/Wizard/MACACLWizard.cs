/*
 * Wizard for MAC ACLs: building it registers the MACACL protocol type with the owner's protocol
 * factory, and each step then asks FindHandler for the handler matching the step held in the
 * wizard data. Only the create step sets CommitChanges. GetWizardDataHandler wraps incoming data
 * in a MACACLDataHandler, which gives the handlers their typed view of the data.
 */
using System;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    using Common;
    using Interface;
    using Layer2;
    using MACACL;
    using Protocol;
    using Service;
    using Wizard;

    public class MACACLWizard : NCWizard<IMACACLDataHandler, IMACACL>
    {
        public MACACLWizard(INetworkConfigurator owner)
            : base(owner)
        {
            owner.ProtocolFactory.RegisterProtocolType(MACACL.ProtocolTypeName, typeof(MACACL), new MACACLType(owner));
        }

        /// <summary>
        /// The class name "MACACLWizard", also returned as WizardName.
        /// </summary>
        public static string WizardType
        {
            get
            {
                return typeof(MACACLWizard).Name;
            }
        }

        public override WizardStepHandler<IMACACLDataHandler, IMACACL> FindHandler(IMACACLDataHandler wizardDataHandler)
        {
            // CommitChanges is reset on every call, so it stays true only while the CreateAcl step
            // is running; an unknown step returns null.
            this.CommitChanges = false;

            switch (wizardDataHandler.WizardStep)
            {
                case MACACLWizardStep.GetAvailableVLANsStep:
                    return new GetAclVlanListHandler(this.Owner);
                case MACACLWizardStep.GetNodesAndPorts:
                    return new GetAclNodesAndPortsHandler(this.Owner);
                case MACACLWizardStep.CreateAcl:
                    this.CommitChanges = true;
                    return new CreateAclHandler(this.Owner);
                case MACACLWizardStep.RetreiveAcl:
                    return new RetreiveAclHandler(this.Owner);
                case MACACLWizardStep.UpdateMaxNbrMACAddressesToUse:
                    return new UpdateMaxNbrMACAddressesToUse(this.Owner);
                case MACACLWizardStep.CheckLimits:
                    return new BELROBEX.NetworkConfigurator.MACACL.CheckLimitsStep(this.Owner);

                default:
                    return null;
            }
        }

        public override IMACACLDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // The as cast yields null for data of another type, and that null is then passed on to
            // the handler's constructor.
            return new MACACLDataHandler(wizardData as MacAclWizardData);
        }

        public override String WizardName
        {
            get
            {
                return WizardType;
            }
        }
    }
}
