/*
 * View model for the alarm mini app. It keeps every alarm model it has fetched, per alarm server,
 * and shows them in two observable lists: Alarms, and SysLogs for entries whose code matches
 * syslogAlarmCode. Load starts a BackgroundWorker that asks each server for its alarm ids, queues
 * them, and drains the queue through RetrieveAlarms in batches. Server change callbacks in
 * AlarmsChanged remove deleted alarms at once, queue the other ids, and restart the worker if it
 * is idle. The display settings are read from the servers in Load and written back asynchronously
 * by the property setters.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BELROBEX.Alarms;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation;
using DevExpress.Xpf.CodeView;
using DevExpress.Xpf.Core;

namespace BELROBEX.EvveLia
{
    public class AlarmVM : MiniAppVM, IAlarmVMNavigator
    {
        /// <summary>
        /// Outer key is the alarm server id and inner key is the alarm id. This holds each model
        /// fetched, whether it is shown in Alarms or in SysLogs, so a refetched id updates the
        /// existing instance instead of adding a duplicate row.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<ulong, AlarmModel>> alarmDictionary;
        private ICommand ackCommand;
        private ICommand unackCommand;
        private ICommand ackAllCommand;
        private ICommand navigateToElementCommand;
        private ICommand ackSysLogCommand;
        private ICommand ackAllSysLogCommand;
        private BackgroundWorker alarmFetcher;
        /// <summary>
        /// Serializes StartAlarmFetcher, so that two callers racing past the IsBusy check cannot
        /// both replace and start alarmFetcher.
        /// </summary>
        private readonly object alarmFetcherLock = new object();
        /// <summary>
        /// Pairs of alarm id and server id waiting for their details to be fetched.
        /// RetrieveAlarmIDs and AlarmsChanged fill it, and RetrieveAlarms drains it. It is a
        /// concurrent queue because callback threads and the worker thread use it at the same time.
        /// </summary>
        private readonly ConcurrentQueue<AlarmIdData> alarmIds;
        private readonly Navigator navigator;
        private bool autoAcknowledge;
        private bool writeAlarmLog;
        private bool checkNoAlarmTimeout;
        private bool checkSyslog;
        private bool showSysLog;
        private AlarmModel newestAlarm;
        private ObservableCollection<AlarmModel> alarms;
        private AlarmModel newestSysLog;
        private ObservableCollection<AlarmModel> sysLogs;
        private AlarmCode syslogAlarmCode;
        /// <summary>
        /// Row heights bound by the view. Row 1 holds the syslog grid, and a height of 0 pixels
        /// hides it.
        /// </summary>
        private GridLength checkSyslogRow0;
        private GridLength checkSyslogRow1;
        private bool initScrollDone;

        public AlarmVM(IAppControlFactory mainFactory, IAppInterface dashBoardInterface)

            : base(mainFactory, dashBoardInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_Alarm;

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", MiniAppType);

            syslogAlarmCode = new AlarmCode(1, 8);
            // Starting with checkSyslog true and row 1 at 0 pixels keeps syslog entries in the
            // main grid until Load reads the server setting.
            checkSyslog = true;
            checkSyslogRow0 = new GridLength(1, GridUnitType.Star);
            checkSyslogRow1 = new GridLength(0, GridUnitType.Pixel);
            alarmDictionary = new Dictionary<Guid, Dictionary<ulong, AlarmModel>>();
            Alarms = new ObservableCollection<AlarmModel>();
            alarmIds = new ConcurrentQueue<AlarmIdData>();
            SelectedAlarms = new ObservableCollection<AlarmModel>();
            SysLogs = new ObservableCollection<AlarmModel>();
            SelectedSysLogs = new ObservableCollection<AlarmModel>();
            initScrollDone = false;
            navigator = dashBoardInterface.Navigator;
            // Registering lets the navigator route alarm navigation to this instance. OnDispose
            // undoes this.
            navigator.Register<IAlarmVMNavigator>(this);
        }

        /// <summary>
        /// Runs its body only on the first load; later calls return true at once. The fetch worker
        /// starts before the subscription, so ids that callbacks queue while the first fetch is
        /// busy are picked up by its drain loop or by the restart when it completes.
        /// </summary>
        protected override bool Load(bool alreadyLoaded)
        {
            if (alreadyLoaded)
                return true;

            
            alarmFetcher = new BackgroundWorker { WorkerSupportsCancellation = true };
            alarmFetcher.DoWork += (s, e) =>
                                    {
                                        RetrieveAlarmIDs();
                                    };
            // When the worker finishes and ids are still queued, for example ones enqueued after
            // the drain loop's last check, a fresh worker is started so they are not left waiting
            // for the next callback.
            alarmFetcher.RunWorkerCompleted += (s, e) => { if (!alarmIds.IsEmpty) StartAlarmFetcher(); };
            alarmFetcher.RunWorkerAsync();

            // The callback handler is attached before Subscribe, so changes delivered right after
            // subscribing reach AlarmsChanged.
            Statics.ItsIModel.IWCF_AlarmServers.HandleAlarmChangesEvent(AlarmsChanged);
            MethodResult mr;
            Statics.ItsIModel.IWCF_AlarmServers.Subscribe(BELROBEX.Alarms.SubscriptionProfile.AllChanges(), Statics.UserCookie, out mr);
            try
            {
                bool showSyslogValue = true;
                // Each server in turn overwrites the same fields, so with several servers the
                // values from the last one enumerated are the ones kept.
                foreach (var iAlarmServerWcf in Statics.ItsIModel.IWCF_AlarmServers)
                {
                    // A null setting converts to false. Any text other than true or false throws,
                    // and the catch below takes it, so the settings after it keep their previous
                    // values.
                    autoAcknowledge = Convert.ToBoolean(iAlarmServerWcf.Value.GetComponentSetting("AutoAcknowledge", out mr));
                    writeAlarmLog = Convert.ToBoolean(iAlarmServerWcf.Value.GetComponentSetting("WriteAlarmLog", out mr));
                    checkSyslog = Convert.ToBoolean(iAlarmServerWcf.Value.GetComponentSetting("CheckSysLog", out mr)); // If checkSyslog = false, grid will be doubled => requirement : The SysLog contents should be displayed in a second scrollable data grid below the existing one
                    showSyslogValue = Convert.ToBoolean(iAlarmServerWcf.Value.GetComponentSetting("ShowSysLog", out mr));
                    checkNoAlarmTimeout = Convert.ToBoolean(iAlarmServerWcf.Value.GetComponentSetting("CheckNoAlarmTimeout", out mr));

                }
                // The fields were assigned directly so that the setters do not run. This avoids
                // writing the values back to the servers and showing confirmation dialogs. As a
                // result, notifications have to be raised here by hand.
                OnPropertyChanged("AutoAcknowledge");
                OnPropertyChanged("WriteAlarmLog");
                OnPropertyChanged("CheckNoAlarmTimeout");
                // Goes through the setter, which writes CheckSysLog back, moves syslog entries
                // between the two grids, and sets ShowSysLog to the opposite value.
                CheckSyslog = checkSyslog;
                // With checkSyslog false, the setter above has just set ShowSysLog to true. This
                // replaces that value with the server's ShowSysLog setting. With checkSyslog true,
                // ShowSysLog stays false.
                if (!checkSyslog)
                    ShowSysLog = showSyslogValue;  // Requirement : checkSyslog is default true.
            }
            catch (Exception excep)
            {
                Console.WriteLine(excep);
            }

            return true;
        }

        /// <summary>
        /// Unregisters from the navigator, disposes the current fetch worker and detaches the alarm
        /// change handler. The handler is detached only while the model and its server collection
        /// exist.
        /// </summary>
        protected override void OnDispose()
        {
            
            base.OnDispose();
            navigator.UnRegister<IAlarmVMNavigator>(this);
            alarmFetcher?.Dispose();
            if (!Statics.ItsIModelIsNull && Statics.ItsIModel.IWCF_AlarmServers != null)
                Statics.ItsIModel.IWCF_AlarmServers.DisposeAlarmChangesEvent(AlarmsChanged);

        }
        
        /// <summary>
        /// Disposal is marshalled to the UI thread. From another thread, BeginInvoke queues it and
        /// returns before it has run. Exceptions are swallowed.
        /// </summary>
        public override void OnClose(bool closeByCode)
        {
            try
            {
                Application application = Application.Current;
                if (application.Dispatcher.Thread != Thread.CurrentThread)
                {
                    application.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => OnDispose()));
                }
                else
                {
                    OnDispose();
                }
            }
            catch (Exception)
            {
                
            }
        }

        public ObservableCollection<AlarmModel> Alarms
        {
            get { return alarms; }
            set
            {
                alarms = value;
                OnPropertyChanged("Alarms");
                OnPropertyChanged("AlarmCount");
            }
        }

        /// <summary>
        /// Translated label plus the count, for example "&lt;label&gt; = 12". ObservableCollection
        /// does not notify computed properties, so "AlarmCount" is raised by hand after list
        /// changes.
        /// </summary>
        public string AlarmCount
        {
            get { return BELROBEX.GuiRD.GuiTranslation.Translate("AlarmVMAlarmCount", ModuleType.MainApp) + " = " + Alarms.Count; }
        }

        public ObservableCollection<AlarmModel> SelectedAlarms { get; set; }

        public AlarmModel NewestAlarm
        {
            get { return newestAlarm; }
            set
            {
                newestAlarm = value;
                OnPropertyChanged("NewestAlarm");
            }
        }

        public ObservableCollection<AlarmModel> SysLogs
        {
            get { return sysLogs; }
            set
            {
                sysLogs = value;
                OnPropertyChanged("SysLogs");
                OnPropertyChanged("SysLogCount");
            }
        }

        public string SysLogCount
        {
            get {
                return BELROBEX.GuiRD.GuiTranslation.Translate("AlarmVMSysLogCount", ModuleType.MainApp) + " = " + SysLogs.Count; }
        }

        public ObservableCollection<AlarmModel> SelectedSysLogs { get; set; }

        public AlarmModel NewestSysLog
        {
            get { return newestSysLog; }
            set
            {
                newestSysLog = value;
                OnPropertyChanged("NewestSysLog");
            }
        }

        /// <summary>
        /// The server update runs on a thread pool delegate, so the UI thread does not wait. The
        /// returned MethodResult is not examined, and this setter raises no property change.
        /// </summary>
        public bool AutoAcknowledge
        {
            get { return autoAcknowledge; }
            set
            {
                MethodResult mr;
                autoAcknowledge = value;
                new ThreadStart(() => { Statics.ItsIModel.IWCF_AlarmServers.UpdateComponentSetting("AutoAcknowledge", value.ToString(), out mr); }).BeginInvoke(null, null);
            }
        }

        /// <summary>
        /// Turning logging off needs the user to confirm. On Cancel, neither the field nor the
        /// server setting changes. Turning it on applies immediately.
        /// </summary>
        public bool WriteAlarmLog
        {
            get { return writeAlarmLog; }
            set
            {
                MethodResult mr;
                
                if (!value)
                {
                    if (DXMessageBox.Show(Application.Current.MainWindow, BELROBEX.GuiRD.GuiTranslation.Translate("AlarmVMWriteAlarmLogQuestionText", ModuleType.MainApp), BELROBEX.GuiRD.GuiTranslation.Translate("AlarmVMWriteAlarmLogQuestion", ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) ==
                            MessageBoxResult.OK)
                    {
                        writeAlarmLog = value;
                        new ThreadStart(() => { Statics.ItsIModel.IWCF_AlarmServers.UpdateComponentSetting("WriteAlarmLog", value.ToString(), out mr); }).BeginInvoke(null, null);
                    }
                }
                else
                {
                    writeAlarmLog = value;
                    new ThreadStart(() => { Statics.ItsIModel.IWCF_AlarmServers.UpdateComponentSetting("WriteAlarmLog", value.ToString(), out mr); }).BeginInvoke(null, null);
                }
            }
        }

        /// <summary>
        /// Same confirmation pattern as WriteAlarmLog: disabling needs OK, and enabling is applied
        /// and sent straight away.
        /// </summary>
        public bool CheckNoAlarmTimeout
        {
            get { return checkNoAlarmTimeout; }
            set
            {
                MethodResult mr;
                if (!value)
                {
                    if (DXMessageBox.Show(Application.Current.MainWindow, BELROBEX.GuiRD.GuiTranslation.Translate("AlarmVMNoAlarmsDuringLastHourQuestionText", ModuleType.MainApp), BELROBEX.GuiRD.GuiTranslation.Translate("AlarmVMNoAlarmsDuringLastHourQuestion", ModuleType.MainApp), MessageBoxButton.OKCancel, MessageBoxImage.Question) ==
                            MessageBoxResult.OK)
                    {
                        checkNoAlarmTimeout = value;
                        new ThreadStart(() => { Statics.ItsIModel.IWCF_AlarmServers.UpdateComponentSetting("CheckNoAlarmTimeout", value.ToString(), out mr); }).BeginInvoke(null, null);
                    }
                }
                else
                {
                    checkNoAlarmTimeout = value;
                    new ThreadStart(() => { Statics.ItsIModel.IWCF_AlarmServers.UpdateComponentSetting("CheckNoAlarmTimeout", value.ToString(), out mr); }).BeginInvoke(null, null);
                }
            }
        }

        /// <summary>
        /// Switches between one merged grid (true) and a separate syslog grid (false). It also
        /// persists the choice to the servers and sets ShowSysLog to the opposite value.
        /// </summary>
        public bool CheckSyslog
        {
            get { return checkSyslog; }
            set
            {
                MethodResult mr;
                checkSyslog = value;
                new ThreadStart(() => { Statics.ItsIModel.IWCF_AlarmServers.UpdateComponentSetting("CheckSysLog", value.ToString(), out mr); }).BeginInvoke(null, null);

                if (value)
                {
                    // We transfer syslog alarms displayed on a second datagrid to the existing alarms datagrid
                    foreach (var serverAlarms in alarmDictionary)
                    {
                        // Syslog-coded models from the dictionary that are not already in Alarms
                        // are appended one at a time. SysLogs is cleared, because all its entries
                        // now live in Alarms.
                        foreach (var alarm in serverAlarms.Value)
                        {
                            List<AlarmModel> newAlarms = new List<AlarmModel>();
                            if (alarm.Value.AlarmCode.Equals(syslogAlarmCode) && !Alarms.Contains(alarm.Value))
                                newAlarms.Add(alarm.Value);
                            Alarms.AddRange(newAlarms);
                            SysLogs.Clear();
                        }
                    }
                }   
                else  // checkSyslog == false => recover systlog alarms and put them in the syslog datagrid
                {
                    SysLogs.Clear();

                    // Splits Alarms by code into two new collections. Replacing each collection
                    // through its property raises both the list and the count notifications.
                    // Example: Alarms [A(syslog), B, C(syslog)] gives SysLogs [A, C], NewestSysLog
                    // C and Alarms [B].
                    List<AlarmModel> syslogAlarms = Alarms.Where(alarm => alarm.AlarmCode.Equals(syslogAlarmCode)).Select(alarm => alarm).ToList();
                    SysLogs = new ObservableCollection<AlarmModel>(syslogAlarms);
                    NewestSysLog = SysLogs.LastOrDefault();

                    List<AlarmModel> otherAlarms = Alarms.Where(alarm => !alarm.AlarmCode.Equals(syslogAlarmCode)).Select(alarm => alarm).ToList();
                    Alarms = new ObservableCollection<AlarmModel>(otherAlarms);
                }

                OnPropertyChanged("CheckSyslog");
                OnPropertyChanged("AlarmCount");
                OnPropertyChanged("SysLogCount");
                // Merging hides the second grid and splitting shows it. Load may then override
                // ShowSysLog with the server setting.
                ShowSysLog = !value;
                OnPropertyChanged("ShowSysLogEnabled");
            }
        }

        public GridLength CheckSyslogRow0
        {
            get { return checkSyslogRow0; }
            set
            {
                checkSyslogRow0 = value;
                OnPropertyChanged("CheckSyslogRow0");
            }
        }

        public GridLength CheckSyslogRow1
        {
            get { return checkSyslogRow1; }
            set
            {
                checkSyslogRow1 = value;
                OnPropertyChanged("CheckSyslogRow1");
            }
        }

        /// <summary>
        /// Sets only the row heights; it moves no alarms. When true, rows are 2* and 1*, so the
        /// main grid gets two thirds and the syslog grid one third. When false, the syslog row
        /// collapses to 0 pixels.
        /// </summary>
        public bool ShowSysLog
        {
            get { return showSysLog; }
            set
            {
                MethodResult mr;
                showSysLog = value;
                OnPropertyChanged("ShowSysLog");
                new ThreadStart(() => { Statics.ItsIModel.IWCF_AlarmServers.UpdateComponentSetting("ShowSysLog", value.ToString(), out mr); }).BeginInvoke(null, null);
                //Requirement
                // 1. show syslog = true  &&  check syslog = false => grid is doubled => Button to acknowledge Syslog alarms
                // 2. show syslog = false  && check syslog = false => grid appears but empty => Syslog alarms will not appear
                if (value)
                {
                    //We only show the alarms and syslogs tab as two grids, no alarms should be transferred to syslog
                    CheckSyslogRow0 = new GridLength(2, GridUnitType.Star);
                    CheckSyslogRow1 = new GridLength(1, GridUnitType.Star);
                }
                else
                {
                    CheckSyslogRow0 = new GridLength(2, GridUnitType.Star);
                    CheckSyslogRow1 = new GridLength(0, GridUnitType.Pixel);
                }
            }
        }

        /// <summary>
        /// The ShowSysLog toggle makes sense only while syslog entries are split out, so it is
        /// enabled only when checkSyslog is false.
        /// </summary>
        public bool ShowSysLogEnabled
        {
            get { return !checkSyslog; }
        }

        /// <summary>
        /// Created on first access. It can execute only while at least one selected alarm is
        /// unacknowledged.
        /// </summary>
        public ICommand AckCommand
        {
            get { return ackCommand ?? (ackCommand = new RelayCommand(Acknowledge, () => HasUnacknowdledgedSelectedAlarms)); }
        }

        /// <summary>
        /// Groups the unacknowledged selected alarms by server and makes one AcknowledgeAlarms call
        /// per server, synchronously on the calling thread. Example: a selection with server s1 ids
        /// 5 and 7 and server s2 id 3 gives two calls, s1 [5, 7] and s2 [3]. Acked is not changed
        /// locally here.
        /// </summary>
        private void Acknowledge()
        {
            var groups = SelectedAlarms.Where(selectedAlarm => !selectedAlarm.Acked)
                                         .GroupBy(x => x.AlarmServerId, y => y.AlarmId, (key, g) => new { ServerId = key, AlarmIds = g.ToList() });
            foreach (var kvp in groups)
            {
                MethodResult mr;
                Statics.ItsIModel.IWCF_AlarmServers[kvp.ServerId].AcknowledgeAlarms(kvp.AlarmIds, Statics.UserCookie, out mr);
            }
        }

        private bool HasUnacknowdledgedSelectedAlarms
        {
            get
            {
                return SelectedAlarms.Any(alarm => !alarm.Acked);
            }
        }

        public ICommand UnAckCommand
        {
            get { return unackCommand ?? (unackCommand = new RelayCommand(UnAcknowledge, () => HasAcknowdledgedSelectedAlarms)); }
        }

        /// <summary>
        /// Mirror of Acknowledge for the acknowledged selected alarms, with one UnacknowledgeAlarms
        /// call per server.
        /// </summary>
        private void UnAcknowledge()
        {
            var groups = SelectedAlarms.Where(selectedAlarm => selectedAlarm.Acked)
                                         .GroupBy(x => x.AlarmServerId, y => y.AlarmId, (key, g) => new { ServerId = key, AlarmIds = g.ToList() });
            foreach (var kvp in groups)
            {
                MethodResult mr;
                Statics.ItsIModel.IWCF_AlarmServers[kvp.ServerId].UnacknowledgeAlarms(kvp.AlarmIds, Statics.UserCookie, out mr);
            }
        }

        private bool HasAcknowdledgedSelectedAlarms
        {
            get { return SelectedAlarms.Any(alarm => alarm.Acked); }
        }

        public ICommand AckAllCommand
        {
            get { return ackAllCommand ?? (ackAllCommand = new RelayCommand(AcknowledgeAll, () => HasUnacknowledgedAlarms)); }
        }

        /// <summary>
        /// Covers only the Alarms list, not SysLogs. Each server group gets its own
        /// BackgroundWorker, so the acknowledge calls run concurrently and off the UI thread. Each
        /// lambda captures its own iteration's group.
        /// </summary>
        private void AcknowledgeAll()
        {
            foreach (var kvp in Alarms.Where(alarm => !alarm.Acked)
                                  .GroupBy(x => x.AlarmServerId, y => y.AlarmId, (key, g) => new { ServerId = key, AlarmIds = g.ToList() }))
            {
                BackgroundWorker bgw = new BackgroundWorker { WorkerSupportsCancellation = true };
                bgw.DoWork += (s, e) =>
                {
                    MethodResult mr;
                    Statics.ItsIModel.IWCF_AlarmServers[kvp.ServerId].AcknowledgeAlarms(kvp.AlarmIds, Statics.UserCookie, out mr);
                };
                bgw.RunWorkerAsync();
            }
        }

        private bool HasUnacknowledgedAlarms
        {
            get
            {
                return Alarms.Any(alarm => !alarm.Acked);
            }
        }

        public ICommand AckSysLogCommand
        {
            get { return ackSysLogCommand ?? (ackSysLogCommand = new RelayCommand(AckSysLog, () => CanAckSysLog)); }
        }

        /// <summary>
        /// Same per-server grouping and one worker per server as AcknowledgeAll, applied to the
        /// unacknowledged entries selected in the syslog grid.
        /// </summary>
        private void AckSysLog()
        {
            foreach (var kvp in SelectedSysLogs.Where(selectedAlarm => !selectedAlarm.Acked)
                                  .GroupBy(x => x.AlarmServerId, y => y.AlarmId, (key, g) => new { ServerId = key, AlarmIds = g.ToList() }))
            {
                BackgroundWorker bgw = new BackgroundWorker { WorkerSupportsCancellation = true };
                bgw.DoWork += (s, e) =>
                {
                    MethodResult mr;
                    Statics.ItsIModel.IWCF_AlarmServers[kvp.ServerId].AcknowledgeAlarms(kvp.AlarmIds, Statics.UserCookie, out mr);
                };
                bgw.RunWorkerAsync();
            }
        }

        private bool CanAckSysLog
        {
            get { return true; }
        }

        public ICommand AckAllSysLogCommand
        {
            get { return ackAllSysLogCommand ?? (ackAllSysLogCommand = new RelayCommand(AckAllSysLog, () => CanAckAllSysLog)); }
        }

        /// <summary>
        /// Acknowledges every unacknowledged entry in SysLogs, one background worker per server.
        /// </summary>
        private void AckAllSysLog()
        {
            foreach (var kvp in SysLogs.Where(alarm => !alarm.Acked)
                                .GroupBy(x => x.AlarmServerId, y => y.AlarmId, (key, g) => new { ServerId = key, AlarmIds = g.ToList() }))
            {
                BackgroundWorker bgw = new BackgroundWorker { WorkerSupportsCancellation = true };
                bgw.DoWork += (s, e) =>
                {
                    MethodResult mr;
                    Statics.ItsIModel.IWCF_AlarmServers[kvp.ServerId].AcknowledgeAlarms(kvp.AlarmIds, Statics.UserCookie, out mr);
                };
                bgw.RunWorkerAsync();
            }
        }

        private bool CanAckAllSysLog
        {
            get { return true; }
        }

        public ICommand NavigateToElementCommand
        {
            get { return navigateToElementCommand ?? (navigateToElementCommand = new RelayCommand(NavigateToElement, () => HasSelectedAlarms)); }
        }

        /// <summary>
        /// Uses the first selected alarm. The command's HasSelectedAlarms guard keeps index 0
        /// valid.
        /// </summary>
        private void NavigateToElement()
        {
            navigator.NavigateToAlarmSource(SelectedAlarms[0]);
        }

        protected bool HasSelectedAlarms
        {
            get { return SelectedAlarms.Count > 0; }
        }

        public void NavigateToAlarm(int alarmId)
        {
        }

        /// <summary>
        /// Runs on the worker thread. For each server whose id request succeeds, the ids are queued
        /// and drained at once, so one server's alarms are fetched before the next server is asked.
        /// Servers whose request fails are skipped.
        /// </summary>
        private void RetrieveAlarmIDs()
        {
            MethodResult result;

            foreach (var kvp in Statics.ItsIModel.IWCF_AlarmServers)
            {
                var restoredAlarmIds = kvp.Value.RetrieveAlarmIDs(Statics.UserCookie, out result);
                if (result.Success)
                {
                    foreach (var alarmId in restoredAlarmIds)
                    {
                        alarmIds.Enqueue(new AlarmIdData(alarmId, kvp.Value.AlarmServerId));
                    }
                    RetrieveAlarms();
                }
            }
        }

        /// <summary>
        /// Each pass of the outer loop empties the queue into per-server id lists, fetches and
        /// merges them, then sleeps one second. Ids queued during a pass are collected into the
        /// next pass instead of starting another worker.
        /// </summary>
        private void RetrieveAlarms()
        {
            while (alarmIds.Count > 0)
            {
                Dictionary<Guid, List<ulong>> serverDictionary = new Dictionary<Guid, List<ulong>>();

                while (alarmIds.Count > 0)
                {
                    AlarmIdData alarmIdData;
                    // TryDequeue can fail if another thread took the item. The inner loop then
                    // simply checks the count again.
                    if (alarmIds.TryDequeue(out alarmIdData))
                    {
                        if (!serverDictionary.ContainsKey(alarmIdData.AlarmServerId))
                        {
                            serverDictionary[alarmIdData.AlarmServerId] = new List<ulong>();
                        }
                        serverDictionary[alarmIdData.AlarmServerId].Add(alarmIdData.AlarmId);
                    }
                }

                foreach (KeyValuePair<Guid, List<ulong>> kvp in serverDictionary)
                {
                    WCFAlarmServerClient alarmServer = Statics.IWCF_AlarmServers.AlarmServerById(kvp.Key);
                    // The fetch below is made once per sub-list, so no single server call receives
                    // more ids than the size given here.
                    List<List<ulong>> lists = kvp.Value.GroupPer(1000); // db max. = 1000

                    Dictionary<ulong, AlarmModel> serverAlarmDictionary = null;
                    // The per-server dictionary is looked up or created on the UI thread, where
                    // all other changes to alarmDictionary during fetching also happen.
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        if (!alarmDictionary.ContainsKey(alarmServer.AlarmServerId))
                            alarmDictionary.Add(alarmServer.AlarmServerId, new Dictionary<ulong, AlarmModel>());

                        serverAlarmDictionary = alarmDictionary[alarmServer.AlarmServerId];
                    }));

                    foreach (var list in lists)
                    {
                        // Checked between chunks, so cancellation skips this server's remaining
                        // chunks after the current one finishes.
                        if (alarmFetcher.CancellationPending) { break; }
                        MethodResult result;
                        var retrievedAlarms = alarmServer.RetrieveAlarms(list, Statics.UserCookie, out result);
                        // Invoke is synchronous, so the worker waits for each merge to finish
                        // before fetching the next chunk.
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            List<AlarmModel> alarmModels = new List<AlarmModel>();
                            List<AlarmModel> syslogModels = new List<AlarmModel>();
                            foreach (var retrievedAlarm in retrievedAlarms)
                            {
                                AlarmModel alarmModel = retrievedAlarm.ToModel(alarmServer.AlarmServerId);
                                // For syslog-coded alarms, Text and Message are copied from the
                                // retrieved alarm onto the model.
                                if (retrievedAlarm.AlarmCode.Equals(syslogAlarmCode))
                                {
                                    alarmModel.Text = retrievedAlarm.Text;
                                    alarmModel.Message = retrievedAlarm.Message;
                                }

                                if (serverAlarmDictionary.ContainsKey(alarmModel.AlarmId))
                                {
                                    var alarmModelExists = serverAlarmDictionary[alarmModel.AlarmId];
                                    // Computed before UpdateData, so the comparison still sees the
                                    // old LastOccurrence.
                                    var alarmNeedsUpdate = alarmModel.LastOccurrence != alarmModelExists.LastOccurrence;

                                    // The existing instance is updated in place, so the rows
                                    // already bound to it refresh without being replaced.
                                    serverAlarmDictionary[alarmModel.AlarmId].UpdateData(alarmModel);

                                    // A newer occurrence moves the model to the end of its list by
                                    // removing and re-adding it, which keeps the most recent
                                    // entries at the bottom. The current CheckSyslog value decides
                                    // whether that list is SysLogs or Alarms.
                                    if (alarmNeedsUpdate)
                                    {
                                        if (!CheckSyslog && retrievedAlarm.AlarmCode.Equals(syslogAlarmCode))
                                        {
                                            SysLogs.Remove(alarmModelExists);
                                            SysLogs.Add(alarmModelExists);
                                            OnPropertyChanged("SysLogCount");
                                        }
                                        else
                                        {
                                            Alarms.Remove(alarmModelExists);
                                            Alarms.Add(alarmModelExists);
                                            OnPropertyChanged("AlarmCount");
                                        }
                                    }
                                }
                                else
                                {
                                    // A new id is stored in the dictionary and batched into the
                                    // syslog or main list. Both batches are appended once after
                                    // the loop.
                                    alarmDictionary[alarmServer.AlarmServerId].Add(alarmModel.AlarmId, alarmModel);
                                    if (!CheckSyslog && retrievedAlarm.AlarmCode.Equals(syslogAlarmCode))
                                        syslogModels.Add(alarmModel);
                                    else
                                        alarmModels.Add(alarmModel);
                                }
                            }
                            Alarms.AddRange(alarmModels);
                            OnPropertyChanged("AlarmCount");
                            NewestAlarm = Alarms.LastOrDefault();

                            SysLogs.AddRange(syslogModels);
                            OnPropertyChanged("SysLogCount");
                            if (!initScrollDone)  // Trick to scroll to the newest alarm in the gridcontrol
                               { initScrollDone = true; NewestAlarm = Alarms.LastOrDefault(); }
                        }));
                    }
                }
                // The pause lets further callback ids accumulate before the next pass.
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Deletions are applied first, synchronously on the UI thread. Every other change type is
        /// queued for refetching. Example: callbacks [Deleted 4, Changed 9, Added 12] remove 4 and
        /// queue 9 and 12.
        /// </summary>
        private void AlarmsChanged(WCFAlarmServerClient sender, List<AlarmCallback> callbacks)
        {
            Guid alarmServerId = sender.AlarmServerId;
            var removedAlarms = callbacks.Where(callback => callback.ChangeType == AlarmChangeType.AlarmDeleted).Select(alarm => alarm.AlarmID);
            RemoveAlarms(sender.AlarmServerId, removedAlarms);
            foreach (var callback in callbacks)
            {
                if (callback.ChangeType != AlarmChangeType.AlarmDeleted)
                {
                    alarmIds.Enqueue(new AlarmIdData(callback.AlarmID, alarmServerId));
                }
            }
            // A new worker starts only when the current one is idle. If one is busy, its drain
            // loop or the restart after it completes will pick up the new ids from the queue.
            StartAlarmFetcher();
        }

        private void StartAlarmFetcher()
        {
            lock (alarmFetcherLock)
            {
                // A null worker means Load has not run yet, so ids only wait in the queue; Load's
                // worker drains them later. While a worker is busy, its completion handler
                // restarts fetching.
                if (alarmFetcher == null || alarmFetcher.IsBusy) { return; }
                alarmFetcher = new BackgroundWorker { WorkerSupportsCancellation = true };
                alarmFetcher.DoWork += (s, e) =>
                                        {
                                            RetrieveAlarms();
                                        };
                alarmFetcher.RunWorkerCompleted += (s, e) => { if (!alarmIds.IsEmpty) StartAlarmFetcher(); };
                alarmFetcher.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Works on copies of both lists and assigns each collection once at the end, so bound
        /// views see one replacement instead of one change per removed item. SysLogs entries are
        /// removed only while syslog entries are split out.
        /// </summary>
        private void RemoveAlarms(Guid alarmServerId, IEnumerable<ulong> alarmIds)
        {
            // Returns without touching the UI thread when nothing was deleted or the server has no
            // entry in alarmDictionary yet.
            if (!alarmIds.Any() || !alarmDictionary.ContainsKey(alarmServerId)) { return; }
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                List<AlarmModel> listAlarmModels = Alarms.ToList();
                List<AlarmModel> listSysLogAlarmModels = SysLogs.ToList();
                foreach (ulong alarmId in alarmIds)
                {
                    alarmDictionary[alarmServerId].Remove(alarmId);

                    // Requirement : all the alarms with the retrieved Alarm Id must be removed from Alarms AND SysLogs
                    var id = alarmId;

                    foreach (AlarmModel alarmModel in Alarms.Where(alarmModel => alarmModel.AlarmId == id && alarmModel.AlarmServerId == alarmServerId).ToList())
                        listAlarmModels.Remove(alarmModel);

                    if (!checkSyslog)
                    {
                        foreach (AlarmModel syslogModel in SysLogs.Where(syslogModel => syslogModel.AlarmId == id && syslogModel.AlarmServerId == alarmServerId).ToList())
                            listSysLogAlarmModels.Remove(syslogModel);
                    }
                }
                Alarms = new ObservableCollection<AlarmModel>(listAlarmModels);
                SysLogs = new ObservableCollection<AlarmModel>(listSysLogAlarmModels);
            }));
           
        }

        /// <summary>
        /// Drops every model belonging to one server from the lists and from its inner dictionary,
        /// then replaces both collections once. SysLogs is scanned only while syslog entries are
        /// split out.
        /// </summary>
        public void RemoveAlarmsFromAlarmServer(Guid alarmServerId)
        {
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                List<AlarmModel> listAlarmModels = Alarms.ToList();

                List<AlarmModel> listSysLogAlarmModels = SysLogs.ToList();

                foreach (AlarmModel alarmModel in Alarms.Where(alarmModel => alarmModel.AlarmServerId == alarmServerId).ToList())
                {
                    listAlarmModels.Remove(alarmModel);
                    alarmDictionary[alarmServerId].Remove(alarmModel.AlarmId);
                }
                if (!checkSyslog)
                {
                    foreach (AlarmModel syslogModel in SysLogs.Where(syslogModel => syslogModel.AlarmServerId == alarmServerId).ToList())
                    {
                        listSysLogAlarmModels.Remove(syslogModel);
                        alarmDictionary[alarmServerId].Remove(syslogModel.AlarmId);
                    }
                }

                Alarms = new ObservableCollection<AlarmModel>(listAlarmModels);
                SysLogs = new ObservableCollection<AlarmModel>(listSysLogAlarmModels);

            }));
        }

        /// <summary>
        /// Repeats Load's handler registration and subscription. It does not re-request the
        /// server's existing alarm ids.
        /// </summary>
        public void ConnectToAlarmServer()
        {
            Statics.ItsIModel.IWCF_AlarmServers.HandleAlarmChangesEvent(AlarmsChanged);
            MethodResult mr;
            Statics.ItsIModel.IWCF_AlarmServers.Subscribe(BELROBEX.Alarms.SubscriptionProfile.AllChanges(), Statics.UserCookie, out mr);
        }

    }
}
