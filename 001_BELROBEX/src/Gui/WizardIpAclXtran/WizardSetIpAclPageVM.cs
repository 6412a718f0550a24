/*
 * A wizard page view model that shows the ports of the selected service in a table and in a graph,
 * and lets the user enable IP ACL per port and set its source and destination addresses. LoadPage
 * rebuilds the table rows from the wizard data's port configuration. The graph is filled when its
 * model initialisation completes, gated by the same page-loaded flag. Row commands write changes
 * into the wizard data through an IpAclDataHandler, mirror accepted values in the graph via
 * ItsACLInfo, then recompute page validity from all rows. elementRowTag maps each element to its
 * row, which lets follow-me highlighting and port enabling find rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Input;

using DevExpress.Xpf.Core;

using yWorks.Canvas;
using yWorks.Canvas.Input;
using yWorks.yFiles.UI.Model;
using yWorks.yFiles.UI.Input;
using yWorks.yFiles.UI;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using BELROBEX.WizardIpAcl;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.NetworkConfigurator.Wizard.DAO;

namespace BELROBEX.Gui.WizardIpAclXtran
{
  public class WizardSetIpAclPageVM : WizardBasePageViewModel
  {
    #region private members

    /// <summary>
    /// The last row passed to PortRowFollowMe; passing the same row again only clears the
    /// selection.
    /// </summary>
    IpAclRowTag portRowFollowMe = null;

    /// <summary>
    /// The element currently highlighted in the graph; its label is switched off before another
    /// element is highlighted.
    /// </summary>
    IElement elementFollowMe = null;

    /// <summary>
    /// Holds one row per element, which stops a node shared by several ports from being added more
    /// than once.
    /// </summary>
    private readonly Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();

    IpAclDataHandler dataHandler = null;

    /// <summary>
    /// Cached result of CheckValid, returned by IsValid; it stays false until a load or a command
    /// recomputes it.
    /// </summary>
    bool isValid = false;

    #endregion private members

    ICommand setSourceIpCommand;
    ICommand setDestIpCommand;
    ICommand setPortCommand;

    #region Create and Init Data

    public IpAclDataHandler DataHandler
    {
      get
      {
        // Rebuilt when the wizard data object has been replaced, so it never wraps stale data.
        if ((dataHandler == null) || (dataHandler.WizardData != ItsGuiWizard.WizardData))
        {
          dataHandler = new IpAclDataHandler(ItsGuiWizard.WizardData as IpAclWizardData);
        }
        return dataHandler;
      }
    }

    protected GuiIpAclInfo ItsACLInfo { get; set; }


    public WizardSetIpAclPageVM(GuiWizard gWiz)
      : base(gWiz)
    {
      // Both subscriptions made here are removed in OnDispose.
      MyGraphBase = new GraphDefaultVM(true, false);
      MyGraphBase.InitGraphModelDone += ServiceGraph_InitGraphModelDone;
      MyGraphBase.LayoutEvent += MyGraphBase_LayoutEvent;

      InitTables();
      ConfigureInteraction();

      ItsACLInfo = new GuiIpAclInfo();
    }

    protected override void OnDispose()
    {
      try
      {
        base.OnDispose();

        // Any exception during disposal is logged and not rethrown, so the remaining steps after a
        // failing one are skipped.
        MyGraphBase.Dispose();
        MyGraphBase.InitGraphModelDone -= ServiceGraph_InitGraphModelDone;
        MyGraphBase.LayoutEvent -= MyGraphBase_LayoutEvent;
        if (ItsACLInfo != null)
        {
          ItsACLInfo.RemoveGraphEvents();
        }
      }
      catch (Exception ex)
      {
        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
      }
    }

    public IMyGraphBase MyGraphBase { get; private set; }

    public ObservableCollection<IpAclRowTag> PortElements { get; set; }

    public ObservableCollection<IpAclRowTag> PortElementsSelection { get; set; }

    public IpAclRowTag PortRowFollowMe
    {
      get { return portRowFollowMe; }
      set
      {
        // Reselecting the current row does not rerun follow-me highlighting.
        if ((portRowFollowMe != null) && (portRowFollowMe == value))
        {
          PortElementsSelection.Clear();
          return;
        }
        portRowFollowMe = value;
        
        if (portRowFollowMe != null)
        {
          SetElementFollowMe(portRowFollowMe.ItsElement);
        }
        PortElementsSelection.Clear();
      }
    }

    void InitTables()
    {
      PortElements = new ObservableCollection<IpAclRowTag>();
      PortElementsSelection = new ObservableCollection<IpAclRowTag>();
    }

    /// <summary>
    /// Empties the rows, the row map and the graph model so that FillTables starts from nothing.
    /// </summary>
    void ClearPage()
    {
      PortElements.Clear();
      PortElementsSelection.Clear();
      elementRowTag.Clear();
      MyGraphBase.RemoveGraphModel();
    }

    void ServiceGraph_InitGraphModelDone(object sender, EventArgs e)
    {
      try
      {
        // The input mode is added on every initialisation, before the loaded check.
        MyGraphBase.ItsGraphControl.InputModes.Add(MyGraphBase.EditorInputMode);

        // Once the page content is marked loaded, the graph is not rebuilt on later
        // initialisations.
        if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)) == true)
        {
          return;
        }

        ItsACLInfo.RemoveGraphEvents();
        ItsACLInfo.RetrieveGraph(MyGraphBase,
                                 ItsGuiWizard.WizardData);

        // The loaded flag is set here, not in PageLoaded, so LoadPage returns early after the
        // graph is built. EnablePorts relies on elementRowTag, which FillTables filled in
        // LoadPage.
        ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
        EnablePorts();
        ItsACLInfo.LayoutGraph();
      }
      catch (Exception ex)
      {
        DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
        Logging.LogException(ex, KnownTracer.GUI);
      }
    }

    void MyGraphBase_LayoutEvent(object sender, EventArgs e)
    {
      ItsACLInfo.LayoutGraph();
    }

    /// <summary>
    /// Returns 1 to go to the switch-port page when the service has switch ports; otherwise it
    /// returns 2 to skip that page.
    /// </summary>
    public override int GetNextPageDiff()
    {
      if (DataHandler.SwitchPortsInService.Any())
        return 1;

      return 2;
    }

    public override string DisplayName
    {
      get
      {
        return GuiTranslation.Translate("TitleWizardXACLPortSelectionPage", ModuleType.Wizard);
      }
    }

    public override bool IsValid()
    {
      return isValid;
    }

    public override bool IsPreviousPageValid()
    {
      return true;
    }

    public override bool IsSuccess()
    {
      return true;
    }


    public override void LoadPage()
    {
      if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)) == true)
      {
        return;
      }

      // Without a chosen service the page stays empty, and isValid keeps its previous value.
      if (DataHandler.SelectedService == null)
      {
        return;
      }

      ClearPage();
      GUIModel.Service service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(DataHandler.SelectedService);

      FillTables(service);
      // Validity is recomputed from the freshly built rows.
      CheckValid();
    }

    public override void PageLoaded()
    {
      Mouse.OverrideCursor = null;
    }

    public override void NextPage()
    {
      Mouse.OverrideCursor = Cursors.Wait;
    }

    public override void PrevPage()
    {
      Mouse.OverrideCursor = Cursors.Wait;
    }
    #endregion Create and Init Data


    #region Interaction / Commands

    public ICommand SetSourceIpCommand
    {
      get
      {
        // The command is created once and reused, so every port row built in AddElementToTableX
        // shares the same instance.
        return setSourceIpCommand ?? (setSourceIpCommand = new RelayCommand<object>(
                                      param =>
                                      {
                                        SetSourceIpAddress(param);
                                      }));
      }
    }

    void SetSourceIpAddress(object param)
    {
      IpAclRowTag selectedPort = param as IpAclRowTag;
      if (selectedPort == null || selectedPort.ItsElement == null)
        return;

      MethodResult setIpAddressResult = new MethodResult(MethodResult.OK);
      // A new handler over the current wizard data is used here rather than the cached
      // DataHandler.
      IpAclDataHandler dataHandler = new IpAclDataHandler(ItsGuiWizard.WizardData);
      dataHandler.SetPortSourceAddress(selectedPort.ItsElement.ElementAddress, selectedPort.IpAclSource, ref setIpAddressResult);

      if (setIpAddressResult.Success == false)
      {
        string errorMess = GuiTranslation.Translate("TitleActionResultFailed");
        string errorCodes = string.Empty;
        // Each error text is translated and the texts are joined with line breaks. The result is
        // shown in the message box and stored on the row as its invalid reason.
        foreach (ErrorCode err in setIpAddressResult.ErrorCodes)
        {
          errorCodes += GuiTranslation.Translate(err.ErrorText) + "\r\n";
        }
        DXMessageBox.Show(errorCodes, errorMess, MessageBoxButton.OK, MessageBoxImage.Hand);
        // The first argument true marks the source field. The destination command passes false.
        selectedPort.InvalidIpAddress(true, false, errorCodes);
        CheckValid();
        return;
      }
      selectedPort.InvalidIpAddress(true, true, string.Empty);

      // The graph is updated only after the handler has accepted the address.
      ItsACLInfo.SetPortIp(selectedPort.ItsElement, selectedPort.PortChecked, selectedPort.IpAclSource, selectedPort.IpAclDest, true, true);
      CheckValid();

    }


    public ICommand SetDestIpCommand
    {
      get
      {
        return setDestIpCommand ?? (setDestIpCommand = new RelayCommand<object>(
                                      param =>
                                      {
                                        SetDestIpAddress(param);
                                      }));
      }
    }

    void SetDestIpAddress(object param)
    {
      IpAclRowTag selectedPort = param as IpAclRowTag;
      if (selectedPort == null || selectedPort.ItsElement == null)
        return;


      MethodResult setIpAddressResult = new MethodResult(MethodResult.OK);
      IpAclDataHandler dataHandler = new IpAclDataHandler(ItsGuiWizard.WizardData);
      dataHandler.SetPortDestinationAddress(selectedPort.ItsElement.ElementAddress, selectedPort.IpAclDest, ref setIpAddressResult);

      if (setIpAddressResult.Success == false)
      {
        string errorMess = GuiTranslation.Translate("TitleActionResultFailed");
        string errorCodes = string.Empty;
        foreach (ErrorCode err in setIpAddressResult.ErrorCodes)
        {
          errorCodes += GuiTranslation.Translate(err.ErrorText) + "\r\n";
        }
        DXMessageBox.Show(errorCodes, errorMess, MessageBoxButton.OK, MessageBoxImage.Hand);
        selectedPort.InvalidIpAddress(false, false, errorCodes);
        CheckValid();
        return;
      }
      selectedPort.InvalidIpAddress(false, true, string.Empty);

      ItsACLInfo.SetPortIp(selectedPort.ItsElement, selectedPort.PortChecked, selectedPort.IpAclSource, selectedPort.IpAclDest, true, true);
      CheckValid();
    }

    public ICommand SetPortCommand
    {
      get
      {
        return setPortCommand ?? (setPortCommand = new RelayCommand<object>(
                                      param =>
                                      {
                                        SetPort(param);
                                      }));
      }
    }

    void SetPort(object param)
    {
      IpAclRowTag selectedPort = param as IpAclRowTag;

      if (selectedPort == null || selectedPort.ItsElement == null)
        return;

      // If the port has no configuration, nothing changes and validity is not rechecked.
      IpAclPort ipAclPort = DataHandler.GetPortConfiguration(selectedPort.ItsElement.ElementAddress);

      if (ipAclPort == null)
        return;

      // The enabled state is written only when the checkbox differs from the stored flag.
      if (ipAclPort.EnableIpAcl != selectedPort.PortChecked)
      {
        DataHandler.SetPortEnabled(selectedPort.ItsElement.ElementAddress, selectedPort.PortChecked);
      }

      //set Graph
      if (ipAclPort.Rules.Any())
      {
        // The graph is updated only when the port has at least one rule, and only the first rule's
        // addresses are shown.
        ItsACLInfo.SetPortIp(selectedPort.ItsElement, selectedPort.PortChecked, ipAclPort.Rules.First().SourceNetworkAddress, ipAclPort.Rules.First().DestinationNetworkAddress, true, true);
      }
      CheckValid();
    }

    #endregion Interaction / Commands


    #region private methods

    void ConfigureInteraction()
    {
      MyGraphBase.ViewIsChecked = true;
      // The graph is view-only: items cannot be clicked, selected or moved.
      MyGraphBase.EditorInputMode.ClickableItems = GraphItemTypes.None;
      MyGraphBase.EditorInputMode.SelectableItems = GraphItemTypes.None;
      MyGraphBase.EditorInputMode.MovableItems = GraphItemTypes.None;
      MyGraphBase.EditorInputMode.NavigationInputMode.AutoGroupNodeAlignmentPolicy = NodeAlignmentPolicy.TopLeft;
      // The port highlight is replaced by the follow-me installer used by SetElementFollowMe.
      MyGraphBase.ItsGraphVM.GetDecorator().PortDecorator.HighlightDecorator.SetImplementation(new PortHighlightFollowMeInstaller());
    }

    void FillTables(GUIModel.Service service)
    {
      if (service == null)
      {
        return;
      }

      PortElements.Clear();
      elementRowTag.Clear();

      IpAclDataHandler dataHandler = new IpAclDataHandler(ItsGuiWizard.WizardData);
      // Ports without a node and switch ports are skipped. For each kept port, the node row is
      // added before the port row, and the map adds each node only once. For example, ports P1 and
      // P2 on node N give the rows N, P1, P2.
      foreach (IpAclPort ipLane in dataHandler.PortConfiguration)
      {
        Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(ipLane.PortAddress);
        if (port?.GetNode() != null && (port as ISwitchPort) == null)
        {
          AddElementToTableX(port.GetNode(), null);
          // The first rule's addresses prefill the row; a port with no rules gets empty source and
          // destination fields.
          if (ipLane.Rules.Any())
            AddElementToTableX(port, port.GetNode(), ipLane.EnableIpAcl, ipLane.IpAclAvailable, ipLane.Rules.First().SourceNetworkAddress, ipLane.Rules.First().DestinationNetworkAddress);
          else
            AddElementToTableX(port, port.GetNode(), ipLane.EnableIpAcl, ipLane.IpAclAvailable, string.Empty, string.Empty);
        }
      }
    }

    void AddElementToTableX(IElement element, IElement parentElement = null, bool portChecked = false, bool portCanBeChecked = false, string source = null, string dest = null)
    {
      if (element == null)
        return;

      // Only node and port addresses produce rows; any other address type is ignored.
      AddressType type = element.ElementAddress.AddressType;

      switch (type)
      {
        case AddressType.NodeAddress:
          // handle node variables here
          if (elementRowTag.ContainsKey(element) == false)
          {
            IpAclRowTag nodeRowTag = new IpAclRowTag(element);
            PortElements.Add(nodeRowTag);
            elementRowTag.Add(element, nodeRowTag);
          }
          break;

        case AddressType.PortAddress:
          // handle port variables here
          {
            if (!elementRowTag.ContainsKey(element))
            {
              IpAclRowTag portRowTag = new IpAclRowTag(element, parentElement, portChecked, SetPortCommand, source, SetSourceIpCommand, dest, SetDestIpCommand);
              // PortCanBeChecked comes from IpAclAvailable, and EnablePorts later passes it to the
              // graph.
              portRowTag.PortCanBeChecked = portCanBeChecked;
              PortElements.Add(portRowTag);
              elementRowTag.Add(element, portRowTag);
            }
          }
          break;

        default:
          break;
      }
    }


    void SetElementFollowMe(IElement element)
    {
      // nothing to show?
      if (element == null)
        return;

      // if different element set off - switch off highlighting
      if (elementFollowMe != null)
      {
        ItsACLInfo.SetFollowMacLabel(elementFollowMe, false);
      }

      // PortFollowMe receives the previous element, the row map and the graph, and returns the
      // element to highlight, which may be null.
      elementFollowMe = element.PortFollowMe(elementFollowMe, elementRowTag, MyGraphBase);

      // show highlighting
      if (elementFollowMe != null)
      {
        ItsACLInfo.SetFollowMacLabel(elementFollowMe, true);
      }
    }

    /// <summary>
    /// A single invalid row makes the page invalid; an empty table counts as valid.
    /// </summary>
    void CheckValid()
    {
      foreach (IpAclRowTag rowTag in PortElements)
      {
        string dummy;
        if (rowTag.RowInvalid(out dummy) == true)
        {
          isValid = false;
          return;
        }
      }
      isValid = true;
    }


    void EnablePorts()
    {
      // Does nothing until the graph's service info has been set by RetrieveGraph.
      if (ItsACLInfo.GuiServiceInfo == null)
      {
        return;
      }

      foreach (var element in elementRowTag)
      {
        // Only entries whose key is a Port and whose value is an IpAclRowTag are sent to the
        // graph; node rows are skipped.
        Port port = element.Key as Port;
        IpAclRowTag portRowTag = element.Value as IpAclRowTag;
        if (port != null && portRowTag != null)
        {
          ItsACLInfo.GuiServiceInfo.EnableElementInProtocolGraph(port, portRowTag.PortCanBeChecked);
        }
      }
    }

    #endregion private methods
  }
}
