using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.AppScheduler
{
	//represents the schedule of an action (Transfer-,Device-Message, Restart-/Liveupdaterequest, etc.) to be sent to a specific target server component.
	//That is, the information the ServerComponentProxy instance needs to know to control the underlying WCF connection...

	/// <summary>
	/// Jederzeit kann ein "Scheduled Action" geändert oder gelöscht werden.
	/// in der Datenbank gibt es info wie eingeplante aktionen mit server verbunden sind....(referenz auf die Schedule) 
	///	Aber wenn jemand zB. tausende Transfers schedule, wird hier jede Schedule geladen
	///	sehr ineffizient
	/// </summary>
	/// 
	public class ScheduledAction : ISerializable
	{
		public int DatabaseId { get; set; }
		public int DestServerCompId { get; }

		public List<WCFAppSchedulerTimeInfo> Schedules
		{
			get
			{
				return schedules;
			}
		}

		private List<WCFAppSchedulerTimeInfo> schedules = new List<WCFAppSchedulerTimeInfo>();

		private Dictionary<int, WCFAppSchedulerTimeInfo> schedulesDict = new Dictionary<int, WCFAppSchedulerTimeInfo>();

		/// <summary>
		/// Duplicate entries in the passed list are dropped, using List.Contains and so the
		/// equality that WCFAppSchedulerTimeInfo defines. DatabaseId stays -1 until Serialize
		/// inserts the row or a caller sets it.
		/// </summary>
		public ScheduledAction(int destServerCompId, List<WCFAppSchedulerTimeInfo> schedules)
		{
			this.DatabaseId = -1;
			this.DestServerCompId = destServerCompId;

			foreach (var info in schedules)
			{
				if (!this.schedules.Contains(info))
				{
					this.schedules.Add(info);
				}
			}
		}

		/// <summary>
		/// Inserts the action row first, because each schedule row links to it through the new
		/// DatabaseId. The caller owns the transaction and decides whether to commit it.
		/// </summary>
		public void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
		{
			result = MethodResult.OK;

			var dbSchedule = new Belrobex_Scheduleaction();
			dbSchedule.Lnk_Belrobex_Components = DestServerCompId;
			dbSchedule.ScheduleAction_TimeStamp = DateTime.Now.ToString();

			this.DatabaseId = database.InsertScheduleAction(transactionId, dbSchedule, ref result);

			if (result.Success)
			{
				// schedulesDict is keyed by the database id of each schedule row. It is rebuilt
				// here and holds only the rows that were inserted successfully.
				schedulesDict.Clear();
				foreach (var schedule in schedules)
				{
					var dbActionSchedule = new Belrobex_Schedule();
					dbActionSchedule.Schedule_StartTime = schedule.StartTime;
					dbActionSchedule.Schedule_Repeats = schedule.NumberRepeats;
					// The interval is stored as whole seconds; the cast drops fractions, so 90.7 s
					// is saved as 90.
					dbActionSchedule.Schedule_TimeSpan = (long) schedule.TimeSpan.TotalSeconds;
					dbActionSchedule.Lnk_Belrobex_ScheduleActions = this.DatabaseId;

					var id = database.InsertSchedule(transactionId, dbActionSchedule, ref result);
					if (result.Success)
					{
						schedulesDict.Add(id, schedule);
					}
				}
			}
		}

		/// <summary>
		/// Schedule rows are deleted before the action row they reference. The action row is
		/// deleted only if that first step succeeded. Both calls pass -1 as the transaction id
		/// instead of a caller's transaction.
		/// </summary>
		public void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
		{
			result = MethodResult.OK;

			database.DeleteAllSchedulesForActionId(-1, DatabaseId, ref result);
			if (result.Success)
			{
				database.DeleteScheduledAction(-1, DatabaseId, ref result);
			}
		}

        public void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
        }
    }
}
