using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.IWCF;
using BELROBEX.Scenarios;
using BELROBEX.UserFeedback;
using ProtoBuf;

namespace BELROBEX
{
    /// <summary>
    /// The configuration to apply to one loadable element (a node or an L3 card): an ordered list
    /// of subscenarios, each holding the steps for one load owner and one action. The element
    /// manager runs the steps in that order.
    /// Each field is listed for both WCF and protobuf-net; the ProtoMember numbers are part of the
    /// wire format of the scenario files and must stay stable.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class Scenario
    {
        #region Fields

        [ProtoMember(1)]
        [DataMember]
        private Address address;

        /// <summary>
        /// In execution order. The last one is the current subscenario: steps added to the
        /// scenario go there.
        /// </summary>
        [ProtoMember(2)]
        [DataMember]
        private List<SubScenario> subScenarios;

        /// <summary>
        /// Only used when the scenario holds no timestamp update step of its own, for example in a
        /// stripped copy made with the (Address, Guid) constructor.
        /// </summary>
        [ProtoMember(3)]
        [DataMember]
        private Guid timeStamp;

        /// <summary>
        /// Required, so a false value is written too: protobuf-net leaves out default values and
        /// the constructor would otherwise bring back true.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        [DataMember]
        private bool needsToBePersisted;

        [ProtoMember(5)]
        [DataMember]
        private int loadNodeStepsCount;

        /// <summary>
        /// Progress steps on top of StepsCount and LoadNodeStepsCount. Keeping NumberOfProgressSteps
        /// as an offset lets steps added or removed later still count, also in a stripped copy.
        /// </summary>
        [ProtoMember(6)]
        [DataMember]
        private int extraProgressSteps;

        /// <summary>
        /// Per thread, so that one thread probing a node for mismatches does not make scenarios
        /// built at the same time on other threads throw.
        /// </summary>
        [ThreadStatic]
        private static bool throwExceptionWhenRealStepAdded;

        private static readonly ThreadsafeDictionary<Address, ThreadsafeDictionary<string, object>> valueBuffer =
            new ThreadsafeDictionary<Address, ThreadsafeDictionary<string, object>>();

        #endregion

        #region Constructors

        /// <summary>
        /// Used by the serializers and for an empty scenario without an element. The first step
        /// added or scenario combined gives it its subscenario (and the other scenario's address).
        /// </summary>
        public Scenario()
        {
            subScenarios = new List<SubScenario>();
            needsToBePersisted = true;
        }

        /// <summary>
        /// A scenario whose configuration is persisted on the element.
        /// </summary>
        public Scenario(Address address)
            : this(address, true)
        {
        }

        /// <param name="address">The loadable element the scenario is run on.</param>
        /// <param name="isAngel">
        /// True for a scenario that changes the element's configuration, which must then be
        /// persisted (saved) on the element; false for a scenario that only acts on the running
        /// element and leaves no saved configuration behind, such as starting or stopping a
        /// measurement. Sets NeedsToBePersisted.
        /// </param>
        public Scenario(Address address, bool isAngel)
            : this()
        {
            this.address = address;
            needsToBePersisted = isAngel;
        }

        /// <summary>
        /// Keeps the timestamp of another scenario, used for the stripped copy of a scenario that
        /// is written to file.
        /// </summary>
        public Scenario(Address address, Guid timeStamp)
            : this(address)
        {
            this.timeStamp = timeStamp;
        }

        #endregion

        #region Static members

        /// <summary>
        /// When true, adding a step that would trigger a timestamp update (a real configuration
        /// step) throws StopAddingStepsRealStepAddedException. Used to find out whether a node has
        /// configuration to load without building the whole scenario. Set per thread.
        /// </summary>
        public static bool ThrowExceptionWhenRealStepAdded
        {
            get { return throwExceptionWhenRealStepAdded; }
            set { throwExceptionWhenRealStepAdded = value; }
        }

        /// <summary>
        /// Values read by ReadAndBufferPropertyStep while running, per element address and key,
        /// for later steps on the same element. Shared by all scenarios in the process; a
        /// ClearValueCacheStep drops an element's entry.
        /// </summary>
        public static ThreadsafeDictionary<Address, ThreadsafeDictionary<string, object>> ValueBuffer
        {
            get { return valueBuffer; }
        }

        /// <summary>
        /// True for a step that changes the element's configuration, so that the configured
        /// timestamp of the element has to be updated when it is loaded. Comments,
        /// synchronisation points, waits and the steps that only read or clear buffered values
        /// change nothing.
        /// </summary>
        public static bool StepWillTriggerTimestampUpdate(ScenarioStep step)
        {
            return step != null
                && !(step is CommentStep)
                && !(step is ScenarioSynchronisationStep)
                && !(step is WaitStep)
                && !(step is ReadAndBufferPropertyStep)
                && !(step is ClearValueCacheStep);
        }

        #endregion

        #region Properties

        public Address Address
        {
            get { return address; }
        }

        /// <summary>
        /// The subscenarios in execution order. This is the scenario's own list: a subscenario
        /// taken from it can still be given steps.
        /// </summary>
        public List<SubScenario> SubScenarios
        {
            get { return subScenarios; }
        }

        /// <summary>
        /// The new configured timestamp that the scenario writes on the element: the value of the
        /// (last) UpdateTimestamp subscenario's property step. Without such a step, the timestamp
        /// given at construction, Guid.Empty by default, which means the scenario does not load
        /// a new configuration timestamp.
        /// </summary>
        public Guid TimeStamp
        {
            get
            {
                Guid result = timeStamp;
                foreach (SubScenario subScenario in subScenarios)
                {
                    if (subScenario.Action != SubScenarioAction.UpdateTimestamp)
                    {
                        continue;
                    }
                    foreach (ScenarioStep step in StepsOf(subScenario))
                    {
                        Guid guid;
                        SetPropertyStep setPropertyStep = step as SetPropertyStep;
                        object value = setPropertyStep != null && setPropertyStep.PropData != null ? setPropertyStep.PropData.GetValue() : null;
                        if (value != null && Guid.TryParse(value.ToString(), out guid))
                        {
                            result = guid;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// False for a scenario that must leave no saved configuration on the element: the element
        /// manager then does not flag the element as needing a save, and a failure does not mark
        /// it for rollback.
        /// </summary>
        public bool NeedsToBePersisted
        {
            get { return needsToBePersisted; }
            set { needsToBePersisted = value; }
        }

        /// <summary>
        /// The number of properties the element manager loads for the LoadElementStep of this
        /// scenario. They count as progress steps. Combining adds the counts up.
        /// </summary>
        public int LoadNodeStepsCount
        {
            get { return loadNodeStepsCount; }
            set { loadNodeStepsCount = value; }
        }

        /// <summary>
        /// The progress a client can expect while the scenario runs: one per step, plus the
        /// properties loaded by the load step. A value set here stays relative to the step count,
        /// so steps added or removed afterwards (a persist step, say) still count, and a stripped
        /// copy given the value of its full scenario reports the same figure.
        /// </summary>
        public int NumberOfProgressSteps
        {
            get { return StepsCount + loadNodeStepsCount + extraProgressSteps; }
            set { extraProgressSteps = value - StepsCount - loadNodeStepsCount; }
        }

        /// <summary>
        /// The real number of steps of all subscenarios, sync steps included. For a stripped
        /// subscenario this is the count of its full steps, not of the few kept locally.
        /// </summary>
        public int StepsCount
        {
            get { return subScenarios.Sum(s => RealStepCountOf(s)); }
        }

        /// <summary>
        /// The real number of steps without the synchronisation steps. Example: 10 steps of which 2
        /// are sync steps gives 8.
        /// </summary>
        public int StepsCountNonSyncSteps
        {
            get { return subScenarios.Sum(s => s.Steps == null ? 0 : s.StepsCountNonSyncSteps); }
        }

        /// <summary>
        /// All steps of all subscenarios in execution order, as a new list. For a stripped
        /// subscenario only the steps kept locally (its sync steps and its last step) are listed.
        /// </summary>
        public List<ScenarioStep> Steps
        {
            get { return subScenarios.SelectMany(s => StepsOf(s)).ToList(); }
        }

        /// <summary>
        /// True if a step saves the configuration of the element (SaveSNMPAgentStep).
        /// </summary>
        public bool HasPersistStep
        {
            get { return subScenarios.Any(s => StepsOf(s).Any(step => step is SaveSNMPAgentStep)); }
        }

        /// <summary>
        /// True if the scenario loads the element (holds a LoadElementStep).
        /// </summary>
        public bool HasLoadElementScenarioStep
        {
            get { return subScenarios.Any(s => StepsOf(s).Any(step => step is LoadElementStep)); }
        }

        #endregion

        #region Building

        /// <summary>
        /// Adds the step to the current subscenario, the last one added. A scenario without
        /// subscenarios first gets one with action Unknown for its own address. A null step is
        /// ignored.
        /// </summary>
        public void AddStep(ScenarioStep step)
        {
            if (step == null)
            {
                return;
            }

            SubScenario current = GetCurrentSubScenario(step.Address);
            AddStepTo(current, step);
        }

        /// <summary>
        /// Appends the subscenario itself, not a copy, so steps the caller adds to it afterwards
        /// are part of the scenario. It becomes the current subscenario: steps added or combined
        /// next go into it. A null subscenario is ignored.
        /// </summary>
        public void AddSubScenario(SubScenario subScenario)
        {
            if (subScenario == null)
            {
                return;
            }

            subScenarios.Add(subScenario);
        }

        public bool HasSubScenario(SubScenarioAction action)
        {
            return subScenarios.Any(s => s.Action == action);
        }

        /// <summary>
        /// Appends the steps of the other scenario after the steps of this one, keeping their
        /// order:
        /// - steps of a subscenario with action Unknown go into the current subscenario, so that
        ///   after AddSubScenario the steps of the scenarios combined next belong to it;
        /// - a subscenario with the same load owner, action and involved element as the current
        ///   one is merged into it;
        /// - any other subscenario is appended as a copy (same Guid), which becomes the current
        ///   one.
        /// A stripped subscenario contributes its full steps, read back from its file. The load
        /// step counts and extra progress steps add up, a timestamp of the other scenario is taken
        /// over, and a scenario without address takes the other's. The other scenario is left
        /// unchanged, except that the log text of copied subscenarios moves here. Null is ignored.
        /// </summary>
        public void Combine(Scenario other)
        {
            if (other == null || ReferenceEquals(other, this))
            {
                return;
            }

            if (address == null)
            {
                address = other.Address;
            }

            // A copy of the list, so combining a scenario holding one of our subscenarios cannot
            // change what is being walked.
            foreach (SubScenario otherSubScenario in other.SubScenarios.ToList())
            {
                SubScenario source = GetFullSubScenario(otherSubScenario);
                int lastIndex = subScenarios.Count - 1;
                SubScenario last = lastIndex >= 0 ? subScenarios[lastIndex] : null;

                if (source.Action == SubScenarioAction.Unknown || IsSameSubScenario(last, source))
                {
                    SubScenario target = last != null ? MakeFull(lastIndex) : GetCurrentSubScenario(source.LoadOwnerAddress);
                    foreach (ScenarioStep step in StepsOf(source).ToList())
                    {
                        AddStepTo(target, step);
                    }
                }
                else
                {
                    SubScenario copy = new SubScenario(source);
                    foreach (ScenarioStep step in StepsOf(source).ToList())
                    {
                        // The steps were checked when they were added to the source.
                        copy.AddStep(step, true);
                    }
                    subScenarios.Add(copy);
                }
            }

            loadNodeStepsCount += other.loadNodeStepsCount;
            extraProgressSteps += other.extraProgressSteps;
            if (other.timeStamp != Guid.Empty)
            {
                timeStamp = other.timeStamp;
            }
        }

        #endregion

        #region Cleaning up

        /// <summary>
        /// Removes every synchronisation step.
        /// </summary>
        public void RemoveSyncSteps()
        {
            foreach (SubScenario subScenario in subScenarios)
            {
                RemoveSteps(subScenario, step => step is ScenarioSynchronisationStep);
            }
        }

        /// <summary>
        /// Removes the subscenarios without steps.
        /// </summary>
        public void RemoveEmptySubScenarios()
        {
            subScenarios.RemoveAll(s => RealStepCountOf(s) == 0);
        }

        /// <summary>
        /// Removes the subscenarios whose steps are all synchronisation steps. Empty subscenarios
        /// are left to RemoveEmptySubScenarios.
        /// </summary>
        public void RemoveSubScenariosWithOnlySyncSteps()
        {
            subScenarios.RemoveAll(s => RealStepCountOf(s) > 0 && s.StepsCountNonSyncSteps == 0);
        }

        /// <summary>
        /// Undoes AddPeristStep: removes every SaveSNMPAgentStep, and the subscenarios that held
        /// one and are left with synchronisation steps only (the persist subscenario and its
        /// synchronisation bracket).
        /// </summary>
        public void RemovePeristStep()
        {
            List<SubScenario> persistSubScenarios = new List<SubScenario>();
            for (int i = 0; i < subScenarios.Count; i++)
            {
                if (StepsOf(subScenarios[i]).Any(step => step is SaveSNMPAgentStep))
                {
                    SubScenario subScenario = MakeFull(i);
                    RemoveSteps(subScenario, step => step is SaveSNMPAgentStep);
                    persistSubScenarios.Add(subScenario);
                }
            }

            subScenarios.RemoveAll(s => persistSubScenarios.Contains(s) && s.StepsCountNonSyncSteps == 0);
        }

        #endregion

        #region Runnable code

        /// <summary>
        /// Runs the steps of one synchronisation round on the element manager, in order, and
        /// stops at the first step that fails unless that step ignores its result.
        /// A step belongs to the round named after the synchronisation step before it ("" before
        /// the first one): a round from fromSyncStep to toSyncStep runs the steps after each
        /// synchronisation step named fromSyncStep up to and including the next synchronisation
        /// step (normally toSyncStep), so the rounds between consecutive sync points run every
        /// step once. With both names empty the whole scenario runs.
        /// Stripped subscenarios are read back from their files (their sync steps are kept
        /// locally, so only the ones taking part in the round are read).
        /// Every step run counts one progress step; the progress beyond one per step (the
        /// properties loaded, see NumberOfProgressSteps) is counted with the load step, or with
        /// the last step when there is none. Progress goes to feedback, which may be null, and so
        /// does the number of subscenarios completed.
        /// A step with a DependentStep that failed in this run is skipped.
        /// </summary>
        /// <param name="progressStep">The progress count so far; the steps run are added.</param>
        /// <param name="result">The outcome of the round; it replaces anything passed in.</param>
        /// <returns>
        /// The number (from 1, counted over the steps of all subscenarios) of the step that made
        /// the round fail, or 0 when no step failed.
        /// </returns>
        public int Run(IWCFElementManager elementManager, FeedbackData feedback, Cookie cookie, string fromSyncStep, string toSyncStep,
                       ref int progressStep, out MethodResult result)
        {
            result = new MethodResult();
            fromSyncStep = fromSyncStep ?? "";
            toSyncStep = toSyncStep ?? "";
            bool runAll = fromSyncStep == "" && toSyncStep == "";
            Logging.Write(KnownTracer.LoadScenario, TracingLevel.Debug, "Scenario {0}: running from '{1}' to '{2}'", address, fromSyncStep, toSyncStep);

            // The progress on top of one per step; it is credited once, right after the load step
            // or, without one, after the last step.
            int extraProgress = Math.Max(0, NumberOfProgressSteps - StepsCount);
            bool hasLoadStep = HasLoadElementScenarioStep;

            string roundLabel = "";
            int stepNumber = 0;
            List<ScenarioStep> failedSteps = new List<ScenarioStep>();
            List<SubScenario> toRun = subScenarios.ToList();

            for (int subIndex = 0; subIndex < toRun.Count; subIndex++)
            {
                SubScenario subScenario = toRun[subIndex];
                List<ScenarioStep> localSteps = StepsOf(subScenario).ToList();

                if (subScenario.IsStrippedScenario)
                {
                    bool takesPart = runAll || roundLabel == fromSyncStep
                        || localSteps.Any(step => IsSyncStep(step, fromSyncStep));
                    if (!takesPart)
                    {
                        // Only the label and the numbering move on.
                        ScenarioSynchronisationStep lastSync = localSteps.OfType<ScenarioSynchronisationStep>().LastOrDefault();
                        if (lastSync != null)
                        {
                            roundLabel = lastSync.SyncName ?? "";
                        }
                        stepNumber += RealStepCountOf(subScenario);
                        continue;
                    }

                    SubScenario full = ScenarioExtensions.ReadSubScenarioFromFile(subScenario.Guid, subScenario.LoadOwnerAddress);
                    if (full == null)
                    {
                        result.AddErrorCode(new EMMethodResult(EMErrorCode.runScenarioFailed,
                            string.Format("Steps of subscenario '{0}' ({1}) not found", subScenario, subScenario.Guid)));
                        Logging.Write(KnownTracer.LoadScenario, TracingLevel.Error, "Scenario {0}: steps of subscenario '{1}' ({2}) not found", address, subScenario, subScenario.Guid);
                        return stepNumber + 1;
                    }
                    localSteps = StepsOf(full).ToList();
                }

                bool lastStepRun = false;
                foreach (ScenarioStep step in localSteps)
                {
                    ++stepNumber;
                    bool inRound = runAll || roundLabel == fromSyncStep;
                    if (step is ScenarioSynchronisationStep)
                    {
                        roundLabel = ((ScenarioSynchronisationStep)step).SyncName ?? "";
                    }

                    lastStepRun = false;
                    if (!inRound)
                    {
                        continue;
                    }

                    if (step.DependentStep != null && failedSteps.Any(s => ReferenceEquals(s, step.DependentStep)))
                    {
                        // Skipped steps count as done, and make the steps depending on them skip too.
                        Logging.Write(KnownTracer.LoadScenario, TracingLevel.Information, "Scenario {0}: step {1} skipped, its dependent step failed: {2}", address, stepNumber, step);
                        failedSteps.Add(step);
                        ++progressStep;
                        if (feedback != null)
                        {
                            feedback.SendScenarioStepProgress(this, progressStep);
                        }
                        lastStepRun = true;
                        continue;
                    }

                    MethodResult stepResult;
                    try
                    {
                        step.Run(elementManager, cookie, out stepResult);
                    }
                    catch (Exception e)
                    {
                        stepResult = new MethodResult();
                        stepResult.AddErrorCode(new EMMethodResult(EMErrorCode.runScenarioFailed, e.ToString()));
                    }
                    stepResult = stepResult ?? MethodResult.OK;

                    ++progressStep;
                    if (step is LoadElementStep)
                    {
                        progressStep += extraProgress;
                        extraProgress = 0;
                    }
                    if (feedback != null)
                    {
                        feedback.SendScenarioStepProgress(this, progressStep);
                    }

                    if (!stepResult.Success)
                    {
                        failedSteps.Add(step);
                        if (!step.IgnoreResult)
                        {
                            Logging.Write(KnownTracer.LoadScenario, TracingLevel.Warning, "Scenario {0}: step {1} failed: {2}: {3}", address, stepNumber, step, stepResult);
                            result.AddErrorCodes(stepResult);
                            return stepNumber;
                        }
                        Logging.Write(KnownTracer.LoadScenario, TracingLevel.Information, "Scenario {0}: step {1} failed, result ignored: {2}: {3}", address, stepNumber, step, stepResult);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.LoadScenario, TracingLevel.Debug, "Scenario {0}: step {1} done: {2}", address, stepNumber, step);
                    }
                    lastStepRun = true;
                }

                // Reported when the round ran the subscenario's last step (or reached an empty
                // subscenario).
                bool reachedEmpty = localSteps.Count == 0 && (runAll || roundLabel == fromSyncStep);
                if (lastStepRun || reachedEmpty)
                {
                    if (subIndex == toRun.Count - 1 && !hasLoadStep && extraProgress > 0)
                    {
                        progressStep += extraProgress;
                        extraProgress = 0;
                        if (feedback != null)
                        {
                            feedback.SendScenarioStepProgress(this, progressStep);
                        }
                    }
                    if (feedback != null)
                    {
                        feedback.SendScenarioProgress(this, subIndex + 1);
                    }
                }
            }

            return 0;
        }

        #endregion

        #region Tracing

        /// <summary>
        /// Writes every subscenario and step to the log, headed by the given name.
        /// </summary>
        public void TraceAllSteps(string name, KnownTracer tracer, TracingLevel level)
        {
            Logging.Write(tracer, level, "Scenario {0} ({1}): {2} subscenarios, {3} steps", name, address, subScenarios.Count, StepsCount);
            int stepNumber = 0;
            foreach (SubScenario subScenario in subScenarios)
            {
                Logging.Write(tracer, level, " - {0}{1}: {2} steps", subScenario, subScenario.IsStrippedScenario ? " (stripped)" : "", RealStepCountOf(subScenario));
                foreach (ScenarioStep step in StepsOf(subScenario))
                {
                    Logging.Write(tracer, level, "    {0}: {1}", ++stepNumber, step);
                }
            }
        }

        public override string ToString()
        {
            return string.Format("Scenario {0}: {1} subscenarios, {2} steps", address, subScenarios.Count, StepsCount);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// After deserialization: a missing subscenario list becomes empty and null subscenarios
        /// are dropped.
        /// </summary>
        [ProtoAfterDeserialization]
        private void AfterProtoDeserialization()
        {
            if (subScenarios == null)
            {
                subScenarios = new List<SubScenario>();
            }

            subScenarios.RemoveAll(s => s == null);
        }

        [OnDeserialized]
        private void AfterDataContractDeserialization(StreamingContext context)
        {
            AfterProtoDeserialization();
        }

        private static IEnumerable<ScenarioStep> StepsOf(SubScenario subScenario)
        {
            return (IEnumerable<ScenarioStep>)subScenario.Steps ?? Enumerable.Empty<ScenarioStep>();
        }

        /// <summary>
        /// The steps of a subscenario that is not stripped are all present, so their count is
        /// taken as it is; only a stripped one relies on the RealStepCount it keeps.
        /// </summary>
        private static int RealStepCountOf(SubScenario subScenario)
        {
            if (subScenario.Steps == null)
            {
                return 0;
            }
            return subScenario.IsStrippedScenario ? subScenario.RealStepCount : subScenario.StepsCount;
        }

        private static bool IsSyncStep(ScenarioStep step, string syncName)
        {
            ScenarioSynchronisationStep syncStep = step as ScenarioSynchronisationStep;
            return syncStep != null && (syncStep.SyncName ?? "") == syncName;
        }

        private static bool IsSameSubScenario(SubScenario one, SubScenario other)
        {
            return one != null && other != null
                && one.Action == other.Action
                && Equals(one.LoadOwnerAddress, other.LoadOwnerAddress)
                && Equals(one.InvolvedElement, other.InvolvedElement);
        }

        /// <summary>
        /// The last subscenario, or a new one with action Unknown for this scenario's address (the
        /// given address when the scenario has none).
        /// </summary>
        private SubScenario GetCurrentSubScenario(Address ownerAddress)
        {
            if (subScenarios.Count > 0)
            {
                return MakeFull(subScenarios.Count - 1);
            }

            Address owner = address ?? ownerAddress;
            SubScenario subScenario = new SubScenario(owner, SubScenarioAction.Unknown, owner);
            subScenarios.Add(subScenario);
            return subScenario;
        }

        /// <summary>
        /// A subscenario with action Unknown is the scenario's own collecting subscenario: its
        /// load owner is only the address the scenario was made for, so its steps are not checked
        /// against it. They are checked when they are combined into a subscenario that names its
        /// load owner.
        /// </summary>
        private static void AddStepTo(SubScenario subScenario, ScenarioStep step)
        {
            subScenario.AddStep(step, subScenario.Action == SubScenarioAction.Unknown);
        }

        /// <summary>
        /// The full version of a stripped subscenario, read from its file; the subscenario itself
        /// when it is not stripped or its file is missing.
        /// </summary>
        private SubScenario GetFullSubScenario(SubScenario subScenario)
        {
            if (!subScenario.IsStrippedScenario)
            {
                return subScenario;
            }

            SubScenario full = ScenarioExtensions.ReadSubScenarioFromFile(subScenario.Guid, subScenario.LoadOwnerAddress);
            if (full == null || full.Steps == null)
            {
                Logging.Write(KnownTracer.LoadScenario, TracingLevel.Warning, "Scenario {0}: steps of stripped subscenario '{1}' ({2}) not found, using the steps kept", address, subScenario, subScenario.Guid);
                return subScenario;
            }
            full.LogString = subScenario.LogString;
            return full;
        }

        /// <summary>
        /// Replaces a stripped subscenario in the list by its full version before steps are added
        /// or removed, so that it is written to file again with all its steps.
        /// </summary>
        private SubScenario MakeFull(int index)
        {
            SubScenario subScenario = subScenarios[index];
            SubScenario full = GetFullSubScenario(subScenario);
            if (!ReferenceEquals(full, subScenario))
            {
                subScenarios[index] = full;
            }
            return full;
        }

        /// <summary>
        /// Keeps RealStepCount right, also for a stripped subscenario whose other steps are only in
        /// its file.
        /// </summary>
        private static void RemoveSteps(SubScenario subScenario, Func<ScenarioStep, bool> predicate)
        {
            if (subScenario.Steps == null)
            {
                return;
            }

            List<ScenarioStep> steps = subScenario.Steps.ToList();
            for (int i = steps.Count - 1; i >= 0; i--)
            {
                if (predicate(steps[i]))
                {
                    int realStepCount = subScenario.RealStepCount;
                    subScenario.RemoveStepAt(i);
                    subScenario.RealStepCount = realStepCount - 1;
                }
            }
        }

        #endregion
    }
}
