/*
 * RGERP-specific wizard step handlers, one of which RGERPWizard.FindHandler picks for each step.
 * Most are thin subclasses that bind a generic ring protection step to a new
 * RGERPWizardStepHelper, so the shared step logic runs with RGERP's serialization and checks. Two
 * classes carry their own logic. ModifyRGERPProtocolStep applies name, port and ring ID changes to
 * a protocol, and VerifyRingId runs only the helper's ring ID check.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.MRP;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    internal class CreateRingProtectionProtocolStepRGERP : CreateRingProtectionProtocolStep<RGERPDataHandler,
                                                                                           RGERP, IRGERPNode,
                                                                                           IRGERPExternalDevice>
    {
        #region Constructors

        /// <summary>
        /// Each handler gets its own new helper instance rather than sharing one.
        /// </summary>
        public CreateRingProtectionProtocolStepRGERP(INetworkConfigurator nc)
            : base(nc, new RGERPWizardStepHelper())
        {
        }

        #endregion

        #region Public methods

        #endregion

        #region Private methods

        #endregion
    }

    internal class RetrieveRingProtectionProtocolStepRGERP : RetrieveRingProtectionProtocolStep<RGERPDataHandler,
                                                                                             RGERP, IRGERPNode,
                                                                                             IRGERPExternalDevice>
    {
        #region Constructors

        public RetrieveRingProtectionProtocolStepRGERP(INetworkConfigurator nc)
            : base(nc, new RGERPWizardStepHelper())
        {
        }

        #endregion
    }

    internal class VerifyRingProtectionProtocolStepRGERP : VerifyRingProtectionProtocolStep<RGERPDataHandler,
                                                                                           RGERP, IRGERPNode,
                                                                                           IRGERPExternalDevice>
    {
        #region Constructors

        public VerifyRingProtectionProtocolStepRGERP(INetworkConfigurator nc)
            : base(nc, new RGERPWizardStepHelper())
        {
        }

        #endregion
    }

    internal class GetAvailablePortCombinationsProtocolStepRGERP : GetAvailablePortCombinationsProtocolStep<
                                                                                        RGERPDataHandler, RGERP,
                                                                                        IRGERPNode, IRGERPExternalDevice>
    {
        #region Constructors

        public GetAvailablePortCombinationsProtocolStepRGERP(INetworkConfigurator nc)
            : base(nc, new RGERPWizardStepHelper())
        {
        }

        #endregion
    }

    internal class GetAvailableRingProtectionServicesRGERP : GetAvailableRingProtectionServices<RGERPDataHandler,
                                                                                             RGERP, IRGERPNode,
                                                                                             IRGERPExternalDevice>
    {
        #region Constructors

        public GetAvailableRingProtectionServicesRGERP(INetworkConfigurator nc)
            : base(nc, new RGERPWizardStepHelper())
        {
        }

        #endregion
    }

    internal class VerifyNameRGERP : VerifyName<RGERPDataHandler, RGERP, IRGERPNode, IRGERPExternalDevice>
    {
        #region Constructors

        public VerifyNameRGERP(INetworkConfigurator nc)
            : base(nc, new RGERPWizardStepHelper())
        {
        }
        #endregion
    }

    internal class VerifyServicesRGERP : VerifyServices<RGERPDataHandler, RGERP, IRGERPNode, IRGERPExternalDevice>
    {
        #region Constructors

        public VerifyServicesRGERP(INetworkConfigurator nc)
            : base(nc, new RGERPWizardStepHelper())
        {
        }
        #endregion
    }

    internal class GetNodesOfInterestRGERP : GetNodesOfInterest<RGERPDataHandler, RGERP, IRGERPNode, IRGERPExternalDevice>
    {
        #region Constructors

        public GetNodesOfInterestRGERP(INetworkConfigurator nc)
            : base(nc, new RGERPWizardStepHelper())
        {
        }
        #endregion
    }

    internal class VerifyProtocolsOnPortRGERP : VerifyProtocolsOnPort<RGERPDataHandler, RGERP, IRGERPNode, IRGERPExternalDevice>
    {
        #region Constructors

        public VerifyProtocolsOnPortRGERP(INetworkConfigurator nc)
            : base(nc, new RGERPWizardStepHelper())
        {
        }
        #endregion

    }
    internal class VerifyVlanIdRGERP : VerifyVlanId<RGERPDataHandler, RGERP, IRGERPNode, IRGERPExternalDevice>
    {
        #region Constructors

        public VerifyVlanIdRGERP(INetworkConfigurator nc)
            : base(nc, new RGERPWizardStepHelper())
        {
        }
        #endregion

    }
    /// <summary>
    /// Derives from the base step rather than from a dedicated modify step, so it supplies its own
    /// HandleThisStep.
    /// </summary>
    internal class ModifyRGERPProtocolStep : RingProtectionBaseWizardStep<RGERPDataHandler, RGERP, IRGERPNode, IRGERPExternalDevice>
    {
        #region Constructors

        public ModifyRGERPProtocolStep(INetworkConfigurator nc)
            : base(nc, new RGERPWizardStepHelper())
        {
        }
        #endregion

        #region Public methods

        /// <summary>
        /// The stages run in order: the protocol is resolved from the wizard data, then renamed,
        /// repopulated with ports, given the new ring ID and enabled. Serialization and
        /// post-modification actions run only if every stage succeeded.
        /// </summary>
        public override void HandleThisStep(RGERPDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // When the data names a created protocol, that existing protocol is looked up;
            // otherwise the helper builds a new one from the wizard values.
            Protocol = Helper.DeserializeFromWizardData(wizardDataHandler, ref result);

            if (result.Success && Protocol != null)
            {
                // If the rename fails, result becomes unsuccessful, so the ports below are not
                // replaced and enabling is skipped.
                if (Protocol.Name != wizardDataHandler.Name)
                {
                    Protocol.SetName(wizardDataHandler.Name, ref result);
                }

                if (result.Success)
                {
                    // Ports are replaced as a whole: all inserted ports are cleared and the
                    // wizard's list is inserted again, so a port removed in the wizard disappears
                    // from the protocol.
                    Protocol.ClearInsertedPorts();

                    foreach (var port in wizardDataHandler.InsertedPorts)
                    {
                        Protocol.InsertPort(port);
                    }
                }

                // CheckRingId runs only when the ID changes. For example, a change from 3 to 7
                // fails if 7 is outside 0 to 31 or another RGERP on the same parent service
                // already uses 7, and then the old ID is kept.
                if (Protocol.RingId != wizardDataHandler.RingId)
                {
                    (Helper as RGERPWizardStepHelper)?.CheckRingId(wizardDataHandler, ref result);
                    if (result.Success)
                    {
                        Protocol.RingId = wizardDataHandler.RingId;
                    }
                }

                if (result.Success)
                {
                    // Enabling comes last, after all changes have been applied and checked.
                    EnableProtocol(Protocol, wizardDataHandler, ref result);
                }
            }
            // This block sits outside the previous one and checks both conditions again; on any
            // failure nothing is serialized back or recorded as changed.
            if (result.Success && Protocol != null)
            {
                Helper.SerializeToWizardData(wizardDataHandler, Protocol);
                // The protocol is registered as a changed element before its post-modification
                // actions run.
                AddChangedElement(Protocol);
                Protocol.DoPostModificationActions(cookie, ref result);
            }
        }

        #endregion
    }

    internal class VerifyRingId : RingProtectionBaseWizardStep<RGERPDataHandler, RGERP, IRGERPNode, IRGERPExternalDevice>
    {
        #region Constructors

        public VerifyRingId(INetworkConfigurator nc)
            : base(nc, new RGERPWizardStepHelper())
        {
        }

        /// <summary>
        /// Runs only the helper's name clash, ring ID range and duplicate ring ID checks; the
        /// cookie is not used.
        /// </summary>
        public override void HandleThisStep(RGERPDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            (Helper as RGERPWizardStepHelper)?.CheckRingId(wizardDataHandler, ref result);
        }

        #endregion
    }
}
