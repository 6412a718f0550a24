using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.UserFeedback
{
    /// <summary>
    /// Tracks progress over a fixed set of scenarios by giving each one a ScenarioWorkItem and
    /// summing their progress into the base Feedback object.
    /// </summary>
    public class ScenarioListWorkPackage : WorkPackage
    {
        private List<BELROBEX.Scenario> scenarioList;

        /// <summary>
        /// Raised after Feedback has been recomputed, so handlers always see the aggregated totals
        /// rather than the raw server feedback.
        /// </summary>
        public delegate void ScenarioFeedbackReceivedDelegate(FeedbackData feedback, ScenarioListWorkPackage workPackage);

        public event ScenarioFeedbackReceivedDelegate ScenarioFeedbackReceived;

        public delegate void ScenarioStepFeedbackReceivedDelegate(FeedbackData feedback, ScenarioListWorkPackage workPackage);

        public event ScenarioStepFeedbackReceivedDelegate ScenarioStepFeedbackReceived;

        /// <summary>
        /// Shared by every ScenarioWorkItem of this package; its events drive the recomputation of
        /// Feedback.
        /// </summary>
        private FeedbackData receivedFeedback;

        /// <summary>
        /// True only when built with client feedback; decides whether progress is pushed on to the
        /// NCClient and EMClient channels.
        /// </summary>
        private bool forwardFeedback;

        /// <summary>
        /// This constructor initializes a ScenarioListWorkPackage such that any updates on its progress as a result of feedback received from the server that it is running on directly will be forwarded to the original
        /// client it belongs to.
        /// </summary>
        /// <param name="clientFeedback"></param>
        /// <param name="scenariosToMonitor"></param>
        /// <param name="sliceSizePercent"></param>
        public ScenarioListWorkPackage(FeedbackData clientFeedback, ICollection<BELROBEX.Scenario> scenariosToMonitor, double sliceSizePercent = 0)
            : base(clientFeedback, sliceSizePercent)
        {
            // Initialize must run before forwardFeedback is set, but no handler can fire until the
            // work items report, so the order is harmless.
            Initialize(scenariosToMonitor);
            this.forwardFeedback = true;
        }

        /// <summary>
        /// This constructor initializes a ScenarioListWorkPackage without a client association. As such any updates on its progress as a result of feedback received from the server that it is running on will <b>not</b>
        /// be forwarded to the client that it originated from. However, the updates <b>will</b> be available via the ServerFeedbackItem property.
        /// </summary>
        /// <param name="scenariosToMonitor"></param>
        /// <param name="sliceSizePercent"></param>
        public ScenarioListWorkPackage(ICollection<BELROBEX.Scenario> scenariosToMonitor, double sliceSizePercent = 0)
            : base(new FeedbackData(), sliceSizePercent)
        {
            Initialize(scenariosToMonitor);
            this.forwardFeedback = false;
        }

        private void Initialize(ICollection<BELROBEX.Scenario> scenariosToMonitor)
        {
            // A copy is taken so later changes to the caller's collection do not alter what is
            // monitored.
            scenarioList = new List<BELROBEX.Scenario>(scenariosToMonitor);
            receivedFeedback = new FeedbackData();

            // Sum of the MaxProgress of every work item, which is effectively the total step count
            // across all scenarios.
            int maxProgress = 0;
            foreach (BELROBEX.Scenario s in scenariosToMonitor)
            {
                ScenarioWorkItem item = new ScenarioWorkItem(s, receivedFeedback);
                AddWorkItem(item);
                maxProgress += item.MaxProgress;
            }

            Feedback.MaxProgress = maxProgress;
            receivedFeedback.MaxProgress = maxProgress;

            // We don't want the feedback interface to be updated every time a step is completed
            if (maxProgress > 2000) //maxProgress is based on number of scenario steps
            {
                // Integer division: 5000 steps gives a slice of 5, so roughly one update per
                // thousandth of the work. At 2000 or fewer the slice size is left unchanged.
                Feedback.StepSliceSize = maxProgress / 1000;
                receivedFeedback.StepSliceSize = maxProgress / 1000;
            }

            // Handlers are attached last so no event can reach UpdateFeedback before MaxProgress
            // and the slice size are set.
            receivedFeedback.ScenarioFeedbackReceived += new FeedbackData.ScenarioFeedbackReceivedDelegate(this.ServerScenarioFeedbackReceived);
            receivedFeedback.ScenarioStepFeedbackReceived += new FeedbackData.ScenarioStepFeedbackReceivedDelegate(this.ServerScenarioStepFeedbackReceived);
        }

        /// <summary>
        /// Recompute first so the values forwarded to clients and local subscribers are current.
        /// </summary>
        private void ServerScenarioFeedbackReceived(FeedbackData feedback, BELROBEX.Common.Address nodeAddress, int subscenariosCompleted)
        {
            UpdateFeedback();

            if (forwardFeedback && Feedback.NCClient != null)
            {
                Feedback.NCClient.SendScenarioFeedback(Feedback, nodeAddress, subscenariosCompleted);
            }
            if (forwardFeedback && Feedback.EMClient != null)
            {
                Feedback.EMClient.SendScenarioFeedback(Feedback, nodeAddress, subscenariosCompleted);
            }
            if (ScenarioFeedbackReceived != null)
            {
                ScenarioFeedbackReceived(Feedback, this);
            }
        }

        private void ServerScenarioStepFeedbackReceived(FeedbackData feedback, BELROBEX.Common.Address nodeAddress, int stepsCompleted)
        {
            UpdateFeedback();

            if (forwardFeedback && Feedback.NCClient != null)
            {
                Feedback.NCClient.SendScenarioStepFeedback(Feedback, nodeAddress, stepsCompleted);
            }
            if (forwardFeedback && Feedback.EMClient != null)
            {
                Feedback.EMClient.SendScenarioStepFeedback(Feedback, nodeAddress, stepsCompleted);
            }
            if (ScenarioStepFeedbackReceived != null)
            {
                ScenarioStepFeedbackReceived(Feedback, this);
            }
        }

        /// <summary>
        /// This function updates the Feedback property with data from the receivedFeedback property.
        /// This way we can aggregate all feedback data and send a single feedback object to the client request the tasks.
        /// </summary>
        private void UpdateFeedback()
        {
            // Locks the monitored list so that concurrent feedback events aggregate one at a time.
            lock (MonitoredScenarios)
            {
                int totalProgress = 0;
                int totalMaxProgress = 0;
                int scenariosComplete = 0;

                foreach (BELROBEX.Scenario s in MonitoredScenarios)
                {
                    if (IsComplete(s))
                    {
                        scenariosComplete++;
                    }

                    // Work items are keyed by the scenario address string; a scenario without an
                    // item adds nothing to either total.
                    ScenarioWorkItem item = GetWorkItem(s.Address.ToString()) as ScenarioWorkItem;
                    if (item != null)
                    {
                        totalProgress += item.Progress;
                        totalMaxProgress += item.MaxProgress;
                    }
                }

                Feedback.Progress = totalProgress;
                // Capped at 99 so that 100% is never shown from step counts alone. Example: 450 of
                // 500 gives "90%". If every item has MaxProgress 0, totalMaxProgress is 0 and this
                // divides by zero.
                Feedback.Status = string.Format("{0}%", Math.Min(99, ((totalProgress * 100) / totalMaxProgress)));
            }
        }

        /// <summary>
        /// Checks if a the progress value of a workitem equals the subscenario's step count.
        /// If so the scenario is complete
        /// </summary>
        public bool IsComplete(BELROBEX.Scenarios.SubScenario subscenario)
        {
            // Returns false when no work item is registered under the subscenario's node address.
            bool isComplete = false;

            ScenarioWorkItem item = GetWorkItem(subscenario.NodeAddressString) as ScenarioWorkItem;
            if (item != null)
            {
                isComplete = item.IsComplete(subscenario);
            }

            return isComplete;
        }

        /// <summary>
        /// Checks if a the progress value of a workitem equals its max progress value.
        /// If so the scenario is complete
        /// </summary>
        public bool IsComplete(BELROBEX.Scenario scenario)
        {
            bool isComplete = false;

            ScenarioWorkItem item = GetWorkItem(scenario.Address.ToString()) as ScenarioWorkItem;
            if (item != null)
            {
                // Exact equality is required, so progress that overshoots MaxProgress does not
                // count as complete.
                isComplete = (item.Progress == item.MaxProgress);
            }

            return isComplete;
        }

        public FeedbackData ServerFeedbackItem
        {
            get { return receivedFeedback; }
        }

        public List<BELROBEX.Scenario> MonitoredScenarios
        {
            get { return scenarioList; }
        }
    }
}
