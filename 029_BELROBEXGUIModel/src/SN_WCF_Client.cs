/*
 * Relays SNMP northbound counter changes into the model. The constructor subscribes two handlers
 * to the base client's CountersAddedEvent and CountersRemovedEvent; each logs the list size and
 * enqueues an SN_WCF_Command_Object tagged CountersAdded or CountersRemoved on the model's SN
 * event queue.
 */
using BELROBEX.IWCF;
using BELROBEX.Common;
using System;
using System.Collections.Generic;

namespace BELROBEX.GUIModel
{
    public class SN_WCF_Command_Object
    {
        public SnEventType Eventtype { get; private set; }
        /// <summary>
        /// The private setters fix the record after construction, but the list is the caller's own
        /// instance and its contents can still change.
        /// </summary>
        public List<CounterData> Counters { get; private set; }

        public SN_WCF_Command_Object(SnEventType eventType, List<CounterData> counters)
        {
            Eventtype = eventType;
            Counters = counters;
        }
    }

    public class SN_WCF_Client : WCFSNMPNorthboundClient, ISN_WCF_Client
    {
		public SN_WCF_Client(string endpoint) : base(endpoint)
		{
			CountersAddedEvent += this.SN_WCF_Client_CountersAddedEvent;
			CountersRemovedEvent += this.SN_WCF_Client_CountersRemovedEvent;
		}

		private void SN_WCF_Client_CountersAddedEvent(List<CounterData> counters)
		{
			// counters.Count is read for the log, so a null list throws here before anything is
			// queued.
			Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SN WCF Event: CountersAddedEvent: Number of counters added: {0}",counters.Count);			

			SN_WCF_Command_Object evt = new SN_WCF_Command_Object(SnEventType.CountersAdded, counters);
			
			Statics.ItsIModel.AddToSnEventQueue(evt);
		}

        private void SN_WCF_Client_CountersRemovedEvent(List<CounterData> counters)
		{
			Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SN WCF Event: CountersRemovedEvent: Number of counters removed: {0}",counters.Count);

            SN_WCF_Command_Object evt = new SN_WCF_Command_Object(SnEventType.CountersRemoved, counters);
			Statics.ItsIModel.AddToSnEventQueue(evt);
		}
    }
}
