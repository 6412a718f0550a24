/*
 * Maps user QoS wizard steps to their handlers and supplies the typed data handler for incoming
 * wizard data. Building the wizard also registers the UserQos protocol type with the owner's
 * protocol factory. Only the create step asks for changes to be committed.
 */
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.Common.Util;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    public class UserQosWizard : NCWizard<IUserQosWizardDataHandler, IUserQosProtocol>
    {
        public static string WizardType => typeof(UserQosWizard).Name;

        public UserQosWizard(INetworkConfigurator owner)
            : base(owner)
        {
            var protocolType = new UserQosType(owner);
            owner.ProtocolFactory.RegisterProtocolType(UserQos.ProtocolTypeName, typeof(UserQos), protocolType);
        }

        public override WizardStepHandler<IUserQosWizardDataHandler, IUserQosProtocol> FindHandler(IUserQosWizardDataHandler wizardDataHandler)
        {
            // Reset on every call, so retrieve steps and unknown steps never commit.
            CommitChanges = false;
            switch (wizardDataHandler.UserQosWizardStep)
            {
                case UserQosWizardStep.CreateUserQos:
                    CommitChanges = true;
                    return new CreateUserQosHandler(Owner);
                
                case UserQosWizardStep.RetreiveUserQos:
                    return new RetreiveUserQosHandler(Owner);

                default:
                    // Unknown steps produce no handler.
                    return null;
            }
        }

        public override IUserQosWizardDataHandler GetWizardDataHandler(global::BELROBEX.WCFWizardData wizardData)
        {
            // Throws InvalidCastException when the incoming data is not UserQosWizardData.
            return new UserQosWizardDataHandler((UserQosWizardData)wizardData);
        }

        public override string WizardName => WizardType;
    }
}
