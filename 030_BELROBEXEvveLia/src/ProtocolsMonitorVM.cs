using System;
using System.Windows.Controls;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;



namespace BELROBEX.EvveLia
{
    public class ProtocolsMonitorVM : MiniAppVM, IViewModelUpdate
    {
        private ProtocolListVM protocolListVM;
        private IMyGraphBase myGraphBase;
        private BaseControl monitoringControl;
        private CancellationTokenSource showProtocolDataCancellationTokenSource;
        private RelayCommand<Protocol> selectProtocolCommand;
        private ProtocolWizardToMiniAppInfo miniAppInfo;
        /// <summary>
        /// Setting a new value disposes the previous info object first, so a replaced info never
        /// outlives its successor.
        /// </summary>
        private ProtocolWizardToMiniAppInfo MiniAppInfo
        {
            get => miniAppInfo;
            set
            {
                MiniAppInfo?.Dispose();
                miniAppInfo = value;
            }
        }

        public ProtocolListVM ProtocolListVM
        {
            get => protocolListVM;
            // Moves both event handlers from the old list to the new one, so a replaced list no
            // longer drives this screen.
            private set
            {
                if (ProtocolListVM != null)
                {
                    ProtocolListVM.ProtocolTypeSelected -= OnProtocolTypeSelected;
                    ProtocolListVM.ProtocolSelected -= OnProtocolSelected;
                }

                protocolListVM = value;

                if (ProtocolListVM != null)
                {
                    ProtocolListVM.ProtocolTypeSelected += OnProtocolTypeSelected;
                    ProtocolListVM.ProtocolSelected += OnProtocolSelected;
                }

                OnPropertyChanged("ProtocolListVM");
            }
        }
        public IMyGraphBase MyGraphBase
        {
            get => myGraphBase;
            private set
            {
                myGraphBase = value;
                OnPropertyChanged("MyGraphBase");
            }
        }
        /// <summary>
        /// The control being replaced is disposed here, so assigning null both clears the panel and
        /// releases the old control.
        /// </summary>
        public BaseControl MonitoringControl
        {
            get => monitoringControl;
            private set
            {
                MonitoringControl?.Dispose();

                monitoringControl = value;
                OnPropertyChanged("MonitoringControl");
            }
        }
        public RelayCommand<Protocol> SelectProtocolCommand
        {
            get => selectProtocolCommand ?? (selectProtocolCommand = new RelayCommand<Protocol>(SelectProtocol));
        }

        public ProtocolsMonitorVM(IAppControlFactory mainFactory, IAppInterface appInterface)
            :base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_ProtocolsMonitor;

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", MiniAppType);

            MyGraphBase = new GraphDefaultVM(true, false);
            MyGraphBase.InitGraphModelDone += GraphInitGraphModelDone;
            // Set before any load so the graph keeps its control when the model is removed and
            // rebuilt on each selection.
            MyGraphBase.SameGraphControlOnReload = true;
        }

        /// <summary>
        /// A repeat load only redraws the current selection; subscribing and creating the protocol
        /// list happen once, on the first load.
        /// </summary>
        protected override bool Load(bool alreadyLoaded)
        {
            if (alreadyLoaded)
            {
                ShowProtocolData(ProtocolListVM?.SelectedProtocol);
                return true;
            }

            Subscribe();

            Init();

            return true;
        }

        protected override void OnDispose()
        {
            try
            {
                // Graph events are detached before the graph is disposed, so no handler reaches a
                // disposed graph.
                base.OnDispose();

                MiniAppInfo?.RemoveGraphEvents();
                ProtocolListVM?.CustomProtocolListVM?.RemoveGraphEvents();

                MyGraphBase.Dispose();
                MyGraphBase.InitGraphModelDone -= GraphInitGraphModelDone;
            }
            catch (Exception exc)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, exc);
            }
        }

        /// <summary>
        /// Returns early when the custom list already holds this protocol, which stops a graph
        /// click from reselecting the same protocol and reloading its data.
        /// </summary>
        private void SelectProtocol(Protocol protocol)
        {
            if (protocol == null)
            {
                return;
            }

            if (ProtocolListVM.CustomProtocolListVM != null)
            {
                if (protocol.Equals(ProtocolListVM.CustomProtocolListVM.SelectedProtocol))
                {
                    return;
                }

                ProtocolListVM.CustomProtocolListVM.SelectedProtocol = protocol;
            }

            ProtocolListVM.SelectProtocol(protocol);
        }

        private void OnProtocolSelected(object sender, ProtocolSelectedEventArgs protocolSelectedEventArgs)
        {
            ShowProtocolData(protocolSelectedEventArgs.SelectedProtocol);
        }

        /// <summary>
        /// A new protocol type leaves no protocol chosen, so the graph and panel are emptied and
        /// the custom selection reset.
        /// </summary>
        private void OnProtocolTypeSelected(object sender, ProtocolTypeSelectedEventArgs protocolTypeSelectedEventArgs)
        {
            MyGraphBase.RemoveGraphModel();
            MonitoringControl = null;
            ProtocolListVM.CustomProtocolListVM?.ResetProtocolSelection();
        }

        /// <summary>
        /// Each call cancels the previous request before starting its own, so only the newest
        /// selection can fill the panel and graph. The old graph and panel are cleared right away,
        /// and on any early return they stay empty.
        /// </summary>
        private void ShowProtocolData(Protocol selectedProtocol)
        {
            try
            {
                MiniAppInfo?.RemoveGraphEvents();
                ProtocolListVM.CustomProtocolListVM?.RemoveGraphEvents();

                // Cancelling must come before the new source replaces the field; otherwise the
                // earlier task would keep a live token and could still publish a stale control.
                showProtocolDataCancellationTokenSource?.Cancel();
                showProtocolDataCancellationTokenSource = new CancellationTokenSource();
                var token = showProtocolDataCancellationTokenSource.Token;

                MyGraphBase.RemoveGraphModel();
                MonitoringControl = null;

                if (selectedProtocol != null)
                {
                    // find wiz for addres and get info

                    if (!GetGuiWizard(selectedProtocol.ElementAddress, out var guiwizard))
                    {
                        return;
                    }
                    guiwizard.ElementAddress = selectedProtocol.ElementAddress;
                    // Assigning here disposes the info from the previous selection.
                    MiniAppInfo = guiwizard.GetWizardInfo() as ProtocolWizardToMiniAppInfo;
                    var wizardData = selectedProtocol.GetItsWizardData();
                    if (MiniAppInfo == null || wizardData == null)
                    {
                        return;
                    }

                    // This info type has no monitoring panel, so the screen is left empty.
                    if (MiniAppInfo is VrfWizardToMiniAppInfo)
                    {
                        MonitoringControl = null;
                        return;
                    }

                    var monitoring = Statics.IWCF_NC.GetMonitoringProperties(selectedProtocol.ElementAddress, Statics.UserCookie, out var _);
                    if (monitoring == null)
                    {
                        return;
                    }
                    // The monitoring control is built off the UI thread; the token is checked
                    // afterwards because a newer selection may have arrived while it was being
                    // built.
                    Task.Run(async () => 
                        {
                            var monitoringControl = MiniAppInfo.GetMonitoringControl(monitoring, selectedProtocol)?.MonitorBaseControl;

                            if (token.IsCancellationRequested)
                            {
                                return;
                            }

                            // Graph and panel are touched only on the dispatcher thread. If the
                            // graph has no control yet, only the panel is set.
                            await Application.Current.Dispatcher.InvokeAsync(() =>
                            {
                                if (MyGraphBase.ItsGraphControl != null)
                                {
                                    MiniAppInfo.RetrieveMonitoringGraph(MyGraphBase, wizardData, monitoring);
                                    MiniAppInfo.SelectProtocolCommand = SelectProtocolCommand;
                                }

                                MonitoringControl = monitoringControl;
                            });
                        }
                    , token);
                }
                else if (ProtocolListVM.CustomProtocolListVM != null)
                {
                    // With no protocol chosen, the custom list provides a panel and graph for the
                    // whole selection, using the same cancel and dispatch steps.
                    Task.Run(async () =>
                    {
                        var monitoringControl = ProtocolListVM.CustomProtocolListVM?.GetMonitoringControl()?.MonitorBaseControl;

                        if (token.IsCancellationRequested)
                        {
                            return;
                        }

                        await Application.Current.Dispatcher.InvokeAsync(() =>
                        {
                            if (MyGraphBase.ItsGraphControl != null)
                            {
                                ProtocolListVM.CustomProtocolListVM?.RetrieveGraph(MyGraphBase);
                            }

                            MonitoringControl = monitoringControl;
                        });
                    }
                    , token);
                }
            }
            catch (TaskCanceledException)
            { }
            catch (Exception exc)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Error while loading & showing protocol data: {0}", exc);
            }
        }

        /*************    private Functions    ******************/
        private void Init()
        {
            ProtocolListVM = new ProtocolListVM { Mode = ProtocolListMode.Monitor };
        }

        private void GraphInitGraphModelDone(object sender, EventArgs e)
        {

        }
        /*********** interface implementation ****************/
        public void ElementUpdated(IElement element)
        {
            // Calls from a background thread are queued on the dispatcher so updates always run on
            // the UI thread.
            if (Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateElementDelegate(UpdateElement), element.Parent, new object[] { element });
            }
            else
            {
                UpdateElement(element.Parent, element);
            }
        }
        public void ElementNameChanged(IElement element)
        {
            if (Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ElementNameChangedDelegate(ElementNameChanged), element.Parent, new object[] { element });
            }
            else
            {
                ElementNameChanged(element.Parent, element);
            }
        }
        public void Subscribe()
        {

        }
        public void UnSubscribe()
        {
            ProtocolListVM?.UnSubscribe();
        }

        /*********** Not used ****************/

        public void AddLogLine(string time, string user, string address, string text)
        { }

        public void UpdateElement(IElement parentElement, IElement childElement)
        { }

        public void ElementNameChanged(IElement parentElement, IElement childElement)
        { }
        /*********** Not used ****************/

        //Delegates function UI Thraed
        private delegate void ElementNameChangedDelegate(IElement parent, IElement child);
        private delegate void UpdateElementDelegate(IElement parent, IElement child);
    }
}
