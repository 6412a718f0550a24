/*
 * Carries one event row for a report: when it happened, the address and user involved, a message,
 * and the database details held in TXCareInfo.
 */
using System;

namespace BELROBEX.ReportServer
{
    public class EventReportObject
    {
        public EventReportObject()
        {
            // This is the local clock time at construction, so a caller that keeps the default
            // records when the object was made, not when the event occurred.
            TimeStamp = DateTime.Now;
            TXCareInfo = new TXCareBasicDataObject();
        }

        public DateTime TimeStamp { get; set; }

        public string AddressID { get; set; }

        public string User { get; set; }

        public string Message { get; set; }

        public string AddressName { get; set; }

        public TXCareBasicDataObject TXCareInfo { get; set; }
    }
}
