/*
 * Final wizard page: it picks a report template and output formats, then asks the report server to
 * create the report. LoadPage fetches the template names for the report's type and preselects one
 * when there is exactly one. The seven format properties read and edit one shared reportformat
 * list, which starts with Pdf. IsValid needs a template and at least one format. NextPage copies
 * both onto the wizard's report and calls CreateReport; a failed result shows a message box and
 * sets isSuccess to false.
 */
namespace BELROBEX.EvveLia
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows;
  using System.Windows.Input;
  using Common;
  using DevExpress.Xpf.Core;
  using GUIModel;
  using GuiRD;
  using static GuiRD.GuiInventory;
  using ReportServer;

  public class WizardReportParametersPageVM : InventoryBasePageViewModel
  {
    /// <summary>
    /// Nothing here sets this to false, so IsValid depends only on its template and format checks.
    /// </summary>
    private bool isValid = true;
    private bool isSuccess = true;
    /// <summary>
    /// Shared by all seven format properties and assigned to the report's Reportformat in NextPage.
    /// </summary>
    private List<ReportFormat> reportformat = new List<ReportFormat>() { ReportFormat.Pdf };

    public WizardReportParametersPageVM(IGuiInventory gRep)
      : base(gRep)
    {
      this.Init();
      this.IsSummaryPage = true;
      this.IsCustomPage = true;
      this.NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonFinish");
    }

    public List<string> ReportTemplatesSelection { get; set; }

    public string SelectedReportTemplate { get; set; }

    /// <summary>
    /// The getter tests membership. The setter adds or removes Pdf while keeping at most one copy,
    /// so setting true twice still leaves one Pdf entry. The other six format properties follow the
    /// same pattern.
    /// </summary>
    public bool FormatPdfSelected
    {
      get
      {
        return this.reportformat.Contains(ReportFormat.Pdf);
      }

      set
      {
        if (value)
        {
          // This guard keeps the list free of duplicate formats.
          if (!this.reportformat.Contains(ReportFormat.Pdf))
          {
            this.reportformat.Add(ReportFormat.Pdf);
          }
        }
        else
        {
          if (this.reportformat.Contains(ReportFormat.Pdf))
          {
            this.reportformat.Remove(ReportFormat.Pdf);
          }
        }

        // Raised even when the value did not change.
        this.OnPropertyChanged("FormatPdfSelected");
      }
    }

    public bool FormatCsvSelected
    {
      get
      {
        return this.reportformat.Contains(ReportFormat.Csv);
      }

      set
      {
        if (value)
        {
          if (!this.reportformat.Contains(ReportFormat.Csv))
          {
            this.reportformat.Add(ReportFormat.Csv);
          }
        }
        else
        {
          if (this.reportformat.Contains(ReportFormat.Csv))
          {
            this.reportformat.Remove(ReportFormat.Csv);
          }
        }

        this.OnPropertyChanged("FormatCsvSelected");
      }
    }

    public bool FormatDocxSelected
    {
      get
      {
        return this.reportformat.Contains(ReportFormat.Docx);
      }

      set
      {
        if (value)
        {
          if (!this.reportformat.Contains(ReportFormat.Docx))
          {
            this.reportformat.Add(ReportFormat.Docx);
          }
        }
        else
        {
          if (this.reportformat.Contains(ReportFormat.Docx))
          {
            this.reportformat.Remove(ReportFormat.Docx);
          }
        }

        this.OnPropertyChanged("FormatDocxSelected");
      }
    }

    public bool FormatHtmlSelected
    {
      get
      {
        return this.reportformat.Contains(ReportFormat.Html);
      }

      set
      {
        if (value)
        {
          if (!this.reportformat.Contains(ReportFormat.Html))
          {
            this.reportformat.Add(ReportFormat.Html);
          }
        }
        else
        {
          if (this.reportformat.Contains(ReportFormat.Html))
          {
            this.reportformat.Remove(ReportFormat.Html);
          }
        }

        this.OnPropertyChanged("FormatHtmlSelected");
      }
    }

    public bool FormatTxtSelected
    {
      get
      {
        return this.reportformat.Contains(ReportFormat.Txt);
      }

      set
      {
        if (value)
        {
          if (!this.reportformat.Contains(ReportFormat.Txt))
          {
            this.reportformat.Add(ReportFormat.Txt);
          }
        }
        else
        {
          if (this.reportformat.Contains(ReportFormat.Txt))
          {
            this.reportformat.Remove(ReportFormat.Txt);
          }
        }

        this.OnPropertyChanged("FormatTxtSelected");
      }
    }

    public bool FormatXlsSelected
    {
      get
      {
        return this.reportformat.Contains(ReportFormat.Xls);
      }

      set
      {
        if (value)
        {
          if (!this.reportformat.Contains(ReportFormat.Xls))
          {
            this.reportformat.Add(ReportFormat.Xls);
          }
        }
        else
        {
          if (this.reportformat.Contains(ReportFormat.Xls))
          {
            this.reportformat.Remove(ReportFormat.Xls);
          }
        }

        this.OnPropertyChanged("FormatXlsSelected");
      }
    }

    /// <summary>
    /// As with the other formats, clearing this when it is the only one empties the list, and
    /// IsValid stays false until another format is ticked.
    /// </summary>
    public bool FormatXlsxSelected
    {
      get
      {
        return this.reportformat.Contains(ReportFormat.Xlsx);
      }

      set
      {
        if (value)
        {
          if (!this.reportformat.Contains(ReportFormat.Xlsx))
          {
            this.reportformat.Add(ReportFormat.Xlsx);
          }
        }
        else
        {
          if (this.reportformat.Contains(ReportFormat.Xlsx))
          {
            this.reportformat.Remove(ReportFormat.Xlsx);
          }
        }

        this.OnPropertyChanged("FormatXlsxSelected");
      }
    }

    public override string DisplayName
    {
      get
      {
        return GuiTranslation.Translate("TitleWizardReportParameters" , ModuleType.Wizard);
      }
    }

    public override bool IsValid()
    {
      // LoadPage sets an empty template when the server offers several, so the wizard cannot
      // finish until the user picks one.
      if (string.IsNullOrEmpty(this.SelectedReportTemplate))
      {
        return false;
      }

      // This happens, for example, when Pdf is unticked and no other format is ticked.
      if (this.reportformat.Count == 0)
      {
        return false;
      }

      return this.isValid;
    }

    public override bool IsSuccess()
    {
      return this.isSuccess;
    }

    public override void LoadPage()
    {
      var result = new MethodResult(MethodResult.OK);
      Mouse.OverrideCursor = Cursors.Wait;

      // The direct cast requires WCFServer to be a WCFReportServerClient or null. With null, the
      // server is never called, result stays OK, and the page counts as a success with no
      // templates loaded.
      var client = (WCFReportServerClient)this.ItsGuiInventory.WCFServer;

      if (client != null)
      {
        // The report's GetReportFileTemplateName decides which template names the server returns;
        // the call's outcome comes back only through result.
        this.ReportTemplatesSelection = client.GetTemplateList((this.ItsGuiInventory.Report as ReportType).GetReportFileTemplateName(), Statics.UserCookie, out result);

        if (result.Success)
        {
          // An empty list sets isSuccess to false, shows a message, logs an error and returns, so
          // the result check below does not run.
          if (this.ReportTemplatesSelection.Count == 0)
          {
            this.isSuccess = false;
            DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate("InventoryNoTemplateFilesFound" , ModuleType.MainApp), GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Information);
            Logging.Write(KnownTracer.GUI, TracingLevel.Error, "No Template files found for this report type {0}", (this.ItsGuiInventory.Report as ReportType).GetReportFileTemplateName());
            return;
          }

          // Exactly one template is preselected. With two or more, the template is left empty so
          // the user has to choose.
          if (this.ReportTemplatesSelection.Count == 1)
          {
            this.SelectedReportTemplate = this.ReportTemplatesSelection.First();
          }
          else
          {
            this.SelectedReportTemplate = string.Empty;
          }
        }
        else
        {
          Logging.Write(KnownTracer.GUI, TracingLevel.Error, "LoadPage error {0}.", result.ToMultiLineString());
        }
      }

      Mouse.OverrideCursor = null;

      // Only the first error code is shown: its SimpleCode, a blank line, then its translated
      // text.
      if (!result.Success)
      {
        this.isSuccess = false;
        var errorText = result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(result.ErrorCodes[0].ErrorText);
        DXMessageBox.Show(Application.Current.MainWindow, errorText, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Information);
      }
      else
      {
        this.isSuccess = true;
      }
    }

    public override void PageLoaded()
    {
      Mouse.OverrideCursor = null;
    }

    public override void NextPage()
    {
      // Because result starts as OK, a null client skips CreateReport and still counts as a
      // success. The template and formats are written to the report before the server is called.
      var result = new MethodResult(MethodResult.OK);
      (this.ItsGuiInventory.Report as ReportType).ReportTemplate = this.SelectedReportTemplate;
      (this.ItsGuiInventory.Report as ReportType).Reportformat = this.reportformat;
      Mouse.OverrideCursor = Cursors.Wait;

      var client = (WCFReportServerClient)this.ItsGuiInventory.WCFServer;

      if (client != null)
      {
        // Whether the report was created is known only from result, which is checked below.
        client.CreateReport(this.ItsGuiInventory.Report as ReportType, Statics.UserCookie, out result);
      }

      Mouse.OverrideCursor = null;

      // Errors are shown the same way as in LoadPage.
      if (!result.Success)
      {
        this.isSuccess = false;
        var errorText = result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(result.ErrorCodes[0].ErrorText);
        DXMessageBox.Show(Application.Current.MainWindow, errorText, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Information);
      }
      else
      {
        this.isSuccess = true;
      }
    }

    public override bool IsPreviousPageValid()
    {
      // Going back from this page is allowed.
      return true;
    }

    /// <summary>
    /// Called from the constructor and currently empty, so templates stay unset until LoadPage
    /// runs.
    /// </summary>
    private void Init()
    {
    }
  }
}
