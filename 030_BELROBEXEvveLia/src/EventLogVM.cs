/*
 * Shows the log server's events in the event log mini app and lets the user add manual events. The
 * first Load hooks the added and removed notifications and subscribes, then fetches the stored
 * range on a background worker, builds the user name map and reads the WriteEventLog setting.
 * Every change to Events and eventIds runs on the UI dispatcher, and eventIds keeps an event from
 * appearing twice when the initial fetch and live notifications overlap. Closing disposes the
 * worker and unhooks the notifications on the UI thread.
 */
namespace BELROBEX.EvveLia
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;

    using Common;

    using DevExpress.Xpf.Core;

    using GalaSoft.MvvmLight.Command;

    using GUIModel;

    using GuiRD;


    using BELROBEX.GuiRD;

    using UserManagement;

    public class EventLogVM : MiniAppVM
    {
        /// <summary>
        /// Captured once in the constructor and passed with every log server call; its SessionId
        /// also identifies the sender of manual events.
        /// </summary>
        private readonly Cookie cookie;
        private BackgroundWorker eventFetcher;
        /// <summary>
        /// Ids of the events currently in Events, used to skip duplicates and to find entries to
        /// remove.
        /// </summary>
        private List<long> eventIds;
        private bool writeEventLog;
        private ICommand addManualEventCommand;
        /// <summary>
        /// Holds the newest event to scroll to: the last loaded event after the initial fetch, or a
        /// newly added event while nothing is selected.
        /// </summary>
        private LogEventModel scrollToEvent;
        /// <summary>
        /// Passed to ToModel to turn user ids into names; replaced on each InitializeUsers call and
        /// left empty when the user lookup fails.
        /// </summary>
        private Dictionary<int, string> userIdToUserNameMap;

        public EventLogVM(IAppControlFactory mainFactory, IAppInterface appInterface)
            : base(mainFactory, appInterface)
        {
            this.MiniAppType = Enum_MiniApp.MiniApp_EventLog;

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", this.MiniAppType);

            this.cookie = Statics.UserCookie;

            this.Events = new ObservableCollection<LogEventModel>();
            this.eventIds = new List<long>();
            this.SelectedEvents = new ObservableCollection<LogEventModel>();
        }

        public ObservableCollection<LogEventModel> Events { get; set; }

        public ObservableCollection<LogEventModel> SelectedEvents { get; set; }

        public bool WriteEventLog
        {
            get
            {
                return this.writeEventLog;
            }

            set
            {
                // Turning the log on takes effect at once; turning it off needs confirmation.
                if (value)
                {
                    this.writeEventLog = true;
                }
                else
                {
                    // Only OK disables the log; Cancel or closing the box returns before the
                    // field, the change notification or the server setting are touched.
                    if (DXMessageBox.Show(
                        Application.Current.MainWindow,
                        GuiTranslation.Translate("EventVMWriteAlarmLogQuestionText", ModuleType.MainApp),
                        GuiTranslation.Translate("EventVMWriteAlarmLogQuestion", ModuleType.MainApp),
                        MessageBoxButton.OKCancel,
                        MessageBoxImage.Question) != MessageBoxResult.OK)
                    {
                        return;
                    }

                    this.writeEventLog = false;
                }

                this.OnPropertyChanged("WriteEventLog");

                // Sends the value as bool.ToString(), which Load reads back with
                // Convert.ToBoolean; BeginInvoke runs the server call on a pool thread so the
                // setter does not wait for it.
                Action updateComponentSetting = () =>
                    {
                        MethodResult result;
                        ((WCFLogServerClient)Statics.ItsIModel.IWCF_LogServer).UpdateComponentSetting(
                            "WriteEventLog", this.WriteEventLog.ToString(), out result);
                    };
                updateComponentSetting.BeginInvoke(null, null);
            }
        }

        public LogEventModel ScrollToEvent
        {
            get
            {
                return this.scrollToEvent;
            }

            set
            {
                this.scrollToEvent = value;
                this.OnPropertyChanged("ScrollToEvent");
            }
        }

        /// <summary>
        /// On a repeat call it returns at once, so the handlers and the subscription are added only
        /// once. The handlers are attached before the background fetch starts, so events that
        /// arrive during the fetch are still received, and eventIds drops any overlap.
        /// </summary>
        protected override bool Load(bool alreadyLoaded)
        {
            if (alreadyLoaded)
            {
                return true;
            }

            ((WCFLogServerClient)Statics.ItsIModel.IWCF_LogServer).LogEventAddedEvent += this.LogEventAdded;
            ((WCFLogServerClient)Statics.ItsIModel.IWCF_LogServer).LogEventsRemovedEvent += this.LogEventsRemoved;

            MethodResult methodResult;

            ((WCFLogServerClient)Statics.ItsIModel.IWCF_LogServer).Subscribe(NotificationProfile.CompositionChanges, this.cookie, out methodResult);

            this.eventFetcher = new BackgroundWorker()
                               {WorkerSupportsCancellation = true };

            this.eventFetcher.DoWork += (s, e) => this.RetrieveEvents();
            // RetrieveEvents runs on a pool thread; InitializeUsers below then runs on this thread
            // while the fetch is still going.
            this.eventFetcher.RunWorkerAsync();

            this.InitializeUsers();

            // Sets the field directly, not the property, so loading shows no confirmation box and
            // does not write the value back to the server.
            this.writeEventLog = Convert.ToBoolean(
                ((WCFLogServerClient)Statics.ItsIModel.IWCF_LogServer).GetComponentSetting("WriteEventLog", out methodResult));
            this.OnPropertyChanged("WriteEventLog");

            return true;
        }

        /// <summary>
        /// Runs on the background worker: it reads the top event id, passes it, cast to int, to
        /// RetrieveLogRange, and hands the returned list to InitLogEvent, which switches to the UI
        /// thread.
        /// </summary>
        private void RetrieveEvents()
        {
            MethodResult result;
            var topEvent =
                ((WCFLogServerClient)Statics.ItsIModel.IWCF_LogServer).GetTopEventId(this.cookie, out result);

            var logEvents =
                ((WCFLogServerClient)Statics.ItsIModel.IWCF_LogServer).RetrieveLogRange(
                    (int)topEvent, this.cookie, out result);

            this.InitLogEvent(logEvents);
        }

        /// <summary>
        /// Called by the log server client; Dispatcher.Invoke blocks the caller until the UI thread
        /// has applied the change. An id already in eventIds is ignored, and the view scrolls to a
        /// new event only while no event is selected.
        /// </summary>
        private void LogEventAdded(WCFLogEvent logEvent)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (!this.eventIds.Contains(logEvent.EventId))
                    {
                        var logevent = logEvent.ToModel(this.userIdToUserNameMap);
                        this.Events.Add(logevent);
                        this.eventIds.Add(logEvent.EventId);

                        if (this.SelectedEvents.Count == 0)
                        {
                            this.ScrollToEvent = logevent;
                        }
                    }
                }));
        }

        /// <summary>
        /// Ids not in eventIds are skipped; each known id is removed from eventIds and its model
        /// found by a linear search on Id. For removed ids [5, 9] with only 5 shown, the model for
        /// 5 is removed and 9 is ignored.
        /// </summary>
        private void LogEventsRemoved(List<long> removedEventsIds)
        {
            Application.Current.Dispatcher.Invoke(
                new Action(
                    () =>
                        {
                            foreach (long logEventId in removedEventsIds)
                            {
                                if (this.eventIds.Contains(logEventId))
                                {
                                    this.eventIds.Remove(logEventId);
                                    var removedEvent =
                                        this.Events.FirstOrDefault(
                                            l => l.Id == logEventId);
                                    if (removedEvent != null)
                                    {
                                        this.Events.Remove(removedEvent);
                                    }
                                }
                            }
                        }));
        }

        /// <summary>
        /// Adds fetched events not yet added by a notification, then scrolls to the last entry in
        /// Events, which may be a notification's event; with no events nothing is scrolled.
        /// </summary>
        private void InitLogEvent(List<WCFLogEvent> logEvents)
        {
            Application.Current.Dispatcher.Invoke(
                new Action(
                    () =>
                        {
                            foreach (var logEvent in logEvents)
                            {
                                if (!this.eventIds.Contains(logEvent.EventId))
                                {
                                    this.Events.Add(logEvent.ToModel(this.userIdToUserNameMap));
                                    this.eventIds.Add(logEvent.EventId);
                                }
                            }

                            if (this.Events.Count > 0)
                            {
                                this.ScrollToEvent = this.Events.Last();
                            }
                        }));
        }

        /// <summary>
        /// A duplicate UserId in the reply would make Dictionary.Add throw ArgumentException.
        /// </summary>
        private void InitializeUsers()
        {
            this.userIdToUserNameMap = new Dictionary<int, string>();

            MethodResult methodResult;
            var users = Statics.IWCF_UM.GetUserInfoAllUsers(out methodResult);
            if (methodResult.Success)
            {
                foreach (var user in users)
                {
                    this.userIdToUserNameMap.Add(user.UserId, user.Name);
                }
            }
        }

        /// <summary>
        /// The command is created on first access and the same instance is returned afterwards.
        /// </summary>
        public ICommand AddManualEventCommand => this.addManualEventCommand ?? (this.addManualEventCommand = new RelayCommand(this.ShowAddManualEventVM));

        /// <summary>
        /// Opens a tool window around a new AddManualEventVm with OK and Cancel buttons; OK runs
        /// AddManualEvent with the tool window view model as sender.
        /// </summary>
        private void ShowAddManualEventVM()
        {
            var content = new AddManualEventVm();

            var toolWndViewModel =
                new ToolWindowViewModel(
                    GuiTranslation.Translate("InsertManualEvent", ModuleType.MainApp),
                    content,
                    Statics.Icon,
                    SizeToContent.WidthAndHeight,
                    ResizeMode.NoResize);
            toolWndViewModel.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
            toolWndViewModel.OKButtonEvent += this.AddManualEvent;

            toolWndViewModel.ShowWindow(Statics.MainWindow);
        }

        /// <summary>
        /// Expects the sender to be that tool window view model holding an AddManualEventVm. A
        /// valid form becomes a ManualEvent log entry sent under this session; on failure the first
        /// error's text is shown, and an invalid form shows a fixed message.
        /// </summary>
        private void AddManualEvent(object sender, EventArgs e)
        {
            var methodResult = MethodResult.OK;
            var vm = (sender as ToolWindowViewModel).ItsContent as AddManualEventVm;

            if (vm.ControlValid)
            {
                var logEvent = new WCFLogEvent(null, LogEventCode.ManualEvent, true, vm.Message);
                ((WCFLogServerClient)Statics.ItsIModel.IWCF_LogServer).AddLogEvent(this.cookie.SessionId, logEvent, this.cookie, out methodResult);

                if (!methodResult.Success)
                {
                    DXMessageBox.Show(Application.Current.MainWindow, methodResult.ErrorCodes[0].ErrorText);
                }
            }
            else
            {
                DXMessageBox.Show(Application.Current.MainWindow, "Invalid parameters");
            }
        }

        /// <summary>
        /// Unhooks the notifications only while the model and its log server still exist, as both
        /// are reached through Statics.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            this.eventFetcher?.Dispose();

            if (!Statics.ItsIModelIsNull && Statics.ItsIModel.IWCF_LogServer != null)
            {
                ((WCFLogServerClient)Statics.ItsIModel.IWCF_LogServer).LogEventAddedEvent -= this.LogEventAdded;
                ((WCFLogServerClient)Statics.ItsIModel.IWCF_LogServer).LogEventsRemovedEvent -= this.LogEventsRemoved;
            }
        }

        /// <summary>
        /// Off the UI thread, disposal is queued with BeginInvoke and may run after OnClose
        /// returns; on the UI thread it runs at once. Any exception is swallowed.
        /// </summary>
        public override void OnClose(bool closeByCode)
        {
            try
            {
                if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
                {
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => this.OnDispose()));
                }
                else
                {
                    this.OnDispose();
                }
            }
            catch (Exception)
            {
                // do not log
            }
        }
    }

    /// <summary>
    /// One display row of the event log; Id is the log event id also kept in eventIds.
    /// </summary>
    public class LogEventModel
    {
        public DateTime Timestamp { get; set; }

        public string User { get; set; }

        public string Message { get; set; }

        public Address ElementAddress { get; set; }

        public long Id { get; set; }

        /// <summary>
        /// This property and the next give an empty string when ElementAddress is null.
        /// </summary>
        public string ElementAddressToStringWithoutNodeName
        {
            get
            {
                return this.ElementAddress != null ? this.ElementAddress.ToStringWithoutNodeName() : string.Empty;
            }
        }

        public string ElementAddressToStringWithNodeName
        {
            get
            {
                return this.ElementAddress != null ? this.ElementAddress.FullNameWithoutNodeName : string.Empty;
            }
        }

        public bool CreatedByUser { get; set; }
    }
}
