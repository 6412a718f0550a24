using System;
using System.Linq;
using Quartz;

namespace AppScheduler
{
    /// <summary>
    /// Interface Defining the Application Scheduler
    /// </summary>
    public interface ICommonAppScheduler
    {
        /// <summary>
        /// Schedules an Application Specific  Task based on the info 
        /// provided by the AppSchedulerTimeInfo Class
        /// </summary>
        /// <param name="type">Application Layer Scheduler to be used</param>
        /// <param name="id">Job Id (for the application)</param>
        /// <param name="timeInfo">Time Schedule Info</param>
        bool Schedule(AppSchedulerType type, string id, AppSchedulerTimeInfo timeInfo);

		/// <summary>
		/// Register a trigger listener for an existing schedule (must be scheduled prior to calling this method).
		/// </summary>
		/// <param name="type">Application Layer Scheduler to be used</param>
		/// <param name="id">Job Id (for the application)</param>
        /// <param name="listener">Listener instance to be executed on trigger fired </param>
        /// <returns>true if schedule exists, false otherwise</returns>
		bool RegisterScheduleTriggerListener(AppSchedulerType type, string id, ITriggerListener listener);

		/// <summary>
		/// Schedule with callback on Trigger Fired. This method provides a simple option to register a delegate
		/// for trigger fired. The callback delegate will be called with the id and the object that is given
		/// when calling this method.
		/// </summary>
		/// <param name="type">Application Layer Scheduler to be used</param>
		/// <param name="id">Job Id (for the application)</param>
		/// <param name="timeInfo">Time Schedule Info</param>
		/// <param name="cbFired">The delegate that will be called when the schedule is fired</param>
		/// <param name="cbData">An internal object that the client provides when registering the callback.
		/// It is supplied as an argument to the callback. Can be null.</param>
		/// <returns>true</returns>
		bool ScheduleWithFiredCallback(AppSchedulerType type, string id, 
			AppSchedulerTimeInfo timeInfo, TriggerCallbackFired cbFired, object cbData);

        /// <summary>
        /// Unschdules an Application Specific Task
        /// </summary>
        /// <param name="type">Application Layer Scheduler to be used</param>
        /// <param name="id">Job Id (for the application)</param>
        /// <returns>success why or why not</returns>
        bool UnSchedule(AppSchedulerType type, string id);
        /// <summary>
        /// Returs already existing application scheduling information
        /// such as next Fire Time for a Mesaurement Task 
        /// </summary>
        /// <param name="type">Application Layer Scheduler to be used</param>
        /// <param name="id">Job Id (for the application)</param>
        /// <returns>Last Time Schedule info otherwise null</returns>
        AppSchedulerTimeInfo RetrieveScheduled(AppSchedulerType type, string id);
        /// <summary>
        /// Terminates the Scheduler
        /// </summary>
        void Shutdown();

		/// <summary>
		/// The Guid property can be used by applications
		/// to distinguish different schedulers from another.
		/// It is initialized within the constructor and can
		/// not be changed afterwards.
		/// </summary>
		Guid Guid { get; }

    }
}
