using System;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;
using BELROBEX.Common;

namespace AppScheduler
{
	/// <summary>
	/// Help Class Used for Scheduling Purpose for the Scheduler
	/// </summary>
	internal delegate void TriggerFired(string name);
	/// <summary>
	/// Used to inform requesting party about firing of trigger.
	/// The data has be provided while setting up a trigger.
	/// </summary>
	/// <param name="id"></param>
	/// <param name="data"></param>
	public delegate void TriggerCallbackFired(string id, object data);

	/// Enumerations
	/// 
	/// Enumerated Type Describes what Applications will be handled
	public enum AppSchedulerType
	{
		/// <summary>
		/// Passed to every ICommonAppScheduler call to pick the measurement application layer.
		/// </summary>
		AppSchedulerMeasurements = 0x0001,
	};



	public interface IAppSchedulerDaemon
	{
		/// <summary>
		/// Lets the owner mark the daemon as disposed so it can check that state before further
		/// use.
		/// </summary>
		bool IsDisposed { get; set; }
	}




}
