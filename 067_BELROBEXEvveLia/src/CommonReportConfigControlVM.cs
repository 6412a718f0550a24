/*
 * Turns a ReportType into the shared report settings shown to the user: the template, the report
 * name and one flag per output format. The constructor copies these once, and the auto-properties
 * raise no change notices. A null report gives empty strings and all format flags false.
 */
using System.Collections.Generic;
using BELROBEX.GuiRD;
using BELROBEX.ReportServer;

namespace BELROBEX.EvveLia
{
    public class CommonReportConfigControlVM : BaseControl
    {
        public string Template { get; set; }
        public string ReportName { get; set; }

        public bool FormatPdfSelected { get; set; }
        public bool FormatCsvSelected { get; set; }
        public bool FormatDocxSelected { get; set; }
        public bool FormatHtmlSelected { get; set; }
        public bool FormatTxtSelected { get; set; }
        public bool FormatXlsSelected { get; set; }
        public bool FormatXlsxSelected { get; set; }

        public CommonReportConfigControlVM(ReportType report)
        {
            if (report != null)
            {
                Template = report.ReportTemplate;
                ReportName = report.ReportName;
                // SetFormats calls Contains on the list it receives, so Reportformat must not be
                // null here. For a list of {Pdf, Xlsx}, only FormatPdfSelected and
                // FormatXlsxSelected become true.
                SetFormats(report.Reportformat);
            }
            else
            {
                Template = string.Empty;
                ReportName = string.Empty;
                // An empty list is passed instead of null, so SetFormats runs unchanged and clears
                // all seven flags.
                SetFormats(new List<ReportFormat>());
            }
        }

        /// <summary>
        /// Each flag is true when its format is in the list, and the Docx flag maps to
        /// ReportFormat.Docx. Duplicate entries change nothing.
        /// </summary>
        private void SetFormats(List<ReportFormat> formats)
        {
            FormatPdfSelected = formats.Contains(ReportFormat.Pdf);
            FormatCsvSelected = formats.Contains(ReportFormat.Csv);
            FormatDocxSelected = formats.Contains(ReportFormat.Docx);
            FormatHtmlSelected = formats.Contains(ReportFormat.Html);
            FormatTxtSelected = formats.Contains(ReportFormat.Txt);
            FormatXlsSelected = formats.Contains(ReportFormat.Xls);
            FormatXlsxSelected = formats.Contains(ReportFormat.Xlsx);
        }
    }
}
