/*
 * Carries progress and status for one long-running operation and pushes it back to callers over
 * WCF duplex callback channels. The DataMember fields travel with the object across the service
 * boundary. The callback handlers are either set directly or taken lazily from the current
 * OperationContext, and the element-manager and network-configurator channels are only fetched
 * while neither is held. The Send methods push this object to each channel it holds, logging and
 * dropping any channel whose call throws. On the receiving side, the Copy methods move progress
 * and status from an incoming copy onto the locally kept object and raise that object's events.
 */
using BELROBEX.Common;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace BELROBEX.UserFeedback
{
	[DataContract]
	public class FeedbackData
	{
		#region Private members

		[DataMember]
		private Guid feedbackId;
		[DataMember]
		private string status;
		[DataMember]
		private int progress;
		[DataMember]
		private int progressMax;
		[DataMember]
		private int stepSliceSize;
		[DataMember]
		private int totalStepsDone;

		/// <summary>
		/// The callback channels are not data members, so a deserialized copy arrives with all
		/// three null and must get them from its own operation context.
		/// </summary>
		private IWCFElementManagerCallback emHandler;
		private IWCFNetworkConfiguratorCallback ncHandler;
		private IWCFInventoryManagerCallback imHandler;
	
		#endregion Private members
	
		#region Public methods

		public FeedbackData()
			: this(100)
		{
			
		}

		public FeedbackData(int progressMax)
		{
			// FeedbackManager uses this Guid to match an incoming copy to the local object, so it
			// has to survive serialization unchanged; in code, only this constructor assigns it.
			this.feedbackId = Guid.NewGuid();
			this.progressMax = progressMax;
			this.progress = 0;
			// A slice of 1 makes SendScenarioStepProgress send on every step until a caller
			// changes it.
			this.StepSliceSize = 1;
			this.status = "Busy";
		}

		/// <summary>
		/// Id Guid of this object to correlate travels in and out of the NC/EM
		/// </summary>
		public Guid Id
		{
			get { return feedbackId; }
		}

		/// <summary>
		/// Latest optional progress update, 0 means nothing to say
		/// </summary>
		public int Progress
		{
			get { return progress; }
			// Only the upper bound is enforced: with MaxProgress 100, setting 130 stores 100,
			// while a negative value is stored unchanged.
			set { progress = Math.Min(value, progressMax); }
		}

		/// <summary>
		/// The Progress relative to Max Progress as a percentage
		/// </summary>
		public int ProgressPercentage
		{
			// Integer arithmetic truncates the result: Progress 37 of MaxProgress 150 gives 3700 /
			// 150 = 24. A MaxProgress of zero throws DivideByZeroException.
			get { return (100 * Progress) / MaxProgress; }
		}

		/// <summary>
		/// Maximum range of Progress
		/// </summary>
		public int MaxProgress
		{
			get { return progressMax; }
			set
			{
				progressMax = value;
				// Keeps progress inside the new range: lowering the maximum from 100 to 50 while
				// progress is 80 leaves progress at 50. Raising the maximum never changes
				// progress.
				progress = Math.Min(value, progress);
			}
		}

		/// <summary>
		/// What the NC/EM is occupied with latest at the current time
		/// </summary>
		public string Status
		{
			get { return status; }
			set { status = value; }
		}

		/// <summary>
		/// Reference to the EM client working thread
		/// </summary>
		public IWCFElementManagerCallback EMClient
		{
			get
			{
				// The callback is fetched only while neither the element-manager nor the
				// network-configurator handler is held, so lazy fetching gives at most one of the
				// two. An InvalidCastException, raised when the session's callback contract is
				// another type, is ignored and leaves the handler null.
				if (emHandler == null && ncHandler == null && OperationContext.Current != null)
				{
					try
					{
						emHandler = OperationContext.Current.GetCallbackChannel<IWCFElementManagerCallback>();
					}
					catch (InvalidCastException)
					{
					}
					catch (Exception e)
					{
						Logging.Write(
							KnownTracer.Common,
							TracingLevel.Error,
							"FeedbackData EMClient get: Exception : {0}",
							e.ToString());
					}
				}
				return emHandler;
			}
			set { emHandler = value; }
		}

		/// <summary>
		/// Reference to the IM client working thread
		/// </summary>
		public IWCFInventoryManagerCallback IMClient
		{
			get
			{
				// The inventory-manager channel is fetched independently of the other two
				// handlers.
				if (imHandler == null && OperationContext.Current != null)
				{
					try
					{
						imHandler = OperationContext.Current.GetCallbackChannel<IWCFInventoryManagerCallback>();
					}
					catch (InvalidCastException)
					{
					}
					catch (Exception e)
					{
						Logging.Write(
							KnownTracer.Common,
							TracingLevel.Error,
							"FeedbackData IMClient get: Exception : {0}",
							e.ToString());
					}
				}
				return imHandler;
			}
			set { imHandler = value; }
		}

		/// <summary>
		/// Reference to the NC client working thread
		/// </summary>
		public IWCFNetworkConfiguratorCallback NCClient
		{
			get
			{
				if (emHandler == null && ncHandler == null && OperationContext.Current != null)
				{
					try
					{
						ncHandler = OperationContext.Current.GetCallbackChannel<IWCFNetworkConfiguratorCallback>();
					}
					catch (InvalidCastException)
					{
					}
					catch (Exception e)
					{
						Logging.Write(
							KnownTracer.Common,
							TracingLevel.Error,
							"FeedbackData NCClient get: Exception : {0}",
							e.ToString());
					}
				}

				return ncHandler;
			}
			set { ncHandler = value; }
		}

		public delegate void FeedbackReceivedDelegate(FeedbackData feedback);
		public delegate void ScenarioFeedbackReceivedDelegate(FeedbackData feedback, Address nodeAddress, int subscenariosCompleted);
		public delegate void ScenarioStepFeedbackReceivedDelegate(FeedbackData feedback, Address nodeAddress, int stepsCompleted);
		/// <summary>
		/// These events fire on the local object when CopyTo or the CopyScenario methods push an
		/// incoming update into it.
		/// </summary>
		public event FeedbackReceivedDelegate FeedbackReceived;
		public event ScenarioFeedbackReceivedDelegate ScenarioFeedbackReceived;
		public event ScenarioStepFeedbackReceivedDelegate ScenarioStepFeedbackReceived;

		public int StepSliceSize
		{
			get { return stepSliceSize; }
			set { stepSliceSize = value; }
		}

		public void CopyScenarioFeedback(FeedbackData original, Address nodeAddress, int numCompletedScenarios)
		{
			// The fields are written directly, bypassing the Progress clamp, so the local object
			// mirrors the sender exactly. Id and StepSliceSize are not copied, and the event is
			// raised on original, not on this incoming copy.
			original.progressMax = this.MaxProgress;
			original.progress = this.Progress;
			original.status = this.Status;
			if (original.ScenarioFeedbackReceived != null)
			{
				original.ScenarioFeedbackReceived(original, nodeAddress, numCompletedScenarios);
			}
		}

		public void CopyScenarioStepFeedback(FeedbackData original, Address nodeAddress, int numCompletedSteps)
		{
			original.progressMax = this.MaxProgress;
			original.progress = this.Progress;
			original.status = this.Status;
			if (original.ScenarioStepFeedbackReceived != null)
			{
				original.ScenarioStepFeedbackReceived(original, nodeAddress, numCompletedSteps);
			}
		}

		public void CopyTo(FeedbackData original)
		{
			original.progressMax = this.MaxProgress;
			original.progress = this.Progress;
			original.status = this.Status;
			if (original.FeedbackReceived != null)
			{
				original.FeedbackReceived(original);
			}
		}

		/// <summary>
		/// Create the initial client handlers
		/// </summary>
		public void InitClient()
		{
			
			try
			{
				// Unlike the lazy getters, this does not check OperationContext.Current first;
				// outside an operation the call throws, and the general catch logs it. If this
				// request throws InvalidCastException, the exception is swallowed and no
				// network-configurator channel is requested.
				emHandler = OperationContext.Current.GetCallbackChannel<IWCFElementManagerCallback>();
				if (emHandler == null)
				{
					ncHandler = OperationContext.Current.GetCallbackChannel<IWCFNetworkConfiguratorCallback>();
				}
			}
			catch (InvalidCastException)
			{
			}
			catch (Exception e)
			{
				Logging.Write(
					KnownTracer.Common,
					TracingLevel.Error,
					"FeedbackData EMClient get: Exception : {0}",
					e.ToString());
			}
		}

		#endregion Public methods

		#region Update methods
		/// <summary>
		/// If there is a subscriber on the other end send him the updates.
		/// </summary>
		public void SendUpdates()
		{
			// Each channel gets its own try block, so a failure on one still lets the others
			// receive the update.
			try
			{
				if (this.EMClient != null)
				{
					this.EMClient.SendFeedback(this);
				}
			}
			catch (Exception e)
			{
				Logging.Write(
					KnownTracer.Common,
					TracingLevel.Error,
					"SendUpdates to EMClient: Exception : {0}",
					e.ToString());
				// The failing channel is dropped; a later getter call can fetch a new one if an
				// operation context is current and the network-configurator handler is also null.
				this.EMClient = null;
			}

			try
			{
				if (this.NCClient != null)
				{
					this.NCClient.SendFeedback(this);
				}
			}
			catch (Exception e)
			{
				Logging.Write(
					KnownTracer.Common,
					TracingLevel.Error,
					"SendUpdates to NCClient: Exception : {0}",
					e.ToString());
				this.NCClient = null;
			}

			try
			{
				if (this.IMClient != null)
				{
					this.IMClient.SendFeedback(this);
				}
			}
			catch (Exception e)
			{
				Logging.Write(
					KnownTracer.Common,
					TracingLevel.Error,
					"SendUpdates to IMClient: Exception : {0}",
					e.ToString());
				this.IMClient = null;
			}
		}

		/// <summary>
		/// Scenario progress goes only to the element-manager and network-configurator channels,
		/// never to the inventory-manager one.
		/// </summary>
		public void SendScenarioProgress(Scenario scenario, int numberOfSubScenariosCompleted)
		{
			try
			{
				if (this.EMClient != null)
				{
					Logging.Write(
						KnownTracer.Common,
						TracingLevel.Debug,
						"SendScenarioProgress to EMClient: numberOfSubScenariosCompleted: {0}",
						numberOfSubScenariosCompleted.ToString());
					
					this.EMClient.SendScenarioFeedback(this, scenario.Address, numberOfSubScenariosCompleted);
				}
			}
			catch (Exception e)
			{
				Logging.Write(
					KnownTracer.Common,
					TracingLevel.Error,
					"SendScenarioProgress to EMClient: Exception : {0}",
					e.ToString());
				this.EMClient = null;
			}

			try
			{
				if (this.NCClient != null)
				{
					Logging.Write(
						KnownTracer.Common,
						TracingLevel.Debug,
						"SendScenarioProgress to NCClient: numberOfSubScenariosCompleted: {0}",
						numberOfSubScenariosCompleted.ToString());

					this.NCClient.SendScenarioFeedback(this, scenario.Address, numberOfSubScenariosCompleted);
				}
			}
			catch (Exception e)
			{
				Logging.Write(
					KnownTracer.Common,
					TracingLevel.Error,
					"SendScenarioProgress to NCClient: Exception : {0}",
					e.ToString());
				this.NCClient = null;
			}
		}

		public void SendScenarioStepProgress(Scenario scenario, int numberOfStepsCompleted)
		{
			// totalStepsDone counts calls on this object across every scenario; it is not the same
			// as numberOfStepsCompleted.
			System.Threading.Interlocked.Add(ref totalStepsDone, 1);
			// Sends on the first call, on every StepSliceSize-th call, and whenever the scenario
			// is within its last five steps. With StepSliceSize 10 and NumberOfProgressSteps 100,
			// calls 1, 10, 20 and so on send, and so does any call with numberOfStepsCompleted of
			// 96 or more. A StepSliceSize of zero throws DivideByZeroException after the first
			// call.
			if (totalStepsDone == 1 || totalStepsDone % this.StepSliceSize == 0 || scenario.NumberOfProgressSteps < numberOfStepsCompleted + 5)
			{
				try
				{
					if (this.EMClient != null)
					{
						this.EMClient.SendScenarioStepFeedback(this, scenario.Address, numberOfStepsCompleted);
					}
				}
				catch (Exception e)
				{
					Logging.Write(
						KnownTracer.Common,
						TracingLevel.Error,
						"SendScenarioStepProgress to EMClient: Exception : {0}",
						e.ToString());
					this.EMClient = null;
				}

				try
				{
					if (this.NCClient != null)
					{
						this.NCClient.SendScenarioStepFeedback(this, scenario.Address, numberOfStepsCompleted);
					}
				}
				catch (Exception e)
				{
					Logging.Write(
						KnownTracer.Common,
						TracingLevel.Error,
						"SendScenarioStepProgress to NCClient: Exception : {0}",
						e.ToString());
					this.NCClient = null;
				}
			}
		}
		#endregion Update methods
	}
}
