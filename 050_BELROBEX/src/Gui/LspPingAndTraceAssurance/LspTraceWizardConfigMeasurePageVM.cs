namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
  using System.Windows;
  using System.Windows.Input;


  using BELROBEX.IocContainer;

  using BELROBEX.LspPingAndTrace;

  using BELROBEX.GuiRD;

  /// <summary>
  /// Class for wizard GuiAssurance view.
  /// </summary>
  public class LspTraceWizardConfigMeasurePageVM : WizardConfigMeasurePageVM
  {
    /// <summary>Parameters needed for trace set in wizard.</summary>
    private readonly LspTraceParameters lspTraceParameters;

    /// <summary>A bool to determine if the measurement is a success.</summary>
    private bool isSucces;

    /// <summary>
    /// Initializes a new instance of the <see cref="LspTraceWizardConfigMeasurePageVM"/> class.
    /// </summary>
    /// <param name="gAss">Gui assurance.</param>
    public LspTraceWizardConfigMeasurePageVM(IGuiAssurance gAss)
      : base(gAss)
    {
      // This wizardview uses these specific lspping data class.
      this.lspTraceParameters = this.ItsGuiAssurance.MeasurementParameters as LspTraceParameters;
    }

    /// <summary> Gets minimum value of integer packet size field.</summary>
    public override int PacketSizeMinValue
    {
      // Trace packets must be at least 116 in size, which overrides the minimum from the base
      // page.
      get { return 116; }
    }

    protected override void OnDispose()
    {
    }

    /// <summary> Gets the screen name.</summary>
    public override string DisplayName
    {
      get
      {
        // The title is translated under the ndacBFD module key.
        return GuiTranslation.Translate("TitleWizardConfigMeasure", ModuleType.Wizard);
      }
    }

    /// <summary>
    /// The IsValid.
    /// </summary>
    /// <returns>returns validity.</returns>
    public override bool IsValid()
    {
      return true;
    }

    public override bool IsSuccess()
    {
      return this.isSucces;
    }
    /// <summary>
    /// the Load Page.
    /// </summary>
    public override void LoadPage()
    {
      // The page is initialised only once per wizard run; a revisit keeps whatever the user has
      // already entered.
      if (this.ItsGuiAssurance.IsPageContentLoaded(this.ItsGuiAssurance.GetWizardPageNumber(this.GetType().Name)))
      {
        return;
      }

      this.InitParams();
    }

    /// <summary>
    /// The Page Loaded.
    /// </summary>
    public override void PageLoaded()
    {
      // Store that the page has been loaded.
      this.ItsGuiAssurance.PageContentLoaded(
        this.ItsGuiAssurance.GetWizardPageNumber(this.GetType().Name),
        true);
      Mouse.OverrideCursor = null;
    }

    /// <summary>
    /// The Next Page.
    /// </summary>
    public override void NextPage()
    {
      // Here we start the measurement.
      var methodResult = new BELROBEX.Common.MethodResult(BELROBEX.Common.MethodResult.OK);

      // The summary type has to be set before the parameters are sent, because the whole object is
      // passed to CreateMeasurement.
      this.lspTraceParameters.Summary.Type = this.ItsGuiAssurance.MeasurementType;
      // The wait cursor covers the blocking service call and is reset on both the success and
      // failure paths.
      Mouse.OverrideCursor = Cursors.Wait;
      var service = BELROBEX.GUIModel.Statics.ItsIModel.GetNetworkMonitorWCF(-1);
      if (service != null)
      {
        service.CreateMeasurement(this.ItsGuiAssurance.MeasurementName, this.lspTraceParameters, BELROBEX.GUIModel.Statics.UserCookie, out methodResult);
      }
      else
      {
        // Without a service nothing is created, so the page is reported as unsuccessful.
        Mouse.OverrideCursor = null;
        this.isSucces = false;
        return;
      }
      Mouse.OverrideCursor = null;

      if (methodResult.Success == false)
      {
        this.isSucces = false;
        // Only the first error code is shown, so the result is expected to carry at least one
        // entry on failure.
        string errorMessage = methodResult.ErrorCodes[0].SimpleCode.ToString() + "\r\n\r\n" + GuiTranslation.Translate(methodResult.ErrorCodes[0].ErrorText.ToString());
        DevExpress.Xpf.Core.DXMessageBox.Show(Application.Current.MainWindow, errorMessage, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Information);
      }
      else
      {
        //// Success!     
        this.isSucces = true;
      }
    }

    /// <summary>
    /// checks if previous page is valid.
    /// </summary>
    /// <returns>true.</returns>
    public override bool IsPreviousPageValid()
    {
      // We neither store the old page, nor change anything since the old page if it is valid.
      return true;
    }

    /// <summary>
    /// Sets the selected parameters.
    /// </summary>
    protected override void SetParams()
    {
      lspTraceParameters.NumberOfEchoRequests = this.NbrOfEchoRequests;
      lspTraceParameters.PacketSize = this.PacketSize;
      lspTraceParameters.ReceiveTimeout = this.ReceiveTimeout;
      lspTraceParameters.SendInterval = this.SendInterval;
      // A unit key that is not in the table falls back to code 2 rather than failing.
      if (LspPingAndTraceUnits.LspPingAndTraceTimeUnit.ContainsKey(this.ReceiveTimeOutTimeUnit))
      {
        lspTraceParameters.LspTraceReceiveTimeOutTimeUnit = LspPingAndTraceUnits.LspPingAndTraceTimeUnit[this.ReceiveTimeOutTimeUnit];
      }
      else
      {
        // Default time unit if not set.
        lspTraceParameters.LspTraceReceiveTimeOutTimeUnit = 2;
      }

      if (LspPingAndTraceUnits.LspPingAndTraceTimeUnit.ContainsKey(this.SendIntervalTimeUnit))
      {
        lspTraceParameters.LspTraceSendIntervalTimeUnit = LspPingAndTraceUnits.LspPingAndTraceTimeUnit[this.SendIntervalTimeUnit];
      }
      else
      {
        // Default time unit if not set.
        lspTraceParameters.LspTraceSendIntervalTimeUnit = 2;
      }

      // The traffic class comes from the EXP selection; TtlValue is not copied because the trace
      // parameters hold no TTL.
      lspTraceParameters.TrafficClassField = this.ExpSelection;
    }

    /// <summary>
    /// Inits the parameters.
    /// </summary>
    private void InitParams()
    {
      // The page is put into trace mode even when the parameters are missing, before the early
      // return.
      this.LspPingMode = false;
      if (null == lspTraceParameters)
      {
        return;
      }

      // The unit keys are translated text, so SetParams will only find them in the table if that
      // table uses the same translated keys.
      this.SendIntervalTimeUnit = GuiTranslation.Translate("Sec");
      this.ReceiveTimeOutTimeUnit = GuiTranslation.Translate("Sec");
      this.NbrOfEchoRequests = 5;
      this.PacketSize = 200;
      // The TTL of 1 is set on the page only; SetParams never writes it to the trace parameters.
      this.TtlValue = 1;
      this.ReceiveTimeout = 2;
      this.SendInterval = 1;
    }
  }
}
