/*
 * Builds the timed event report from the event log. It keeps events that have an element address
 * and are younger than a configured number of minutes. When node addresses are set, it also keeps
 * only events belonging to one of those nodes. Each kept event becomes a row carrying the user's
 * name. The node address list is stored as report links by SerializeReportLinks and rebuilt by
 * DeserializeReportLinks, and user names come from a per-instance cache loaded from the user
 * service and then reused across rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DevExpress.XtraReports.UI;
using BELROBEX.IocContainer;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.UserManagement;

namespace BELROBEX.ReportServer
{
    [DataContract(Namespace = "ReportServer")]
    public class ReportTypeTimedEventReport : ReportType
    {
        /// <summary>
        /// Cache of user id to name, filled by GetUserName on first use and reused for every later
        /// row of this instance.
        /// </summary>
        private Dictionary<int,string> usersDict = new Dictionary<int,string>();
        private ITimedEventReportDataSource TimeEventReportDataSource
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<ITimedEventReportDataSource>();
            }
        }

        /// <summary>
        /// Node addresses that filter the events; an empty list means events from every node are
        /// reported.
        /// </summary>
        [DataMember]
        public List<Address> AddressList { get; set; }

        [DataMember]
        public int EventNumber { get; set; }

        [DataMember]
        public DateTime TimeStamp { get; set; }

        public ReportTypeTimedEventReport()
        {
            AddressList = new List<Address>();
        }

        public override object GenerateReportDataSource(string reportFileName, out MethodResult result)
        {
            // Rebuilds the rows from the event log on each call.
            return ReportingGetLogEvent(reportFileName, AddressList, EventNumber, TimeStamp, out result);
        }

        public override void SerializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {
            foreach (Address address in AddressList)
            {
                Belrobex_Networkelement node = database.GetNetworkElementByAddress(transactionId, address, ref result);

                Belrobex_Lt_Reports_Link reportLink = new Belrobex_Lt_Reports_Link();
                reportLink.Lnk_Belrobex_Reports = reportId;
                reportLink.Lnk_Belrobex_NetworkElements = node.NetworkElement_Id;

                database.InsertReportLink(transactionId, reportLink, ref result);
            }
        }

        /// <summary>
        /// Appends one address per stored link, mapping the link's element id back to an address;
        /// links are read with -1 as the transaction id.
        /// </summary>
        public override void DeserializeReportLinks(IConfigDbAccess database, int transactionId, int reportId, ref MethodResult result)
        {
            List<Belrobex_Lt_Reports_Link> reportLinks = database.GetReportLinksForReport(-1, reportId, ref result);

            foreach (Belrobex_Lt_Reports_Link reportLink in reportLinks)
            {
                Address address = SetElementAddress(database, reportLink.Lnk_Belrobex_NetworkElements, ref result);
                AddressList.Add(address);
            }
        }

        public override string GetReportFileName()
        {
            return "TER";
        }

        public override string GetReportFileTemplateName()
        {
            return "TERT";
        }

        protected override XtraReport CreateReport()
        {
            return new ReportServerDevExReport.EventReport();
        }

        private List<EventReportObject> ReportingGetLogEvent(string reportFileName, List<Address> addressList, int number, DateTime timeStamp, out MethodResult result)
        {
            List<EventReportObject> reportDataSource = new List<EventReportObject>();
            List<WCFLogEvent> wcfEventList = new List<WCFLogEvent>();

            // Asks for as many events as the source will return; the age filter below decides
            // which ones are reported.
            wcfEventList = TimeEventReportDataSource.RetrieveLogRange(int.MaxValue, out result);

            // A failed log read returns an empty list and hands the failure to the caller.
            if (!result.Success)
                return reportDataSource;

            if (wcfEventList != null)
            {
                foreach (var log in wcfEventList)
                {
                    // Events without an element address are skipped whether or not a node filter
                    // is set.
                    if (log.ElementAddress != null)
                    {
                        if (!addressList.Any())
                        {
                            // Age is measured against the local clock in minutes; with a limit of
                            // 60, an event logged 45 minutes ago is kept and one logged 61 minutes
                            // ago is dropped.
                            if ((DateTime.Now - log.TimeStamp).TotalMinutes < ReportServerDll.ReportEventReportTypeTimeLimit)
                            {
                                var data = new EventReportObject();
                                data.TXCareInfo.ReportFileName = reportFileName;
                                data.TimeStamp = log.TimeStamp;
                                data.AddressID = log.ElementAddress.ToString();
                                data.AddressName = log.ElementAddress.FullNameWithoutNodeName;
                                data.Message = log.ToString();
                                data.User = GetUserName(log.UserId);

                                reportDataSource.Add(data);
                            }
                        }
                        else
                        {
                            // Matches on the event's node-level address, so an event raised by any
                            // element inside a listed node qualifies.
                            if (addressList.Contains(log.ElementAddress.NodeAddress))
                            {
                                if ((DateTime.Now - log.TimeStamp).TotalMinutes < ReportServerDll.ReportEventReportTypeTimeLimit)
                                {
                                    var data = new EventReportObject();
                                    data.TXCareInfo.ReportFileName = reportFileName;
                                    data.TimeStamp = log.TimeStamp;
                                    data.AddressID = log.ElementAddress.ToString();
                                    data.AddressName = log.ElementAddress.FullNameWithoutNodeName;
                                    data.Message = log.ToString();
                                    data.User = GetUserName(log.UserId);

                                    reportDataSource.Add(data);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                Logging.Write(KnownTracer.ReportServer, TracingLevel.Warning, "ReportTypeTimedEventReport: ReportingGetLogEvent data is null. ");
            }

            return reportDataSource;
        }

        private string GetUserName(Nullable<int> userId)
        {
            // Users are loaded whenever the cache is empty, so a failed or empty load is tried
            // again on the next call.
            MethodResult result = MethodResult.OK;
            if (usersDict == null)
            {
                usersDict = new Dictionary<int, string>();
            }

            if (usersDict.Count == 0)
            {
                usersDict = new Dictionary<int, string>();
                List<UserInfo> usersList = TimeEventReportDataSource.GetUserInfoAllUsers(out result);
                if (result.Success)
                {
                    for (int i = 0; i < usersList.Count; i++)
                    {
                        // When a user id appears twice, the first name seen is kept.
                        if (!usersDict.ContainsKey(usersList[i].UserId))
                        {
                            usersDict.Add(usersList[i].UserId, usersList[i].Name);
                        }
                    }
                }

            }

            // An event with no user id is attributed to system, and an id not found among the
            // loaded users gives an empty string; for example, a null id gives system, while id 7
            // with no user 7 loaded gives an empty name.
            if (userId.HasValue)
            {
                if (usersDict.ContainsKey(userId.Value))
                {
                    return usersDict[userId.Value];
                }
            }
            else
            {
                return "system";
            }
            return string.Empty;
        }
    }
}
