/*
 * Routes feedback arriving from the service clients back to the FeedbackData objects the caller
 * registered locally. ManageFeedback stores each object under its Id, and the Subscribe methods
 * attach the three private handlers to a client's feedback events. Each handler looks up the local
 * object by the incoming object's Id and, if found, has the incoming object push its progress and
 * status into it, which raises the local object's own events. Feedback for an unregistered or
 * removed Id is ignored.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.UserFeedback
{
	public class FeedbackManager
	{
		private Dictionary<Guid, FeedbackData> localFeedbackItems;

		public FeedbackManager()
		{
			localFeedbackItems = new Dictionary<Guid, FeedbackData>();
		}

		public void SubscribeNetworkConfigurator(WCFNetworkConfiguratorClient client)
		{
			client.FeedbackReceived +=
				new WCFNetworkConfiguratorClient.FeedbackReceivedDelegate(FeedbackReceived);
			client.ScenarioFeedbackReceived +=
				new WCFNetworkConfiguratorClient.ScenarioFeedbackReceivedDelegate(ScenarioFeedbackReceived);
			client.ScenarioStepFeedbackReceived +=
				new WCFNetworkConfiguratorClient.ScenarioStepFeedbackReceivedDelegate(ScenarioStepFeedbackReceived);
		}

		public void SubscribeElementManager(WCFElementManagerClient client)
		{
			client.FeedbackReceived +=
				new WCFElementManagerClient.FeedbackReceivedDelegate(FeedbackReceived);
			client.ScenarioFeedbackReceived +=
				new WCFElementManagerClient.ScenarioFeedbackReceivedDelegate(ScenarioFeedbackReceived);
			client.ScenarioStepFeedbackReceived +=
				new WCFElementManagerClient.ScenarioStepFeedbackReceivedDelegate(ScenarioStepFeedbackReceived);
		}

		public void SubscribeInventoryManager(WCFInventoryManagerClient client)
		{
			client.FeedbackReceived +=
				new WCFInventoryManagerClient.FeedbackReceivedDelegate(FeedbackReceived);
			client.ScenarioFeedbackReceived +=
				new WCFInventoryManagerClient.ScenarioFeedbackReceivedDelegate(ScenarioFeedbackReceived);
			client.ScenarioStepFeedbackReceived +=
				new WCFInventoryManagerClient.ScenarioStepFeedbackReceivedDelegate(ScenarioStepFeedbackReceived);
		}

		public void ManageFeedback(FeedbackData data)
		{
			// Dictionary.Add throws ArgumentException if an object with the same Id is already
			// registered, so each FeedbackData can be managed only once until it is removed.
			localFeedbackItems.Add(data.Id, data);
		}

		public void RemoveFeedbackData(FeedbackData data)
		{
			// Removing an Id that was never registered does nothing.
			if (localFeedbackItems.ContainsKey(data.Id))
			{
				localFeedbackItems.Remove(data.Id);
			}
		}

		private FeedbackData GetFeedbackData(Guid feedbackId)
		{
			if (localFeedbackItems.ContainsKey(feedbackId))
			{
				return localFeedbackItems[feedbackId];
			}
			return null;
		}

		/// <summary>
		/// Matching is by Id alone: the incoming object is the source of the copy and the
		/// registered one is its destination, so subscribers of the registered object see the
		/// update.
		/// </summary>
		private void FeedbackReceived(FeedbackData feedback)
		{
			FeedbackData original = GetFeedbackData(feedback.Id);
			if (original != null)
			{
				feedback.CopyTo(original);
			}
		}

		private void ScenarioFeedbackReceived(FeedbackData feedback, Address involvedScenario, int completedScenarios)
		{
			FeedbackData original = GetFeedbackData(feedback.Id);
			if (original != null)
			{
				feedback.CopyScenarioFeedback(original, involvedScenario, completedScenarios);
			}
		}

		private void ScenarioStepFeedbackReceived(FeedbackData feedback, Address involvedScenario, int completedSteps)
		{
			FeedbackData original = GetFeedbackData(feedback.Id);
			if (original != null)
			{
				feedback.CopyScenarioStepFeedback(original, involvedScenario, completedSteps);
			}
		}
	}
}
