/*
 * Wizard page view model that lets the user choose one ring connection as the master ring and
 * shows the chosen ring on a graph of the configured network. LoadPage runs a wizard step on the
 * model, stores the returned wizard data, and lists each available logical ring whose data handler
 * reports Ring topology. The graph is filled separately, when the graph layer raises
 * InitGraphModelDone, with configured nodes, links and follow-me info for the listed rows.
 * Clicking a row goes through SelectCommand to ElementSelected, which keeps at most one ring
 * selected, updates MasterRing in the wizard data and marks later pages for reload. When the
 * wizard reports a change, NextPage copies the listed rings into the connection wizard's
 * NodesInGraph.
 */
using BELROBEX.NetworkConfigurator;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

using GalaSoft.MvvmLight.Command;

using System.Windows.Input;

using yWorks.Controls;
using yWorks.Canvas;
using yWorks.yFiles.UI;
using yWorks.Base;
using yWorks.yFiles.UI.Model;
using yWorks.Utils;
using yWorks.Input;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Drawing;
using yWorks.Layout;
using yWorks.Controls.Input;
using yWorks.Canvas.Events;
using yWorks.Layout.GDLC;

using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.HelperClasses;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.WizardConnection;


namespace BELROBEX.Gui.WizardConnection
{
  public class WizardRingSelectionViewModel : WizardBasePageViewModel
  {
    #region Member Variables

    /// <summary>
    /// The currently chosen ring, or null; IsValid refuses to continue while it is null.
    /// </summary>
    private IElement tunnelSelected;
    /// <summary>
    /// The element currently highlighted for follow-me; it is passed to CustomExtensions and
    /// replaced by the element it returns.
    /// </summary>
    private IElement tunnelFollowMe;
    private ElementRowTag ringRowFollowMe = null;
    string pageMessage;
    /// <summary>
    /// Maps each listed ring connection to its row. It is used to skip duplicate addresses, to flip
    /// row selection flags, for follow-me, and to fill NodesInGraph.
    /// </summary>
    Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();
    #endregion

    #region Constructor

    public WizardRingSelectionViewModel(GuiWizard gWiz): base(gWiz)
    {
      MyGraphBase = new GraphDefaultLayerVM(false /* editable*/);
      // The graph is populated only once the graph layer reports its model is ready; OnDispose
      // removes this handler again.
      MyGraphBase.InitGraphModelDone += NodeSelectionGraph_InitGraphModelDone;
      ConfigureInteraction();
      // The collections must exist before LoadPage, IsValid or RingRowFollowMe run, because those
      // use them without null checks.
      InitTables();
    }

    /// <summary>
    /// Detaches the handler and disposes the graph layer; any exception is logged rather than
    /// rethrown.
    /// </summary>
    protected override void OnDispose()
    {
      try
      {
        MyGraphBase.InitGraphModelDone -= NodeSelectionGraph_InitGraphModelDone;
        MyGraphBase.Dispose();
      }
      catch (Exception ex)
      {
        Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                                              "OnDispose {0}: {1}", GetType().Name, ex.ToString());
      }
    }
    #endregion Constructor

    #region Properties
    public IMyGraphBase MyGraphBase { get; private set; }

    public IGraph ItsRingSelectionGraphVM
    {
      get { return MyGraphBase.ItsGraphVM; }
    }

    public ObservableCollection<ElementRowTag> RingSelectionElements { get; set; }
    public ObservableCollection<ElementRowTag> RingSelectionElementsSelection { get; set; }

    /// <summary>
    /// Setting a row moves follow-me highlighting to its element and clears the previous one, while
    /// setting null leaves the highlighting as it is. In both cases the selection collection is
    /// emptied and the graph control is redrawn.
    /// </summary>
    public ElementRowTag RingRowFollowMe
    {
      get { return ringRowFollowMe; }
      set
      {
        ringRowFollowMe = value;
        if (ringRowFollowMe != null)
          SetElementFollowMe(ringRowFollowMe.ItsElement, true);

        RingSelectionElementsSelection.Clear();

        if (MyGraphBase.ItsGraphControl != null)
          MyGraphBase.ItsGraphControl.UpdateVisual();
      }
    }
    #endregion Properties

    #region Methods
    

    public override string DisplayName
    {
      get { return GuiTranslation.Translate("TitleWizardRingSelection", ModuleType.Wizard); }
    }

    /// <summary>
    /// Moving on requires at least one listed ring and a chosen one.
    /// </summary>
    public override bool IsValid()
    {
      if (RingSelectionElements.Count == 0)
        return false;

      if (tunnelSelected == null)
        return false;

      return true;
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
      // Once PageLoaded has flagged this page, returning to it skips the model step and keeps the
      // existing rows until the flag is reset.
      if (ItsGuiWizard.IsPageContentLoaded((ItsGuiWizard.GetWizardPageNumber(this.GetType().Name))) == true)
      {
        return;
      }

      MethodResult result = MethodResult.OK;
      ConnectionWizardDataHandler cData = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);

      // The step number is written into the shared wizard data before that data is sent to the
      // model.
      cData.WizardData.WizardStep = 15;
      WCFWizardData resultWizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
      // On failure, only the first error is logged, while pageMessage joins the translations of
      // all error codes with no separator. The wizard data and the row list are left unchanged.
      if (!result.Success)
      {
        Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                                              "Connection Wizard FindConnections step failure: {0}.", result.Errors[0].ErrorText);
        string allErrorText = string.Empty;
        foreach (ErrorCode error in result.ErrorCodes)
        {
          allErrorText += GuiTranslation.Translate(error.ErrorText);
        }
        pageMessage = allErrorText;
      }
      else
      {
        // The model's result replaces the wizard's data and is loaded into the handler, so
        // handlers created afterwards see the step's output.
        ItsGuiWizard.WizardData = resultWizardData;
        cData.LoadWizardData(resultWizardData);

        // Both are cleared together so that the rows and the map stay in step while they are
        // rebuilt.
        RingSelectionElements.Clear();
        elementRowTag.Clear();

        foreach (Address address in cData.AvailableLogicalRings)
        {
          Connection connection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(address);
          // Addresses that do not resolve to a configured Connection, or that repeat one already
          // listed, are skipped.
          if (connection != null && !elementRowTag.ContainsKey(connection))
          {
            ConnectionWizardDataHandler cwdh = connection.GetDatahandler(false) as ConnectionWizardDataHandler;
            if (cwdh != null && (NCDefinitions.TopologyTypes)cwdh.SelectedTopology == NCDefinitions.TopologyTypes.Ring)
            {
              // Giving every row the same SelectCommand routes a click on any row to
              // ElementSelected with that row as its parameter.
              ElementRowTag row = new ElementRowTag(connection, null, false, false, "", "");
              row.SelectCommand = SelectCommand;
              RingSelectionElements.Add(row);
              elementRowTag.Add(connection, row);
            }
          }
        }

      }
    }

    public override string PageMessage()
    {
      return pageMessage;
    }

    public override void PageLoaded()
    {
      // Setting this flag is what makes a later LoadPage return early.
      ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);

      System.Windows.Input.Mouse.OverrideCursor = null;
    }

    public override void NextPage()
    {
      // The wait cursor set here is reset to null in PageLoaded.
      Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

      GuiConnectionWizard gcw = ItsGuiWizard as GuiConnectionWizard;
      if (gcw == null)
        return;

      // Without a change flag the existing NodesInGraph is kept. Otherwise it is replaced by every
      // listed ring, not only the chosen one.
      if (gcw.NrNodesInGraphChanged == false)
        return;

      gcw.NodesInGraph.Clear();

      foreach (KeyValuePair<IElement, ElementRowTag> Item in elementRowTag)
      {
        gcw.NodesInGraph.Add(Item.Key);
      }
    }


    public override PageVisibility IsPageVisible
    {
      get
      {
        // The page is hidden when an existing connection is being modified.
        if (ItsGuiWizard.ModifyAction)
          return PageVisibility.NotVisible;
        else
          return base.IsPageVisible;
      }
    }
    #endregion Methods

    #region Internal Methods

    void InitTables()
    {
      RingSelectionElements = new ObservableCollection<ElementRowTag>();
      RingSelectionElementsSelection = new ObservableCollection<ElementRowTag>();
    }

    /// <summary>
    /// All configured nodes are added first, because AddLink adds a link only when both of its end
    /// nodes are already in the graph. Follow-me info is then added for rows present in the map at
    /// that moment, edges are drawn in front, and the default view is drawn. Any exception is shown
    /// in a message box and logged.
    /// </summary>
    void NodeSelectionGraph_InitGraphModelDone(object sender, EventArgs e)
    {
      try
      {
        // first add the IElements
        foreach (IElement element in Statics.ItsIModel.GetConfiguredNodes())
        {
          MyGraphBase.GraphAddElement(element);
        }

        MethodResult mRes = MethodResult.OK;
        foreach (IElement element in Statics.ItsIModel.GetConfiguredLinks(ref mRes))
        {
          AddLink(element);
        }
        foreach (KeyValuePair<IElement, ElementRowTag> Item in elementRowTag)
        {
          MyGraphBase.AddConnectionFollowMeInfo(Item.Key);
        }
        MyGraphBase.ItsGraphControl.GraphModelManager.EdgeGroup.ToFront();
        MyGraphBase.ItsGraphControl.GraphModelManager.DrawEdgesBehindGroupedNodes = false;
        MyGraphBase.DrawDefaultView(true);
      }

      catch (Exception ex)
      {
        DXMessageBox.Show("InitGraphModel: " + ex.Message);
        Logging.LogException(ex, KnownTracer.GUI);
      }
    }

    #endregion Internal Methods

    #region Commands
          #region SelectCommand

    ICommand selectCommand;

    public ICommand SelectCommand
    {
        get
        {
            if (this.selectCommand == null)
            {
                // The command is created lazily once and then reused, so every row shares the same
                // instance.
                this.selectCommand = new RelayCommand<object>(p => this.SelectCommandExecute(p));
            }

            return this.selectCommand;
        }
    }

    /// <summary>
    /// Parameters that are not rows, or rows without an element, are ignored.
    /// </summary>
    private void SelectCommandExecute(object param)
    {
      ElementRowTag selectedRow = param as ElementRowTag;
      if (selectedRow == null || selectedRow.ItsElement == null)
          return;

      ElementSelected(selectedRow.ItsElement);
    }


    #endregion SelectCommand

        #region EditModeCommand
    ICommand editModeCommand;
    public ICommand EditModeCommand
    {
      get
      {
        if (editModeCommand == null)
        {
          editModeCommand = new RelayCommand<object>(param => EditModeCommandExecute());
        }
        return editModeCommand;
      }
    }

    private void EditModeCommandExecute()
    {
    }

    #endregion EditModeCommand
    #endregion

    #region Configure Interaction

    void ConfigureInteraction()
    {
      // Passes the (empty) edit-mode command to the graph layer.
      MyGraphBase.EditModeCommand = EditModeCommand;
    }

    #endregion Configure Interaction

    #region Handling GraphVM and GraphControl

    /// <summary>
    /// Links without a LinkAddress are ignored. Both end ports are resolved, and the ports and the
    /// link are added only if both ports exist and their nodes are already in the graph.
    /// </summary>
    void AddLink(IElement link)
    {
      LinkAddress mainChild = link.ElementAddress as LinkAddress;
      if (mainChild == null)
        return;

      //check if ports of link are in graph if they are, add the link
      Port source = Statics.ItsIModel.ModelGetConfiguredElement<Port>(mainChild.FirstEndPoint);
      Port target = Statics.ItsIModel.ModelGetConfiguredElement<Port>(mainChild.SecondEndPoint);

      if (source != null && MyGraphBase.ElementInGraph(source.GetNode()) &&
          target != null && MyGraphBase.ElementInGraph(target.GetNode()))
      {
        MyGraphBase.GraphAddElements(source.GetNode(), new List<IElement>() { source });
        MyGraphBase.GraphAddElements(target.GetNode(), new List<IElement>() { target });
        MyGraphBase.GraphAddElement(link);
      }
    }
    #endregion

    #region SelectCommand
    /// <summary>
    /// Clicking the chosen ring again deselects it, removes it from the graph and sets MasterRing
    /// to null. Clicking a different ring first deselects the old one, removes it from the graph
    /// and drops it from the selected tunnels, then selects, draws and stores the new ring. For
    /// example, choosing A then B leaves A unmarked and undrawn, B marked and drawn, and MasterRing
    /// set to B's address.
    /// </summary>
    void ElementSelected(IElement element)
    {
      ConnectionWizardDataHandler cwData = new ConnectionWizardDataHandler(ItsGuiWizard.WizardData as ConnectionWizardData);
      if (tunnelSelected == element)
      {
        if (elementRowTag.ContainsKey(element))
          elementRowTag[element].ElementSelected = false;

        RemoveTunnelFromGraph(element);
        tunnelSelected = null;
        cwData.MasterRing = null;
      }
      else
      {
        if (tunnelSelected != null)
        {
          if (elementRowTag.ContainsKey(tunnelSelected))
            elementRowTag[tunnelSelected].ElementSelected = false;
          RemoveTunnelFromGraph(tunnelSelected);
          cwData.RemoveSelectedTunnels(tunnelSelected.ElementAddress);
        }

        if (elementRowTag.ContainsKey(element))
          elementRowTag[element].ElementSelected = true;

        AddTunnelInGraph(element);
       
        tunnelSelected = element;

        cwData.MasterRing = element.ElementAddress;
      }

      if (MyGraphBase.ItsGraphControl != null)
        MyGraphBase.ItsGraphControl.InvalidateVisual();

      // These three pages are flagged as not loaded, so their content is rebuilt for the new
      // master ring.
      ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardNodeSelectionViewModel).Name), false);
      ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardLinkSelectionViewModel).Name), false);
      ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name), false);    
    }

    #endregion

    #region FollowMeCommands
    /// <summary>
    /// Null is ignored; otherwise the element returned by CustomExtensions becomes the new
    /// follow-me element.
    /// </summary>
    void SetElementFollowMe(IElement element, bool clearCurrent = true)
    {
      if (element == null)
        return;
      tunnelFollowMe = CustomExtensions.ElementFollowMe(element, tunnelFollowMe, elementRowTag, MyGraphBase, false, clearCurrent);
    }

    /// <summary>
    /// Clears the highlighting only if some element is highlighted, then forgets that element.
    /// </summary>
    void ClearElementFollowMe()
    {
      if (tunnelFollowMe == null)
        return;
      CustomExtensions.ClearElementFollowMe(tunnelFollowMe, elementRowTag, MyGraphBase, false);
      tunnelFollowMe = null;
    }
    #endregion FollowMeCommands

    #region ShowMethods

    /// <summary>
    /// Only Connections with ConnectionInfoFromDataHandler are drawn. The ring's own info is added,
    /// plus that of each child Connection with a ConnectionWizardDataHandler, drawn with
    /// OverrideBrush set.
    /// </summary>
    void AddTunnelInGraph(IElement element, bool redundant = false)
    {
      Connection tunnel = element as Connection;

      if (tunnel == null || tunnel.ConnectionInfoFromDataHandler == null)
        return;

      MyGraphBase.AddConnectionInfo(tunnel.ConnectionInfoFromDataHandler);

      foreach (IElement child in tunnel.GetItsChildrenElementsAsList())
      {
        Connection channel = child as Connection;
        if (channel == null)
          continue;

        if (channel.GetDatahandler(false) is ConnectionWizardDataHandler)
        {
          MyGraphBaseVM.AddInfo addInfo = new MyGraphBaseVM.AddInfo { OverrideBrush = true };
          MyGraphBase.AddConnectionInfo(channel.ConnectionInfoFromDataHandler, addInfo);
        }
      }
    }

    /// <summary>
    /// Mirrors AddTunnelInGraph by removing the ring's info and that of the same child connections.
    /// </summary>
    void RemoveTunnelFromGraph(IElement element)
    {
      Connection tunnel = element as Connection;

      if (tunnel == null || tunnel.ConnectionInfoFromDataHandler == null)
        return;

      MyGraphBase.RemoveConnectionInfo(tunnel.ConnectionInfoFromDataHandler, false, true);

      foreach (IElement child in tunnel.GetItsChildrenElementsAsList())
      {
        Connection channel = child as Connection;
        if (channel == null)
          continue;

        if (channel.GetDatahandler(false) is ConnectionWizardDataHandler)
        {
          MyGraphBase.RemoveConnectionInfo(channel.ConnectionInfoFromDataHandler, false, true);
        }
      }
    }
    #endregion
  }
}
