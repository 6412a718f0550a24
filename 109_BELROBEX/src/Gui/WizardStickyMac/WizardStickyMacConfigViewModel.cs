/*
 * A view model for the sticky-MAC wizard page, which shows the network graph, a table of services
 * with a sticky-MAC checkbox, and a table of trusted-port candidates for one focused service.
 * LoadPage runs wizard step 0 through Statics.ItsIModel.WizardStep, stores the returned data, and
 * builds one row per known service. The checkbox commands write the user's choices into
 * pageDataHandler, and the ServiceRowFollowMe setter changes the focused service, moving the graph
 * annotation and refilling the port table. NextPage writes each service checkbox through the
 * handler, then runs step 1 on a fresh handler loaded from the wizard data. On failure it shows
 * the translated errors; on success it stores the result and saves a JPG of the diagram.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using yWorks.Canvas.Input;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Model;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel;
using BELROBEX.EvveLia.ViewModel.HelperClasses;

namespace BELROBEX.Gui.WizardStickyMac
{
  #region Class WizardStickyMacConfigViewModel

  public class WizardStickyMacConfigViewModel : WizardBasePageViewModel
  {
    #region Members

    private string pageMessage;
    /// <summary>
    /// The service that currently has the focus. The trusted-port commands act on it and do nothing
    /// while it is null.
    /// </summary>
    private IElement serviceFollowMe = null;
    /// <summary>
    /// Backing field of ServiceRowFollowMe, the row of the focused service.
    /// </summary>
    private ElementRowTag serviceRowFollowMe = null;
    /// <summary>
    /// Maps each service shown to its row. LoadPage fills it, NextPage reads it to save the
    /// checkboxes, and ElementFollowMe passes it on.
    /// </summary>
    private Dictionary<IElement, ElementRowTag> serviceRowTag = new Dictionary<IElement, ElementRowTag>();
    /// <summary>
    /// Maps each port to its row in the trusted-port table, and is rebuilt by FillPortTable.
    /// </summary>
    private Dictionary<IElement, ElementRowTag> portRowTag = new Dictionary<IElement, ElementRowTag>();
    /// <summary>
    /// Wraps the wizard data. It is replaced in LoadPage and NextPage, and the commands assume it
    /// has been set by LoadPage.
    /// </summary>
    private XtranStickyMacWizardDataHandler pageDataHandler = null;
    /// <summary>
    /// Result of the last NextPage call, false until one has run.
    /// </summary>
    private bool isSuccess;
    #endregion

    #region Constructors

    /// <summary>
    /// The graph event is subscribed before any load can finish. InitTables must run first because
    /// ClearPage calls Clear on all four collections.
    /// </summary>
    public WizardStickyMacConfigViewModel(GuiWizard gWiz)
      : base(gWiz)
    {
      MyGraphMac = new GraphDefaultLayerVM(false);
      MyGraphMac.InitGraphModelDone += MacTableGraph_InitGraphModelDone;
      ConfigureInteraction();
      InitTables();
    }

    /// <summary>
    /// Disposal errors are logged but not rethrown, so one failing page does not stop the wizard
    /// from closing.
    /// </summary>
    protected override void OnDispose()
    {
      try
      {
        MyGraphMac.Dispose();
        MyGraphMac.InitGraphModelDone -= MacTableGraph_InitGraphModelDone;
      }
      catch (Exception e)
      {
        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, e.ToString());
      }
    }

    #endregion
    #region Public Methods

    #endregion
    #region Properties

    /// <summary>
    /// Returns the same object as MyGraphMac.
    /// </summary>
    public IMyGraphBase MyGraphBase
    {
      get { return MyGraphMac; }
    }
    public IMyGraphBase MyGraphMac { get; private set; }

    public IGraph ItsMacGraphVM
    {
      get { return MyGraphMac.ItsGraphVM; }
    }

    public ObservableCollection<ElementRowTag> ServiceSelectionElements { get; private set; }
    public ObservableCollection<ElementRowTag> ServiceSelectionElementsSelection { get; private set; }
    public ObservableCollection<ElementRowTag> PortSelectionElements { get; private set; }
    public ObservableCollection<ElementRowTag> PortSelectionElementsSelection { get; private set; }

    public override string DisplayName
    {
      get { return GuiTranslation.Translate("TitleWizardStickyMac", ModuleType.Wizard); }
    }
    #endregion

    public override bool IsValid()
    {   
      return true;
    }

    public override bool IsPreviousPageValid()
    {
      return true;
    }

    /// <summary>
    /// Reflects only the outcome of the last NextPage call.
    /// </summary>
    public override bool IsSuccess()
    {
      return isSuccess;
    }
    public override void LoadPage()
    {
      // Once the graph handler has marked the page loaded, returning keeps the existing tables,
      // focus and handler instead of rebuilding them.
      if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
        return;

      ClearPage();

      MethodResult result = new MethodResult(MethodResult.OK);

      // Step 0 asks the model for the current sticky-MAC state of each service.
      pageDataHandler = new XtranStickyMacWizardDataHandler();
      pageDataHandler.LoadWizardData(ItsGuiWizard.WizardData);
      pageDataHandler.WizardData.WizardStep = 0;
      WCFWizardData resWizData        = Statics.ItsIModel.WizardStep(pageDataHandler.WizardData, out result);
      // On failure the page stays cleared and only the first error is kept and logged.
      if (!result.Success)
      {
        pageMessage = result.Errors[0].ErrorText;
        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Service Wizard FindConnections step failure: {0}.", result.Errors[0].ErrorText);
        return;
      }

      // The handler is reloaded from the returned data so that ServiceStickyMacEnabled holds the
      // model's answer, not the request.
      ItsGuiWizard.WizardData = resWizData;
      pageDataHandler.LoadWizardData(resWizData);

      #region Display Sticky Mac table
      serviceRowTag         .Clear(    );

      // Each address maps to its current sticky-MAC flag; addresses with no configured service are
      // skipped.
      foreach (KeyValuePair<Address, bool> pair in pageDataHandler.ServiceStickyMacEnabled)
      {
        GUIModel.Service service =  Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(pair.Key);
        if (service != null)
        {
          ElementRowTag tag = new ElementRowTag(service, null, false, false, "", "");
          // Clicking this row's checkbox runs ServiceStickyMac with the row as its argument.
          tag.SelectCommand           = ServiceStickyMacEnabledCommand;
          tag.ElementSelected         = pair.Value;
          ServiceSelectionElements    .Add(   tag);
          serviceRowTag               .Add(    service, tag);
        }
      }
      #endregion
    }
    public override void PageLoaded()
    {
      Mouse.OverrideCursor = null;
    }

    #region Next button handler
    public override void NextPage()
    {
      string strMessage      = string.Empty;

      #region Save sticky mac settings
      // Records every service row's checkbox, with true only when the box is checked.
      foreach (KeyValuePair<IElement, ElementRowTag> pair in serviceRowTag)
      {
        pageDataHandler.ConfigureStickyMacEnabledForService(pair.Key.ElementAddress, pair.Value.ElementSelected == true);
      }
      #endregion

      #region Execute last step
      MethodResult methodResult = new MethodResult(MethodResult.OK);
      // Step 1 applies the configuration; its result decides isSuccess.
      pageDataHandler = new XtranStickyMacWizardDataHandler();
      pageDataHandler.LoadWizardData(ItsGuiWizard.WizardData);
      pageDataHandler.WizardData.WizardStep = 1;
      WCFWizardData resWizData = Statics.ItsIModel.WizardStep(pageDataHandler.WizardData, out methodResult);
      if (!methodResult.Success)
      {
        // store the error codes defined in the datahandler
        foreach (ErrorCode ec in methodResult.ErrorCodes)
        {
          // Error texts are joined with CRLF and one more is added at the end, so two codes A and
          // B give "A\r\nB\r\n".
          if (strMessage.Length > 0)
            strMessage += "\r\n";
          strMessage += GuiTranslation.Translate(ec.ErrorText);
        }
        strMessage += "\r\n";
      }
      #endregion

      isSuccess = methodResult.Success;

      #region Display messages and set failure
      // On failure, WizardData is left as it was and isSuccess stays false, so IsSuccess reports
      // the failure.
      if (!isSuccess)
      {
        const string caption = "TitleActionResultFailed";
        string strCaption    = GuiTranslation.Translate(caption);
        DXMessageBox.Show(strMessage, strCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Mac Wizard ApplyStickyMacConfig step failure: {0}.", strMessage);
        return;
      }
      #endregion

      // Only a successful step replaces the wizard data, and the diagram image is saved only after
      // that.
      ItsGuiWizard.WizardData = resWizData;

     //Save the current diagram as JPG image
      ImageHelpMethods.SaveJpgImage(SummaryImageArray, "STICKYMAC", DashBoardVM.GetLocalConnectionSettings().DatabaseFile, "Views");
    }
    #endregion

    private void InitTables  ()
    {
      ServiceSelectionElements        = new ObservableCollection<ElementRowTag>();
      ServiceSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
      PortSelectionElements = new ObservableCollection<ElementRowTag>();
      PortSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
    }
    /// <summary>
    /// Resets both tables, the focused row and the graph model. The graph is rebuilt when
    /// InitGraphModelDone fires again.
    /// </summary>
    protected virtual void ClearPage()
    {
      ServiceSelectionElements.Clear();
      ServiceSelectionElementsSelection.Clear();
      serviceRowTag.Clear();
      serviceRowFollowMe = null;

      PortSelectionElements.Clear();
      PortSelectionElementsSelection.Clear();
      portRowTag.Clear();

      MyGraphMac.RemoveGraphModel();
    }

    /// <summary>
    /// Nodes are added before links because AddLink only draws a link whose two end nodes are
    /// already in the graph. Marking the page content loaded here is what makes later LoadPage
    /// calls return early.
    /// </summary>
    private void MacTableGraph_InitGraphModelDone(Object sender, EventArgs e)
    {
      try
      {
        MyGraphMac.ItsGraphControl.InputModes.Add(MyGraphMac.EditorInputMode);

        #region Draw Graph
        // Add Nodes
        foreach (IElement element in Statics.ItsIModel.GetConfiguredNodes())
          AddNodeInGraph(element);

        // Add Links
        MethodResult result = MethodResult.OK;
        foreach (IElement link in Statics.ItsIModel.GetConfiguredLinks(ref result))
          AddLink(link);

        MyGraphMac.DrawDefaultView(true);
        #endregion
        ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
      }
      catch (Exception ex)
      {
        // Errors are shown and logged; the page is then not marked loaded.
        DXMessageBox.Show("InitGraphModel: " + ex.Message);
        Logging.LogException(ex, KnownTracer.GUI);
      }
    }
    #region Mac Sticky table

    #region Button Service StickyMac Enabled
    private ICommand serviceStickyMacEnabledCommand;
    public ICommand ServiceStickyMacEnabledCommand
    {
      get
      {
        // Created once on first use and shared by every service row.
        return serviceStickyMacEnabledCommand ?? (serviceStickyMacEnabledCommand = new RelayCommand<object>(param => this.ServiceStickyMac(param)));
      }
    }
    /// <summary>
    /// The focus moves to the clicked row when nothing is focused and the row is checked, or when
    /// something is focused and the row is unchecked. For example, checking S1 with no focus
    /// focuses S1 and fills its ports; unchecking S2 while S1 is focused moves the focus to S2,
    /// whose port checkboxes are then disabled because its row is unchecked.
    /// </summary>
    void ServiceStickyMac(object tag)
    {
      ElementRowTag row = tag as ElementRowTag;
      if (row == null || row.ItsElement == null)
        return;

      if (serviceFollowMe == null && row.ElementSelected == true)
      {
        ServiceRowFollowMe = row;
      }
      if (serviceFollowMe != null && row.ElementSelected == false)
      {
        ServiceRowFollowMe = row;
      }

      pageDataHandler.ConfigureStickyMacEnabledForService(row.ItsElement.ElementAddress, row.ElementSelected == true);
      if (row.ElementSelected == true)
      {
        // After checking a service, its port checkboxes become editable even if they were built
        // disabled.
        TrustedPortCheckBoxEnable(true);
      }
    }
    #endregion

    #region Button Trusted Port
    private ICommand trustedPortCommand;
    public ICommand TrustedPortCommand
    {
      get { return trustedPortCommand ?? (trustedPortCommand = new RelayCommand<object>(param => this.TrustedPort(param))); }
    }
    /// <summary>
    /// Adds or removes the clicked port as trusted for the focused service, following the new
    /// checkbox state; it is ignored when no service is focused.
    /// </summary>
    void TrustedPort(object tag)
    {
      ElementRowTag row = tag as ElementRowTag;
      if (row == null || row.ItsElement == null)
        return;

      if (serviceFollowMe == null)
        return;

      if (row.ElementSelected == true)
        pageDataHandler.AddTrustedPort   (serviceFollowMe.ElementAddress, row.ItsElement.ElementAddress);
      else
        pageDataHandler.RemoveTrustedPort(serviceFollowMe.ElementAddress, row.ItsElement.ElementAddress);
    }
    #endregion

    public ElementRowTag ServiceRowFollowMe
    {
      get { return serviceRowFollowMe; }
      // A null value only clears the selection collection. Otherwise, the previous service's graph
      // info and port table are removed before the focus moves, so at most one service shows info
      // and ports at a time.
      set
      {
        serviceRowFollowMe = value;
        if (serviceRowFollowMe != null)
        {
          if (serviceFollowMe != null)
          {
            MyGraphMac.RemoveServiceInfo(serviceFollowMe);
            ClearPortTable();
          }
          ElementFollowMe(serviceRowFollowMe.ItsElement);
          // The new service's info and ports are shown only if ElementFollowMe set a focus.
          if( serviceFollowMe != null)
          {
            MyGraphMac.AddServiceInfo(serviceRowFollowMe.ItsElement, null);
            FillPortTable();
          }
        }
        ServiceSelectionElementsSelection.Clear();
      }
    }

    #region Help functions
    private void ConfigureInteraction()
    {
    }
    /// <summary>
    /// Null nodes and nodes already in the graph are skipped, so repeated calls add each node once.
    /// </summary>
    private void AddNodeInGraph(IElement node)
    {
      if (node == null)
        return;

      if (MyGraphBase.ElementInGraph(node))
        return;

      IModelItem modelItem = null;
      MyGraphBase.GraphAddElement(node, ref modelItem);
    }

    /// <summary>
    /// Only links with a LinkAddress are drawn, and only when both end ports resolve and their
    /// nodes are in the graph. The two ports are added to their nodes before the link itself.
    /// </summary>
    private void AddLink(IElement link)
    {
      LinkAddress linkAddress = link.ElementAddress as LinkAddress;
      if (linkAddress == null)
        return;

      Port firstPort  = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.FirstEndPoint);
      Port secondPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(linkAddress.SecondEndPoint);
      if (firstPort  != null && MyGraphMac.ElementInGraph(firstPort.GetNode ()) &&
           secondPort != null && MyGraphMac.ElementInGraph(secondPort.GetNode()))
      {
        MyGraphBase.GraphAddElements(firstPort.GetNode(),  new List<IElement> { firstPort  });
        MyGraphBase.GraphAddElements(secondPort.GetNode(), new List<IElement> { secondPort });

        MyGraphBase.GraphAddElement(link);
      }
    }

    /// <summary>
    /// Only service addresses change the focus; any other address type leaves serviceFollowMe as it
    /// is.
    /// </summary>
    private void ElementFollowMe(IElement element)
    {
      if (element == null)
        return;

      AddressType type = element.ElementAddress.AddressType;

      switch (type)
      {
        #region Service
        case AddressType.ServiceAddress:
            serviceFollowMe = element.ElementFollowMe(serviceFollowMe, serviceRowTag, true);
          break;
        #endregion
      }      
    }

    private void ClearPortTable()
    {
      PortSelectionElements.Clear();
      portRowTag.Clear();
    }

    /// <summary>
    /// Needs a focused GUIModel.Service whose data handler is a ServiceWizardDataHandler; otherwise
    /// the table is left as it is.
    /// </summary>
    private void FillPortTable()
    {
      GUIModel.Service service = serviceFollowMe as GUIModel.Service;
      if (service == null)
        return;

      if ((service.GetDatahandler(false) as ServiceWizardDataHandler) == null)
        return;

      ClearPortTable();


      Dictionary<Address, List<Address>> allTrustedPorts = pageDataHandler.TrustedPorts;

      foreach (Address addr in pageDataHandler.AvailableTrustedPorts[service.ElementAddress])
      {
        Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(addr);
        if (port != null)
        {
          ElementRowTag tag = new ElementRowTag(port, null, false, false, "", "");
          tag.SelectCommand           = TrustedPortCommand;
          // A port is checked when it is already in the focused service's trusted list.
          tag.ElementSelected         = (allTrustedPorts.ContainsKey(service.ElementAddress)  &&  allTrustedPorts[service.ElementAddress].Contains(addr));
          // Ports can be edited only while the focused service's sticky-MAC box is checked.
          tag.ElementSelectedEnable   = ( serviceRowFollowMe != null && serviceRowFollowMe.ElementSelected == true);
          PortSelectionElements.Add(tag);
          portRowTag.Add(port, tag);
        }
      }
    }
    /// <summary>
    /// Sets whether the port checkboxes can be edited, without changing their state.
    /// </summary>
    private void TrustedPortCheckBoxEnable(bool enable)
    {
      foreach (ElementRowTag row in PortSelectionElements)
        row.ElementSelectedEnable = enable;
    }
    #endregion
    #endregion

  }
  #endregion Class WizardStickyMacConfigViewModel
}
