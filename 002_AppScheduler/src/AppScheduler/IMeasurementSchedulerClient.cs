using Quartz;
using BELROBEX.Common;

namespace AppScheduler
{
    /// <summary>
    /// Interface Defining the Measurement Scheduler temporal scheduling
    /// capabilties 
    /// </summary>
    public interface IMeasurementSchedulerClient
    {
        
        /// <summary>
        /// Schedules a measurement whose job id is the address name; returns false if the scheduler
        /// refused it.
        /// </summary>
        bool ScheduleMeasurement(Address address, AppSchedulerTimeInfo timeInfo);

		/// <summary>
		/// Schedule with callback on Trigger Fired. This method provides a simple option to register a delegate
		/// for trigger fired. The callback delegate will be called with the id and the object that is given
		/// when calling this method.
		/// </summary>
		/// <param name="cbFired">The delegate that will be called when the schedule is fired</param>
		/// <param name="cbData">An internal object that the client provides when registering the callback.
		/// It is supplied as an argument to the callback. Can be null.</param>
		bool ScheduleMeasurementWithTriggerCallBack(Address address, AppSchedulerTimeInfo timeInfo,
			TriggerCallbackFired cbFired, object cbData);
        /// <summary>
        /// Removes the schedule whose job id comes from the address name; returns the scheduler's
        /// success flag.
        /// </summary>
        bool UnScheduleMeasurement(Address address);
        /// <summary>
        /// Returns the current time configuration for the address, or null when nothing is
        /// scheduled.
        /// </summary>
        AppSchedulerTimeInfo RetrieveScheduledMeasurement(Address address);
        
    }
}
