using BELROBEX.IWCF;
using BELROBEX.GUIModel;
using BELROBEX.Common;
using System;

namespace BELROBEX.GUIModel
{
    /// <summary>
    ///  Encapsuates a single measurement that has either started or stopped 
    ///  also contains the time of the event and the address of the measurement.
    /// </summary>
    public class SCH_WCF_Command_MeasurementStarted_Object
    {
        public Address Measurement { get; set; }
        public bool IsStarted { get; set; }
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Constructor order is date, address, flag, differing from the property order.
        /// </summary>
        public SCH_WCF_Command_MeasurementStarted_Object(DateTime dateTime, Address measurement, bool isStarted)
        {
            Measurement = measurement;
            IsStarted = isStarted;
            DateTime = dateTime;
        }
        public override string ToString()
        {
            // Uses short time and date formats, so output follows the current culture.
            return "Measurement Start Triggered: " + Measurement + " IsStarted = " + IsStarted + " Time = " + DateTime.ToShortTimeString() + " Date = " + DateTime.ToShortDateString();
        }

    }
    /// <summary>
    /// Encapsulates statistics for a given measurement while running a scheduled 
    /// measurement, that is, the measurement address, date, time, number of occurances
    /// and completed tasks.  Used to update the GUI.
    /// </summary>
    public class SCH_WCF_Command_ScheduledMeasurementTriggerStats_Object
    {
        /// <summary>
        /// NumOccur and NumOccurInit are logged as "NumOccur/NumOccurInit", e.g. 3/10 for the third
        /// of ten occurrences.
        /// </summary>
        public SCH_WCF_Command_ScheduledMeasurementTriggerStats_Object(DateTime dateTime, Address measurement, int numOccur, int numOccurInit, bool completed)
        {
            DateTime = dateTime;
            Measurement = measurement;
            NumOccur = numOccur;
            NumOccurInit = numOccurInit;
            Completed = completed;

        }
        public DateTime DateTime { get; set; }
        public Address Measurement { set; get; }
        public int NumOccur { get; set; }
        public int NumOccurInit { get; set; }
        public bool Completed { get; set; }
    }

    /// <summary>
    ///  Encapsulates a scheduler event together with its payload.
    /// </summary>
    public class SCH_WCF_Command_Object
    {
        public SchEventType Eventtype { get; set; }
        public SCH_WCF_Command_MeasurementStarted_Object MeasurementStarted { get; set; }
        public SCH_WCF_Command_ScheduledMeasurementTriggerStats_Object ScheduledMeasurementTriggerStats { get; set; }

        /// <summary>
        /// Only the property matching evttype is filled; the other stays null.
        /// </summary>
        public SCH_WCF_Command_Object(SchEventType evttype, object obj)
        {
            Eventtype = evttype;
            switch (evttype)
            {
                case SchEventType.MeasurementStarted:
                    // The "as" cast leaves the property null when obj has another type, instead of
                    // throwing.
                    MeasurementStarted = obj as SCH_WCF_Command_MeasurementStarted_Object; 
                    break;
                case SchEventType.ScheduledMeasurementTriggerStats:
                    ScheduledMeasurementTriggerStats = obj as SCH_WCF_Command_ScheduledMeasurementTriggerStats_Object;
                    // Any other event type sets neither payload, leaving only Eventtype.
                    break;
            }
        }
    }

    /// <summary>
    /// Description of SCH_WCF_Client hosting callbacks from server such
    /// as the MeasurementStartedEvent.
    /// </summary>
    public class SCH_WCF_Client : WCFAppSchedulerClient
    {
        //GUI clients can subscribe and unsubscribe events from here
        public event MeasurementStartedUIDelegate MeasurementStartedUIEvent;
        public event ScheduledMeasurementTriggerStatsUIDelegate ScheduledMeasurementTriggerStatsUIEvent;

        /// <summary>
        /// Raised only when someone subscribed; with no subscribers nothing is logged either. The
        /// argument must not be null.
        /// </summary>
        public void MeasurementStartedEventTrigger(SCH_WCF_Command_MeasurementStarted_Object
                                                                    measurementStartedObject)
        {
            if (MeasurementStartedUIEvent != null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MeasurementStartedEventTrigger: Measurement {0} IsStarted {1}", measurementStartedObject.Measurement, measurementStartedObject.IsStarted);

                MeasurementStartedUIEvent(measurementStartedObject);
            }
        }

        public void ScheduledMeasurementTriggerStatsEventTrigger( 
                       SCH_WCF_Command_ScheduledMeasurementTriggerStats_Object scheduledMeasurementTriggerStatsObject) 
        {
            // Same rule as the start trigger: no subscribers means no log and no call.
            if (ScheduledMeasurementTriggerStatsUIEvent != null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "ScheduledMeasurementTriggerStatsUIEvent: Measurement {0} Occurence {1}/{2} completed {3}", 
                                          scheduledMeasurementTriggerStatsObject.Measurement,
                                          scheduledMeasurementTriggerStatsObject.NumOccur, 
                                          scheduledMeasurementTriggerStatsObject.NumOccurInit, 
                                          scheduledMeasurementTriggerStatsObject.Completed);

                ScheduledMeasurementTriggerStatsUIEvent(scheduledMeasurementTriggerStatsObject);
            }
        }

        #region declare the delegates for callback
        public delegate void MeasurementStartedUIDelegate(SCH_WCF_Command_MeasurementStarted_Object MeasurementStarted);
        public delegate void ScheduledMeasurementTriggerStatsUIDelegate(
                              SCH_WCF_Command_ScheduledMeasurementTriggerStats_Object scheduleMeasurementTriggerStats);        
        #endregion

        public SCH_WCF_Client(string endpoint)
			: base(endpoint)
		{
			// Both scheduler callbacks are queued to the model rather than raised to the UI events
			// directly.
			MeasurementStartedEvent += SCH_WCF_Client_MeasurementStarted;
			ScheduledMeasurementTriggerStatsEvent += SCH_WCF_Client_ScheduledMeasurementTriggerStats;
		}
        /// <summary>
        /// Called when a measurement is started or stopped.  Wraps the event in a SCH_WCF_Command_Object
        /// and adds it to the model's scheduler event queue.
        /// </summary>
        /// <param name="dateTime">Time of the event</param>
        /// <param name="measurement">Address of measurement triggered</param>
        /// <param name="isStarted">True if started</param>
        private void SCH_WCF_Client_MeasurementStarted(DateTime dateTime, Address measurement, bool isStarted)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SCH WCF Event: :SCH_WCF_Client_MeasurementStarted {0} Started:{1}", measurement, isStarted);

            SCH_WCF_Command_MeasurementStarted_Object mmts = 
                new SCH_WCF_Command_MeasurementStarted_Object(dateTime, measurement, isStarted);
			

			SCH_WCF_Command_Object evt = new SCH_WCF_Command_Object(SchEventType.MeasurementStarted, mmts);
			
			// The model is expected to route this to MeasurementStartedEventTrigger when it drains
			// the queue.
			Statics.ItsIModel.AddToSchEventQueue(evt);
		}

        /// <summary>
        /// Called with stats about a scheduled measurement occurance.  Wraps numOccur, numOccurInit and completed
        /// in a SCH_WCF_Command_ScheduledMeasurementTriggerStats_Object and adds it to the model's scheduler event queue.
        /// </summary>
        /// <param name="dateTime">Time of the event</param>
        /// <param name="measurement">Measurement address</param>
        /// <param name="numOccur">Number of occurances of measurement</param>
        /// <param name="numOccurInit">Number of initialized occurances of measurement</param>
        /// <param name="completed">True if measurement has completed all occurances</param>
        private void SCH_WCF_Client_ScheduledMeasurementTriggerStats(DateTime dateTime, Address measurement, int numOccur, int numOccurInit, 
                                                                            bool completed)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SCH WCF Event: :SCH_WCF_Client_ScheduledMeasurementTriggerStats {0}", measurement);

            SCH_WCF_Command_ScheduledMeasurementTriggerStats_Object mmts = 
                new SCH_WCF_Command_ScheduledMeasurementTriggerStats_Object(dateTime, measurement, numOccur, numOccurInit, completed);

            // Type and payload must agree, otherwise the command object's cast yields a null
            // payload.
            SCH_WCF_Command_Object evt = new SCH_WCF_Command_Object(SchEventType.ScheduledMeasurementTriggerStats, mmts);
			
			Statics.ItsIModel.AddToSchEventQueue(evt);
		}
    }
}
