using Quartz;
using BELROBEX.Common;

namespace AppScheduler
{
    /// <summary>
    /// Interface used by Sub Applications, which will be the Scheduler
    /// Manager.
    /// </summary>
    public interface IApplicationScheduler
    {
        /// <summary>
        /// Each Application Layer has to Identify the Apllication's Grop
        /// so that similar activitie can be grouped
        /// </summary>
        string ApplicationGroupName { get; }

        /// <summary>
        /// Each Application Layer has to Identify the application's  
        /// Jobname so that different application  tasks could be handled
        /// through a single Group.
        /// </summary>
        string ApplicationJobName { get; }

        /// <summary>
        /// used by the Scheduler Engine to get access to the JObs which are 
        /// scheduled by the application Layer
        /// </summary>
        /// <param name="id">Job Id</param>
        IJobDetail GetJob(string id);

		/// <summary>
		/// Lets the scheduler engine ask the application layer to check its WCF connections;
		/// problems are reported through result.
		/// </summary>
		void CheckWCFConnections(ref MethodResult result);

    }
}
