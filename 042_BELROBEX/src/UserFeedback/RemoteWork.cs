using System;
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;
using BELROBEX.Scenarios;
using BELROBEX.UserFeedback;


namespace BELROBEX.UserFeedback
{
	/// <summary>
	/// Extends WorkItem class to be driven by FeedbackData instaed of local Progress
	/// </summary>
	public class RemoteWorkItem : WorkItem
	{
		private FeedbackData receivedFeedback;

		/// <summary>
		/// Contructor to create a WorkItem based on FeedbackData.
		/// </summary>
		/// <param name="description">Heading info to display to operator</param>
		/// <param name="weight">Relative size of item vs other Work Items in par package</param>
		/// <param name="receivedFeedback">The received Progress Info</param>
		public RemoteWorkItem(string description, int weight, FeedbackData receivedFeedback) :
			base(description, weight)
		{
			this.receivedFeedback = receivedFeedback;
			// Subscribes for the item's lifetime; the handler stays attached to the FeedbackData
			// until that object is gone.
			this.receivedFeedback.FeedbackReceived +=
				new FeedbackData.FeedbackReceivedDelegate(FeedbackReceived);
		}

		private void FeedbackReceived(FeedbackData feedback)
		{
			// Maps a percentage onto this item's weight with integer maths, e.g. weight 7 at 50%
			// gives 7*50/100 = 3.
			Progress = MaxProgress * feedback.ProgressPercentage / 100;
		}
	}
}

namespace BELROBEX.UserFeedback
{
	/// <summary>
	/// Extends WorkItem class to be driven by Scenario progress instead of local Progress
	/// </summary>
	public class ScenarioWorkItem : WorkItem
	{
		private Scenario scenario;
		private FeedbackData receivedFeedback;
		private int completedSubScenarios;

		/// <summary>
		/// Constructor for a scenario driven WorkItem
		/// </summary>
		/// <param name="scenarioToRun">Scenario to send for execution</param>
		/// <param name="receivedFeedback">The Progress Info</param>
		public ScenarioWorkItem(Scenario scenarioToRun, FeedbackData receivedFeedback)
			: base(scenarioToRun.Address.ToString(), scenarioToRun.NumberOfProgressSteps)
		{
			scenario = scenarioToRun;
			this.receivedFeedback = receivedFeedback;
			this.receivedFeedback.ScenarioFeedbackReceived +=
				new FeedbackData.ScenarioFeedbackReceivedDelegate(ScenarioFeedbackReceived);
			this.receivedFeedback.ScenarioStepFeedbackReceived +=
				new FeedbackData.ScenarioStepFeedbackReceivedDelegate(ScenarioStepFeedbackReceived);
			completedSubScenarios = 0;
		}

		private int CompletedSubScenarioCount
		{
			get { return completedSubScenarios; }
		}

		/// <summary>
		/// Determines if the Subscenario belongs to our scenario and has completed
		/// the Execution step
		/// </summary>
		/// <param name="subScenario">Scenario to check for</param>
		public bool IsComplete(SubScenario subScenario)
		{
			bool result = false;
			// A sub-scenario not in this scenario returns false. Otherwise it counts as complete
			// when its index falls below the reported completed count, e.g. a count of 2 marks
			// indexes 0 and 1.
			int index = scenario.SubScenarios.IndexOf(subScenario);
			if (index != -1)
			{
				result = (index < CompletedSubScenarioCount);
			}
			return result;
		}

		/// <summary>
		/// Calculated number of steps thus far
		/// </summary>
		public int CompletedScenarioSteps
		{
			get
			{
				int result = 0;
				// Sums step counts of the leading completed sub-scenarios, e.g. counts 3,4,5 with
				// 2 completed gives 7. The count must not exceed SubScenarios.Count or indexing
				// throws.
				for (int n = 0; n < CompletedSubScenarioCount; n++)
				{
					result += scenario.SubScenarios[n].StepsCount;
				}
				return result;
			}
		}

		private void ScenarioFeedbackReceived(FeedbackData feedback, Address nodeAddress, int subscenariosCompleted)
		{
			// Feedback is shared across scenarios, so only events for this scenario's address are
			// applied.
			if (this.scenario.Address.Equals(nodeAddress))
			{
				completedSubScenarios = subscenariosCompleted;
			}
		}

		private void ScenarioStepFeedbackReceived(FeedbackData feedback, Address nodeAddress, int stepsCompleted)
		{
			if (this.scenario.Address.Equals(nodeAddress))
			{
				// Raw step count used as progress; values above NumberOfProgressSteps are ignored
				// by the Progress setter.
				Progress = stepsCompleted;
			}
		}
	}
}

namespace BELROBEX.UserFeedback
{
	/// <summary>
	/// One task in a WorkPackage
	/// </summary>
	public class WorkItem
	{
		private WorkPackage parent;
		private string description;
		private int progress;
		private int progressMax;

		/// <summary>
		/// Event to signal a change in the progress
		/// </summary>
		public event WorkItemProgressDelegate WorkItemProgress;
		/// <summary>
		/// Delegate Event to signal a change in the progress
		/// </summary>
		public delegate void WorkItemProgressDelegate(WorkItem item);

		/// <summary>
		/// Constructor to create a WorkItem
		/// </summary>
		/// <param name="description">Heading info to display to operator</param>
		/// <param name="weight">Relative size of item vs other Work Items in par package</param>
		public WorkItem(string description, int weight)
		{
			this.description = description;
			progress = 0;
			progressMax = weight;
		}

		/// <summary>
		/// Description of the task in progress
		/// </summary>
		public string Description
		{
			get { return description; }
		}

		/// <summary>
		/// Reference to the WorkPackage
		/// </summary>
		public WorkPackage WorkPackage
		{
			get { return this.parent; }
			internal set { this.parent = value; }
		}

		/// <summary>
		/// Current progress value
		/// </summary>
		public int Progress
		{
			get { return progress; }
			set
			{
				// Out-of-range values are silently dropped and unchanged values raise no event, so
				// listeners see only real changes within 0..MaxProgress.
				if ((value != this.progress) && (value >= 0) && (value <= this.progressMax))
				{
					this.progress = value;
					if (WorkItemProgress != null)
					{
						WorkItemProgress(this);
					}
				}
			}
		}

		/// <summary>
		/// Size of work item vs other items in package
		/// </summary>
		public int MaxProgress
		{
			get { return progressMax; }
		}
	}
}

namespace BELROBEX.UserFeedback
{
	/// <summary>
	/// Collection of work items that can be reported as one unit
	/// </summary>
	public class WorkPackage
	{
		private FeedbackData feedback;
		private Dictionary<string, WorkItem> workItems;
		private double sliceSizePercent;
		private int previousProgress;
		private double feedBackSlice;

		/// <summary>
		/// Constructor to create a WorkPackage based on the FeedbackData and
		/// percentage slice to create one packages each time a percentage has been complete
		/// </summary>
		/// <param name="feedback">The received Progress Info</param>
		/// <param name="sliceSizePercent">Packages are created every difference of progress greater than this value</param>
		public WorkPackage(FeedbackData feedback, double sliceSizePercent = 0.0)
		{
			this.feedback = feedback;
			this.sliceSizePercent = sliceSizePercent;
			workItems = new Dictionary<string, WorkItem>();
		}

		/// <summary>
		/// Running total progress for iteasm thus far
		/// </summary>
		private int Progress
		{
			get
			{
				int packageProgress = 0;
				foreach (WorkItem item in this.WorkItems)
				{
					packageProgress += item.Progress;
				}
				return packageProgress;
			}
		}

		/// <summary>
		/// Running total of max progress as items are added
		/// </summary>
		private int MaxProgress
		{
			get
			{
				int maxProgress = 0;
				foreach (WorkItem item in this.WorkItems)
				{
					maxProgress += item.MaxProgress;
				}
				return maxProgress;
			}
		}

		/// <summary>
		/// Reference to the feedback object: inherited classes need this for feedback
		/// </summary>
		protected FeedbackData Feedback
		{
			get { return feedback; }
		}

		/// <summary>
		/// Adds an item to the WorkPackajge
		/// </summary>
		/// <param name="item">The item to add</param>
		public void AddWorkItem(WorkItem item)
		{
			// An item already owned by a package, or with a description already used, is ignored
			// without error.
			if ((item.WorkPackage == null) && (!workItems.ContainsKey(item.Description)))
			{
				workItems.Add(item.Description, item);
				item.WorkPackage = this;
				item.WorkItemProgress +=
					new WorkItem.WorkItemProgressDelegate(WorkItemProgress);
				if (feedback != null)
				{
					feedback.MaxProgress = MaxProgress;
				}
				// Slice in progress units, recomputed as the total grows, e.g. total 200 at 5%
				// gives 10.
				feedBackSlice = (MaxProgress / 100.0) * sliceSizePercent;
			}
		}

		/// <summary>
		/// Finds a work item by description or returns null if not present
		/// </summary>
		public WorkItem GetWorkItem(string description)
		{
			WorkItem item = null;
			if (workItems.ContainsKey(description))
			{
				item = workItems[description];
			}
			return item;

		}

		private List<WorkItem> WorkItems
		{
			get
			{
				// Works on a copy, so the totals can be computed while items are still being
				// added.
				return new List<WorkItem>(workItems.Values);
			}
		}

		private void WorkItemProgress(WorkItem item)
		{
			if (feedback != null)
			{
				feedback.MaxProgress = MaxProgress;
				feedback.Progress = Progress;
				feedback.Status = item.Description;
				// A slice of zero sends every change; otherwise it sends only once progress has
				// moved past the slice since the last send, or has reached the total.
				if (sliceSizePercent == 0)
				{
					feedback.SendUpdates();
				}
				else
				{
					if ((Progress > (previousProgress + feedBackSlice)) ||
						(Progress >= MaxProgress))
					{
						previousProgress = Progress;
						feedback.SendUpdates();
					}
				}
			}
			
		}
	}
}
