/*
 * Creates a new PIM protocol or updates an existing one from wizard data, then runs its
 * post-creation or post-modification actions. In create mode it first runs InitializePIMHandler to
 * fill in the component number, then builds the protocol. In modify mode it looks the protocol up
 * by the address stored in CreatedProtocol. Each later stage is skipped once result reports
 * failure.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.VRF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.PIM
{
    /// <summary>
    ///     Step Handler for the "Create PIM" wizard step.
    /// </summary>
    public class CreatePIMHandler : PIMWizardStepHandler
    {
        public CreatePIMHandler(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        ///     Creates or updates a PIM protocol.
        /// </summary>
        /// <param name="wizardDataHandler">The handler containing the PIM Configuration</param>
        /// <param name="cookie"></param>
        /// <param name="result">A reference to the method result object which should be used by this method.</param>
        public override void HandleThisStep(IPIMDataHandler wizardDataHandler, Cookie cookie,
            ref MethodResult result)
        {
            if (!wizardDataHandler.IsValid(ref result))
            {
                return;
            }

            if (!wizardDataHandler.ModifyMode)
            {
                // A fresh Cookie is passed here instead of the caller's. This step sets
                // wizardDataHandler.ComponentNumber, which is copied onto the protocol below.
                new InitializePIMHandler(NetworkConfigurator).HandleThisStep(wizardDataHandler, new Cookie(),
                    ref result);
            }

            if (!result.Success)
            {
                return;
            }
            
            if (!wizardDataHandler.ModifyMode)
            {
                Protocol = InitializePIM(wizardDataHandler, ref result);
            }
            else
            {
                // Relies on CreatedProtocol having been written by an earlier create pass. If no
                // element is found, the Protocol != null checks below skip the rest.
                Protocol = FindElement<IPIM>(wizardDataHandler.CreatedProtocol);
            }
            
            if (result.Success && Protocol != null)
            {
                Protocol.SetName(wizardDataHandler.Name, ref result);
            }

            if (result.Success && Protocol != null)
            {
                Protocol.CreationMode = !wizardDataHandler.ModifyMode;
                Protocol.ComponentNumber = wizardDataHandler.ComponentNumber;
                Protocol.HoldTime = wizardDataHandler.HoldTime;
                Protocol.LoadSelectedInterfaces(wizardDataHandler.SelectedInterfaces, wizardDataHandler.SelectedRvPoints, wizardDataHandler.SelectedBootstraps);


                // Storing the address back lets a later modify pass find this protocol again
                // through the lookup above.
                wizardDataHandler.CreatedProtocol = Protocol.Address;
                AddChangedElement(Protocol);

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
    }
}
