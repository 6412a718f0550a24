using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using System.Collections;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// Base for one wizard step: it records the elements it changes and merges the scenarios it
    /// collects into one scenario per node element.
    /// </summary>
    public abstract class WizardStepHandler<T, S> where T : IWizardDataHandler where S : class, IElementNc
    {
        private S protocol;
        private List<IElementNc> elementsChangedInStep;
        private Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> nodeScenarios;

        public abstract void HandleThisStep(T wizardDataHandler, Cookie cookie, ref MethodResult result);

        public S Protocol
        {
            get
            {
                return protocol;
            }
            protected internal set
            {
                // Only the first non-null protocol captures the node list, so a later reassignment
                // keeps the addresses as they were before this step changed anything.
                if (NodesBeforeChanges == null && value != null)
                {
                    NodesBeforeChanges = value.GetInvolvedNodesToLoad().ToAddressList();
                }
                protocol = value;
            }
        }

        protected List<Address> NodesBeforeChanges 
        { get; set; }

         public WizardStepHandler(INetworkConfigurator nc)
        {
            this.NetworkConfigurator = nc;
            this.elementsChangedInStep = new List<IElementNc>();
            nodeScenarios = new Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>>();
        }

        protected INetworkConfigurator NetworkConfigurator
        { get; set; }

        public List<IElementNc> ChangedElementsThisStep
        {
            get
            {
                // Returns a copy, so callers cannot change the list this step keeps.
                return new List<IElementNc>(elementsChangedInStep);
            }
        }

        internal Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> NodeScenarios
        {
            get
            {
                // A shallow copy: the dictionary is new, but the Scenario objects inside are the
                // same ones later calls keep combining into.
                return new Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>>(nodeScenarios);
            }
        }
        /// <summary>
        /// This is a virtual function which only returns the other default elements required for management user interface; virtual function so that it can be
        /// used/over-rided by the derived wizard step handler.
        /// </summary>
        public virtual ICollection<IElementNc> GetUserManagementRequirements(WCFWizardData wizardData)
        {
            return new ElementNc[0];
        }

        /// <summary>
        /// These are executed inside a Lock, and are therefore guaranteed to be done single-threaded.
        /// Also, these are executed after <see cref="DoPostDatabaseProcessing"/>, which is executed outside the lock
        /// </summary>
        public virtual void PerformCleanup(T wizardDataHandler, BELROBEX.ConfigurationDatabaseAccess.IConfigDbAccess database, bool cleanupAfterFailure)
        {
            // Empty on purpose, derived classes can implement what they need.
        }

        /// <summary>
        /// These are executed outside the rest of the executionthread. Which means that different wizards can run this
        /// part of the Execute simultaneously, and their results should not interfere with each other.
        /// Therefore, these are also executed before <see cref="PerformCleanup"/> (which is executed inside a Lock,
        /// resulting in a single-threaded guarantee) 
        /// </summary>
        /// <param name="wizardData">The data in the wizard</param>
        /// <param name="result">Methodresult to store results/messages/Log events</param>
        /// <returns>Possibly updated instance of WizardData</returns>
        public virtual WCFWizardData DoPostDatabaseProcessing(WCFWizardData wizardData, ref MethodResult result)
        {
            // Validation only runs when changes are kept in memory; for any other load behavior
            // the data comes back unchanged.
            if (wizardData.LoadBehavior == LoadBehavior.None)
            {
                List<INode> nodeList = NetworkConfigurator.NodeList;
                if (nodeList != null)
                {
                    foreach (INode node in nodeList)
                    {
                        // A null PersistConfiguration counts as persist.
                        bool persist = wizardData.PersistConfiguration ?? true;
                        foreach (KeyValuePair<Scenario, MethodResult> item in node.Validate(persist, true))
                        {
                            AddScenario(item);
                        }
                    }
                }
            }

            return wizardData;

        }

        protected void AddChangedElement(IElementNc element)
        {
            elementsChangedInStep.Add(element);
        }

        /// <summary>
        /// Takes a scenario, runs it on the corresponding device, and adds CIS/login notifications etc to the given result.
        /// </summary>
        /// <param name="scenario"></param>
        /// <param name="cookie"></param>
        /// <param name="result">Results from the scenario will be added to this object, and finally returned as a return value!</param>
        protected void RunScenario(Scenario scenario, Cookie cookie, ref MethodResult result)
        {
            var scenarios = new Scenario[] { scenario };
            // Only the entry for this scenario's address is merged; results for other addresses
            // are ignored.
            Dictionary<Address, MethodResult> results = RunScenarios(scenarios, cookie);

            if (results.ContainsKey(scenario.Address))
            {
                result.AddErrorCodes(results[scenario.Address]);
            }

        }

        /// <summary>
        /// Scenarios whose address resolves to no element are skipped and are never run.
        /// </summary>
        protected Dictionary<Address, MethodResult> RunScenarios(IEnumerable<Scenario> scenariosToRun, Cookie cookie)
        {
            var scenarios = new Dictionary<IElementNc, Guid>();

            foreach (Scenario scenario in scenariosToRun)
            {
                IElementNc element = FindElement<IElementNc>(scenario.Address);
                if (element != null)
                {
                    // only needed to write out scenario for analyzing purposes
                    scenario.WriteScenariosAndSubScenariosToFilesAndCreateStrippedScenario();
                    // Keyed by element, so two scenarios for the same element throw
                    // ArgumentException from Dictionary.Add.
                    scenarios.Add(element, scenario.TimeStamp);
                }
            }

            return RunScenarios(scenarios, cookie);
        }

        protected Dictionary<Address, MethodResult> RunScenarios(Dictionary<IElementNc, Guid> scenariosToRun, Cookie cookie)
        {
            // The aggregate result from the configurator is discarded; callers only see the
            // per-address results.
            MethodResult result = MethodResult.OK;
            return NetworkConfigurator.RunScenarios(scenariosToRun, null, cookie, ref result);
        }

        protected void AddScenario(KeyValuePair<Scenario, MethodResult> scenario)
        {
            // A scenario for an address with no element is silently dropped.
            IElementNc element = FindElement<IElementNc>(scenario.Key.Address);
            if (element != null)
            {
                AddScenario(element, scenario);
            }
        }

        private void AddScenario(IElementNc element, KeyValuePair<Scenario, MethodResult> scenario)
        {

            // Empty scenarios that succeeded are not stored. A failed one is kept even with zero
            // steps, so its error survives.
            if (scenario.Key.StepsCount > 0 || !scenario.Value.Success)
            {
                var elementScenario = new Scenario(element.Address, true);
                MethodResult elementResult = scenario.Value;

                if (nodeScenarios.ContainsKey(element))
                {
                    // The first failure for an element wins. A later result replaces the stored
                    // one only while the stored one is still a success.
                    if (!nodeScenarios[element].Value.Success)
                    {
                        elementResult = nodeScenarios[element].Value;
                    }
                    // Steps are merged into the scenario already held for the element instead of
                    // the fresh one made above.
                    elementScenario = nodeScenarios[element].Key;
                }

                elementScenario.Combine(scenario.Key);

                nodeScenarios[element] = new KeyValuePair<Scenario, MethodResult>(
                    elementScenario, elementResult);
            }
        }

        protected void AddScenarios(Dictionary<Node, KeyValuePair<Scenario, MethodResult>> scenariosToAdd)
        {
            foreach (var scenario in scenariosToAdd)
            {
                AddScenario(scenario.Key, scenario.Value);
            }
        }

        protected U FindElement<U>(Address address) where U : class, IElementNc
        {
            return this.NetworkConfigurator.FindElement<U>(address);
        }

        protected List<U> FindElements<U>(ICollection<Address> addressList, ref MethodResult result) where U : class, IElementNc
        {
            return NetworkConfigurator.FindElements<U>(addressList, ref result);
        }

        protected void AddLogEvent(Cookie cookie, LogEventCode logEventCode, Address involvedAddress, params object[] parameters)
        {
            LogHelper.AddLogEvent(cookie, logEventCode, involvedAddress, parameters);
        }

        protected void EnableProtocol(INCProtocol protocolToEnable, IWizardDataHandler dataHandler, ref MethodResult result)
        {
            NCProtocol ncProtocol = protocolToEnable as NCProtocol;
            if (ncProtocol != null)
            {
                ncProtocol.EnableProtocol(ref result);
                // The warning is only passed to the handler when enabling failed; warnings on
                // success stay in result alone.
                if(!result.Success && result.HasWarnings)
                {
                    dataHandler.AddWarning(result);
                }
            }
            else
            {
                // Anything that is not an NCProtocol is reported as an unreachable node.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.nodeIsNotReachable));  
            }
        }

        /// <summary>
        /// Get all nodes which are currently within NetWorkConfigurator in memory.
        /// They do not neccessarily exist as element!
        /// Use <see cref="INetworkConfigurator.FindElement&lt;T&gt;(Address)" /> afterwards.
        /// </summary>
        protected List<INode> AllNodesInModel
        {
            get { return NetworkConfigurator.NodeList; }
        }

        public virtual bool ShouldSendNotifications
        {
            get { return true; }
        }
    }
}
