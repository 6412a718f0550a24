/*
 * Applies the wizard's collected IGMP settings to a protocol, creating a new one or updating an
 * existing one, then runs its post-creation or post-modification actions. Validation runs first
 * and stops the step on failure. In modify mode the protocol is looked up at the address stored by
 * an earlier step and renamed. Settings are copied only while the result is still successful and a
 * protocol exists, and the protocol's address is written back so later steps can find it.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.IGMP
{
    public class CreateIgmpHandler : IgmpWizardStepHandler
    {
        #region Public Constructors

        public CreateIgmpHandler(INetworkConfigurator nc) :
            base(nc)
        {
        }

        #endregion Public Constructors

        #region Public Methods and Operators

        public override void HandleThisStep(IIgmpDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            if (!wizardDataHandler.IsValid(ref result))
            {
                return;
            }

            if (!wizardDataHandler.ModifyMode)
            {
                Protocol = InitializeIgmp(wizardDataHandler, ref result);
            }
            else
            {
                // If nothing is found at the stored address, Protocol stays null, no settings are
                // applied and result is left as it was.
                Protocol = FindElement<IIGMP>(wizardDataHandler.CreatedProtocol);
                if (Protocol != null)
                {
                    Protocol.SetName(wizardDataHandler.Name, ref result);
                }
            }

            if (result.Success && Protocol != null)
            {
                //Set creation mode
                Protocol.CreationMode = !wizardDataHandler.ModifyMode;

                Protocol.QueryInterval = wizardDataHandler.QueryInterval;
                Protocol.QueryMaxRespTime = wizardDataHandler.QueryMaxResponseTime;
                Protocol.ImmediateLeave = wizardDataHandler.ImmediateLeave;
                Protocol.LastMemberQueryInterval = wizardDataHandler.LastMemberQueryInterval;
                Protocol.Robustness = wizardDataHandler.Robustness;
                Protocol.Version = wizardDataHandler.Version;

                Protocol.LoadSelectedVirtualRouters(wizardDataHandler.SelectedVRFs);
                wizardDataHandler.CreatedProtocol = Protocol.Address;
                AddChangedElement(Protocol);
                // ModifyMode decides how the protocol is obtained, but IsModifying decides which
                // post action runs; these are two separate flags on the data handler.
                if (wizardDataHandler.IsModifying)
                {
                    Protocol.DoPostModificationActions(cookie, ref result);
                }
                else
                {
                    Protocol.DoPostCreationActions(cookie, ref result);
                }
            }
        }

        #endregion Public Methods and Operators
    }
}
