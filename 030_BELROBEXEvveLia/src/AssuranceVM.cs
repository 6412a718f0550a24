/*
 * Runs the assurance mini app's screen: a table of measurements and a table of the followed
 * measurement's results, plus commands to create, delete, start, stop and schedule measurements
 * and to delete or export results. Load fills the measurement table from the model, then
 * subscribes to model notifications and to scheduler UI events. Assigning MeasurementRowFollowMe
 * is the central step: it highlights the row, refills the result table and installs the view
 * control that matches the measurement's runtime type. Start, stop and export call the network
 * monitor on background workers, and their completion handlers undo the busy indicator and wait
 * cursor. Two dictionaries map model elements to their rows, so adds, updates and deletes reported
 * by the model find the row to change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.LmDm;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Implements IViewModelUpdate so that Subscribe can register this instance with the model.
    /// ElementUpdated and ElementNameChanged may be entered from any thread and move their work
    /// onto the UI dispatcher before they touch the collections.
    /// </summary>
    public class AssuranceVM : MiniAppVM, IViewModelUpdate
    {
        /// <summary>
        /// Element of the measurement row that is currently highlighted. ClearElementSelection
        /// reads it to turn off the old highlight before ElementSelected highlights a new row.
        /// </summary>
        IElement meaurementSelected;
        IMeasurementViewControlVM measurementViewControl;
        IResultViewControlVM resultViewControl;
        /// <summary>
        /// Set by StartMeasureInternal and cleared in the start worker's completion handler. While
        /// it is set, CanStartMeasure, and so CanScheduleMeasurement, return false, which blocks a
        /// second start while a start call is still in flight.
        /// </summary>
        private bool measurementRunning;
        protected string Name { get; private set; }
        /// <summary>
        /// Rows for every measurement known to the model; each row is also registered in
        /// measurementRowTag, which AddElement checks so that the same element never gets two rows.
        /// </summary>
        public ObservableCollection<MeasurmentRowTag> AllMeasurements { get; private set; }
        public ObservableCollection<MeasurmentRowTag> AllMeasurementsSelection { get; private set; }

        public ObservableCollection<ResultRowTag> AllResults { get; private set; }
        /// <summary>
        /// Selected result rows. ResultSelectionChanged, CanDeleteResult, CanExportResult and
        /// ExportResult all read it, and ElementSelected and AddElement add to it.
        /// </summary>
        public ObservableCollection<ResultRowTag> AllResultsSelection { get; private set; }

        /// <summary>
        /// The setter raises the change notification on every assignment, even when the same
        /// instance is set again.
        /// </summary>
        public IMeasurementViewControlVM MeasurementViewControl
        {
            get { return measurementViewControl; }
            set
            {
                measurementViewControl = value;
                OnPropertyChanged("MeasurementViewControl");
            }
        }

        /// <summary>
        /// ResultSelectionChanged sets this to null first and then rebuilds it from the selected
        /// results; DeleteElement clears it when a measurement is removed.
        /// </summary>
        public IResultViewControlVM ResultViewControl
        {
            get { return resultViewControl; }
            set
            {
                resultViewControl = value;
                OnPropertyChanged("ResultViewControl");
            }
        }

        /// <summary>
        /// Created once in the constructor and handed to every MeasurementViewControl.InitControl
        /// call, so each measurement view draws into the same graph layer instance.
        /// </summary>
        public IMyGraphBase GraphBaseVM { get; set; }

        /// <summary>
        /// Maps a model element to its measurement row. AddElement uses it to skip duplicates, and
        /// UpdateElement, DeleteElement, ElementSelected and ClearElementSelection use it to find
        /// the row to change; lookups go through the key's own equality.
        /// </summary>
        private Dictionary<IElement, MeasurmentRowTag> measurementRowTag = new Dictionary<IElement, MeasurmentRowTag>();
        /// <summary>
        /// Same mapping for result rows. FillResultTable clears it together with AllResults, and a
        /// measurement deletion clears it as well, so it only holds results of the followed
        /// measurement.
        /// </summary>
        private Dictionary<IElement, ResultRowTag> resultRowTag = new Dictionary<IElement, ResultRowTag>();

        /// <summary>
        /// Creates the empty collections and merges the assurance resource dictionaries here, so
        /// the collections exist before Load or any model notification adds rows to them.
        /// </summary>
        public AssuranceVM(BELROBEX.GuiRD.IAppControlFactory mainFactory, IAppInterface appInterface) : base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_Assurance;

            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "MiniAppVM constructor {0}", MiniAppType);

            GraphBaseVM = new GraphDefaultLayerVM(true);

            InitTables();
            InitResources();
        }

        /// <summary>
        /// On a repeated load this returns at once, so the table is not filled again and the
        /// scheduler handlers are not attached twice. Filling before subscribing is harmless for
        /// overlaps: AddElement skips any element already in measurementRowTag, so an element that
        /// is both read here and later reported by the model keeps a single row.
        /// </summary>
        protected override bool Load(bool alreadyLoaded)
        {
            if (alreadyLoaded)
            {
                return true;
            }

            FillMeaurementTable();
            Subscribe();
            SubscribeScheduler();
            return true;
        }

        /// <summary>
        /// Exceptions thrown by the base disposal are logged at error level and not rethrown.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                base.OnDispose();
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, e.ToString());
            }
        }

        private void InitTables()
        {
            AllMeasurements = new ObservableCollection<MeasurmentRowTag>();
            AllMeasurementsSelection = new ObservableCollection<MeasurmentRowTag>();

            AllResults = new ObservableCollection<ResultRowTag>();
            AllResultsSelection = new ObservableCollection<ResultRowTag>();
        }

        /// <summary>
        /// Adds each registered assurance's wizard resource dictionary to the application's merged
        /// dictionaries. The Contains check keeps repeated construction of this view model from
        /// merging the same dictionary twice.
        /// </summary>
        private void InitResources()
        {
            ResourceDictionary rd = Application.Current.Resources;
            var dict = Statics.ItsIModel.GuiAssuranceFactory.GetAllAssurances();
            foreach (var pair in dict)
            {
                if (!rd.MergedDictionaries.Contains(pair.Value.WizardXamlResourceDict))
                {
                    rd.MergedDictionaries.Add(pair.Value.WizardXamlResourceDict);
                }
            }
        }

        #region Measurement table commands and methods

        ICommand createMeasurementCommand;

        /// <summary>
        /// Created on first access and then cached. No can-execute delegate is given, so
        /// RelayCommand treats the command as always enabled.
        /// </summary>
        public ICommand CreateMeasurementCommand
        {
            get
            {
                if (createMeasurementCommand == null)
                {
                    createMeasurementCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(

               (param) =>
               {
                   CreateMeaserement();
               }
               );
                }
                return createMeasurementCommand;
            }
        }

        /// <summary>
        /// Only opens the wizard; nothing here adds a row. AllMeasurements gains rows only through
        /// AddElement, when the model reports the new element through ProcessUnhandledAddedElements
        /// or when the table is filled at load.
        /// </summary>
        private void CreateMeaserement()
        {
            GuiBaseAssurance editMeasurement = new GuiBaseAssurance();
            editMeasurement.ModifyAction = false;
            var wizardVM = new WizardDialogViewModel(editMeasurement, Statics.Icon);
            wizardVM.ShowWindow(AppInterface.GetGuiMainWindow());
        }

        ICommand deleteMeasurementCommand;

        public ICommand DeleteMeasurementCommand
        {
            get
            {
                if (deleteMeasurementCommand == null)
                {
                    deleteMeasurementCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(

                        (param) =>
                        {
                            DeleteMeasurement();
                        },
                        (param) => CanDeleteMeasurement
                        );
                }
                return deleteMeasurementCommand;
            }
        }

        /// <summary>
        /// Enabled whenever any row is followed, whatever its type or status.
        /// </summary>
        private bool CanDeleteMeasurement
        {
            get
            {
                if (MeasurementRowFollowMe != null)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// After confirmation, first unschedules the measurement, then asks the network monitor to
        /// delete it. The row itself is not removed here; removal happens in DeleteElement when the
        /// model reports the deleted element.
        /// </summary>
        private void DeleteMeasurement()
        {
            MessageBoxResult res = DXMessageBox.Show(GuiRD.GuiTranslation.Translate("ASDeleteMeasurementText", ModuleType.MainApp),
                GuiRD.GuiTranslation.Translate("ASDeleteMeasurementQuestion", ModuleType.MainApp),
                MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (res == MessageBoxResult.OK)
            {
                MethodResult mr = new MethodResult(MethodResult.OK);

                Mouse.OverrideCursor = Cursors.Wait;


                MethodResult ms = MethodResult.OK;
                // Just to be sure, first unschedule
                if (Statics.IWCF_SCH != null)
                {
                    // A failed unschedule is logged at information level and does not stop the
                    // delete that follows.
                    Statics.IWCF_SCH.UnScheduleMeasurement(MeasurementRowFollowMe.ItsElement.ElementAddress, out ms);
                    if (!ms.Success)
                    {
                        // Expected if schedule was not defined
                        Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Unschedule the measurement {0}: it was not scheduled.", MeasurementRowFollowMe.ItsElement.ElementAddress);
                    }
                }

                // When no client is returned, no delete request is sent and no message is shown.
                INM_WCF_Client networkMonitor = Statics.ItsIModel.GetNetworkMonitorWCF(-1);



                if (networkMonitor != null)
                {
                    networkMonitor.DeleteMeasurement(MeasurementRowFollowMe.ItsElement.ElementAddress, Statics.UserCookie, out mr);

                    Mouse.OverrideCursor = null;
                    if (!mr.Success)
                    {
                        // Only the first error code is shown: its simple code, a blank line, then
                        // the translated error text.
                        string message = mr.ErrorCodes[0].SimpleCode.ToString() + "\r\n\r\n" + GuiRD.GuiTranslation.Translate(mr.ErrorCodes[0].ErrorText.ToString());
                        DXMessageBox.Show(Application.Current.MainWindow, message, GuiRD.GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }
        }
        #endregion

        #region Start/Stop Measure commands and methods
        /// <summary>
        /// The followed row. It is typed as ElementRowTag, so CanStartMeasure and CanStopMeasure
        /// check that it really is a MeasurmentRowTag before they read its status.
        /// </summary>
        private ElementRowTag measurementRowFollowMe;

        /// <summary>
        /// Setting a row stores it first, then highlights it through ElementSelected, loads the
        /// configured GuiMeasurement, refills the result table, loads its parameters and swaps in
        /// the view control of the matching assurance. Setting null, or a row without an element,
        /// only stores the value. UpdateElement assigns the property to itself to rerun this
        /// refresh.
        /// </summary>
        public ElementRowTag MeasurementRowFollowMe
        {
            get { return measurementRowFollowMe; }
            set
            {
                measurementRowFollowMe = value;
                if ((value != null) && (measurementRowFollowMe.ItsElement != null))
                {
                    ElementSelected(measurementRowFollowMe.ItsElement);

                    // When the model has no GuiMeasurement at this address, the result table and
                    // the view control are left as they were.
                    BELROBEX.GUIModel.GuiMeasurement measurement = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<BELROBEX.GUIModel.GuiMeasurement>(measurementRowFollowMe.ItsElement.ElementAddress);
                    if (measurement != null)
                    {
                        // The field already holds the new row at this point, so AddElement's
                        // parent check inside FillResultTable compares against the measurement
                        // that is now followed. FillResultTable also selects the last result,
                        // which fills the result view.
                        FillResultTable(measurement);
                        measurement.GetMeasurementParametersToModel();
                        // The lookup key is the runtime class name of the measurement, so every
                        // measurement subclass needs its own entry in the factory for a view to
                        // appear.
                        GuiAssurance guiAssurance = Statics.ItsIModel.GuiAssuranceFactory.FindAssuranceByElementType(measurement.GetType().Name);
                        if (guiAssurance != null)
                        {
                            if (MeasurementViewControl != null)
                            {
                                // The outgoing control is cleared before the assurance's control
                                // is installed and initialised with this measurement's parameters,
                                // schedule data and the shared graph layer.
                                MeasurementViewControl.ClearControl();
                            }

                            MeasurementViewControl = guiAssurance.MeasurementViewControl;
                            MeasurementViewControl.InitControl(measurement.MeasurementParameters, measurement.ScheduleConfigData, GraphBaseVM);

                            // The setter already raised this notification; raising it again after
                            // InitControl reports the control once it holds this measurement's
                            // data.
                            OnPropertyChanged("MeasurementViewControl");
                            // clear all selections in the measurements
                            AllMeasurementsSelection.Clear();
                            
                        }
                    }
                }
            }
        }

        ICommand startMeasureCommand;
        public ICommand StartMeasureCommand
        {
            get
            {
                if (startMeasureCommand == null)
                {
                    startMeasureCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(

                        (param) =>
                        {
                            StartMeasure();
                        },
                        (param) => CanStartMeasure
                        );
                }
                return startMeasureCommand;
            }
        }

        /// <summary>
        /// True only for a followed MeasurmentRowTag whose status is Idle while no start call is
        /// pending. A row in Running or ConnectionLost status gives false, as does any row while
        /// measurementRunning is set.
        /// </summary>
        private bool CanStartMeasure
        {
            get
            {
                if (MeasurementRowFollowMe == null)
                {
                    return false;
                }

                if (!(measurementRowFollowMe is MeasurmentRowTag))
                {
                    return false;
                }

                if (measurementRunning)
                {
                    return false;
                }

                return (MeasurementRowFollowMe as MeasurmentRowTag).MeasurementStatus == MeasurementStatus.Idle;
            }
        }

        /// <summary>
        /// Creates a new BackgroundWorker on each call. The flag, busy indicator and wait cursor
        /// set here are all reset in BgWorkerStartMeasure_RunWorkerCompleted.
        /// </summary>
        private void StartMeasureInternal()
        {
            measurementRunning = true;
            // The busy text is padded with five spaces on each side.
            BusyIndicatorBusyContent = "     " + GuiRD.GuiTranslation.Translate("ASStartingMeasurement", ModuleType.MainApp) + "     ";
            BusyIndicatorIsBusy = true;
            Mouse.OverrideCursor = Cursors.Wait;
            BackgroundWorker bgWorker1 = new BackgroundWorker();
            bgWorker1.DoWork += new DoWorkEventHandler(BgWorkerStartMeasure_DoWork);
            bgWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgWorkerStartMeasure_RunWorkerCompleted);
            bgWorker1.RunWorkerAsync();
        }

        private void StartMeasure()
        {


            if (DXMessageBox.Show(GuiRD.GuiTranslation.Translate("ASStartMeasurementText", ModuleType.MainApp),
                GuiRD.GuiTranslation.Translate("ASStartMeasurementQuestion", ModuleType.MainApp),
                MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                StartMeasureInternal();
            }
        }

        /// <summary>
        /// Runs on a worker thread. When no network monitor client is returned, e.Result stays
        /// null, and the completion handler then has nothing to report.
        /// </summary>
        private void BgWorkerStartMeasure_DoWork(object sender, DoWorkEventArgs e)
        {
            MethodResult mr = MethodResult.OK;

            INM_WCF_Client networkMonitor = Statics.ItsIModel.GetNetworkMonitorWCF(-1);
            if (networkMonitor != null)
            {
                networkMonitor.StartMeasurement(MeasurementRowFollowMe.ItsElement.ElementAddress, Statics.UserCookie, out mr);
                e.Result = mr;
            }
        }

        /// <summary>
        /// A dialog appears when the result failed or when it succeeded with warnings; a null
        /// result shows nothing.
        /// </summary>
        private void ShowErrors(MethodResult result, string action = "")
        {
            if ((result != null) && (!result.Success || result.HasWarnings))
            {
                ShowError showError = new ShowError(result, action);
                showError.Show(true);
            }
        }

        /// <summary>
        /// When DoWork threw, e.Error is set and reading e.Result would throw, so null is passed to
        /// ShowErrors and the exception is not shown.
        /// </summary>
        private void BgWorkerStartMeasure_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            BusyIndicatorBusyContent = string.Empty;
            BusyIndicatorIsBusy = false;
            Mouse.OverrideCursor = null;


            ShowErrors(e.Error == null ? e.Result as MethodResult : null);

            measurementRunning = false;
            // Asks WPF to re-evaluate CanExecute at once, so the start and schedule buttons are
            // enabled again without waiting for the next user input.
            CommandManager.InvalidateRequerySuggested();

        }

        ICommand scheduleMeasureCommand;
        public ICommand ScheduleMeasureCommand
        {
            get
            {
                if (scheduleMeasureCommand == null)
                {
                    scheduleMeasureCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(
                        (param) =>
                        {
                            ScheduleMeasurementPage();
                        },
                        (param) => CanScheduleMeasurement
                        );
                }
                return scheduleMeasureCommand;
            }
        }

        /// <summary>
        /// Scheduling follows the same rule as starting: only an idle measurement with no start
        /// call pending.
        /// </summary>
        private bool CanScheduleMeasurement
        {
            get
            {
                return CanStartMeasure;
            }
        }

        /// <summary>
        /// Attached to the schedule window's PreOKButtonEvent. It validates the dialog, builds the
        /// time info, schedules through the scheduler client, copies the dialog values into the
        /// measurement's schedule data, reads back the next planned start and updates the row and
        /// the model.
        /// </summary>
        private void OkEventHandler(object sender, EventArgs e)
        {
            ToolWindowViewModel t = sender as ToolWindowViewModel;
            if (t != null)
            {
                AssuranceScheduleMeasurementVM ae = t.ItsContent as AssuranceScheduleMeasurementVM;
                if (ae != null)
                {
                    // Invalid input sets ParametersInvalidated and returns before anything is
                    // scheduled; the loop in ScheduleMeasurementPage reads that flag and shows the
                    // window again.
                    if (!ae.IsValid)
                    {
                        ae.ParametersInvalidated = true;
                        DXMessageBox.Show(Application.Current.MainWindow, "Invalid Time Configuration (check configured start time and time interval). The measurement is not scheduled", "Error", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }

                    MethodResult mr = MethodResult.OK;

                    // Configure periodic instructions
                    WCFAppSchedulerTimeInfo tInfo = new WCFAppSchedulerTimeInfo(-1);
                    tInfo.StartTime = ae.StartTime;
                    // For a one-off schedule only StartTime is filled in; the repeat count and the
                    // interval are set only for a periodic one.
                    if (ae.PeriodicChecked)
                    {
                        // Repeating forever is passed to the scheduler as -1; otherwise the
                        // configured count of repeats is passed.
                        tInfo.NumberRepeats = ae.RepeatingForever ? -1 : ae.ConfiguredRepeats;
                        // Built from days, hours, minutes and seconds: for example 0, 1, 30, 0
                        // gives an interval of 90 minutes.
                        tInfo.TimeSpan = new TimeSpan(ae.ConfiguredTimeIntervalDays,
                            ae.ConfiguredTimeIntervalHours,
                            ae.ConfiguredTimeIntervalMins,
                            ae.ConfiguredTimeIntervalSecs);
                    }

                    if (mr.Success)
                    {
                        Address measurement = MeasurementRowFollowMe.ItsElement.ElementAddress;
                        Statics.IWCF_SCH.ScheduleMeasurement(measurement, tInfo, out mr);
                        bool res = mr.Success;


                        string message =
                            string.Format("The measurement '{0}' is {1} scheduled.",
                                ae.MeasurementName,
                                res ? "successfully" : "NOT");

                        if (mr.Success)
                        {
                            // On success, the dialog's values are copied into the measurement's
                            // schedule data and the view control is updated with them.
                            BELROBEX.GUIModel.GuiMeasurement m = MeasurementRowFollowMe.ItsElement as BELROBEX.GUIModel.GuiMeasurement;
                            if (m != null)
                            {
                                m.ScheduleConfigData.ScheduleActive = true;
                                m.ScheduleConfigData.StartTime = ae.StartTime;
                                m.ScheduleConfigData.PeriodicChecked = ae.PeriodicChecked;
                                m.ScheduleConfigData.RepeatingForever = ae.RepeatingForever;
                                m.ScheduleConfigData.ConfiguredRepeats = ae.ConfiguredRepeats;
                                m.ScheduleConfigData.ConfiguredTimeIntervalDays = ae.ConfiguredTimeIntervalDays;
                                m.ScheduleConfigData.ConfiguredTimeIntervalHours = ae.ConfiguredTimeIntervalHours;
                                m.ScheduleConfigData.ConfiguredTimeIntervalMins = ae.ConfiguredTimeIntervalMins;
                                m.ScheduleConfigData.ConfiguredTimeIntervalSecs = ae.ConfiguredTimeIntervalSecs;
                                MeasurementViewControl.UpdateScheduleParameters(m.ScheduleConfigData);
                            }

                            // Reads back what the scheduler stored; its StartTime is the next
                            // planned run, which is appended to the message and stored on both the
                            // row and the model.
                            WCFAppSchedulerTimeInfo timeInfoAfter = Statics.IWCF_SCH.RetrieveScheduledMeasurement(measurement, out mr);
                            if(timeInfoAfter != null)
                            {
                                message += string.Format(" Next Measurement planned for {1}", measurement, timeInfoAfter.StartTime);
                                MeasurmentRowTag r = AllMeasurements.First(row => row.ItsElement.ElementAddress.Equals(measurement));
                                if (r != null)
                                {
                                    // A new schedule starts its run count at zero and clears the
                                    // last scheduled start.
                                    m.ScheduleConfigData.MeasurementScheduledNumRuns = 0;
                                    m.ScheduleConfigData.LastScheduledStartDateTime = null;
                                    if (!ae.RepeatingForever)
                                    {
                                        // The expected number of runs is ConfiguredRepeats + 1 for
                                        // a periodic schedule and 1 for a one-off run; for example
                                        // 3 repeats give 4. Repeating forever stores -1.
                                        // ScheduledMeasurementTriggerStatsByScheduler marks the
                                        // schedule Completed once the scheduler reports as many
                                        // occurrences as this initial count.
                                        r.MeasurementScheduledNumRunsInit = ae.PeriodicChecked ? ae.ConfiguredRepeats + 1 : 1;
                                        m.ScheduleConfigData.MeasurementScheduledNumRunsInit = ae.PeriodicChecked ? ae.ConfiguredRepeats + 1 : 1;
                                    }
                                    else
                                    {
                                        r.MeasurementScheduledNumRunsInit = -1;
                                        m.ScheduleConfigData.MeasurementScheduledNumRunsInit = -1;
                                    }
                                    r.MeasurementIsScheduled = timeInfoAfter.StartTime.ToString();
                                    m.ScheduleConfigData.MeasurementIsScheduled = timeInfoAfter.StartTime.ToString();
                                }
                            }
                            MeasurementViewControl.UpdateScheduleParameters(m.ScheduleConfigData);
                        }
                        // The message is shown whether or not scheduling succeeded; its text
                        // states which.
                        DXMessageBox.Show(Application.Current.MainWindow, message, "Scheduled?", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        DXMessageBox.Show(Application.Current.MainWindow, "Scheduler unreachable", "connectivity", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }
        }

        public bool ScheduleInfoReady { get; set; }

        /// <summary>
        /// The name falls back to "SelectedMeasurement" when the followed row is not a
        /// MeasurmentRowTag or its element is not a GuiMeasurement.
        /// </summary>
        private void ScheduleMeasurementPage()
        {
            MethodResult mr = MethodResult.OK;
            string measurementName = "SelectedMeasurement";
            MeasurmentRowTag m = MeasurementRowFollowMe as MeasurmentRowTag;
            if (m != null)
            {
                GuiMeasurement gm = m.ItsElement as GuiMeasurement;
                if (gm != null)
                {
                    measurementName = gm.Name;
                }
            }

            AssuranceScheduleMeasurementVM alpha = new AssuranceScheduleMeasurementVM(measurementName);
            ToolWindowViewModel t = new ToolWindowViewModel(GuiRD.GuiTranslation.Translate("ASCreateScheduledMeasurementContent", ModuleType.MainApp), alpha, Statics.Icon);
            t.AddButtonsLevel(GuiRD.GuiTranslation.Translate("ASSchedule", ModuleType.MainApp), true, true, "Cancel", true, true);

            // The handler is attached once; later reshows of the same window reuse it.
            t.PreOKButtonEvent += OkEventHandler;
            t.ShowWindow(Statics.MainWindow);
            // Checked after ShowWindow returns. Each time OkEventHandler rejected the input, the
            // flag is reset and the same window is shown again with the same dialog model, so the
            // values already entered remain.
            while (alpha.ParametersInvalidated)
            {
                alpha.ParametersInvalidated = false;
                t.ShowWindow(Statics.MainWindow);
            }
        }

        ICommand stopMeasureCommand;
        public ICommand StopMeasureCommand
        {
            get
            {
                if (stopMeasureCommand == null)
                {
                    stopMeasureCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(

                        (param) =>
                        {
                            StopMeasure();
                        },
                        (param) => CanStopMeasure
                        );
                }
                return stopMeasureCommand;
            }
        }

        /// <summary>
        /// Stopping is allowed only for a followed MeasurmentRowTag whose status is Running or
        /// ConnectionLost. Unlike starting, measurementRunning is not checked here.
        /// </summary>
        private bool CanStopMeasure
        {
            get
            {
                if (MeasurementRowFollowMe == null)
                {
                    return false;
                }

                if (!(measurementRowFollowMe is MeasurmentRowTag))
                {
                    return false;
                }

                MeasurmentRowTag row = MeasurementRowFollowMe as MeasurmentRowTag;
                return (row.MeasurementStatus == MeasurementStatus.Running) || (row.MeasurementStatus == MeasurementStatus.ConnectionLost);
            }
        }

        private void StopMeasure()
        {
            if (DXMessageBox.Show(GuiRD.GuiTranslation.Translate("ASStopMeasurementText", ModuleType.MainApp),
                GuiRD.GuiTranslation.Translate("ASStopMeasurementQuestion", ModuleType.MainApp),
                MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                BackgroundWorker bgWorkerStopMeasure = new BackgroundWorker();
                bgWorkerStopMeasure.DoWork += new DoWorkEventHandler(BgWorkerStopMeasure_DoWork);
                bgWorkerStopMeasure.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgWorkerStopMeasure_RunWorkerCompleted);
                // The worker starts before the busy indicator is set; the indicator is shown only
                // when the row's status is not Idle.
                bgWorkerStopMeasure.RunWorkerAsync();

                if ((MeasurementRowFollowMe as MeasurmentRowTag).MeasurementStatus != MeasurementStatus.Idle)
                {
                    BusyIndicatorBusyContent = "      " + GuiRD.GuiTranslation.Translate("ASStoppingMeasurement", ModuleType.MainApp) + "      ";
                    BusyIndicatorIsBusy = true;
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread; without a network monitor client e.Result stays null.
        /// </summary>
        private void BgWorkerStopMeasure_DoWork(object sender, DoWorkEventArgs e)
        {
            MethodResult mr = MethodResult.OK;

            INM_WCF_Client networkMonitor = Statics.ItsIModel.GetNetworkMonitorWCF(-1);
            if (networkMonitor != null)
            {
                networkMonitor.StopMeasurement(MeasurementRowFollowMe.ItsElement.ElementAddress, Statics.UserCookie, out mr);
                e.Result = mr;
            }
        }

        /// <summary>
        /// Hides the busy indicator even when StopMeasure never showed it, and resets the cursor
        /// only after any error message has been closed.
        /// </summary>
        private void BgWorkerStopMeasure_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BusyIndicatorIsBusy = false;
            BusyIndicatorBusyContent = string.Empty;

            // If no network monitor client is available or DoWork failed, there is no result
            // and no message is shown.
            MethodResult stopResult = e.Error == null ? e.Result as MethodResult : null;
            if ((stopResult != null) && !stopResult.Success)
            {
                string message = stopResult.ErrorCodes[0].SimpleCode.ToString() + "\r\n\r\n" + GuiRD.GuiTranslation.Translate(stopResult.ErrorCodes[0].ErrorText.ToString());
                DXMessageBox.Show(Application.Current.MainWindow, message,
                    GuiRD.GuiTranslation.Translate("TitleActionFailed"),
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            Mouse.OverrideCursor = null;
        }
        #endregion

        #region Result table
        public ICommand ResultSelectionChangedCommand
        {
            // Created on first access. ElementSelected also runs it directly after adding a result
            // to the selection.
            get { return resultSelectionChangedCommand ?? (resultSelectionChangedCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ResultSelectionChanged)); }
        }

        private ICommand resultSelectionChangedCommand;

        /// <summary>
        /// For each selected result, the detail is loaded into the model, and the first result
        /// whose runtime type has a registered assurance decides which result control is used.
        /// Every later result is added to that same control. When no result resolves,
        /// ResultViewControl stays null.
        /// </summary>
        private void ResultSelectionChanged()
        {
            // Clearing first means the next resolvable result chooses the control again instead of
            // reusing the one from the previous selection.
            ResultViewControl = null;
            try
            {
                foreach (ElementRowTag result in AllResultsSelection)
                {
                    GuiResult resultModel = BELROBEX.GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GuiResult>(result.ItsElement.ElementAddress);
                    if (resultModel != null)
                    {
                        resultModel.GetNmResultDetailToModel();
                        if (ResultViewControl == null)
                        {
                            GuiAssurance guiAssurance = Statics.ItsIModel.GuiAssuranceFactory.FindAssuranceByElementType(resultModel.GetType().Name);
                            if (guiAssurance != null)
                            {
                                ResultViewControl = guiAssurance.ResultViewControl;
                            }
                        }

                        if (ResultViewControl != null)
                        {
                            ResultViewControl.AddResultDetail(resultModel);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops the loop and is logged at debug level, leaving the control
                // with only the results added so far.
                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "ResultSelectionChanged error {0}", e.Message);
            }
        }

        ICommand deleteResultCommand;
        public ICommand DeleteResultCommand
        {
            get
            {
                if (deleteResultCommand == null)
                {
                    deleteResultCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(

                        (param) =>
                        {
                            DeleteResult();
                        },
                        (param) => CanDeleteResult
                        );
                }
                return deleteResultCommand;
            }
        }

        /// <summary>
        /// Enabled when at least one selected result has HasStopped set; in a mixed selection of
        /// running and stopped results only the stopped ones are deleted.
        /// </summary>
        private bool CanDeleteResult
        {
            get
            {
                if (AllResultsSelection.Count > 0)
                {
                    return AllResultsSelection.Any(a => a.HasStopped == true);
                }

                return false;
            }
        }

        private void DeleteResult()
        {
            MessageBoxResult res = DXMessageBox.Show(GuiRD.GuiTranslation.Translate("ASDeleteResultText", ModuleType.MainApp),
                GuiRD.GuiTranslation.Translate("ASDeleteResultQuestion", ModuleType.MainApp),
                MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (res == MessageBoxResult.OK)
            {
                MethodResult mr = new MethodResult(MethodResult.OK);
                // Loops over a copy made with ToList, so changes to AllResultsSelection during the
                // remote calls cannot disturb the enumeration. Rows are not removed here;
                // DeleteElement removes them when the model reports the deletion.
                foreach (ElementRowTag r in AllResultsSelection.Where(a => a.HasStopped == true).ToList())
                {
                    // Set on every pass because a failure resets the cursor before its message
                    // box; the cursor is reset once more after the loop.
                    Mouse.OverrideCursor = Cursors.Wait;
                    INM_WCF_Client networkMonitor = Statics.ItsIModel.GetNetworkMonitorWCF(-1);
                    if (networkMonitor != null)
                    {
                        // Each result is deleted with its own call; a failure shows its first
                        // error code and the loop goes on with the next result.
                        networkMonitor.DeleteMeasurementResult(r.ItsElement.ElementAddress, Statics.UserCookie, out mr);
                        if (!mr.Success)
                        {
                            Mouse.OverrideCursor = null;
                            string message = mr.ErrorCodes[0].SimpleCode.ToString() + "\r\n\r\n" + GuiRD.GuiTranslation.Translate(mr.ErrorCodes[0].ErrorText.ToString());
                            DXMessageBox.Show(Application.Current.MainWindow, message, GuiRD.GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                }
                Mouse.OverrideCursor = null;
            }
        }

        ICommand exportResultCommand;
        public ICommand ExportResultCommand
        {
            get
            {
                if (exportResultCommand == null)
                {
                    exportResultCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(

                        (param) =>
                        {
                            ExportResult();
                        },
                        (param) => CanExportResult
                        );
                }
                return exportResultCommand;
            }
        }

        /// <summary>
        /// Enabled for any non-empty selection, stopped or not.
        /// </summary>
        private bool CanExportResult
        {
            get
            {
                return AllResultsSelection.Count > 0;
            }
        }

        /// <summary>
        /// Needs a followed measurement. The addresses of every selected result, together with the
        /// measurement's address, go to BWExportMeasurementResults, and BwDoneEvent reports back to
        /// BgWorkerExportResult_RunWorkerCompleted, which clears the busy indicator and cursor set
        /// here.
        /// </summary>
        private void ExportResult()
        {
            if ((MeasurementRowFollowMe == null) || (MeasurementRowFollowMe.ItsElement == null))
            {
                return;
            }

            List<Address> selectedRecords = new List<Address>();

            BusyIndicatorBusyContent = "     " + GuiRD.GuiTranslation.Translate("ASExportMeasurementBusy", ModuleType.MainApp) + "     ";
            BusyIndicatorIsBusy = true;
            Mouse.OverrideCursor = Cursors.Wait;
            foreach (ElementRowTag result in AllResultsSelection)
            {
                selectedRecords.Add(result.ItsElement.ElementAddress);
            }
            BWExportMeasurementResults bwExport = new BWExportMeasurementResults(MeasurementRowFollowMe.ItsElement.ElementAddress, selectedRecords);
            bwExport.BwDoneEvent += BgWorkerExportResult_RunWorkerCompleted;
            bwExport.RunWorkerAsync();
        }

        /// <summary>
        /// Resets the busy indicator and cursor first in every case. When the arguments are not
        /// MeasurementResultsExportEventArgs nothing else happens; a failed result shows its first
        /// error code; otherwise the exported bytes go to WriteFile.
        /// </summary>
        private void BgWorkerExportResult_RunWorkerCompleted(object sender, EventArgs e)
        {
            MeasurementResultsExportEventArgs exportArgs = e as MeasurementResultsExportEventArgs;

            BusyIndicatorBusyContent = string.Empty;
            BusyIndicatorIsBusy = false;
            Mouse.OverrideCursor = null;

            if (exportArgs != null)
            {
                if (!exportArgs.Result.Success)
                {
                    string message = exportArgs.Result.ErrorCodes[0].SimpleCode.ToString() + "\r\n\r\n" + GuiRD.GuiTranslation.Translate(exportArgs.Result.ErrorCodes[0].ErrorText.ToString());
                    DXMessageBox.Show(Application.Current.MainWindow, message, GuiRD.GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                WriteFile(exportArgs.MeasurementAddress, exportArgs.MeasurementResultsExports);
            }
        }

        /// <summary>
        /// Asks for a target path with the default name; cancelling returns without writing. The
        /// bytes are written unchanged, and FileMode.Create overwrites an existing file. An open or
        /// write failure shows an error box and skips the success message.
        /// </summary>
        private void WriteFile(Address measurementAddress, byte[] data)
        {
            // Get the default file name
            string defaultFileName = GetDefaultCsvFileName(measurementAddress);

            // Configure save file dialog 
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = defaultFileName; // Default file name
            dlg.DefaultExt = ".csv"; // Default file extension
            dlg.Filter = "CSV files|*.csv"; // Filter files by extension

            // Show save file dialog box
            bool? result = dlg.ShowDialog();
            // ShowDialog returns false or null when the dialog is cancelled or closed.
            if (!result.HasValue || !result.Value)
            {
                return;
            }
            string fullExportReportPath;
           
            fullExportReportPath = dlg.FileName;

            try
            {
                // BinaryWriter.Write with a byte array writes the raw bytes with no length prefix,
                // so the file holds exactly the exported data.
                using (BinaryWriter writer = new BinaryWriter(File.Open(fullExportReportPath, FileMode.Create)))
                {
                    writer.Write(data);
                }
            }
            catch (Exception exception)
            {
                DXMessageBox.Show(
                   Application.Current.MainWindow,
                   string.Format(GuiRD.GuiTranslation.Translate("FailedSaveCSV", ModuleType.Download), exception.Message),
                   GuiRD.GuiTranslation.Translate("Error"),
                   MessageBoxButton.OK,
                   MessageBoxImage.Hand);
                return;
            }

            DXMessageBox.Show(
                Application.Current.MainWindow,
                string.Format(GuiRD.GuiTranslation.Translate("SavedCSV", ModuleType.Download), fullExportReportPath),
                GuiRD.GuiTranslation.Translate("Success"),
                MessageBoxButton.OK,
                MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Uses local time in the pattern MeasurementResults-name_year-month-day_hour h
        /// minute.second.csv; for example month 3 becomes 03, and hour 9, minute 5, second 7 become
        /// 09h05.07.
        /// </summary>
        private string GetDefaultCsvFileName(Address measurementAddress)
        {
            DateTime now = DateTime.Now;
            return string.Format("MeasurementResults-{0}_{1:0000}-{2:00}-{3:00}_{4:00}h{5:00}.{6:00}.csv", measurementAddress.Name, now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
        }
        #endregion

        #region ElementAddressTypes
        /// <summary>
        /// Off the UI thread, the two-argument overload is queued with the element's parent and the
        /// element, and the method returns. On the UI thread it calls that overload directly; that
        /// overload only writes a log line.
        /// </summary>
        public void ElementNameChanged(IElement element)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "ASS miniapp: ElementNameChanged {0}", element.ElementAddress);
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    (ElementNameChangedDelegate)ElementNameChanged, element.Parent, new object[] { element });
                return;
            }

            ElementNameChanged(element.Parent, element);
        }

        /// <summary>
        /// With Statics.UnitTesting set, the update runs at once on the calling thread and the
        /// dispatcher check is skipped.
        /// </summary>
        public void ElementUpdated(IElement element)
        {
            if (Statics.UnitTesting)
            {
                UpdateElement(element.Parent, element);
            }
            else
            {
                // Calls from other threads are queued on the UI dispatcher. Calls on the UI
                // thread are applied directly.
                if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                        (UpdateElementDelegate)UpdateElement, element.Parent, new object[] { element });
                }
                else
                {
                    UpdateElement(element.Parent, element);
                }
            }
        }
        #endregion

        /// <summary>
        /// Registers this view model with the model under the assurance elements profile; Load
        /// calls it only on the first load, and UnSubscribe undoes it.
        /// </summary>
        public void Subscribe()
        {
            BELROBEX.GUIModel.Statics.ItsIModel.SubscribeViewModel(BELROBEX.GUIModel.SubscriptionProfile.AssuranceElements, this);
        }

        public void UnSubscribe()
        {
            BELROBEX.GUIModel.Statics.ItsIModel.UnsubscribeViewModel(BELROBEX.GUIModel.SubscriptionProfile.AssuranceElements, this);
        }

        /// <summary>
        /// The assurance mini app shows no log lines.
        /// </summary>
        public void AddLogLine(string time, string user, string address, string text)
        {
        }
        /// <summary>
        /// Called by the scheduler client when a scheduled run starts. It records the outcome and
        /// the next planned start on both the row and the model. Nothing is done if the measurement
        /// is not in the table.
        /// </summary>
        private void MeasurementStartedByScheduler(SCH_WCF_Command_MeasurementStarted_Object data)
        {
            MethodResult mr = MethodResult.OK;
            // Matched by address equality; a measurement without a row is ignored.
            MeasurmentRowTag r = AllMeasurements.FirstOrDefault(row => row.ItsElement.ElementAddress.Equals(data.Measurement));
            if (r != null)
            {
                (r.ItsElement as BELROBEX.GUIModel.GuiMeasurement).ScheduleConfigData.LastScheduledStartOk = data.IsStarted;
                (r.ItsElement as BELROBEX.GUIModel.GuiMeasurement).ScheduleConfigData.LastScheduledStartDateTime = data.DateTime;
                // When the scheduler call fails, the shown schedule state is left as it was. A
                // null result with a successful call means nothing more is planned, and the row
                // shows its empty schedule text.
                WCFAppSchedulerTimeInfo timeInfoAfter = Statics.IWCF_SCH.RetrieveScheduledMeasurement(data.Measurement, out mr);
                if (mr.Success)
                {
                    if (timeInfoAfter == null)
                    {
                        r.MeasurementIsScheduled = r.EmptyScheduleInfo;
                        (r.ItsElement as BELROBEX.GUIModel.GuiMeasurement).ScheduleConfigData.MeasurementIsScheduled = r.EmptyScheduleInfo;
                    }
                    else
                    {
                        r.MeasurementIsScheduled = timeInfoAfter.StartTime.ToString();
                        (r.ItsElement as BELROBEX.GUIModel.GuiMeasurement).ScheduleConfigData.MeasurementIsScheduled = timeInfoAfter.StartTime.ToString();
                    }
                }
                // The schedule data is pushed into the current view control whenever one exists.
                if (MeasurementViewControl != null)
                {
                    MeasurementViewControl.UpdateScheduleParameters((r.ItsElement as BELROBEX.GUIModel.GuiMeasurement).ScheduleConfigData);
                }
            }
        }

        /// <summary>
        /// Stores the expected and actual run counts on the row and the model. When the two counts
        /// are equal, for example 4 expected and 4 done, the schedule is marked Completed without
        /// asking the scheduler. Otherwise the next start is read back, and here the choice depends
        /// only on whether timeInfoAfter is null.
        /// </summary>
        private void ScheduledMeasurementTriggerStatsByScheduler(SCH_WCF_Command_ScheduledMeasurementTriggerStats_Object data)
        {
            MethodResult mr = MethodResult.OK;
            MeasurmentRowTag r = AllMeasurements.FirstOrDefault(row => row.ItsElement.ElementAddress.Equals(data.Measurement));
            if (r != null)
            {
                r.MeasurementScheduledNumRunsInit = data.NumOccurInit;
                (r.ItsElement as BELROBEX.GUIModel.GuiMeasurement).ScheduleConfigData.MeasurementScheduledNumRuns = data.NumOccur;
                (r.ItsElement as BELROBEX.GUIModel.GuiMeasurement).ScheduleConfigData.MeasurementScheduledNumRunsInit = data.NumOccurInit;
                if (data.NumOccurInit == data.NumOccur)
                {
                    r.MeasurementIsScheduled = "Completed";
                    (r.ItsElement as BELROBEX.GUIModel.GuiMeasurement).ScheduleConfigData.MeasurementIsScheduled = "Completed";
                }
                else
                {
                    WCFAppSchedulerTimeInfo timeInfoAfter = Statics.IWCF_SCH.RetrieveScheduledMeasurement(data.Measurement, out mr);
                    if (timeInfoAfter == null)
                    {
                        r.MeasurementIsScheduled = r.EmptyScheduleInfo;
                        (r.ItsElement as BELROBEX.GUIModel.GuiMeasurement).ScheduleConfigData.MeasurementIsScheduled = r.EmptyScheduleInfo;
                    }
                    else
                    {
                        r.MeasurementIsScheduled = timeInfoAfter.StartTime.ToString();
                        (r.ItsElement as BELROBEX.GUIModel.GuiMeasurement).ScheduleConfigData.MeasurementIsScheduled = timeInfoAfter.StartTime.ToString();
                    }
                }
                if (MeasurementViewControl != null)
                {
                    MeasurementViewControl.UpdateScheduleParameters((r.ItsElement as BELROBEX.GUIModel.GuiMeasurement).ScheduleConfigData);
                }
            }
        }

        /// <summary>
        /// Handlers are attached only when the scheduler client is the concrete SCH_WCF_Client;
        /// otherwise no scheduler events reach this view model.
        /// </summary>
        private void SubscribeScheduler()
        {

            SCH_WCF_Client prot = Statics.IWCF_SCH as SCH_WCF_Client;
            if (prot != null)
            {
                prot.MeasurementStartedUIEvent += MeasurementStartedByScheduler;
                prot.ScheduledMeasurementTriggerStatsUIEvent += ScheduledMeasurementTriggerStatsByScheduler;
            }
        }

        /// <summary>
        /// Calls AddElement with the default selectElement of true, so a newly reported measurement
        /// becomes the followed row and a newly reported result becomes the only selected result.
        /// </summary>
        protected override void ProcessUnhandledAddedElements(List<AddedElementsData> unhandledAddedElements)
        {
            foreach (AddedElementsData addedElementsData in unhandledAddedElements)
            {
                foreach (IElement childElement in addedElementsData.ChildElements)
                {
                    AddElement(addedElementsData.ParentElement, childElement);
                }
            }
        }

        /// <summary>
        /// Only measurement and result addresses are handled; every other address type is ignored.
        /// </summary>
        private void AddElement(IElement parentElement, IElement childElement, bool selectElement = true)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "ASS VM AddElement {0} {1}", childElement.ElementAddress, childElement.ElementStatus);

            switch (childElement.ElementAddress.AddressType)
            {
                // Measurement
                case AddressType.MeasurementAddress:

                    GuiMeasurement m = childElement as GuiMeasurement;
                    // The description is looked up under "AssuranceName" followed by the
                    // measurement's summary type in the wizard module's translations.
                    string measurementInfo = m != null ? GuiRD.GuiTranslation.Translate("AssuranceName" + m.MeasurementParameters.Summary.Type, ModuleType.Wizard) : string.Empty;
                    MeasurmentRowTag mrt = new MeasurmentRowTag(childElement, measurementInfo, m.MeasurementParameters.Summary.Status);
                    // A row is built on every call but only stored when the element has none yet,
                    // so a repeated report leaves the table unchanged.
                    if (!measurementRowTag.ContainsKey(childElement))
                    {
                        AllMeasurements.Add(mrt);
                        measurementRowTag.Add(childElement, mrt);
                    }
                    // Selecting runs the full MeasurementRowFollowMe refresh; FillMeaurementTable
                    // passes false, so the initial fill selects nothing.
                    if (selectElement)
                    {
                        MeasurementRowFollowMe = mrt;
                    }

                    break;


                // Result
                case AddressType.ResultAddress:
                    // The result table only lists results of the followed measurement; results of
                    // other measurements are dropped here and loaded by FillResultTable when their
                    // measurement is followed.
                    if ((MeasurementRowFollowMe != null) && object.Equals(parentElement, MeasurementRowFollowMe.ItsElement))
                    {
                        GuiResult r = (childElement as GuiResult);
                        // A result without details gets no row.
                        if ((r != null) && (r.ResultDetails != null))
                        {

                            ResultRowTag rrt = new ResultRowTag(childElement, parentElement, r.ResultDetails.Summary.Started, r.ResultDetails.Summary.Stopped);
                            if (!resultRowTag.ContainsKey(childElement))
                            {
                                AllResults.Add(rrt);
                                resultRowTag.Add(childElement, rrt);
                                // A newly added result replaces the whole selection.
                                if (selectElement)
                                {
                                    AllResultsSelection.Clear();
                                    AllResultsSelection.Add(rrt);
                                }
                            }
                        }
                    }
                    break;
            }
        }

        protected override void ProcessUnhandledDeletedElements(List<DeletedElementsData> unhandledDeletedElements)
        {
            foreach (DeletedElementsData deletedElementsData in unhandledDeletedElements)
            {
                foreach (IElement childElement in deletedElementsData.ChildElements)
                {
                    DeleteElement(deletedElementsData.ParentElement, childElement);
                }
            }
        }

        /// <summary>
        /// Deleting any measurement removes its row, and also clears the measurement view, every
        /// result row, the result view and the followed row, whether or not the deleted measurement
        /// was the one being followed. Exceptions are logged at error level and not rethrown.
        /// </summary>
        private void DeleteElement(IElement parentElement, IElement childElement)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "ASS VM DeleteElement {0} {1}", childElement.ElementAddress, childElement.ElementStatus);

            try
            {
                switch (childElement.ElementAddress.AddressType)
                {
                    case AddressType.MeasurementAddress:
                        if (measurementRowTag.ContainsKey(childElement))
                        {
                            AllMeasurements.Remove(measurementRowTag[childElement]);
                            measurementRowTag.Remove(childElement);
                        }

                        if (MeasurementViewControl != null)
                        {
                            MeasurementViewControl.ClearControl(true);
                            MeasurementViewControl = null;
                        }

                        AllResults.Clear();
                        resultRowTag.Clear();
                        ResultViewControl = null;
                        // Setting null only stores it, so no refresh runs.
                        MeasurementRowFollowMe = null;
                        break;
                    // Removes the result row when one exists and always asks the result view to
                    // drop the result's detail.
                    case AddressType.ResultAddress:
                        if (resultRowTag.ContainsKey(childElement))
                        {
                            AllResults.Remove(resultRowTag[childElement]);
                            resultRowTag.Remove(childElement);
                        }
                        if (ResultViewControl != null)
                        {
                            ResultViewControl.RemoveResultDetail(childElement);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ASS VM DeleteElement {0} {1}, error: {2}", childElement.ElementAddress, childElement.ElementStatus, e.Message);
            }
        }

        /// <summary>
        /// For a measurement with a row, the row is refreshed, command states are requeried and
        /// MeasurementRowFollowMe is assigned to itself. That reruns the setter, which
        /// re-highlights, refills the result table and re-initialises the view control; this
        /// happens for an update to any measurement that has a row.
        /// </summary>
        private void UpdateElement(IElement parentElement, IElement childElement)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "ASS VM UpdateElement {0} {1}", childElement.ElementAddress, childElement.ElementStatus);
            switch (childElement.ElementAddress.AddressType)
            {
                // Measurement
                case AddressType.MeasurementAddress:
                    if (measurementRowTag.ContainsKey(childElement))
                    {
                        measurementRowTag[childElement].UpdateRow();
                        CommandManager.InvalidateRequerySuggested();
                        MeasurementRowFollowMe = this.MeasurementRowFollowMe;
                    }
                    break;

                // Result
                case AddressType.ResultAddress:
                    #region

                    // A result's row and its detail in the result view are each refreshed only
                    // when they exist.
                    if (resultRowTag.ContainsKey(childElement))
                    {
                        resultRowTag[childElement].UpdateRow();
                    }
                    //update details
                    if (ResultViewControl != null)
                    {
                        ResultViewControl.UpdateResultDetail(childElement);
                    }
                    #endregion
                    break;

            }
        }

        /// <summary>
        /// Only logs; no row is renamed here.
        /// </summary>
        public void ElementNameChanged(IElement parentElement, IElement childElement)
        {

            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "ASS VM ElementNameChanged {0} {1}", childElement.ElementAddress, childElement.ElementStatus);
        }

        /// <summary>
        /// Adds every measurement the model returns, with no parent and without selecting any of
        /// them.
        /// </summary>
        private void FillMeaurementTable()
        {
            foreach (IElement element in Statics.ItsIModel.GetMeasurements())
            {
                AddElement(null, element, false);
            }
        }

        /// <summary>
        /// Loads the measurement's results into the model, then rebuilds the result table from
        /// scratch: the rows, the selection and resultRowTag are cleared before each contained
        /// element goes through AddElement with this measurement as parent.
        /// </summary>
        private void FillResultTable(GuiMeasurement measurement)
        {
            measurement.GetNmResultsToModel();
            AllResults.Clear();
            AllResultsSelection.Clear();
            resultRowTag.Clear();
            List<IElement> results = measurement.GetContainingElementsAsList();
            foreach (IElement element in results)
            {
                AddElement(measurement, element, false);
            }

            // The last result in the list is selected; with three results that is results[2], and
            // its details fill the result view.
            if (results.Count > 0)
            {
                ElementSelected(results[results.Count - 1]);
            }
        }

        /// <summary>
        /// A measurement replaces the previous highlight with its own. A result is added to the
        /// current selection without clearing it, and the result view is rebuilt through
        /// ResultSelectionChangedCommand. A null element does nothing.
        /// </summary>
        private void ElementSelected(IElement element)
        {
            if (element == null) return;

            switch (element.ElementAddress.AddressType)
            {
                case AddressType.MeasurementAddress:
                    ClearElementSelection();
                    meaurementSelected = element;
                    if (measurementRowTag.ContainsKey(element))
                    {
                        measurementRowTag[element].RowHighlighted = true;
                    }
                    break;
                case AddressType.ResultAddress:
                    if (resultRowTag.ContainsKey(element))
                    {
                        AllResultsSelection.Add(resultRowTag[element]);
                        ResultSelectionChangedCommand.Execute(null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Turns off the highlight of the remembered measurement row, if it still has a row, and
        /// forgets the element.
        /// </summary>
        private void ClearElementSelection()
        {
            if (meaurementSelected != null)
            {
                if (measurementRowTag.ContainsKey(meaurementSelected))
                {
                    measurementRowTag[meaurementSelected].RowHighlighted = false;
                }
                meaurementSelected = null;
            }
        }

        /// <summary>
        /// These delegates match the two-argument handlers, so the dispatcher can call them through
        /// BeginInvoke with the parent and the child element.
        /// </summary>
        private delegate void ElementNameChangedDelegate(IElement parent, IElement child);

        private delegate void UpdateElementDelegate(IElement parent, IElement child);
    }
}
