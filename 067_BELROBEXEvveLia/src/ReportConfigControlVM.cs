/*
 * Holds an existing report's settings for display. Given a report, the constructor copies its
 * template, turns its format list into one flag per format, and builds the common and schedule
 * sub-view-models. Given null, it hides the tabs, clears the template and leaves every flag false.
 */
namespace BELROBEX.EvveLia
{
  using System.Collections.Generic;
  using GUIModel;
  using GuiRD;
  using ReportServer;

  public class ReportConfigControlVM : BaseControl
  {
    public ReportConfigControlVM(ReportType report)
    {
      if (report != null)
      {
        this.TabsVisible = true;
        this.Template = report.ReportTemplate;
        this.SetFormats(report.Reportformat);
        this.CommonReportConfig = new CommonReportConfigControlVM(report);
        this.ScheduleReportConfig = new ScheduleCommonConfigControlVM(report);
        // The schedule tab shows only when the report has a positive scheduled action id; zero or
        // a negative id hides it.
        this.ScheduleTabVisible = report.ScheduledActionId > 0 ? true : false;
      }
      else
      {
        this.ScheduleTabVisible = false;
        this.TabsVisible = false;
        this.Template = string.Empty;
        // An empty list is passed rather than null, so SetFormats can call Contains and leave all
        // seven flags false.
        this.SetFormats(new List<ReportFormat>());
        this.CommonReportConfig = null;
        this.ScheduleReportConfig = null;
      }
    }

    public string Template { get; set; }

    public bool TabsVisible { get; set; }

    public bool ScheduleTabVisible { get; set; }

    /// <summary>
    /// The constructor here never sets this, so it stays null unless a derived class, such as the
    /// hardware inventory one, creates and fills it.
    /// </summary>
    public RangeObservableCollection<OverviewNodeRowTag> AllElements { get; set; }

    public CommonReportConfigControlVM CommonReportConfig { get; set; }

    public ScheduleCommonConfigControlVM ScheduleReportConfig { get; set; }

    public bool FormatPdfSelected
    {
      get; set;
    }

    public bool FormatCsvSelected
    {
      get; set;
    }

    public bool FormatDocxSelected
    {
      get; set;
    }

    public bool FormatHtmlSelected
    {
      get; set;
    }

    public bool FormatTxtSelected
    {
      get; set;
    }

    public bool FormatXlsSelected
    {
      get; set;
    }

    public bool FormatXlsxSelected
    {
      get; set;
    }

    /// <summary>
    /// Each flag is true when the list holds that format, so a list of Pdf and Xlsx sets only
    /// FormatPdfSelected and FormatXlsxSelected. Formats other than these seven are ignored.
    /// </summary>
    private void SetFormats(List<ReportFormat> formats)
    {
      this.FormatPdfSelected = formats.Contains(ReportFormat.Pdf);
      this.FormatCsvSelected = formats.Contains(ReportFormat.Csv);
      this.FormatDocxSelected = formats.Contains(ReportFormat.Docx);
      this.FormatHtmlSelected = formats.Contains(ReportFormat.Html);
      this.FormatTxtSelected = formats.Contains(ReportFormat.Txt);
      this.FormatXlsSelected = formats.Contains(ReportFormat.Xls);
      this.FormatXlsxSelected = formats.Contains(ReportFormat.Xlsx);
    }
  }
}
