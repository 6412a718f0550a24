/*
 * Chooses the step handler for each connection-wizard step named by the data handler, builds it
 * fresh against the owning network configurator, and records whether that step changes the
 * configuration. FindHandler clears CommitChanges on every call and sets it again only for the
 * create and modify steps, so the flag always describes the step most recently looked up.
 * GetWizardDataHandler wraps incoming WCF wizard data for the steps to read and write, and
 * WizardName reports the class name.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Connection;

namespace BELROBEX.WizardConnection
{
    public class ConnectionWizard : NCWizard<IConnectionWizardDataHandler, IConnection>
    {
        /// <summary>
        /// Always the class name, "ConnectionWizard", because it comes from typeof rather than from
        /// a literal.
        /// </summary>
        public static string WizardType
        {
            get { return typeof(ConnectionWizard).Name; }
        }

        public ConnectionWizard(INetworkConfigurator owner) : base(owner) { }

        public override WizardStepHandler<IConnectionWizardDataHandler, IConnection> FindHandler(IConnectionWizardDataHandler wizardDataHandler)
        {
            // Reset first, so a commit step looked up earlier does not leave the flag set for a
            // read-only step.
            CommitChanges = false;

            switch (wizardDataHandler.ConnectionWizardStepSelection)
            {
                case ConnectionWizardDataHandler.ConnectionWizardStep.GetAvailableNodes:
                    return new GetAvailableNodesWizardStep(Owner);
                case ConnectionWizardDataHandler.ConnectionWizardStep.VerifyXTRANConnection:
                    return new VerifyXTRANConnectionWizardStep(Owner);
				case ConnectionWizardDataHandler.ConnectionWizardStep.ViewXTRANConnectionSummaryInformation:
                    return  new XtranSummaryInformationWizardStep(Owner);
                case ConnectionWizardDataHandler.ConnectionWizardStep.GetAvailableLabels:
                    return new GetAvailableLabelsWizardStep(Owner);
                case ConnectionWizardDataHandler.ConnectionWizardStep.ApplyDefaultAvailableLabels:
                    return new ApplyDefaultAvailableLabelsWizardStep(Owner);
                case ConnectionWizardDataHandler.ConnectionWizardStep.VerifySubRingNode:
                    return new VerifySubRingNodeSelectionWizardStep(Owner);
                case ConnectionWizardDataHandler.ConnectionWizardStep.GetAvailableLogicalRings:
                    return new GetAvailableLogicalRingsWizardStep(Owner);

                case ConnectionWizardDataHandler.ConnectionWizardStep.CreateXTRANConnection:
                    // One of only two cases that set the flag, because this step creates a
                    // connection rather than only reading or verifying.
                    CommitChanges = true;
                    return new CreateXTRANConnectionWizardStep(Owner);
                case ConnectionWizardDataHandler.ConnectionWizardStep.RetrieveConnectionConfig:
                    // The false argument picks the plain retrieval; the summary steps below share
                    // this handler class but pass true.
                    return new RetrieveConnectionConfigurationWizardStep(Owner, false);
				case ConnectionWizardDataHandler.ConnectionWizardStep.RetrieveSummaryConnectionConfig:
                // The GUI's RetrieveData and the scripting API read a tunnel under Summary.
                case ConnectionWizardDataHandler.ConnectionWizardStep.Summary:
                    // Both summary step values reach this return by falling through, so they
                    // behave the same.
                    return new RetrieveConnectionConfigurationWizardStep(Owner, true);				
				case ConnectionWizardDataHandler.ConnectionWizardStep.SendCommandAndUpdateConnectionConfig:
                    // The modify step commits as well, since it sends a command that changes the
                    // connection configuration.
                    CommitChanges = true;
                    return new ModifyConnectionConfigurationWizardStep(Owner);
                case ConnectionWizardDataHandler.ConnectionWizardStep.GetPossibleNeigborNodes:
                    return new GetPossibleNeigborNodesWizardStep(Owner);
                case ConnectionWizardDataHandler.ConnectionWizardStep.CheckMplsLabels:
                    return new CheckMplsLabelsWizardStep(Owner);
                case ConnectionWizardDataHandler.ConnectionWizardStep.CheckName:
                    return new CheckNameWizardStep(Owner);
                case ConnectionWizardDataHandler.ConnectionWizardStep.VerifyProtectedPath:
                    return new VerifyProtectedPathStep(Owner);
                case ConnectionWizardDataHandler.ConnectionWizardStep.SendProtectionCommand:
                    return new SendProtectionCommandWizardStep(Owner);
                case ConnectionWizardDataHandler.ConnectionWizardStep.SendRingProtectionCommand:
                    return new SendRingProtectionCommandWizardStep(Owner);
                case ConnectionWizardDataHandler.ConnectionWizardStep.RetrieveElanConnectionConfig:
                    return new RetrieveElanConnectionConfigurationWizardStep(Owner);

                // A step value with no case gives a null handler and leaves CommitChanges false,
                // so callers must check for null.
                default:
                    return null;
            }
        }

        public override string WizardName
        {
            get { return WizardType; }
        }

        public override IConnectionWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // If the data is not ConnectionWizardData, the as cast passes null to the handler
            // instead of throwing here.
            return new ConnectionWizardDataHandler(wizardData as NetworkConfigurator.ConnectionWizardData);
        }
    }
}
