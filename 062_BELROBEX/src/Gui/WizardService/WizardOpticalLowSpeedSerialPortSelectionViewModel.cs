/*
 * Drives the port selection page of the optical low-speed serial wizard. IsValid runs
 * CheckValidPortsSelected, which needs exactly two selected ports. With only one inserted port it
 * may ask the model for the other endpoint's suggested port and put it in the page message. With
 * two selected ports it runs the GetSecondSuggestedPortAddress and FindConnections wizard steps,
 * stores the returned wizard data and draws the found connections in the graph. PageMessage
 * returns text only after IsValid has left isValid false, and ports can be selected or deselected
 * only while TsElementFollowMe is set.
 */
namespace BELROBEX.Gui.WizardService
{
  using System.Windows.Input;
  using GUIModel;
  using EvveLia;
  using GuiRD;
  using NetworkConfigurator.Service;
  using NetworkConfigurator.ServiceWizard;
  using NetworkConfigurator.Service;
  using BELROBEX.Common;


  public class WizardOpticalLowSpeedSerialPortSelectionViewModel : WizardPortSelectionViewModel
  {
    #region Attributes

    private bool isValid;

    private string pageMessage;

    /// <summary>
    /// The last connection drawn by CheckValidPortsSelected, kept so it can be removed from the
    /// graph when the selection stops being complete.
    /// </summary>
    private Connection selectedConnection;
    #endregion

    #region Properties

    public override string DisplayName
    {
      get { return GuiTranslation.Translate("TitleWizardPortSelection", ModuleType.Wizard); }
    }

    #endregion

    #region Constructors & Destructors

    public WizardOpticalLowSpeedSerialPortSelectionViewModel(GuiWizard gWiz)
      : base(gWiz)
    {
    }

    #endregion

    #region GuiWizardBasePageViewModel Interface

    public override bool IsPreviousPageValid()
    {
      return true;
    }

    public override bool IsValid()
    {
      // The wait cursor covers the model calls made during validation.
      using (new OverrideCursor(Cursors.Wait))
      {
        DoCheckValidPortSelection();
        return this.isValid;
      }
    }

    public override string PageMessage()
    {
      if (!this.isValid)
      {
        return this.pageMessage;
      }


      return string.Empty;
    }

    public override void LoadPage()
    {
      base.LoadPage();
      // Reports this page as loaded, looking its page number up by the class name.
      ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name));
    }

    #endregion

    #region WizardPortSelectionViewModel Implementation

    protected override IServiceWizardDataHandler GetDataHandler()
    {
      return new OpticalLowSpeedSerialWizardDataHandler(this.ItsGuiWizard.WizardData);
    }

    protected override void ReloadOtherPages()
    {
      // do nothing
    }

    private bool IsPortSelectable()
    {
      if (this.TsElementFollowMe == null)
      {
        // NOT Selectable 
        return false;
      }

      return true;
    }

    protected override bool CanSelectPort()
    {
      return IsPortSelectable();
    }

    protected override bool CanDeselectPort()
    {
      return IsPortSelectable();
    }

    protected override void DoCheckValidPortSelection()
    {
      this.CheckValidPortsSelected();
    }
    #endregion

    #region Private functions

    private void CheckValidPortsSelected()
    {
      MethodResult mr = MethodResult.OK;
      OpticalLowSpeedSerialWizardDataHandler dataHandler = new OpticalLowSpeedSerialWizardDataHandler(this.ItsGuiWizard.WizardData);
      
      // Any count other than two is invalid. With exactly one inserted port, the returned wizard
      // data is only read for SuggestedSecondACPort and is not assigned to
      // ItsGuiWizard.WizardData.
      if (dataHandler.SelectedPorts.Count != 2)
      {
        this.isValid = false;
        this.pageMessage = string.Empty;
        if (dataHandler.InsertedPorts.Count == 1)
        {
          dataHandler.SpecificWizardStep = ServiceOpticalLowSpeedSerialWizardStep.GetSecondSuggestedPortAddress;
          dataHandler = new OpticalLowSpeedSerialWizardDataHandler(Statics.ItsIModel.WizardStep(dataHandler.WizardData, out mr));
          if (dataHandler.SuggestedSecondACPort != null)
          {
            Address oppositePortAddress = dataHandler.SuggestedSecondACPort;
            this.pageMessage = string.Format("Other endpoint is located at {0} Port {1}", oppositePortAddress.ParentAddress, oppositePortAddress.Name);
          }
        }

        // An incomplete selection removes the previously drawn connection from the graph.
        if (this.selectedConnection != null)
        {
          this.MyGraphPortSelection.RemoveConnectionInfo(this.selectedConnection.ConnectionInfoFromDataHandler, false, true);
          this.selectedConnection = null;
        }

        return;
      }

      // get suggested Service connections (Connection to other service in specific wizard step 12)
      dataHandler.WizardData.WizardStep = (int)ServiceOpticalLowSpeedSerialWizardStep.GetSecondSuggestedPortAddress;
      Statics.ItsIModel.WizardStep(this.ItsGuiWizard.WizardData, out mr);
      // On failure the first error's text becomes the page message.
      if (!mr.Success)
      {
        this.isValid = false;
        this.pageMessage = mr.ErrorCodes[0].ErrorText;
        return;
      }

      this.pageMessage = string.Empty;
      this.isValid = true;

      // add connections for drawing
      dataHandler = new OpticalLowSpeedSerialWizardDataHandler(this.ItsGuiWizard.WizardData);
      dataHandler.WizardData.WizardStep = (int)ServiceWizardDataHandler.ServiceWizardStep.FindConnections;
      // The FindConnections result replaces the wizard's data and is reloaded into the handler
      // before its SelectedConnections are read.
      var wizardData = Statics.ItsIModel.WizardStep(this.ItsGuiWizard.WizardData, out mr);
      this.ItsGuiWizard.WizardData = wizardData;
      dataHandler.LoadWizardData(this.ItsGuiWizard.WizardData);
      foreach (Address selectedConnectionAddress in dataHandler.SelectedConnections)
      {
        Connection selectedConnection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(selectedConnectionAddress);
        // Connections missing from the model are skipped; when several are drawn, only the last
        // one is remembered in selectedConnection.
        if (selectedConnection == null)
        {
          continue;
        }

        this.MyGraphPortSelection.AddConnectionInfo(selectedConnection.ConnectionInfoFromDataHandler);

        // store the new added connection for possible removal later
        this.selectedConnection = selectedConnection;
      }
    }
    #endregion
  }
}
