/*
 * Drives one step of structural wizard data against network elements. A subclass maps the incoming
 * data to a typed data handler and a step handler, and this class then runs the user-rights check,
 * the step itself, cleanup, database serialization of the changed elements, post-database
 * processing and collection of per-node load scenarios, in that order. Changed elements are split
 * into new and existing ones, serialized with their enabled protocols and registered with the
 * owning configurator. Failures are reported by adding error codes to the shared MethodResult, and
 * the incoming wizard data is always returned unchanged.
 */
using BELROBEX.IWCF;
using Quavanex.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.Scenarios;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public abstract class NCWizard<T, U> : WizardBase where T : IWizardDataHandler
                                                      where U : class, IElementNc
    {
        protected NCWizard(INetworkConfigurator owner) : base(owner) { }

        public override WCFWizardData HandleWizardData(WCFWizardData input, IConfigDbAccess database, int transactionId,
                                                       Cookie cookie, ref MethodResult result,
                                                       out Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> scenariosToRun)
        {
            T wizardDataHandler = GetWizardDataHandler(input);
            // scenariosToRun stays null on every early return, and whenever the data handler does
            // not ask for a load to the network.
            scenariosToRun = null;

            if (wizardDataHandler == null)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "No wizardDataHandler found for Wizard {0}", WizardName);
                result.AddErrorCode(new NCMethodResult(NCErrorCode.noHandlerFoundForWizardData, input.ToString()));
                return input;
            }

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Wizard {0} handling wizard data {1}", WizardName, wizardDataHandler);

            WizardStepHandler<T, U> stepHandler = FindHandler(wizardDataHandler);

            if (stepHandler == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.noHandlerFoundForWizardData, input.ToString()));
                return input;
            }
            
            // Rights are checked for the elements the step will manage before anything changes; a
            // failed check leaves result unsuccessful, so the step is skipped but cleanup still
            // runs.
            ICollection<IElementNc> managementRequirements = stepHandler.GetUserManagementRequirements(input);
            Owner.CheckUserRights(cookie, managementRequirements, ref result);

            try
            {
                if (result.Success)
                {
                    // When the wizard does not commit changes, caching is switched off before the
                    // step runs.
                    if (!CommitChanges) { CacheManager.EnableCache(false); }

                    stepHandler.HandleThisStep(wizardDataHandler, cookie, ref result);

                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, " --> Step handler {0}: {1}", stepHandler.GetType().Name, result);
                }
            }
            finally
            {
                // This runs even when the rights check failed or the step threw; the last argument
                // tells the handler whether the step failed.
                stepHandler.PerformCleanup(wizardDataHandler, database, !result.Success);
            }

            if (result.Success)
            {
                AddElementsToNetworkConfigurator(database, transactionId, stepHandler.ChangedElementsThisStep,
                                                 ref result);
            }

            if (result.Success)
            {
                stepHandler.DoPostDatabaseProcessing(input, ref result);
            }

            // Empty sub-scenarios are pruned from every node scenario even when the step failed,
            // but the scenarios reach the caller only when the data handler asks for a load to the
            // network.
            if (stepHandler.NodeScenarios.Count > 0)
            {
                foreach (KeyValuePair<Scenario, MethodResult> keyValuePair in stepHandler.NodeScenarios.Values)
                {
                    keyValuePair.Key.RemoveEmptySubScenarios();
                }
                
                if (wizardDataHandler.LoadToNetwork)
                {
                    scenariosToRun = stepHandler.NodeScenarios;
                }

            }
            return input;
        }

        public override bool ShouldSendNotifications(WCFWizardData input)
        {
            T wizardDataHandler = GetWizardDataHandler(input);

            if (wizardDataHandler == null)
            {
                return false;
            }

            WizardStepHandler<T, U> stepHandler = FindHandler(wizardDataHandler);
            // With no data handler no notifications are sent, while a missing step handler falls
            // back to sending them.
            return stepHandler == null || stepHandler.ShouldSendNotifications;
        }

        private void AddElementsToNetworkConfigurator(IConfigDbAccess database, int transactionId, IEnumerable<IElementNc> networkElements, ref MethodResult result)
        {
            List<IElementNc> newElements = new List<IElementNc>();
            List<IElementNc> changedElements = new List<IElementNc>();
            foreach (IElementNc networkElement in networkElements)
            {
                //Determine if the element is new or it is a change to an existing element
                if (!networkElement.IsSerialized)
                {
                    newElements.Add(networkElement);
                }

                else
                {
                    changedElements.Add(networkElement);
                }

                // The new-or-changed split is taken before this serialization. The element's
                // enabled protocols are serialized right after it, and the loop stops after the
                // first element that leaves result failed, so later elements are neither
                // serialized nor registered.
                networkElement.Serialize(database, transactionId, ref result);
                foreach (INCProtocol protocol in networkElement.GetAllEnabledProtocols())
                {
                    protocol.Serialize(database, transactionId, ref result);
                }

                if (!result.Success)
                {
                    break;
                }
            }

            if (result.Success)
            {
                foreach (IElementNc newElement in newElements)
                {
                    Owner.AddElement(newElement, ref result);

                    if (!result.Success)
                    {
                        break;
                    }
                }

                // Changed elements are reported after the add loop even if adding a new element
                // failed part-way through.
                Owner.ElementsChanged(changedElements);
            }

            // Fixing pending serializations and running registered post-serialization actions
            // happen only when changes are committed; the post-serialization loop does not stop on
            // a failure.
            if (result.Success && CommitChanges)
            {
                Owner.FixElementsThatNeedSerialization(transactionId, ref result);
            }

            if (result.Success && CommitChanges)
            {
                foreach (IElementNc element in Owner.RegisteredElementsForPostSerializationActions)
                {
                    element.DoPostSerializationActions(ref result);
                }
            }

            // The registration list is cleared whatever the result or commit mode, so registered
            // actions never carry over to the next wizard call.
            Owner.ClearRegisteredElementsForPostSerializationActions();
        }

        public abstract WizardStepHandler<T, U> FindHandler(T wizardDataHandler);

        public abstract T GetWizardDataHandler(WCFWizardData wizardData);
    }
}
