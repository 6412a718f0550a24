namespace BELROBEX.ReportServer {
    using DevExpress.XtraReports.UI;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Text;
    using BELROBEX.Common;
    using BELROBEX.Common.Util;
    using BELROBEX.ConfigurationDatabaseAccess;
    using static BELROBEX.ConfigurationDatabaseAccess.ConfigDbAccess;

    /// <summary>
    /// Abstract Report class that is inherited by all other reports
    /// </summary>
    [DataContract(Namespace = "ReportServer")]
    [KnownType("GetKnownTypes")]
    public abstract class ReportType : BELROBEX.ConfigurationDatabaseAccess.ISerializable {

        /// <summary>
        /// Returns all Types that are derived from ReportType
        /// </summary>
        /// <returns>Array with all types of derived Reports</returns>
        public static Type[] GetKnownTypes() {
            return AssemblyScanner.GetAllDerivedTypesFrom(typeof(ReportType), true);
        }

        // The ReportStatus can be queried
        [DataMember]
        public ReportStatus ReportStatus = ReportStatus.ReportStatusNotRunning;

        // This number is the ID of the report in the DB
        [DataMember]
        public Int32 DatabaseId;

        // This member is the filename when saved
        [DataMember]
        public string ReportName;

        // This string defines which report template is used when generating the report
        [DataMember]
        public string ReportTemplate;

        // This member is the report sub type
        [DataMember]
        public string ReportSubType;

        // This list defines to which file types the report should be saved
        [DataMember]
        public List<ReportFormat> Reportformat;

        [DataMember]
        public List<WCFAppSchedulerTimeInfo> SchedulerTimeInfos = new List<WCFAppSchedulerTimeInfo>();

        // This member contains the locations of the generated report files
        [DataMember]
        public List<string> ReportFiles;

        // This number is the ID of the scheduled action of the report
        [DataMember]
        public int ScheduledActionId;

        /// <summary>
        /// Constructor
        /// </summary>
        protected internal ReportType() {
            DatabaseId = -1;
            ReportTemplate = "Default";
            Reportformat = new List<ReportFormat> { ReportFormat.Pdf };
            ScheduledActionId = -1;
        }

        ///----------------------------------------------------------------------
        /// <summary>
        /// Creates the report
        /// </summary>
        /// <param name="reportDirectory">The directory in which the report will be created</param>
        /// <param name="reportTemplateDirectory">The directory in which the report template files are stored</param>
        /// <param name="cookie">The Cookie with userId, username, with the session information of the user</param>
        /// <param name="result">The result of the run, that contains errorcodes if something went wrong</param>
        /// <returns>void</returns>
        ///----------------------------------------------------------------------
        public void RunReport(string reportDirectory, string reportTemplateDirectory, Cookie cookie, out MethodResult result) {
            // We have to add the ReportType and ReportName at the start of the filename
            string reportType = GetReportFileName() + "^" + ReportName + "^" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss");
            string tmpPath = CombineInsideDirectory(reportDirectory, reportType);
            string tmpTemplatePath = CombineInsideDirectory(reportTemplateDirectory, ReportTemplate);


            Logging.Write(KnownTracer.ReportServer, TracingLevel.Information, "RunReport report {0} with template {1}", tmpPath, tmpTemplatePath);

            XtraReport report = CreateReport();
            if (ReportTemplate != "Default") {
                report.LoadLayout(tmpTemplatePath);
            }

            report.DataSource = GenerateReportDataSource(reportType, out result);
            ReportFiles = ExportReport(report, tmpPath);

            Logging.Write(KnownTracer.ReportServer, TracingLevel.Information, "RunReport report end {0}", tmpPath);
        }

        private static string CombineInsideDirectory(string directory, string name) {
            string path = directory + "\\" + name;
            string basePath = Path.GetFullPath(directory + "\\");
            if (!Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase)) {
                throw new ArgumentException("The name leads outside of its directory.", "name");
            }
            return path;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Returns the Report File Name of a specific Report Type
        /// </summary>
        /// <returns>String with the Report File Name</returns>
        //----------------------------------------------------------------------
        public abstract string GetReportFileName();

        //----------------------------------------------------------------------
        /// <summary>
        /// Returns the Report File Template Name of a specific Report Type
        /// </summary>
        /// <returns>String with the Report File Template Name</returns>
        //----------------------------------------------------------------------
        public abstract string GetReportFileTemplateName();

        //----------------------------------------------------------------------
        /// <summary>
        /// This is an abstract method to create a DevExpress XtraReport for the specific instance
        /// of the ReportType.
        /// <para/>
        /// When designing a report in Visual Studio, the Report DesignerCode has a method called
        /// InitializeComponent that is shared with all "Visible" DataFields. Do not edit this
        /// method as it is editable and will be overwritten by the code generator.
        /// Instead, you can add a singleton ReportComponents class that has a DataTable for your
        /// data, that is used to initialize the report.
        /// In CreateInstance, you set the DataSource with an example report, this is only done
        /// to generate the necessary code for parsing the DataTable and providing the
        /// column names that are necessary for display in the report.
        /// <para/>
        /// The actual setting of data required for the report to run, is done in the implementation of 
        /// GenerateReportDataSource.
        /// </summary>
        /// <returns>The report instance of the child class that is used to run the report</returns>
        ///----------------------------------------------------------------------
        protected abstract XtraReport CreateReport();

        ///----------------------------------------------------------------------
        /// <summary>
        /// This is an abstract method to create a data structure that contains
        /// data for the specific instance of the ReportType.
        /// <para/>
        /// E.g. for a TableAdapter implementing ITableAdapter, an actual DataTable
        /// should be returned containing the Report data.
        /// <para/>
        /// This method is called after "CreateReport". The DevExpress report structure
        /// is added already, only the actual data needs to be generated inside, using
        /// the existing parameters.
        /// </summary>
        /// <param name="reportFileName"></param>
        /// <param name="result"></param>
        /// <returns>The Data Structure to be placed in report.DataSource</returns>
        ///----------------------------------------------------------------------
        public abstract object GenerateReportDataSource(string reportFileName, out MethodResult result);
        //----------------------------------------------------------------------
        /// <summary>
        /// Returns the reports that are going to be generated.
        /// </summary>
        /// <returns>List of strings with the report names/subnames</returns>
        //----------------------------------------------------------------------
        public virtual List<string> GetReportFileNames() {
            return new List<string>() { GetReportFileName() };
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Sets the report sub type based on the report parameters.
        /// </summary>
        //----------------------------------------------------------------------
        public virtual void SetReportSubType() {
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Returns the report subtype
        /// </summary>
        //----------------------------------------------------------------------
        public virtual string GetReportSubType() {
            return GetReportFileName();
        }

        /// <summary>
        /// This dictionary returns the export method of a report for the specified format of the enum
        /// </summary>
        private static readonly Dictionary<ReportFormat, Func<XtraReport, Action<string>>> ExportFuncs = new Dictionary<ReportFormat, Func<XtraReport, Action<string>>> {
            {ReportFormat.Pdf, x => x.ExportToPdf},
            {ReportFormat.Csv, x => x.ExportToCsv},
            {ReportFormat.Docx, x => x.ExportToDocx},
            {ReportFormat.Html, x => x.ExportToHtml},
            {ReportFormat.Txt, x => x.ExportToText},
            {ReportFormat.Xls, x => x.ExportToXls},
            {ReportFormat.Xlsx, x => x.ExportToXlsx}
        };

        ///----------------------------------------------------------------------
        /// <summary>
        /// Export the DevExpress report to the required formats, given by Reportformat
        /// </summary>
        /// <param name="report">The DevExpress Report</param>
        /// <param name="path">The path of the report WITHOUT file extention</param>
        /// <returns>A List of Strings, containing the paths of the created reports.</returns>
        ///----------------------------------------------------------------------
        public List<string> ExportReport(XtraReport report, string path) {
            var filePathsList = new List<string>();
            foreach (var format in Reportformat) {
                ExportFuncs[format](report)(path + "." + format.ToString().ToLower());
                filePathsList.Add(path + "." + format.ToString().ToLower());

                // correct engine path in the html file for correct display
                if (format == ReportFormat.Html) {
                    CorrectReportEnginePathInHtmlFile(path + "." + format.ToString().ToLower());
                }
            }
            return filePathsList;
        }

        ///----------------------------------------------------------------------
        /// <summary>
        /// Correct engine path in the html file for correct display
        /// </summary>
        /// <param name="fileName">The file name and its path</param>
        /// <returns>void</returns>
        ///----------------------------------------------------------------------
        private void CorrectReportEnginePathInHtmlFile(string fileName) {
            StringBuilder stringbuilder = new StringBuilder();
            using (StreamReader stream_reader = new StreamReader(fileName)) {
                
                string line;
                while ((line = stream_reader.ReadLine()) != null) {
                    stringbuilder.AppendLine(line.Replace("/ReportingEngine/", "/"));
                }
            }

            using (StreamWriter stream_reader = new StreamWriter(fileName)) {
                stream_reader.Write(stringbuilder.ToString());
            }

        }

        ///----------------------------------------------------------------------
        /// <summary>
        /// Returns an Address object for a given NetworkElement ID
        /// </summary>
        /// <param name="database">Reference to the Database</param>
        /// <param name="elementId">Id of the NetworkElement to retrieve Address for</param>
        /// <param name="result">Result of the operation</param>
        /// <returns>Address for the NetworkElement</returns>
        ///----------------------------------------------------------------------
        protected Address GetElementAddress(IConfigDbAccess database, int elementId, ref MethodResult result) {

            try {
                var ne = database.GetNetworkElement(-1, elementId, ref result);
                var elementType = database.GetNetworkElementType(-1, ne.Lnk_Belrobex_Networkelement_Types, ref result);
                var typeString = database.GetNetworkElementAddressType(-1, elementType.Lnk_Belrobex_Networkelement_AddressTypes,
                    ref result);

                AddressType addressType;
                Enum.TryParse(typeString.NetworkElement_AddressType_Descr, out addressType);

                Address parentAddress;
                if (ne.Lnk_Belrobex_NetworkElements != null) {
                    parentAddress = GetElementAddress(database, (int)ne.Lnk_Belrobex_NetworkElements, ref result);
                }
                else {
                    // A node row has no parent: its address stands under the root, as the wizard
                    // sent it, so that the servers find it (an Unknown parent matched no element).
                    parentAddress = Address.CreateAddress(AddressType.RootAddress);
                }

                return Address.CreateAddress(parentAddress, (int)ne.NetworkElement_XtranId, ne.NetworkElement_Name,
                    ne.NetworkElement_Number, addressType);

            }
            catch (Exception) {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.deserializeFailed, "deserializationError"));
                return null;
            }
        }

        ///----------------------------------------------------------------------
        /// <summary>
        /// That method invokes GetElementAddress if nullable parameter has value
        /// </summary>
        /// <param name="database">Reference to the Database</param>
        /// <param name="elementLink">Nullable value of an Id of the element to be requested 
        ///                           in GetElementAddress</param>
        /// <param name="result">Result of the operation</param>
        /// <returns>The value that returns by invoking method GetElementAddress</returns>
        ///----------------------------------------------------------------------
        protected Address SetElementAddress(IConfigDbAccess database, int? elementLink, ref MethodResult result) {
            if(elementLink == null)
                return null;

            return GetElementAddress(database, (int)elementLink, ref result);
        }

        ///----------------------------------------------------------------------
        /// <summary>
        /// Returns an Address object for a given Service ID
        /// </summary>
        /// <param name="database">Reference to the Database</param>
        /// <param name="serviceId">Id of the Service to retrieve Address for</param>
        /// <param name="result">Result of the operation</param>
        /// <returns>Address for the Service</returns>
        ///----------------------------------------------------------------------
        protected Address GetServiceAddress(IConfigDbAccess database, int serviceId, ref MethodResult result) {

            try {
                bool readOnly;
                var service = database.GetService(-1, serviceId, ref result);
                var serviceType = database.GetServiceType(-1, service.Lnk_Belrobex_Service_Types, ref result);

                var propertyHandlerString = database.GetPropertyHandler<string>(typeof(string),
                    PropertyHandlerType.ServicePropertyHandler, ref result);

                string virtualLanName = string.Empty;
                if (result.Success && propertyHandlerString != null)
                {
                    virtualLanName = propertyHandlerString.Read(-1, "VirtualLanName", service.Service_Id, "", out readOnly,
                   ref result);
                }

                return Address.CreateServiceAddress(serviceId, serviceType.Service_Type_Id,
                    serviceType.Service_Type_Description, virtualLanName);
            }
            catch (Exception) {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.deserializeFailed, "deserializationError"));
                return null;
            }
        }

        ///----------------------------------------------------------------------
        /// <summary>
        /// That method invokes GetServiceAddress if nullable parameter has value
        /// </summary>
        /// <param name="database">Reference to the Database</param>
        /// <param name="serviceLink">Nullable value of an Id of the service to be requested 
        ///                           in GetServiceAddress</param>
        /// <param name="result">Result of the operation</param>
        /// <returns>The value that returns by invoking method GetServiceAddress</returns>
        ///----------------------------------------------------------------------
        protected Address SetServiceAddress(IConfigDbAccess database, int? serviceLink, ref MethodResult result) {
            if(serviceLink == null)
                return null;

            return GetServiceAddress(database, (int)serviceLink, ref result);
        }

        ///----------------------------------------------------------------------
        /// <summary>
        /// Returns an Address object for a given Connection ID
        /// </summary>
        /// <param name="database">Reference to the Database</param>
        /// <param name="connectionId">Id of the Connection to retrieve Address for</param>
        /// <param name="result">Result of the operation</param>
        /// <returns>Address for the Connection</returns>
        ///----------------------------------------------------------------------
        protected Address GetConnectionAddress(IConfigDbAccess database, int connectionId, ref MethodResult result) {
            try {
                bool readOnly;
                var conn = database.GetConnection(-1, connectionId, ref result);

                var propertyHandlerString = database.GetPropertyHandler<string>(typeof(string),
                    PropertyHandlerType.ConnectionPropertyHandler, ref result);

                string virtualLanName = string.Empty;
                if (result.Success && propertyHandlerString != null)
                {
                    virtualLanName = propertyHandlerString.Read(-1, "ExternalLanNameProperty", conn.Connection_Id, "", out readOnly,
                   ref result);
                }
                return Address.CreateExternalLanAddress((AddressSubtypes)Enum.Parse(typeof(AddressSubtypes), conn.Connection_Type), conn.Connection_Id, virtualLanName);
            }
            catch (Exception) {
                result.AddErrorCode(new IMMethodResult(IMErrorCode.deserializeFailed, "deserializationError"));
                return null;
            }
        }

        ///----------------------------------------------------------------------
        /// <summary>
        /// That method invokes GetConnectionAddress if nullable parameter has value
        /// </summary>
        /// <param name="database">Reference to the Database</param>
        /// <param name="connectionLink">Nullable value of an Id of the connection to be requested 
        ///                           in GetConnectionAddress</param>
        /// <param name="result">Result of the operation</param>
        /// <returns>The value that returns by invoking method GetConnectionAddress</returns>
        ///----------------------------------------------------------------------
        protected Address SetConnectionAddress(IConfigDbAccess database, int? connectionLink, ref MethodResult result) {
            if(connectionLink == null)
                return null;

            return GetConnectionAddress(database, (int)connectionLink, ref result);
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Serializes report to database
        /// </summary>
        //----------------------------------------------------------------------
        public void Serialize(IConfigDbAccess database, Int32 transactionId, ref MethodResult result, params object[] serializationInfo) {
            var report = new Belrobex_Report();

            report.Report_Creation = DateTime.Now;
            report.Report_Name = ReportName;
            report.Report_Template = ReportTemplate;
            report.Report_Type = GetType().Name;
            report.Report_SubType = GetReportSubType();

            report.Report_Format_PDF = FormatToBool(ReportFormat.Pdf);
            report.Report_Format_CSV = FormatToBool(ReportFormat.Csv);
            report.Report_Format_DOCX = FormatToBool(ReportFormat.Docx);
            report.Report_Format_HTML = FormatToBool(ReportFormat.Html);
            report.Report_Format_TXT = FormatToBool(ReportFormat.Txt);
            report.Report_Format_XLS = FormatToBool(ReportFormat.Xls);
            report.Report_Format_XLSX = FormatToBool(ReportFormat.Xlsx);

            DatabaseId = database.InsertReport(transactionId, report, ref result);

            if (result.Success) {
                SerializeReportLinks(database, transactionId, DatabaseId, ref result);
            }
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Serializes report links to database
        /// </summary>
        //----------------------------------------------------------------------
        public abstract void SerializeReportLinks(IConfigDbAccess database, Int32 transactionId, Int32 reportId,
            ref MethodResult result);

        //----------------------------------------------------------------------
        /// <summary>
        /// Checks whether each report file format is defined or not
        /// </summary>
        //----------------------------------------------------------------------
        private bool FormatToBool(ReportFormat format) {
            if (Reportformat.Contains(format)) 
                return true;
            

            return false;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Checks whether the database par for each report format is defined or not and returns it as a list
        /// </summary>
        //----------------------------------------------------------------------
        private List<ReportFormat> BoolsToFormat(Belrobex_Report dbReport) {
            var ret = new List<ReportFormat>();
            if (dbReport.Report_Format_PDF != null) {
                if (dbReport.Report_Format_PDF.Value) {
                    ret.Add(ReportFormat.Pdf);
                }
            }

            if (dbReport.Report_Format_CSV != null) {
                if (dbReport.Report_Format_CSV.Value) {
                    ret.Add(ReportFormat.Csv);
                }
            }

            if (dbReport.Report_Format_DOCX != null) {
                if (dbReport.Report_Format_DOCX.Value) {
                    ret.Add(ReportFormat.Docx);
                }
            }

            if (dbReport.Report_Format_HTML != null) {
                if (dbReport.Report_Format_HTML.Value) {
                    ret.Add(ReportFormat.Html);
                }
            }

            if (dbReport.Report_Format_TXT != null) {
                if (dbReport.Report_Format_TXT.Value) {
                    ret.Add(ReportFormat.Txt);
                }
            }

            if (dbReport.Report_Format_XLS != null) {
                if (dbReport.Report_Format_XLS.Value) {
                    ret.Add(ReportFormat.Xls);
                }
            }

            if (dbReport.Report_Format_XLSX != null) {
                if (dbReport.Report_Format_XLSX.Value) {
                    ret.Add(ReportFormat.Xlsx);
                }
            }

            return ret;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Deserializes report from database
        /// </summary>
        //----------------------------------------------------------------------
        public void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo) {
            var dbReport = deserializationInfo[0] as Belrobex_Report;
            result.AddErrorCode(new RSMethodResult(RSErrorCode.ERR_DESERIALIZATION, "deserializationError"));

            if (dbReport != null) {
                result = MethodResult.OK;
                ReportName = dbReport.Report_Name;
                ReportSubType = dbReport.Report_SubType;
                ReportTemplate = dbReport.Report_Template;
                DatabaseId = dbReport.Report_Id;
                Reportformat = BoolsToFormat(dbReport);

                ScheduledActionId = dbReport.Lnk_Belrobex_ScheduleActions.GetValueOrDefault();

                SetReportSubType();

                DeserializeReportLinks(database, -1, DatabaseId, ref result);
            }
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Deserializes report links from database
        /// </summary>
        //----------------------------------------------------------------------
        public abstract void DeserializeReportLinks(IConfigDbAccess database, Int32 transactionId, Int32 reportId,
            ref MethodResult result);

        //----------------------------------------------------------------------
        /// <summary>
        /// Unserializes report
        /// </summary>
        //----------------------------------------------------------------------
        public void Unserialize(IConfigDbAccess database, Int32 transactionId, ref MethodResult result) {
            database.DeleteReportLinksForReport(transactionId, DatabaseId, ref result);
            database.DeleteReport(transactionId, DatabaseId, ref result);
        }
    }
}
