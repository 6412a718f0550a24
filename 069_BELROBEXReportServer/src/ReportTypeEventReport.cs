/*
 * Builds the rows for the event report. It fetches the log events through an
 * IEventReportDataSource taken from the IoC container and keeps events whose node is selected in
 * AddressList, or every event when nothing is selected. Each kept event becomes an
 * EventReportObject, and its user name comes from an id-to-name dictionary that is filled on first
 * use. SerializeReportLinks stores the selected addresses as report link rows and
 * DeserializeReportLinks reads them back. EventReportScriptingDataSource supplies events and users
 * through the WCF clients of the scripting context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DevExpress.XtraReports.UI;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using BELROBEX.ReportServer.ReportServerDevExReport;
using BELROBEX.UserManagement;
using BELROBEX;

namespace BELROBEX.ReportServer
{
    /// <summary>
    /// Subclass of the event report. This class holds all event report specific methods and fields.
    /// </summary>
    [DataContract(Namespace = "ReportServer")]
    public class ReportTypeEventReport : ReportType
    {
        #region --- DataMember ---
        /// <summary>
        /// Selected node addresses that restrict the report; an empty list keeps events of every
        /// address. They are persisted as report link rows, one row per address.
        /// </summary>
        [DataMember]
        public List<Address> AddressList { get; set; }

        /// <summary>
        /// Handed on, together with TimeStamp, to ReportingGetLogEvent when the data source is
        /// generated.
        /// </summary>
        [DataMember]
        public int EventNumber { get; set; }

        [DataMember]
        public DateTime TimeStamp { get; set; }
        #endregion --- DataMember ---

        #region --- Fields ---

        /// <summary>
        /// Dictionary containing the username with the specific identifier.
        /// </summary>
        private Dictionary<int, string>  usersDict = new Dictionary<int, string>();
        #endregion


        #region --- Constructors ---

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportTypeEventReport"/> class.
        /// </summary>
        public ReportTypeEventReport()
        {
            // A fresh instance starts with no selection, so DeserializeReportLinks can append to
            // the list. A DataContractSerializer does not run constructors, so a deserialized
            // instance takes AddressList from the serialized data only.
            AddressList = new List<Address>();
        }
        #endregion

        /// <summary>
        /// Entry point for report generation. It passes the data members to ReportingGetLogEvent
        /// and returns that list; result carries the outcome of the log fetch.
        /// </summary>
        public override object GenerateReportDataSource(string reportFileName, out MethodResult result)
        {
            return ReportingGetLogEvent(reportFileName, AddressList, EventNumber, TimeStamp, out result);
        }
        #region --- Methods ---
#region --- IReportType implementations ---
        /// <summary>
        /// Serialize address list in database.
        /// </summary>
        public override void SerializeReportLinks(IConfigDbAccess database, int transactionId, int reportId,
            ref MethodResult result)
        {
            // Each address is resolved to its network element row, and that row's id is stored
            // against reportId inside the caller's transaction.
            foreach (var address in this.AddressList)
            {
                Belrobex_Networkelement nwEl = database.GetNetworkElementByAddress(transactionId, address, ref result);

                var reportLink = new Belrobex_Lt_Reports_Link();
                reportLink.Lnk_Belrobex_Reports = reportId;
                reportLink.Lnk_Belrobex_NetworkElements = nwEl.NetworkElement_Id;

                database.InsertReportLink(transactionId, reportLink, ref result);
            }
        }

        /// <summary>
        /// Deserialize address list via database.
        /// </summary>
        public override void DeserializeReportLinks(IConfigDbAccess database, int transactionId, int reportId,
            ref MethodResult result)
        {
            // Each stored network element id is turned back into an Address by the base class
            // helper SetElementAddress. The addresses are appended to the list, so existing
            // entries are kept.
            List<Belrobex_Lt_Reports_Link> links = database.GetReportLinksForReport(-1, reportId, ref result);
            foreach (var link in links)
            {
                var address = SetElementAddress(database, link.Lnk_Belrobex_NetworkElements, ref result);

                AddressList.Add(address);
            }

        }

        /// <summary>
        /// Report file name, for MEF and file system
        /// </summary>
        public override string GetReportFileName()
        {
            // Short name of the report file; GetReportFileTemplateName returns the matching
            // template name.
            return "EVR";
        }
        /// <summary>
        /// Report template file name, for MEF and file system
        /// </summary>
        public override string GetReportFileTemplateName()
        {
            return "EVRT";
        }
        #endregion --- IReportType implementations ---
		
        protected override XtraReport CreateReport()
        {
            // Supplies the DevExpress XtraReport instance for this report type.
            return new ReportServerDevExReport.EventReport();
        }

        /// <summary>
        /// Reportings the get log event.
        /// </summary>
        /// <param name="addressList">The address list.</param>
        /// <param name="number">The last number of log entries.</param>
        /// <param name="timeStamp">The time stamp.</param>
        /// <param name="result">The method result.</param>
        /// <returns>List with Logevent information</returns>

        private List<EventReportObject> ReportingGetLogEvent(string reportFileName, List<Address> addressList, int number, DateTime timeStamp, out MethodResult result)
        {
            // This list is returned on every path, so the caller gets an empty list rather than
            // null when the fetch fails or finds nothing.
            var returnValue = new List<EventReportObject>();

            var v = new List<WCFLogEvent>();

            // Requests the log range with int.MaxValue as the count; the call's return value
            // replaces the list created above.
            v = EventReportDataSource.RetrieveLogRange(int.MaxValue, out result);
            if(!result.Success)
            {
                // On a failed fetch, result is returned exactly as the data source set it, with no
                // rows.
                return returnValue; 
            } 

               
            if (result.Success)
            {
                if (v != null)
                {
                    foreach (WCFLogEvent evt in v)
                    {
                        // Events without an element address are dropped, whether or not addresses
                        // are selected.
                        if (evt.ElementAddress != null)
                        {
                            // With no selection, every event that has an address becomes a row.
                            if (!addressList.Any())
                            {
                                var eventReport = new EventReportObject();
                                eventReport.TXCareInfo.ReportFileName = reportFileName;
                                eventReport.TimeStamp = evt.TimeStamp;
                                eventReport.AddressID = evt.ElementAddress.ToString();
                                eventReport.AddressName = evt.ElementAddress.FullNameWithoutNodeName;
                                eventReport.Message = evt.ToString();
                                // The user is resolved for each event; the first lookup loads all
                                // users into usersDict.
                                eventReport.User = GetUserName(evt.UserId);
                                returnValue.Add(eventReport);
                            }
                            else if (addressList.Contains(evt.ElementAddress.NodeAddress))
                            {
                                var eventReport = new EventReportObject();
                                eventReport.TXCareInfo.ReportFileName = reportFileName;
                                eventReport.TimeStamp = evt.TimeStamp;
                                eventReport.AddressID = evt.ElementAddress.ToString();
                                eventReport.AddressName = evt.ElementAddress.FullNameWithoutNodeName;
                                eventReport.Message = evt.ToString();
                                eventReport.User = GetUserName(evt.UserId);
                                returnValue.Add(eventReport);
                            }
                        }
                    }
                }
                else
                {
                    // A null list with a successful result is only logged, so the caller gets an
                    // empty list and result still reports success.
                    Logging.Write(KnownTracer.ReportServer, TracingLevel.Information, "ReportTypeEventReport: ReportingGetLogEvent data is null. ");
                }              
            }

            return returnValue;
        }

        /// <summary>
        /// Maps a user id to a name: a null id yields "system", an id not in the cache yields an
        /// empty string, and a known id yields its cached name.
        /// </summary>
        private string GetUserName(int? userId)
        {
            MethodResult res = MethodResult.OK;

            // The field initializer does not run for an instance made by a DataContractSerializer,
            // so the field can be null here.
            if (usersDict == null)
            {
                usersDict = new Dictionary<int, string>();
            }

            // Users are fetched only while the cache is empty, so a failed fetch is tried again on
            // the next call. The load also happens for a null id, before that case is checked.
            if (usersDict.Count == 0)
            {
                var ret = EventReportDataSource.GetUserInfoAllUsers(out res);
                if (res.Success)
                {
                    //add values to dicationary
                    for (int i = 0; i < ret.Count; i++)
                    {
                        // For a repeated user id the first name is kept; calling Add with the same
                        // key twice would throw.
                        if (!usersDict.ContainsKey(ret[i].UserId))
                        {
                            usersDict.Add(ret[i].UserId, ret[i].Name);
                        }
                    }
                }

            }
            if (userId != null)
            {
                if (usersDict.ContainsKey((int)userId))
                {
                    return usersDict[(int)userId];
                }
            }
            else
            {
                 return "system";
            }


            // Reached for a non-null id that no loaded user matches, including every id when the
            // user fetch failed.
            return string.Empty;
        }

        #region --- Cached services ---
        /// <summary>
        /// Resolved from the IoC container on every access; no instance is stored in this class.
        /// </summary>
        private IEventReportDataSource EventReportDataSource
        {
            get { return IoContainer.Container.GetInstanceOf<IEventReportDataSource>(); }
        }
        #endregion


        #endregion --- Methods ---
    }

    /// <summary>
    /// Default IEventReportDataSource, working through the global PythonTXCare scripting context.
    /// </summary>
    internal class EventReportScriptingDataSource : IEventReportDataSource
    {
        public List<WCFLogEvent> RetrieveLogRange(int numEvents, out MethodResult result)
        {
            TXCare_Script.IScriptingContext scripting = TXCare_Script.PythonTXCare.Context;

            // Forwards Int32.MaxValue as the range size, together with the context cookie.
            return scripting.WcfLogClient.RetrieveLogRange(Int32.MaxValue, scripting.Cookie, out result);
        }

        public List<UserInfo> GetUserInfoAllUsers(out MethodResult result)
        {
            // The user list comes from the security service client of the same scripting context.
            return TXCare_Script.PythonTXCare.Context.WcfSecurityServiceClient.GetUserInfoAllUsers(out result);
        }
    }
}
