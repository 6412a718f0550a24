// Stands in for DevExpress.XtraReports.UI.XtraReport (DevExpress XtraReports): a report that takes its data
// source and exports that data in a plain form (see DevExpress.XtraPrinting/ReportExport.cs). No layout,
// band or control is built or rendered.
using System.IO;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public partial class XtraReport
    {
        /// <summary>
        /// Reads the layout file, so a missing or unreadable file fails as it would in DevExpress;
        /// the layout itself is not applied, since nothing is rendered.
        /// </summary>
        public void LoadLayout(string fileName)
        {
            File.ReadAllBytes(fileName);
        }

        public void ExportToPdf(string path)
        {
            ReportExport.WritePdf(path, Title, ReportExport.Rows(DataSource));
        }

        public void ExportToCsv(string path)
        {
            ReportExport.WriteSeparated(path, ",", ReportExport.Rows(DataSource));
        }

        public void ExportToText(string path)
        {
            ReportExport.WriteSeparated(path, "\t", ReportExport.Rows(DataSource));
        }

        public void ExportToDocx(string path)
        {
            ReportExport.WriteDocx(path, Title, ReportExport.Rows(DataSource));
        }

        public void ExportToHtml(string path)
        {
            ReportExport.WriteHtml(path, Title, ReportExport.Rows(DataSource));
        }

        public void ExportToXls(string path)
        {
            ReportExport.WriteXls(path, Title, ReportExport.Rows(DataSource));
        }

        public void ExportToXlsx(string path)
        {
            ReportExport.WriteXlsx(path, Title, ReportExport.Rows(DataSource));
        }

        private string Title
        {
            get { return GetType().Name; }
        }
    }
}
