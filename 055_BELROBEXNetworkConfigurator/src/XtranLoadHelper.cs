using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator.DDMib;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.Scenarios;

namespace BELROBEX.NetworkConfigurator
{
    public class XtranLoadHelper : ILoadHelper
    {
        #region attributes

        private readonly NetworkElementNC networkElement;
        private readonly DDMibFactory factory;
        private readonly object measuredModelPersistedLock = new object();
        private readonly object measuredModelLock = new object();
        private IMeasuredModel measuredModel;
        private IMeasuredModel measuredModelPersisted;
        private IMeasuredModel lastMeasuredModel;
        private readonly INetworkConfigurator nc;
        private Guid timestamp = Guid.Empty;

        #endregion

        #region constructor

        public XtranLoadHelper(NetworkElementNC networkElement, DDMibFactory factory, INetworkConfigurator nc)
        {
            this.networkElement = networkElement;
            this.factory = factory;
            this.nc = nc;
        }
        #endregion

        #region public properties

        public INode OwnerNode
        {
            get { return ((IElementNc)NetworkElement).GetNode(); }
        }

        #endregion

        #region PUBLIC
        /// <summary>
        /// Gets or sets the remembered (persisted, internal) measured model.
        /// In case this MeasuredModel is not persisted, it will return an empty MeasuredModel.
        /// </summary>
        /// <value>
        /// The Measured Model (persisted).
        /// </value>
        public IMeasuredModel MeasuredModel
        {
            get
            {
                lock (measuredModelLock)
                {
                    if (measuredModel == null)
                    {
                        measuredModel = IoContainer.Container.GetInstanceOf<IMeasuredModel>();
                        MethodResult result = MethodResult.OK;
                        measuredModel.Deserialize(new ConfigDbAccess(), ref result, NetworkConfigurator, networkElement);
                    }

                    return measuredModel;
                }
            }

            internal set
            {
                lock (measuredModelLock)
                {
                    measuredModel = value;
                }
            }
        }

        public IMeasuredModel MeasuredModelPersisted
        {
            get
            {
                lock (measuredModelPersistedLock)
                {
                    if (measuredModelPersisted == null)
                    {
                        measuredModelPersisted = IoContainer.Container.GetInstanceOf<IMeasuredModel>();
                        measuredModelPersisted.Persisted = true;
                        MethodResult result = MethodResult.OK;
                        measuredModelPersisted.Deserialize(new ConfigDbAccess(), ref result, NetworkConfigurator, networkElement);
                    }
                    return measuredModelPersisted;
                }
            }

            private set
            {
                lock (measuredModelPersistedLock)
                {
                    measuredModelPersisted = value;
                    measuredModelPersisted.Persisted = true;
                }
            }
        }

        /// <summary>
        /// Calculates the scenario to load the connected node into the current state.
        /// ValidateNode loads whats needed on a node, using parameters to disable some steps afterwards
        /// (saveSnmpAgent, traceScenario)
        /// </summary>
        public List<KeyValuePair<Scenario, MethodResult>> ValidateNode(bool saveSnmpAgent, bool traceScenario, Cookie cookie = null, bool persistForChildNeeded = false)
        {
            return GetLoadScenario(saveSnmpAgent, traceScenario, true, true, cookie, persistForChildNeeded);
        }

        public bool NodeHasConfigurationMismatch
        {
            get
            {
                // try to build the scenario without executing them. When a scenario with a single LoadElementStep
                // is attempted to be added (due to configuration mismatch), a scenariomismatchexception is thrown
                // When no exception was thrown, then no node loading was needed
                Scenario.ThrowExceptionWhenRealStepAdded = true;
                bool configurationMismatch = false;
                try
                {
                    configurationMismatch = GetLoadScenario(false, false, false, false).Any(s => s.Key.HasSubScenario(SubScenarioAction.UpdateTimestamp));
                }
                catch (StopAddingStepsRealStepAddedException)
                {
                    configurationMismatch = true;
                }
                catch (Exception)
                {
                    // we have no clean way to determine if this node needs loading, this returns false for safety
                }
                finally
                {
                    Scenario.ThrowExceptionWhenRealStepAdded = false;
                }
                return configurationMismatch;
            }
        }

        protected virtual List<KeyValuePair<Scenario, MethodResult>> GetLoadScenario(bool saveSnmpAgent, bool traceScenario, bool cleanupScenarioFiles,
                                                                                   bool cleanupScenario, Cookie cookie = null, bool persistForChildNeeded = false)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            // Build the whole load scenario for this node: measured-versus-planned mismatch steps,
            // timestamp and database-info updates, post-load steps and, when asked, a save and
            // persist. Always returns a single pair of scenario and result.
            Scenario scenario = new Scenario(NetworkElement.Address);
            MethodResult result = MethodResult.OK;

            if (cleanupScenarioFiles)
            {
                IWCF.ScenarioExtensions.CleanupSubScenarioFilesForElement(NetworkElement.Address);
            }

            IMeasuredModel model = GetMeasuredModel(ref result);

            // With the "IgnoreOffline" cookie a node that cannot be read is treated as empty, so
            // the full scenario is still computed; the failure is dropped by replacing result with
            // a fresh one.
            if (!result.Success && cookie != null && cookie.Info == "IgnoreOffline")
            {
                model = new MeasuredModel(NetworkElement);
                result = new MethodResult();
            }

            // Fix any mismatches found between measured and configured model
            Scenario subScenario = new Scenario(NetworkElement.Address);
            GenerateScenarioForMeasuredModel(model, subScenario, ref result, cleanupScenario);
            scenario.Combine(subScenario);

            // A load step always brings a commit step, so two is subtracted when one is present.
            // For example 5 non-sync steps with a load gives 3 real changes, which triggers a new
            // timestamp.
            int numberOfScenarioStepsWithoutLoadAndCommitSteps = GetNumberOfScenarioStepsWithoutLoadAndCommitSteps(subScenario);
            // The new timestamp is only set when there are real changes and nothing failed;
            // otherwise the configured timestamp stays as it was.
            if (result.Success && numberOfScenarioStepsWithoutLoadAndCommitSteps > 0)
            {
                scenario.Combine(UpdateTimestamp());
                scenario.Combine(UpdateDatabaseinfo());
            }

            bool elementWithConfigurationMismatch = HasElementTimestampMismatch();

            // If there are only load and commit steps in the subscenario, the measured model was calculated
            // previously but is still different from the configuration (timestamp is failed).
            // In this case we don't want to execute the load and commit, since the node is already loaded.
            // We do want to change the TS in this case.
            if (result.Success && numberOfScenarioStepsWithoutLoadAndCommitSteps == 0 && elementWithConfigurationMismatch)
            {
                UpdateElementsConfiguredTimestampToMeasuredTimestamp();
            }

            if (result.Success)
            {
                CheckAndAddPostLoadElementScenario(scenario, ref result);
            }

            MethodResult persistResult = new MethodResult();
            // Sync steps are not counted, so a scenario holding only synchronisation steps does
            // not force a configuration save.
            bool scenarioHasSteps = scenario.StepsCountNonSyncSteps > 0;

            if (result.Success && saveSnmpAgent)
            {
                // We need to save the snmpagent when we have actual changes (steps), 
                // but also when only non-volatile changes were detected and we haven't saved the snmp agent in a while.
                // We need to save the snmpagent when we have children that perform xtranLoad steps. 
                // For example if a BDM2Server is loaded it will perform add mumt steps to all connected BDMs,
                // in this case we need to save all those nodes.
                if (persistForChildNeeded || scenarioHasSteps || OwnerNode.ElementManager.NeedsToSaveSnmpAgent(NetworkElement.Address, out persistResult))
                {
                    // The wait-persist sync pair is only added when there are real steps; the
                    // persist step alone is enough when only the child flag or the element manager
                    // asked for it.
                    if (scenarioHasSteps)
                    {
                        scenario.Combine(SaveConfiguration());
                    }

                    scenario.AddPeristStep();
                }
            }

            // Errors from NeedsToSaveSnmpAgent are merged even when the save was not attempted;
            // persistResult stays empty if that call did not run.
            result.AddErrorCodes(persistResult);

            stopwatch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "ValidateElement({0}): scenario with {1} steps ({2} ms): {3}",
                networkElement, scenario.StepsCount, stopwatch.ElapsedMilliseconds, result);

            // dump subscenarios
            foreach (SubScenario ss in scenario.SubScenarios)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, " - {0}: {1} steps", ss, ss.StepsCount);
            }
            if (traceScenario && result.Success)
            {
                scenario.TraceAllSteps(networkElement.ToString(), KnownTracer.ElementManager, TracingLevel.Debug);
            }

            return new List<KeyValuePair<Scenario, MethodResult>> { new KeyValuePair<Scenario, MethodResult>(scenario, result) };
        }

        /// <summary>
        /// Counts non-sync steps minus the load and commit pair. The result can be negative if a
        /// load step exists but fewer than two non-sync steps were counted.
        /// </summary>
        private int GetNumberOfScenarioStepsWithoutLoadAndCommitSteps(Scenario scenario)
        {
            int numberOfScenarioStepsWithoutLoadAndCommitSteps = scenario.StepsCountNonSyncSteps;
            if (scenario.HasLoadElementScenarioStep)
            {
                numberOfScenarioStepsWithoutLoadAndCommitSteps -= 2; // to discount the load and commit steps
            }
            return numberOfScenarioStepsWithoutLoadAndCommitSteps;
        }

        /// <summary>
        /// Returns only the start/stop wait-persist synchronisation pair for this element; it
        /// carries no configuration steps of its own.
        /// </summary>
        protected virtual Scenario SaveConfiguration()
        {
            Scenario s = new Scenario(ElementAddress);
            s.AddStep(new ScenarioSynchronisationStep(NetworkElement.Address, BELROBEX.NetworkConfigurator.NetworkConfigurator.SYNC_START_WAIT_PERSIST));
            s.AddStep(new ScenarioSynchronisationStep(NetworkElement.Address, BELROBEX.NetworkConfigurator.NetworkConfigurator.SYNC_STOP_WAIT_PERSIST));
            return s;
        }

        protected void UpdateElementsConfiguredTimestampToMeasuredTimestamp()
        {
            (NetworkElement as ILoadableElementNC)?.UpdateConfiguredTimestampToMeasuredTimestamp();
        }

        /// <summary>
        /// Elements that are not ILoadableElementNC never report a mismatch.
        /// </summary>
        public bool HasElementTimestampMismatch()
        {
            return NetworkElement is ILoadableElementNC && (NetworkElement as ILoadableElementNC).HasTimestampMismatch;
        }

        /// <summary>
        /// The step count taken before the combine lets CleanUpScenarios tell this call's
        /// sub-scenarios apart from those added earlier. No fix steps are added when the model is
        /// null or result has already failed.
        /// </summary>
        private void GenerateScenarioForMeasuredModel(IMeasuredModel model, Scenario scenario, ref MethodResult result, bool cleanupScenario)
        {
            int scenarioStepCount = scenario.StepsCount;

            if (result.Success && model != null)
            {
                scenario.Combine(FixNodeMismatches(model, ref result));
            }
            if (cleanupScenario)
            {
                //remove the no more used cachedscenariofiles
                scenario.CleanUpScenarios(scenarioStepCount);
            }
        }

        /// <summary>
        /// Called after execution. It moves the candidate model saved by UpdateTimestamp into the
        /// persisted or non-persisted cache, depending on whether the scenario ended with a
        /// SaveSNMPAgentStep.
        /// </summary>
        public virtual void UpdateMeasuredModel(Scenario scenario, IConfigDbAccess database, int transactionId)
        {
            Guid newTimestamp = scenario.TimeStamp;

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Updating measured model for node {0} (new TS = {1})", ElementAddress, newTimestamp);
            // An empty timestamp or an empty scenario means nothing ran on the node, so the caches
            // must stay unchanged.
            if (newTimestamp.Equals(Guid.Empty) || scenario.Steps.Count == 0)
            {
                // load of node was not performed, skip all updates
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, " --> Skip update (no NC load performed)");
                return;
            }

            // Only the last step is checked; a save that is not the final step does not count as
            // persisting.
            SaveSNMPAgentStep lastSaveSnmpAgentStep = scenario.Steps[scenario.Steps.Count - 1] as SaveSNMPAgentStep;
            // A matching timestamp shows the node took the candidate model built in
            // UpdateTimestamp, so that candidate replaces the cache.
            if (lastMeasuredModel != null && newTimestamp.Equals(lastMeasuredModel.Timestamp))
            {
                // overwrite current cache = timestamp verified (so previous cache must be candidate model of current cache)
                MethodResult result = MethodResult.OK;
                if (MeasuredModel != null)
                {
                    MeasuredModel.Unserialize(database, transactionId, ref result);
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "  -> Unserialize (non-persistent) measured model {0}: {1}", MeasuredModel.Timestamp, result);
                    // no Deactivate required, same objects will be added again shortly
                    MeasuredModel = null;
                }

                // A failed unserialize of the non-persisted model blocks both branches, and
                // lastMeasuredModel is then kept.
                if (lastSaveSnmpAgentStep != null &&  result.Success)
                {
                    if (MeasuredModelPersisted != null)
                    {
                        MeasuredModelPersisted.Unserialize(database, transactionId, ref result);
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "  -> Unserialize (persistent) measured model {0}: {1}", MeasuredModelPersisted.Timestamp, result);
                    }

                    // The property setter sets Persisted to true on the candidate before it is
                    // serialized.
                    MeasuredModelPersisted = lastMeasuredModel;
                    lastMeasuredModel = null;
                    MeasuredModelPersisted.Serialize(database, transactionId, ref result);
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "  -> Serialize (persistent) measured model {0}: {1}", MeasuredModelPersisted.Timestamp, result);
                    MeasuredModelPersisted.Trace(KnownTracer.NetworkConfigurator, TracingLevel.Debug);
                }
                else if (result.Success)
                {
                    MeasuredModel = lastMeasuredModel;
                    lastMeasuredModel = null;
                    MeasuredModel.Serialize(database, transactionId, ref result);
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "  -> Serialize (non-persistent) measured model {0}: {1}", MeasuredModel.Timestamp, result);
                    MeasuredModel.Trace(KnownTracer.NetworkConfigurator, TracingLevel.Debug);
                }
            }
            else if (lastSaveSnmpAgentStep != null)
            {
                // MeasuredModel fully loaded (added entities for modules/cards/ports and processor), but timestamp did not match
                // (so either a xtranload step was executed but resulted in a different configuration (ie. not a complete xtran), or
                // another node loaded if which changed the config (eg. BDM2 adding MuMTs)
                // in case of changed configuration, the current measuredmodel must be replaced, 
                // otherwise a next (conditional!) xtranload on the cache is still not loaded?
                MethodResult result = MethodResult.OK;
                // MeasuredModel is lazy-loaded here and is never null at this point. An empty
                // model would discard a valid persisted model, so it is left alone.
                if (MeasuredModel.GetElements<IElementNc>().Count != 0)
                {
                    // only change the measured when the measured is not empty.
                    MeasuredModelPersisted.Unserialize(database, transactionId, ref result);
                    MeasuredModelPersisted = MeasuredModel;
                    MeasuredModel = null;
                    MeasuredModelPersisted.PersistTimestamp(database, transactionId, ref result);
                }
            }

            (NetworkElement as ILoadableElementNC)?.NotifyConfiguredTimestampChanged();
        }

        /// <summary>
        /// Checks the owner node's connection state first: Controlled and any non-Connected state
        /// each fail with their own error code and return null.
        /// </summary>
        public IMeasuredModel GetMeasuredModel(ref MethodResult result)
        {
            IMeasuredModel model = null;

            ConnectionState.Values oldState = OwnerNode.ConnectionState;
            if (oldState == ConnectionState.Values.Offline)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsOffline,
                                                       ElementAddress));
                return model;
            }
            if (oldState != ConnectionState.Values.Reachable)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unreachableNode,
                                                       ElementAddress));
                return model;
            }

            // NMS-36201
            // when a node was previously connected, but a node reset occurs during this load,
            // there eventually will be a measured model (with old timestamp), but because the node is not connected,
            // the equals below will never be true, and the node will never be loaded.
            // (as a result, any reload of this node will fail with 550: "10-3:PersistTimestamp: Given Timestamp does not exist")

            IMeasuredModel measuredModel = MeasuredModel;
            IMeasuredModel measuredModelPersisted = MeasuredModelPersisted;
            MethodResult measuredResult = new MethodResult();
            // The measured timestamp is read from the element manager's remembered value, not from
            // a fresh read of the node.
            Guid measuredTimestamp = GetMeasuredTimestamp(ref measuredResult);
            
            // With test mode on, the measured timestamp may be faked to the persisted one, and a
            // "cleared" file named after the parent and element drops the node from LoadedNodes.
            if (ForTestingOnly.IsEnabled)
            {
                ForTestingOnly.NodesState debugNodeState = ForTestingOnly.DebugNodeState;
                if (debugNodeState != ForTestingOnly.NodesState.NotLoaded)
                {
                    measuredResult = MethodResult.OK;
                    bool gotCLEAREDFile = File.Exists("cleared" + ElementAddress.ParentAddress.Name + ElementAddress.Name);
                    if (debugNodeState == ForTestingOnly.NodesState.OneLevelLoaded)
                    {
                        if (!gotCLEAREDFile)
                        measuredTimestamp = ExpectedTimestampPersisted; 
                    }
                    if ((debugNodeState == ForTestingOnly.NodesState.Loaded) || gotCLEAREDFile)
                    {
                        if (gotCLEAREDFile && (ForTestingOnly.LoadedNodes.Contains(ElementAddress)))
                        {
                            ForTestingOnly.LoadedNodes.Remove(ElementAddress);
                        }
                        if (ForTestingOnly.LoadedNodes.Contains(ElementAddress))
                        {
                            measuredTimestamp = ExpectedTimestampPersisted;
                        }
                    }
                }
            }
            
            // A dead controlling channel still lets the remembered timestamp be used to choose a
            // model.
            if (measuredResult.Success || measuredResult.Contains(ErrorCode.ErrorDomain.ElementManager, (int)EMErrorCode.networkElementIsNotReachable))
            {
                // The timestamp picks the cache: the non-persisted one first, then the persisted
                // one. An empty timestamp means a fresh empty model, so everything gets loaded.
                // Any other value is a mismatch error and returns null.
                if (ExpectedTimestamp.Equals(measuredTimestamp))
                {
                    model = measuredModel;
                }
                else if (ExpectedTimestampPersisted.Equals(measuredTimestamp))
                {
                    model = measuredModelPersisted;
                }
                else if (measuredTimestamp.Equals(Guid.Empty))
                {
                    model = new MeasuredModel((IElementNc)NetworkElement);
                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.timestampMismatchClearNodeFirst, NetworkElement.Address, measuredTimestamp, ExpectedTimestamp));
                }
            }
            else if (measuredResult.Contains(ErrorCode.ErrorDomain.ElementManager, (int)EMErrorCode.elementManagerNotFullyStarted))
            {
                // In case the elementmanager refuses to communicate.. propagate the result..
                result.AddErrorCodes(measuredResult);
            }
            else
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unreachableNode, ElementAddress));
            }

            return model;
        }

        public virtual bool LoadHelperForNode { get { return true; } }
        #endregion

        #region Private
        /// <summary>
        /// Runs the registered helpers in rounds: a helper runs once all of its prerequisites have
        /// been handled. A round that handles none stops the loop, so helpers left unhandled
        /// because of a cycle or a missing prerequisite add no steps.
        /// </summary>
        private Scenario FixNodeMismatches(IMeasuredModel measuredModel, ref MethodResult result)
        {
            // Scenario which builds up the expected scenario
            // All calculations (steps being added) should only take the measured model and configurator into account,
            // Nothing else!
            // This ensures all mismatches can be detected (and thus corrected) without the need for more things to
            // be loaded

            List<List<Scenario>> scenariosToCombine = new List<List<Scenario>>();

            List<DDMibFactoryHelper> ddmibHelpers = GetDDmibHelpers();
            List<DDMibFactoryHelper> handledHelpers = new List<DDMibFactoryHelper>();

            while (handledHelpers.Count < ddmibHelpers.Count)
            {
                bool noHelperHandledThisRun = true;
                foreach (DDMibFactoryHelper ddmibHelper in ddmibHelpers)
                {
                    if (!handledHelpers.Contains(ddmibHelper) && ddmibHelper.AllPrerequisitesPerformed(handledHelpers))
                    {
                        List<Scenario> helperScenario = ddmibHelper.FixMismatches(NetworkElement as ILoadableElementNC, measuredModel, ref result);
                        scenariosToCombine.Add(helperScenario);
                        handledHelpers.Add(ddmibHelper);
                        noHelperHandledThisRun = false;
                    }
                }

                if (noHelperHandledThisRun)
                {
                    // we have no way to determine which helper to handle next..
                    break;
                }
            }

            return CombineHelperScenarios(scenariosToCombine, ref result);
        }

        protected virtual List<DDMibFactoryHelper> GetDDmibHelpers()
        {
            return new List<DDMibFactoryHelper>(DDMibFactory.RegisteredHelpers);
        }

        /// <summary>
        /// Each helper returns a list of scenarios. The first entries of all helpers come before
        /// the load/commit steps, the rest come after it, in helper order.
        /// </summary>
        private Scenario CombineHelperScenarios(List<List<Scenario>> scenariosToCombine, ref MethodResult result)
        {
            Scenario finalScenario = new Scenario(ElementAddress);

            // Determine maximum count of all lists
            int maxCount = 0;
            foreach (List<Scenario> helperScenario in scenariosToCombine)
            {
                maxCount = Math.Max(maxCount, helperScenario.Count);
            }

            // Combine all first items within the lists in reverse order so the last will be executed first.
            // For example the digitalmux scenario should be executed before the PowerFailure scenario
            for (int i = scenariosToCombine.Count - 1; i >= 0; i--)
            {
                if (scenariosToCombine[i].Count > 0)
                {
                    finalScenario.Combine(scenariosToCombine[i][0]);
                }
            }

            CheckAndAddLoadElementScenario(finalScenario, ref result);

            // Now combine al other items
            foreach (List<Scenario> helperScenario in scenariosToCombine)
            {
                if (helperScenario.Count > 1)
                {
                    for (int i = 1; i < helperScenario.Count; i++)
                    {
                        finalScenario.Combine(helperScenario[i]);
                    }
                }
            }
            return finalScenario;
        }

        /// <summary>
        /// If NeedsToLoad fails its errors are merged and no load is added. LoadNodeStepsCount
        /// records the element manager's step count for the load.
        /// </summary>
        private void CheckAndAddLoadElementScenario(Scenario scenario, ref MethodResult result)
        {
            int stepCount;
            MethodResult needsToLoadResult = new MethodResult();
            bool needToLoad = OwnerNode.ElementManager.NeedsToLoad(NetworkElement.Address, out stepCount, out needsToLoadResult);

            if (!needsToLoadResult.Success)
            {
                result.AddErrorCodes(needsToLoadResult);
                return;
            }

            if (needToLoad)
            {
                //This can never be executed by any other ddmibhelper, if it could, a prerequisite is needed then...
                scenario.Combine(LoadElement());
                scenario.LoadNodeStepsCount = stepCount;
            }
        }

        // After performing post-load processing, we end up at an error state of element (from M2.4.1.2 SRS):
        // "2.5 ... Any <available> functionality is configured the way it was before auto-configuration.
        // The <error>state and related alarms is not necessarily the same."
        // This is the scenario for post load, this scenario can fail in an error case..
        // This is needed to reflect the error state of the element.
        private void CheckAndAddPostLoadElementScenario(Scenario scenario, ref MethodResult result)
        {
            int stepCount;
            MethodResult xsubscribeResult;
            // NeedsToLoad is used here as well, so the post-load step appears exactly when a load
            // was judged needed.
            bool needsXSubscribe = OwnerNode.ElementManager.NeedsToLoad(NetworkElement.Address, out stepCount, out xsubscribeResult);

            if (!xsubscribeResult.Success)
            {
                result.AddErrorCodes(xsubscribeResult);
                return;
            }

            if (needsXSubscribe)
            {
                // Scenario with subscenario xsubscribe
                SubScenario postLoadScenario = new SubScenario(ElementAddress, SubScenarioAction.PostLoad, ElementAddress);
                postLoadScenario.AddStep(new PostLoadElementStep(ElementAddress));
                scenario.AddSubScenario(postLoadScenario);
            }
        }

        /// <summary>
        /// Snapshots the configured element into a new measured model whose timestamp becomes the
        /// node's new timestamp property. The snapshot is kept as lastMeasuredModel so
        /// UpdateMeasuredModel can match it after execution.
        /// </summary>
        private Scenario UpdateTimestamp()
        {
            //generate the new configuredtimestamp
            IMeasuredModel measuredModel = new MeasuredModel(NetworkElement);
            NetworkElement.GetMeasuredCopy(networkElement, measuredModel);
            lastMeasuredModel = measuredModel;

            // Create a new timestamp, this should be the last step.
            // Scenario which updates the configured timestamp
            Scenario scenario = new Scenario(ElementAddress);

            // Subscenario update timestamp
            SubScenario subScenario = new SubScenario(ElementAddress, SubScenarioAction.UpdateTimestamp, ElementAddress);

            // Add step which updates the timestamp
            PropertyIdentifier propIdTs = ((ILoadableElementNC)NetworkElement).GetTimeStampPropertyIdentifier();
            GenericPropertyData<String> propGuid = new GenericPropertyData<string> { PropertyName = propIdTs.PropertyName, Value = measuredModel.Timestamp.ToString() };
            subScenario.AddStep(new SetPropertyStep(NetworkElement.Address, propGuid, SetTo.SuppliedValue));

            scenario.AddSubScenario(subScenario);

            return scenario;
        }

        // This isn't done in a serviceltool way. Every network element has properties databaseinfo and databaseinfopeer,
        // these properties are set through a step.
        protected virtual Scenario UpdateDatabaseinfo()
        {
            // The date uses the current culture's format and local time.
            string loaddate = DateTime.Now.ToString();
            string loadinfo = NetworkConfigurator.CurrentDatabaseName;
            string loadVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return ((ILoadableElementNC)OwnerNode).LoadDatabaseinfo(loaddate, loadinfo, loadVersion);
        }

        private Scenario LoadElement()
        {
            Scenario scenario = new Scenario(ElementAddress);

            SubScenario preLoadScenario = new SubScenario(ElementAddress, SubScenarioAction.PreLoad, ElementAddress);
            preLoadScenario.AddStep(new LoadElementStep(ElementAddress));
            scenario.AddSubScenario(preLoadScenario);

            SubScenario commitLoadScenario = new SubScenario(ElementAddress, SubScenarioAction.Commit, ElementAddress);
            commitLoadScenario.AddStep(new CommitElementStep(ElementAddress));
            scenario.AddSubScenario(commitLoadScenario);

            return scenario;
        }
        /// <summary>
        /// Returns Guid.Empty for non-loadable elements, on failure, on a null property, or on an
        /// unparsable value; TryParse sets the out value to empty when it fails.
        /// </summary>
        public Guid GetExpectedTimestamp(ref MethodResult result)
        {
            Guid expectedGuid = Guid.Empty;
            if (NetworkElement is ILoadableElementNC)
            {
                //This can return an empty property returns a property with an empty value..
                GenericPropertyData<string> guid = ((ILoadableElementNC)NetworkElement).GetConfiguredTimestamp(ref result);
                if (result.Success && guid != null)
                {
                    Guid.TryParse(guid.Value, out expectedGuid);
                }
            }

            return expectedGuid;
        }

        public void SetExpectedTimestamp(Guid guid)
        {
            (NetworkElement as ILoadableElementNC)?.SetConfiguredTimestamp(guid.ToString());
        }
        public Guid GetMeasuredTimestamp(ref MethodResult result)
        {
            Guid measuredGuid = Guid.Empty;
            if (NetworkElement is ILoadableElementNC)
            {
                // Get the measured timestamp..
                PropertyIdentifier timestampProperty = ((ILoadableElementNC)NetworkElement).GetTimeStampPropertyIdentifier();
                // The ref result is overwritten by this out parameter, so any error already in it
                // is lost.
                GenericPropertyData<String> propMeasuredGuid = OwnerNode.ElementManager.GetPropertyValue(NetworkElement.Address, timestampProperty, Selection.Measured, new Cookie(), out result) as GenericPropertyData<String>;

                if (result.Success && propMeasuredGuid != null)
                {
                    Guid.TryParse(propMeasuredGuid.Value, out measuredGuid);
                }
            }

            return measuredGuid;
        }

        /// <summary>
        /// Reading this property lazily deserializes the model, so the null check never fails.
        /// </summary>
        private Guid ExpectedTimestamp
        {
            get
            {
                Guid guid = Guid.Empty;
                if (MeasuredModel != null)
                {
                    guid = MeasuredModel.Timestamp;
                }

                return guid;
            }
        }

        private Guid ExpectedTimestampPersisted
        {
            get
            {
                Guid guid = Guid.Empty;
                if (MeasuredModelPersisted != null)
                {
                    guid = MeasuredModelPersisted.Timestamp;
                }
                return guid;
            }
        }

        protected NetworkElementNC NetworkElement
        {
            get { return networkElement; }
        }

        private Address ElementAddress
        {
            get
            {
                return NetworkElement.Address;
            }
        }
        protected BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator NetworkConfigurator
        {
            get { return nc; }
        }

        public DDMibFactory DDMibFactory
        {
            get
            {
                return factory;
            }
        }

        #region debugging
        /// <summary>
        /// This function traces the load scenario for the element,
        /// it bypasses the 99% (functionality loading - we know we'll get 0 steps there) of the process to get it much much faster (&lt;100ms)
        /// </summary>
        public void TraceEmptyNodeScenario()
        {
            Scenario scenario = new Scenario(ElementAddress);
            MethodResult result = MethodResult.OK;

            MeasuredModel model = new MeasuredModel(NetworkElement);

            // Fix any mismatches found between measured and configured model
            GenerateScenarioForMeasuredModel(model, scenario, ref result, true);

            scenario.TraceAllSteps(OwnerNode.ToString(), KnownTracer.ElementManager, TracingLevel.Debug);
        }
        #endregion


        #endregion
    }
}
