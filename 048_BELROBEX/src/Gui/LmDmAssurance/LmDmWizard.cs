/*
 * Adapters and view models for configuring and showing Lm and Dm measurements. The two config-data
 * classes wrap a shared MeasurementParameters object. They read and write it only when it is their
 * matching parameter type, and they turn stored element addresses into model elements through
 * Statics.ItsIModel. The two wizard page view models fill those parameters with defaults on first
 * load and create the measurement through the network monitor client in NextPage, keeping the
 * outcome for IsSuccess. A generic result view model keeps one row per element with notification
 * subscriptions. MeasurementViewControlVM ties a config-data object to a graph layer and a
 * scheduler view; its other members use fields that InitControl sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using BELROBEX.IocContainer;
using BELROBEX.LmDm;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.LmDmWizard;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;

namespace BELROBEX.Gui.LmDmAssurance
{
  /// <summary>
  /// Each member uses the parameters only when they are DmParameters. Otherwise getters return
  /// fallbacks (-1, empty string, 0 or null) and setters change nothing, except SelectedService,
  /// which still stores its field.
  /// </summary>
  public class DmMeasurementConfigData : ILmDmMeasurementConfigData
  {
    /// <summary>
    /// The getter overwrites this from the model whenever the parameters are DmParameters, so a
    /// value set here is returned as-is only while the parameters are some other type.
    /// </summary>
    private GUIModel.Service selectedService;
    public DmMeasurementConfigData()
    {

    }
    public GUIModel.Service SelectedService
    {
      get
      {
        if (MeasurementParameters is DmParameters par)
        {
          // Resolved again on every read, so the result follows the current ServiceAddress rather
          // than the object last assigned.
          selectedService = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(par.ServiceAddress);
        }

        return selectedService;

      }
      set
      {
        selectedService = value;

        if (MeasurementParameters is DmParameters par2)
        {
          // Writes the address back so that later reads through the getter resolve to the same
          // service.
          par2.ServiceAddress = selectedService.ElementAddress;
        }
      }
    }
    public int Priority
    {
      get
      {
        if (MeasurementParameters is DmParameters par)
        {
          return par.VlanPriority;
        }

        // -1 marks that no Dm parameters are attached.
        return -1;
      }
    }

    public string MaxTime
    {
      get
      {
        if (MeasurementParameters is DmParameters par)
        {
          return par.MaximumTime.ToString();
        }

        return string.Empty;
      }
    }
    public string Interval
    {
      get
      {
        if (MeasurementParameters is DmParameters par)
        {
          // Appends a translated unit; for example, an Interval of 1 yields "1 " followed by the
          // translation of "Sec".
          return par.Interval.ToString() + " " + GuiTranslation.Translate("Sec");
        }

        return string.Empty;
      }
    }
    public int NrMessages
    {
      get
      {
        if (MeasurementParameters is DmParameters par)
        {
          return par.NumberOfMessages;
        }

        return 0;
      }

    }

    public IElement SourceNode
    {
      get
      {
        if (MeasurementParameters is DmParameters par)
        {
          return Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(par.SourceNode);
        }

        return null;
      }
      set
      {
        if (MeasurementParameters is DmParameters par)
        {
          // A null node clears the stored address instead of dereferencing it.
          par.SourceNode = value == null ? null : value.ElementAddress;
        }
      }
    }

    public IElement DestNode
    {
      get
      {
        if (MeasurementParameters is DmParameters par)
        {
          return Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(par.DestinationNode);

        }

        return null;
      }
      set
      {
        if (MeasurementParameters is DmParameters par)
        {
          par.DestinationNode = value == null ? null : value.ElementAddress;
        }
      }
    }

    public MeasurementParameters MeasurementParameters { get; set; }
    public void SetRoute(RouteBetweenNodes route)
    {
      if (MeasurementParameters is DmParameters par)
      {
        // A null route stores an empty list, so readers of PseudowireIds get an empty list rather
        // than null.
        par.PseudowireIds = route == null ? new List<int>() : route.PseudowireIds;
      }
    }

    /// <summary>
    /// Runs wizard step 3 in the model for the stored service and nodes, loads the reply into a
    /// handler, and picks the first possible route whose two pseudowire ids match the stored ones.
    /// Returns false when the step fails, nothing matches, or the parameters are not DmParameters;
    /// route is then a fresh empty RouteBetweenNodes, not null.
    /// </summary>
    public bool GetRoute(out RouteBetweenNodes route)
    {
      route = new RouteBetweenNodes();
      MethodResult result = new MethodResult(MethodResult.OK);
      if (MeasurementParameters is DmParameters par)
      {
        LmDmDataHandler lmDmDataHandler = new LmDmDataHandler(typeof(BELROBEX.LmDmWizard.LmDmWizard).Name);
        lmDmDataHandler.Service = par.ServiceAddress;
        lmDmDataHandler.SourceNode = par.SourceNode;
        lmDmDataHandler.DestinationNode = par.DestinationNode;
        // The step number selects which wizard step the model runs; the log text below names it
        // the GetAllPathsBetweenNodes step.
        lmDmDataHandler.WizardData.WizardStep = 3;
        var returnVal = Statics.ItsIModel.WizardStep(lmDmDataHandler.WizardData, out result);
        if (!result.Success)
        {
          // Only the first error's text is logged.
          Logging.Write(KnownTracer.GUI, TracingLevel.Error, "LmDmWizard GetAllPathsBetweenNodes step failure: {0}.", result.Errors[0].ErrorText);
          return false;
        }
        lmDmDataHandler.LoadWizardData(returnVal);
        foreach (var rt in lmDmDataHandler.PossibleRoutes)
        {
          // Both ids must match; for example, stored ids 5 and 7 select only a route with source
          // id 5 and destination id 7.
          if (rt.SourceNodePseudowireId == par.SourceNodePseudowireId && rt.DestinationNodePseudowireId == par.DestinationNodePseudowireId)
          {
            route = rt;
            return true;
          }
        }
      }

      return false;
    }


    /// <summary>
    /// Restores defaults of interval 1, maximum time 4 and 3 messages, and clears addresses and
    /// pseudowires; VlanPriority and the stored pseudowire ids used by GetRoute are left as they
    /// are.
    /// </summary>
    public void ClearParameters()
    {
      if (MeasurementParameters is DmParameters par)
      {
        par.ServiceAddress = null;
        par.SourceNode = null;
        par.DestinationNode = null;
        par.PseudowireIds = new List<int>();
        par.Interval = 1;
        par.MaximumTime = 4;
        par.NumberOfMessages = 3;
      }
    }



  }

  /// <summary>
  /// Counterpart of DmMeasurementConfigData for LmParameters. It differs in that Interval is shown
  /// as an LmIntervalKvp key and the cleared interval is 2.
  /// </summary>
  public class LmMeasurementConfigData : ILmDmMeasurementConfigData
  {
    private GUIModel.Service selectedService;
    public LmMeasurementConfigData()
    {

    }
    public GUIModel.Service SelectedService
    {
      get
      {
        if (MeasurementParameters is LmParameters par)
        {
          selectedService = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(par.ServiceAddress);
        }

        return selectedService;
      }
      set
      {
        selectedService = value;

        if (MeasurementParameters is LmParameters par2)
        {
          par2.ServiceAddress = selectedService.ElementAddress;
        }
      }
    }

    public int Priority
    {
      get
      {
        if (MeasurementParameters is LmParameters par)
        {
          return par.VlanPriority;
        }

        return -1;
      }
    }

    public string MaxTime
    {
      get
      {
        if (MeasurementParameters is LmParameters par)
        {
          return par.MaximumTime.ToString();
        }

        return string.Empty;
      }
    }
    public string Interval
    {
      get
      {
        if (MeasurementParameters is LmParameters par)
        {
          // Reverse lookup: returns the first key whose value equals the stored interval, or an
          // empty string when no key matches.
          foreach (var kv in LmGuiAssurance.LmIntervalKvp)
          {
            if (kv.Value == par.Interval)
            {
              return kv.Key;
            }
          }
        }

        return string.Empty;
      }

    }
    public int NrMessages
    {
      get
      {
        if (MeasurementParameters is LmParameters par)
        {
          return par.NumberOfMessages;
        }

        return 0;
      }

    }
    public MeasurementParameters MeasurementParameters { get; set; }
    public IElement SourceNode
    {
      get
      {
        if (MeasurementParameters is LmParameters par)
        {
          return Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(par.SourceNode);
        }

        return null;
      }
      set
      {
        if (MeasurementParameters is LmParameters par)
        {
          par.SourceNode = value == null ? null : value.ElementAddress;
        }
      }
    }

    public IElement DestNode
    {
      get
      {
        if (MeasurementParameters is LmParameters par)
        {
          return Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(par.DestinationNode);

        }

        return null;
      }
      set
      {
        if (MeasurementParameters is LmParameters par)
        {
          par.DestinationNode = value == null ? null : value.ElementAddress;
        }
      }
    }

    public void SetRoute(RouteBetweenNodes route)
    {
      if (MeasurementParameters is LmParameters par)
      {
        par.PseudowireIds = route == null ? new List<int>() : route.PseudowireIds;
      }
    }

    /// <summary>
    /// Same route lookup as the Dm version, applied to LmParameters.
    /// </summary>
    public bool GetRoute(out RouteBetweenNodes route)
    {
      route = new RouteBetweenNodes();
      MethodResult result = new MethodResult(MethodResult.OK);
      if (MeasurementParameters is LmParameters par)
      {
        LmDmDataHandler lmDmDataHandler = new LmDmDataHandler(typeof(BELROBEX.LmDmWizard.LmDmWizard).Name);
        lmDmDataHandler.Service = par.ServiceAddress;
        lmDmDataHandler.SourceNode = par.SourceNode;
        lmDmDataHandler.DestinationNode = par.DestinationNode;
        lmDmDataHandler.WizardData.WizardStep = 3;
        var returnVal = Statics.ItsIModel.WizardStep(lmDmDataHandler.WizardData, out result);
        if (!result.Success)
        {
          Logging.Write(KnownTracer.GUI, TracingLevel.Error, "LmDmWizard GetAllPathsBetweenNodes step failure: {0}.", result.Errors[0].ErrorText);
          return false;
        }
        lmDmDataHandler.LoadWizardData(returnVal);
        foreach (var rt in lmDmDataHandler.PossibleRoutes)
        {
          if (rt.SourceNodePseudowireId == par.SourceNodePseudowireId && rt.DestinationNodePseudowireId == par.DestinationNodePseudowireId)
          {
            route = rt;
            return true;
          }
        }
      }

      return false;
    }

    public void ClearParameters()
    {
      if (MeasurementParameters is LmParameters par)
      {
        par.ServiceAddress = null;
        par.SourceNode = null;
        par.DestinationNode = null;
        par.PseudowireIds = new List<int>();
        // Stored as a number; Interval shows it only if some LmIntervalKvp entry has the value 2.
        par.Interval = 2;
        par.MaximumTime = 4;
        par.NumberOfMessages = 3;
      }
    }
  }

  /// <summary>
  /// Wizard page for a Dm measurement. LoadPage fills defaults once, bound properties edit the
  /// shared parameters, and NextPage sends them to the network monitor.
  /// </summary>
  public class DmWizardConfigMeasurePageVM : WizardConfigMeasurePageVM
  {

    private int interval;
    /// <summary>
    /// Taken from ItsGuiAssurance in the constructor; it is null when those parameters are not
    /// DmParameters, yet Interval, NextPage and InitParams use it directly.
    /// </summary>
    private DmParameters lmdmParameters;
    /// <summary>
    /// Set only by NextPage; it stays false until a measurement has been created.
    /// </summary>
    private bool isSucces;

    /// <summary>
    /// Wait in seconds
    /// </summary>
    public int Interval
    {
      get { return interval; }
      // Notifies the binding, then writes straight into the shared parameters, so edits take
      // effect without SetParams.
      set
      {
        interval = value;
        OnPropertyChanged("Interval");
        lmdmParameters.Interval = interval;
      }
    }

    public DmWizardConfigMeasurePageVM(IGuiAssurance gAss) : base(gAss)
    {
      lmdmParameters = ItsGuiAssurance.MeasurementParameters as DmParameters;
    }

    protected override void OnDispose()
    {


    }

    public override string DisplayName
    {
      get
      {
        return GuiTranslation.Translate("TitleWizardConfigMeasure", ModuleType.Wizard);
      }
    }

    public override bool IsValid()
    {
      // NM-4513 To avoid losing state of page here. Validation is performed in NextPage not here.
      return true;
    }

    public override bool IsSuccess()
    {
      return isSucces;
    }

    /// <summary>
    /// Once PageLoaded has marked this page number as loaded, InitParams is skipped, so coming back
    /// to the page keeps the user's values.
    /// </summary>
    public override void LoadPage()
    {
      // NM-6926
      if (ItsGuiAssurance.IsPageContentLoaded(ItsGuiAssurance.GetWizardPageNumber(this.GetType().Name)))
      {
        return;
      }
      InitParams();
    }

    public override void PageLoaded()
    {
      // NM-6926
      ItsGuiAssurance.PageContentLoaded(ItsGuiAssurance.GetWizardPageNumber(this.GetType().Name), true);
      // Clears any wait cursor left by an earlier NextPage.
      Mouse.OverrideCursor = null;
    }

    /// <summary>
    /// Stamps the summary type, then creates the measurement under a wait cursor and records the
    /// outcome in isSucces.
    /// </summary>
    public override void NextPage()
    {
      MethodResult result = new MethodResult(MethodResult.OK);

      // NM-6559
      lmdmParameters.Summary.Type = ItsGuiAssurance.MeasurementType;

      Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
      // When no monitor service is available the call is skipped and the page is reported as
      // unsuccessful.
      var client = Statics.ItsIModel.GetNetworkMonitorWCF();
      // With no client, the call is skipped and result stays OK, so the client check below must
      // come before the result check.
      client?.CreateMeasurement(ItsGuiAssurance.MeasurementName, lmdmParameters, Statics.UserCookie, out result);
      Mouse.OverrideCursor = null;
      if (client == null)
      {
        isSucces = false;
        return;
      }
      if (!result.Success)
      {
        isSucces = false;

        // NM-6779
        var firstLine = result.ErrorCodes[0].SimpleCode.ToString();
        var additionalInfo = GuiTranslation.Translate(result.ErrorCodes[0].ErrorText.ToString());
        // Only the first error code is shown: its simple code, a blank line, then its translated
        // text.
        var message = firstLine + "\r\n\r\n" + additionalInfo;

        DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
        return;
      }

      // Reached only when a client existed and creation succeeded.
      isSucces = true;
    }

    public override bool IsPreviousPageValid()
    {
      return true;
    }

    /// <summary>
    /// Copies the base page's priority, maximum time and message count into the parameters; the
    /// interval is not copied here because its setter already writes it.
    /// </summary>
    protected override void SetParams()
    {
      lmdmParameters.VlanPriority = this.Priority;
      lmdmParameters.MaximumTime = this.MaxTime;
      lmdmParameters.NumberOfMessages = this.NrMessages;
    }

    /// <summary>
    /// Loads interval and priority from the parameters, then replaces the priority with the service
    /// data handler's ServicePriority when one is found. MaxTime and NrMessages are always reset to
    /// 4 and 3.
    /// </summary>
    private void InitParams()
    {
      this.Interval = lmdmParameters.Interval;
      this.LmMode = false;
      this.Priority = lmdmParameters.VlanPriority;
      var service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(lmdmParameters.ServiceAddress);
      if (service != null)
      {
        if (service.GetDatahandler() is ServiceWizardDataHandler datahandler)
        {
          Priority = datahandler.ServicePriority;
        }
      }
      MaxTime = 4;
      NrMessages = 3;
    }
  }

  /// <summary>
  /// The collection feeds the view, and the dictionary indexes the same rows by element to block
  /// duplicates and allow lookup; both must be changed together.
  /// </summary>
  public class ResultViewControlVM<T> : BaseControl, IResultViewControlVM
    where T : ResultDetails
  {

    public ObservableCollection<ResultDetailRowTag<T>> AllResultDetails { get; private set; }
    private Dictionary<IElement, ResultDetailRowTag<T>> resultRowTags = new Dictionary<IElement, ResultDetailRowTag<T>>();


    public ResultViewControlVM()
    {
      AllResultDetails = new ObservableCollection<ResultDetailRowTag<T>>();

    }

    protected override void OnDispose()
    {

    }

    public void AddResultDetail(IElement element)
    {
      // Only elements that the model resolves as a GuiResult get a row.
      GuiResult guiResult = Statics.ItsIModel.ModelGetConfiguredElement<GuiResult>(element.ElementAddress);
      if (guiResult == null) { return; }

      // A repeated add is ignored, so no second row or subscription is made.
      if (resultRowTags.ContainsKey(element)) { return; }
      ResultDetailRowTag<T> newResultRowTag = new ResultDetailRowTag<T>(element, guiResult.ResultDetails);
      AllResultDetails.Add(newResultRowTag);
      resultRowTags.Add(element, newResultRowTag);

      // NM-9022
      MethodResult result = new MethodResult(MethodResult.OK);
      // The subscription follows adding the row; a failure is only logged and the row stays.
      Statics.ItsIModel.GetNetworkMonitorWCF()?.Subscribe(element.ElementAddress, NotificationProfile.AssuranceChanges, Statics.UserCookie, out result);
      if (!result.Success)
      {
        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "AddResultDetail error {0}", result);
      }

    }

    public void RemoveResultDetail(IElement element)
    {
      // Unknown elements are ignored, so nothing is unsubscribed for them.
      if (!resultRowTags.ContainsKey(element)) { return; }

      // NM-9022
      MethodResult result = new MethodResult(MethodResult.OK);
      Statics.ItsIModel.GetNetworkMonitorWCF()?.Unsubscribe(element.ElementAddress, NotificationProfile.AssuranceChanges, Statics.UserCookie, out result);
      if(!result.Success)
      {
        // NM-6779
        var firstLine = result.ErrorCodes[0].SimpleCode.ToString();
        var additionalInfo = GuiTranslation.Translate(result.ErrorCodes[0].ErrorText.ToString());
        var message = firstLine + "\r\n\r\n" + additionalInfo;

        // A failed unsubscribe is reported, but the row is still removed below.
        DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
      }

      AllResultDetails.Remove(resultRowTags[element]);
      resultRowTags.Remove(element);

    }

    public void UpdateResultDetail(IElement element)
    {
      if (!resultRowTags.ContainsKey(element)) { return; }

      // Refreshing is delegated to the row tag already held for the element.
      resultRowTags[element].UpdateResultDetailRow();
    }

    /// <summary>
    /// Unsubscribes every element, collects all failure messages into a single box, and then clears
    /// both stores whatever the outcome.
    /// </summary>
    public void RemoveAllResultDetails()
    {
      // NM-9022
      string messages = string.Empty;
      MethodResult result;
      foreach (var resRow in this.resultRowTags)
      {
        // Reset on each pass, because with no client the call is skipped and an earlier failure
        // would otherwise be reported again.
        result = new MethodResult(MethodResult.OK);
        Statics.ItsIModel.GetNetworkMonitorWCF()?.Unsubscribe(resRow.Key.ElementAddress, NotificationProfile.AssuranceChanges, Statics.UserCookie, out result);
        if (!result.Success)
        {
          // NM-6779
          var firstLine = result.ErrorCodes[0].SimpleCode.ToString();
          var additionalInfo = GuiTranslation.Translate(result.ErrorCodes[0].ErrorText.ToString());
          var message = firstLine + "\r\n\r\n" + additionalInfo;
          messages += message;
          messages += "\r\n\r\n";
        }
      }

      if (!string.IsNullOrEmpty(messages))
      {
        DXMessageBox.Show(Application.Current.MainWindow, messages, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
      }

      AllResultDetails.Clear();
      resultRowTags.Clear();
    }

  }


  public class LmResultViewControlVM : ResultViewControlVM<LmResultDetails>
  {

  }

  public class DmResultViewControlVM : ResultViewControlVM<DmResultDetails>
  {

  }


  /// <summary>
  /// Presents one measurement: a row built from the config data, a scheduler view, and a graph
  /// drawn through an ILmDmGraph.
  /// </summary>
  public class MeasurementViewControlVM : BaseControl, IMeasurementViewControlVM
  {
    private ILmDmMeasurementConfigData configData;

    public MeasurementSchedulerViewControlVM MeasurementSchedulerView
    {
      get { return measurementSchedulerView; }
      set { measurementSchedulerView = value; OnPropertyChanged("MeasurementSchedulerView"); }
    }

    public IGraphDefaultLayer MyGraphBase { get; private set; }

    public IScheduleConfigData ScheduleConfigData { get; private set; }

    public ObservableCollection<MeasurementViewRowTag> AllMeasurementParameters { get; private set; }
    #region Private
    private ILmDmGraph lmDmGraph;
    private GUIModel.Service service;
    private MeasurementSchedulerViewControlVM measurementSchedulerView;

    #endregion

    public MeasurementViewControlVM( ILmDmMeasurementConfigData configData)
    {
      AllMeasurementParameters = new ObservableCollection<MeasurementViewRowTag>();
      this.configData = configData;
    }
    /// <summary>
    /// Disposes the graph and detaches the handler; any exception is logged instead of being
    /// thrown.
    /// </summary>
    protected override void OnDispose()
    {
      try
      {
        MyGraphBase.Dispose();

        MyGraphBase.InitGraphModelDone -= Graph_InitGraphModelDone;
      }
      catch (Exception ex)
      {
        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
      }
    }

    /// <summary>
    /// Draws the graph once the graph model reports it is ready; errors are shown to the user and
    /// logged.
    /// </summary>
    private void Graph_InitGraphModelDone(object sender, EventArgs e)
    {
      try
      {
        lmDmGraph.DrawInitGraph();
        lmDmGraph.AddMeasurementInfo();


      }
      catch (Exception ex)
      {
        DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
        Logging.LogException(ex, KnownTracer.GUI);
      }

    }

    /// <summary>
    /// Calls on init of new page and on action based View
    /// </summary>
    public void InitControl(MeasurementParameters parameters, object scheduleConfigData, object graphVM)
    {
      // Returns at once when graphVM is not an IGraphDefaultLayer, leaving lmDmGraph and the other
      // fields unset.
      MyGraphBase = graphVM as IGraphDefaultLayer;
      if (MyGraphBase == null)
      {
        return;
      }
      // Subscribed before the early returns below, so drawing can still happen later when the
      // graph control appears.
      MyGraphBase.InitGraphModelDone += Graph_InitGraphModelDone;

      // The graph helper is resolved from the container with named arguments for the graph layer
      // and the config data.
      lmDmGraph = IoContainer.Container.GetInstanceOf<ILmDmGraph>(new Dictionary<string, object>
      {{"graphBase",MyGraphBase },{ "configData", configData } });

      // Must come before reading SelectedService, whose getter resolves the service from these
      // parameters.
      configData.MeasurementParameters = parameters;

      service = configData.SelectedService;

      // Without a service, no row and no scheduler view are created.
      if (service == null)
      { return; }
      var newMeasurementTag = new MeasurementViewRowTag(service, configData);
      AllMeasurementParameters.Add(newMeasurementTag);

      ScheduleConfigData = scheduleConfigData as IScheduleConfigData;
      if (ScheduleConfigData == null) { return; }
      this.MeasurementSchedulerView = new MeasurementSchedulerViewControlVM(service, ScheduleConfigData);

      // When no graph control exists yet, drawing is left to Graph_InitGraphModelDone.
      if (MyGraphBase.ItsGraphControl == null)
      {
        return;
      }

      lmDmGraph.DrawInitGraph();
      lmDmGraph.AddMeasurementInfo();
    }

    /// <summary>
    /// Relies on MeasurementSchedulerView, which InitControl creates only when both a service and
    /// schedule data are present.
    /// </summary>
    public void UpdateScheduleParameters(object scheduleConfigData)
    {
      ScheduleConfigData = scheduleConfigData as IScheduleConfigData;
      if (ScheduleConfigData == null)
      {
        return;
      }

      MeasurementSchedulerView.UpdateData(ScheduleConfigData);
    }

    /// <summary>
    /// Removes the graph model and detaches the handler; removeView also removes the graph view.
    /// </summary>
    public void ClearControl(bool removeView = false)
    {
      MyGraphBase.RemoveGraphModel();
      MyGraphBase.InitGraphModelDone -= Graph_InitGraphModelDone;
      if (removeView)
      {
        MyGraphBase.RemoveGraphView();
      }
    }



  }



  /// <summary>
  /// Wizard page for an Lm measurement, where the interval is chosen as a key of LmIntervalKvp
  /// rather than a number.
  /// </summary>
  public class LmWizardConfigMeasurePageVM : WizardConfigMeasurePageVM
  {
    private string lmInterval;
    private LmParameters lmdmParameters;
    private bool isSucces;
    public List<string> LmIntervalSelection
    {
      // Builds a new list from the dictionary keys on every read.
      get { return LmGuiAssurance.LmIntervalKvp.Keys.ToList(); }
    }
    public string Interval
    {
      get
      {
        return lmInterval;
      }
      set
      {
        // A null selection is ignored, so the stored interval is kept.
        if (value == null)
        {
          return;
        }
        lmInterval = value;
        OnPropertyChanged("Interval");
        if (LmGuiAssurance.LmIntervalKvp.ContainsKey(lmInterval))
        {
          lmdmParameters.Interval = LmGuiAssurance.LmIntervalKvp[lmInterval];
        }
        else
        {
          // A key that is not in the dictionary stores an interval of 1.
          lmdmParameters.Interval = 1;
        }
      }
    }
    public LmWizardConfigMeasurePageVM(IGuiAssurance gAss) : base(gAss)
    {
      lmdmParameters = ItsGuiAssurance.MeasurementParameters as LmParameters;

    }

    protected override void OnDispose()
    {


    }

    public override string DisplayName
    {
      get
      {
        return GuiTranslation.Translate("TitleWizardConfigMeasure", ModuleType.Wizard);
      }
    }

    public override bool IsValid()
    {
      // NM-4513 To avoid losing state of page here. Validation is performed in NextPage not here.
      return true;
    }

    public override bool IsSuccess()
    {
      return isSucces;
    }

    public override void LoadPage()
    {
      // NM-6926
      if (ItsGuiAssurance.IsPageContentLoaded(ItsGuiAssurance.GetWizardPageNumber(this.GetType().Name)))
      {
        return;
      }
      InitParams();
    }

    public override void PageLoaded()
    {
      // NM-6926
      ItsGuiAssurance.PageContentLoaded(ItsGuiAssurance.GetWizardPageNumber(this.GetType().Name), true);
      Mouse.OverrideCursor = null;
    }

    /// <summary>
    /// Same flow as the Dm page: stamp the summary type, create the measurement, and record success
    /// only when a client exists and the call succeeds.
    /// </summary>
    public override void NextPage()
    {
      MethodResult result = new MethodResult(MethodResult.OK);

      // NM-6559
      lmdmParameters.Summary.Type = ItsGuiAssurance.MeasurementType;

      Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
      var client = Statics.ItsIModel.GetNetworkMonitorWCF();
      // With no client, the call is skipped and result stays OK; the client check below reports
      // the failure.
      client?.CreateMeasurement(ItsGuiAssurance.MeasurementName, lmdmParameters, Statics.UserCookie, out result);
      Mouse.OverrideCursor = null;
      if (client == null)
      {
        isSucces = false;
        return;
      }
      if (!result.Success)
      {
        isSucces = false;

        // NM-6779
        var firstLine = result.ErrorCodes[0].SimpleCode.ToString();
        var additionalInfo = GuiTranslation.Translate(result.ErrorCodes[0].ErrorText.ToString());
        var message = firstLine + "\r\n\r\n" + additionalInfo;

        DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
        return;
      }

      isSucces = true;
    }

    public override bool IsPreviousPageValid()
    {
      return true;
    }

    protected override void SetParams()
    {
      lmdmParameters.VlanPriority = this.Priority;
      lmdmParameters.MaximumTime = this.MaxTime;
      lmdmParameters.NumberOfMessages = this.NrMessages;
    }

    private void InitParams()
    {
      // Unlike the Dm page, this returns early when the parameters are not LmParameters.
      if (lmdmParameters == null)
      {
        return;
      }

      // Picks the key at index 1, so LmIntervalKvp needs at least two keys; the setter writes the
      // matching value into the parameters.
      this.Interval = LmIntervalSelection[1];
      this.LmMode = true;
      this.Priority = lmdmParameters.VlanPriority;
      var service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(lmdmParameters.ServiceAddress);
      if (service != null)
      {
        if (service.GetDatahandler() is ServiceWizardDataHandler datahandler)
        {
          Priority = datahandler.ServicePriority;
        }
      }
      // MaxTime and NrMessages are always reset to 4 and 3 here, whatever the parameters held.
      MaxTime = 4;
      NrMessages = 3;
    }
  }

}
