using System;
using System.Threading;

using BELROBEX.Common;
using BELROBEX.UserFeedback;

namespace BELROBEX.ElementManager
{
  /// <summary>
  /// Class for containing all the required data to run a Node Scenario in a secondary Thread.
  /// </summary>
	public class RunScenarioThread : IDisposable
	{
		private readonly ElementManager em;
		private Thread thread;
		private readonly Scenario scenario;
		private readonly FeedbackData feedback;
		private readonly Cookie cookie;
		private readonly string fromSyncStep;
		private readonly string toSyncStep;

        /// <summary>
        /// Run replaces this through the out parameter; if RunScenario throws, it stays as it was
        /// when constructed.
        /// </summary>
        private MethodResult result = new MethodResult();
		/// <summary>
		/// Contains the result of the thread call. Is called OK after the job is done.
		/// </summary>
		public MethodResult Result => result;

		/// <summary>
		/// The address to get relation from the scenario method to the node.
		/// </summary>
		public Address Node => scenario.Address;

        private readonly int managedThreadID;
		/// <summary>
		/// ThreadId to identify the thread afterwards.
		/// </summary>
		public int ManagedThreadId => managedThreadID;

		/// <summary>
		/// Initializes RunScenarioThread
		/// </summary>
		/// <param name="em">The element manager to run the scenario with.</param>
		/// <param name="scenario">The scenario to be run.</param>
		/// <param name="fromSyncStep">Start step.</param>
		/// <param name="toSyncStep">Step to sync up.</param>
		/// <param name="feedback">Feedback object passed as reference to add feedback data to.</param>
		/// <param name="cookie">The cookie.</param>
		public RunScenarioThread(ElementManager em, Scenario scenario, string fromSyncStep, string toSyncStep, FeedbackData feedback, Cookie cookie)
		{
			this.em = em;
			this.scenario = scenario;
			this.feedback = feedback;
			this.cookie = cookie;
			this.fromSyncStep = fromSyncStep;
			this.toSyncStep = toSyncStep;

            thread = new Thread(Run)
            {
                Name = "Run scenario for node " + this.scenario.Address
            };

            // The thread is created but not started; Start must be called for the scenario to run.
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "Run scenario for node {0} started. ThreadID = {1}, parent thread ID = {2}", this.scenario.Address, thread.ManagedThreadId, Thread.CurrentThread.ManagedThreadId);
            managedThreadID = thread.ManagedThreadId;
        }

		/// <summary>
		/// Gets a value indicating whether this instance is disposed.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is disposed; otherwise, <c>false</c>.
		/// </value>
		public bool IsDisposed { get; protected set; }

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				if (disposing && thread != null)
				{
					// Abort raises ThreadAbortException inside Run, which logs it; after this
					// Start and Join would throw because thread is null.
					thread.Abort();
					thread = null;
				}

				IsDisposed = true;
			}
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// The entry method for the new thread, for calling the RunScnarioMethod and handling exceptions.
		/// </summary>
		void Run()
		{
			try
			{
				// All exceptions are caught and logged here, so a failing scenario never ends the
				// process; callers must check Result.
				em.RunScenario(scenario, feedback, fromSyncStep, toSyncStep, cookie, out result);
			}
			catch (ThreadAbortException)
			{
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "Run scenarion for node {0} stopped.", scenario.Address);
			}
			catch (Exception e)
			{
				Logging.Write(KnownTracer.ElementManager,
					TracingLevel.Error,
					"Run scenarion for node {0} stopped with exception: {1}", scenario.Address, e.ToString());
			}
		}

		/// <summary>
		/// Starts the thread.
		/// </summary>
		public void Start()
		{
			thread.Start();
		}

		/// <summary>
		/// Joins the thread.
		/// </summary>
		public void Join()
		{
			// Waits at most em.LockTimeout; the return value is ignored, so the thread may still
			// be running afterwards.
			thread.Join(em.LockTimeout);
		}
	}
}
