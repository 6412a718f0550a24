namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
  using System;
  using System.Collections.ObjectModel;
  using System.Windows;

  using BELROBEX.Common;
  using BELROBEX.EvveLia;
  using BELROBEX.GuiRD;
  using BELROBEX.GUIModel;

  using BELROBEX.IocContainer;

  using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

  using yWorks.Canvas.Model;
  using yWorks.Support;

  /// <summary>
  /// This class is the viewmodel to the measurement result view
  /// in the GUI. To use this class the MeasurementViewControl 
  /// XAML is needed by the view in EvveLia.
  /// </summary>
  public class MeasurementViewControlVM : BaseControl, IMeasurementViewControlVM
  {
    /// <summary>
    /// The inparameters needed to complete a measurement.
    /// </summary>
    private ILspPingAndTraceMeasurementConfigData configData;

    /// <summary> The LspPing/Trace graph handler class needed for this view.</summary>
    private ILspPingAndTraceGraph lspPingAndTraceGraph;

    /// <summary>The connection that the measurement belongs to.</summary>
    private Connection connection;

    /// <summary>Stores if lspPingMode.</summary>
    private bool lspPingMode;

    private MeasurementSchedulerViewControlVM measurementSchedulerView;
    public bool LspPingMode
    {
      get
      {
        return this.lspPingMode;
      }

      set
      {
        this.lspPingMode = value;
      }
    }

    /// <summary>
    /// Gets or sets MeasurementSchedulerView.
    /// </summary>
    public MeasurementSchedulerViewControlVM MeasurementSchedulerView
    {
      get
      {
        return this.measurementSchedulerView;
      }

      set
      {
        this.measurementSchedulerView = value;
        this.OnPropertyChanged("MeasurementSchedulerView");
      }
    }

    /// <summary>
    /// Gets MyGraphBase.
    /// </summary>
    public IGraphDefaultLayer MyGraphBase
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets ScheduleConfigData.
    /// </summary>
    public IScheduleConfigData ScheduleConfigData
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets MeasurementList.
    /// </summary>
    public ObservableCollection<MeasurementViewRowTag> AllMeasurementParameters
    {
      get;
      private set;
    }

    public MeasurementViewControlVM(ILspPingAndTraceMeasurementConfigData configData)
      : base()
    {
      AllMeasurementParameters = new ObservableCollection<MeasurementViewRowTag>();
      this.configData = configData;
      // The mode is fixed at construction from the config data type and does not follow later
      // changes.
      this.LspPingMode = this.configData.LspPingMode;
    }

    protected override void OnDispose()
    {
      try
      {
        // Remove the event listener for drawing new model.
        MyGraphBase.Dispose();
        // The handler is removed after Dispose, so an exception from Dispose leaves the handler
        // attached; a null MyGraphBase, when InitControl never ran or got no graph, ends up in the
        // catch and is only logged.
        this.MyGraphBase.InitGraphModelDone -= this.Graph_InitGraphModelDone;
      }
      catch (Exception ex)
      {
        BELROBEX.Common.Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
      }
    }

    /// <summary>
    /// This is called when the Model is initiated.
    /// </summary>
    /// <param name="sender">Called with null.</param>
    /// <param name="e">Not used.</param>
    private void Graph_InitGraphModelDone(object sender, EventArgs e)
    {
      try
      {
        // This handler runs when the graph model finishes loading later; InitControl draws
        // directly instead when a graph control already exists.
        lspPingAndTraceGraph.DrawInitGraph();
        lspPingAndTraceGraph.AddMeasurementInfo();
        this.HighLightLsp();
      }
      catch (Exception ex)
      {
        DevExpress.Xpf.Core.DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
        Logging.LogException(ex, KnownTracer.GUI);
      }
    }

    /// <summary>
    /// Inits this view.
    /// </summary>
    /// <param name="parameters">Parameters of the measurement</param>
    /// <param name="scheduleConfigData">Schedule config data</param>
    /// <param name="graphVM">Graph to be used VM</param>
    public void InitControl(MeasurementParameters parameters, object scheduleConfigData, object graphVM)
    {
      // Without a graph nothing else is set up, including the parameters and the connection, so
      // the rest of the view stays empty.
      this.MyGraphBase = graphVM as IGraphDefaultLayer;
      if (null == this.MyGraphBase)
      {
        return;
      }

      // The handler is subscribed before the graph helper is created, so the graph must not raise
      // the event before this method returns.
      this.MyGraphBase.InitGraphModelDone += this.Graph_InitGraphModelDone;
      this.lspPingAndTraceGraph = IoContainer.Container.GetInstanceOf<ILspPingAndTraceGraph>(
        new System.Collections.Generic.Dictionary<string, object> {
                    { "graphBase", MyGraphBase },
                    { "configData", configData }
                });
      // The parameters must be assigned before SelectedConnection is read, because the connection
      // is looked up from the address they hold.
      this.configData.MeasurementParameters = parameters;
      this.connection = this.configData.SelectedConnection;
      if (null == connection)
      {
        // Without a connection, no row, schedule or highlight is produced.
        return;
      }
      var newItem = new MeasurementViewRowTag(this.connection, this.configData);
      this.AllMeasurementParameters.Add(newItem);
 
      this.ScheduleConfigData = scheduleConfigData as IScheduleConfigData;
      if (null == this.ScheduleConfigData)
      {
        return;
      }
      // This must exist before UpdateScheduleParameters is called, because that method uses it
      // without a null check.
      this.MeasurementSchedulerView = new MeasurementSchedulerViewControlVM(connection, this.ScheduleConfigData);

      if (null != this.MyGraphBase.ItsGraphControl)
      {
        this.lspPingAndTraceGraph.DrawInitGraph();
        this.lspPingAndTraceGraph.AddMeasurementInfo();
        // HighLightLsp reads SelectedConnection again, which is known to be non-null at this
        // point.
        this.HighLightLsp();
      }
    }

    /// <summary>
    /// Updates scheduler.
    /// </summary>
    /// <param name="scheduleConfigData">Schedule config data</param>
    public void UpdateScheduleParameters(object scheduleConfigData)
    {
      this.ScheduleConfigData = scheduleConfigData as IScheduleConfigData;
      if (null == ScheduleConfigData)
      {
        return;
      }

      this.MeasurementSchedulerView.UpdateData(ScheduleConfigData);
    }

    /// <summary>
    /// Clears the dataitems of the control.
    /// </summary>
    public void ClearControl(bool removeView = false)
    {
      // Clear the graph model.
      this.MyGraphBase.RemoveGraphModel();
      // ClearControl assumes that InitControl set a graph; a null MyGraphBase throws here.
      this.MyGraphBase.InitGraphModelDone -= this.Graph_InitGraphModelDone;
      if (removeView)
      {
        // Clear the graph viewmodel
        MyGraphBase.RemoveGraphView();
      }
    }

    /// <summary>
    /// Highlights the lsp that the measurement is based upon.
    /// </summary>
    private void HighLightLsp()
    {
      int lspId = -1;
      // A pseudowire topology needs the connection to pick the right edge pair; other topologies
      // look the link up directly.
      bool isPseudowire = this.configData.SelectedConnection.ConnectionInfoFromDataHandler.TopologyType == NCDefinitions.TopologyTypes.Point2Point;
      if (!this.configData.GetSelectedLspInfo(out lspId))
      {
        return;
      }

      // Only the first LSP with a matching id is highlighted, and the loop stops after it.
      foreach (LSPInfo lsp in this.configData.SelectedConnection.ConnectionInfoFromDataHandler.LSPs)
      {
        if (lsp.LspId == lspId)
        {
          foreach (LinkAddress linkAddress in lsp.Links)
          {
            // Links that are not in the model or not in the graph are skipped, so a partial path
            // can still be highlighted.
            ConfiguredLink configDLink = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredLink>(linkAddress);
            if (null == configDLink)
            {
              continue;
            }
            IModelItem highlightEdge = null;
            if (isPseudowire)
            {
                  if (!this.MyGraphBase.GetElementPairFromGraph(configDLink, this.configData.SelectedConnection, ref highlightEdge))
                  {
                      continue;
                  }
                 
            }
            else
            {
                if (!this.MyGraphBase.GetElementFromGraph(configDLink, ref highlightEdge))
                {
                    continue;
                }
            }
            var linkTag = highlightEdge.Tag as NetworkLinkTag;
            if (null != linkTag)
            {
              // FollowElement marks the edge as part of the measured path; tags of other types are
              // left unchanged.
              linkTag.FollowElement = true;
            }
          }
          break;
        }
      }
    }
  }
}
