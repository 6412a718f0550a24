/*
 * View model for the MiniApp_Protocols mini-app. On first load it builds a ProtocolListVM, gives
 * it the load, create, modify, delete and show-type-graph commands, and listens to its type and
 * protocol selection events. Selecting a type draws that type's graph. Selecting a protocol
 * fetches its wizard data and shows its graph and properties control, using the single MyGraphBase
 * created in the constructor. A ProtocolWizardToMiniAppInfo from the GUI wizard factory does the
 * drawing, and graph handlers of the previous display are removed before each new one. Create and
 * modify open a wizard dialog, and delete runs a background worker.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using yWorks.Canvas;
using yWorks.Canvas.Input;

namespace BELROBEX.EvveLia
{
    public class ProtocolsVM : MiniAppVM, IViewModelUpdate
    {
        private ProtocolListVM protocolListVM;
        private IMyGraphBase myGraphBase;
        private BaseControl propertiesControl;
        private ProtocolWizardToMiniAppInfo miniAppInfo;

        private ProtocolWizardToMiniAppInfo MiniAppInfo
        {
            get { return miniAppInfo; }
            // The setter disposes the outgoing info before storing the new one, and skips that
            // step when the outgoing value is null.
            set
            {
                MiniAppInfo?.Dispose();
                miniAppInfo = value;
            }
        }

        public ProtocolListVM ProtocolListVM
        {
            get { return protocolListVM; }
            // The type and protocol selection handlers move from the old list to the new one, so
            // events from a replaced list no longer reach this view model.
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
            get { return myGraphBase; }
            private set
            {
                myGraphBase = value;
                OnPropertyChanged("MyGraphBase");
            }
        }

        protected override bool Load(bool alreadyLoaded)
        {
            // A repeat load shows the list's current selection again instead of rebuilding the
            // list. Only the first load subscribes and calls Init.
            if (alreadyLoaded)
            {
                ShowProtocolData(ProtocolListVM?.SelectedProtocol);
                return true;
            }

            Subscribe();
            Init();
            return true;
        }

        private RelayCommand loadCommand;
        public RelayCommand LoadCommand
        {
            get
            {
                // Each command is created lazily on first access and then cached. The same
                // instance is therefore handed to ProtocolListVM in Init and refreshed by the
                // matching CanX setter.
                return loadCommand ?? (loadCommand = new RelayCommand(DoLoadCommand,
                    () =>
                    {
                        return CanLoad;
                    }));
            }
        }

        private void DoLoadCommand()
        {
            ShowLoadWindow();
        }


        private RelayCommand createProtocolCommand;

        public RelayCommand CreateProtocolCommand
        {
            get
            {
                return createProtocolCommand ?? (createProtocolCommand = new RelayCommand(CreateProtocol,
                    () =>
                        {
                            return CanCreateProtocol;
                        }));
            }
        }

        private bool canCreateProtocol;

        private bool CanCreateProtocol
        {
            get { return canCreateProtocol; }
            // Setting the flag raises CanExecuteChanged so that the bound command asks
            // CanCreateProtocol again. OnProtocolTypeSelected sets it to true whenever a type is
            // selected.
            set
            {
                canCreateProtocol = value;
                CreateProtocolCommand.RaiseCanExecuteChanged();
            }
        }

        private RelayCommand modifyProtocolCommand;

        public RelayCommand ModifyProtocolCommand
        {
            get
            {
                return modifyProtocolCommand ?? (modifyProtocolCommand = new RelayCommand(ModifyProtocol,
                    () =>
                    {
                        return CanModifyProtocol;
                    }));
            }
        }

        public BaseControl PropertiesControl
        {
            get { return propertiesControl; }
            // Replacing the properties control disposes the previous one, so assigning null clears
            // and disposes the shown control.
            set
            {
                PropertiesControl?.Dispose();

                propertiesControl = value;
                OnPropertyChanged("PropertiesControl");
            }
        }

        private bool canModifyProtocol;

        private bool CanModifyProtocol
        {
            get { return canModifyProtocol; }
            // ShowProtocolData sets this flag together with CanDeleteProtocol, true exactly when a
            // protocol is selected.
            set
            {
                canModifyProtocol = value;
                ModifyProtocolCommand.RaiseCanExecuteChanged();
            }
        }

        private RelayCommand<Protocol> selectProtocolCommand;
        public RelayCommand<Protocol> SelectProtocolCommand
        {
            get
            {
                // This command has no CanExecute predicate. It is handed to each MiniAppInfo so
                // the graph can select a protocol, and SelectProtocol ignores null.
                return selectProtocolCommand ?? (selectProtocolCommand = new RelayCommand<Protocol>(SelectProtocol));
            }
        }


        public ProtocolsVM(IAppControlFactory mainFactory, IAppInterface appInterface) :
            base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_Protocols;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", MiniAppType);

            // The graph view model is created once here and reused across loads.
            // InitGraphModelDone adds the editor input mode once a graph model exists.
            MyGraphBase = new GraphDefaultVM(true, false);
            MyGraphBase.InitGraphModelDone += GraphInitGraphModelDone;
            MyGraphBase.SameGraphControlOnReload = true;
        }

        protected override void OnDispose()
        {
            try
            {
                // Base cleanup runs first, then graph handlers are removed and the graph is
                // disposed, and the init handler is detached last. An exception at any step is
                // logged and skips the steps after it.
                base.OnDispose();
                CleanGraphEvents();
                MyGraphBase.Dispose();
                MyGraphBase.InitGraphModelDone -= GraphInitGraphModelDone;
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "OnDispose {0}: {1}", GetType().Name, e.ToString());
            }
        }

        private RelayCommand deleteProtocolCommand;
        public RelayCommand DeleteProtocolCommand
        {
            get
            {
                return deleteProtocolCommand ?? (deleteProtocolCommand = new RelayCommand(DeleteProtocol,
                    () =>
                    {
                        return CanDeleteProtocol;
                    }));
            }
        }

        private bool canDeleteProtocol;
        private bool CanDeleteProtocol
        {
            get { return canDeleteProtocol; }
            set
            {
                canDeleteProtocol = value;
                DeleteProtocolCommand.RaiseCanExecuteChanged();
            }
        }


        private RelayCommand showTypeGraphCommand;
        
        public RelayCommand ShowTypeGraphCommand
        {
            get
            {
                return showTypeGraphCommand ?? (showTypeGraphCommand = new RelayCommand(ShowTypeGraph,
                    () =>
                    {
                        return CanShowTypeGraph;
                    }));
            }
        }

        private bool CanShowTypeGraph 
        {
            // Always true, so the show-type-graph command is always enabled. ShowTypeGraph itself
            // returns when no type is selected.
            get { return true; }
        }
                
        
        /// <summary>
        /// Clears any protocol selection so the graph shows the type graph of the selected protocol
        /// type. It does nothing when no protocol type is selected.
        /// </summary>
        private void ShowTypeGraph()
        {
            if (ProtocolListVM.SelectedProtocolType == null) return;

            if (ProtocolListVM.CustomProtocolListVM != null)
            {
                ProtocolListVM.CustomProtocolListVM.ResetProtocolSelection();
            }
            // With the row tag cleared, a later ShowProtocolData call with no protocol does not
            // draw the custom list's graph.
            ProtocolListVM.SelectedProtocolRowTag = null; 

            CleanGraphEvents();
            // The wizard is looked up by the type's ElementShortName. If its info is not a
            // ProtocolWizardToMiniAppInfo, the cast yields null and nothing new is drawn.
            // Assigning MiniAppInfo disposes the previous info.
            MiniAppInfo = GUIModel.Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(ProtocolListVM.SelectedProtocolType.ElementShortName).GetWizardInfo()  as ProtocolWizardToMiniAppInfo;

            if (MiniAppInfo != null)
            {
                MiniAppInfo.RetrieveTypeGraph(MyGraphBase);
                MiniAppInfo.SelectProtocolCommand = SelectProtocolCommand;
            }
        }

        private void OnProtocolTypeSelected(object sender, ProtocolTypeSelectedEventArgs protocolTypeSelectedEventArgs)
        {
            // Create is enabled only while a type is selected. The graph and properties control
            // are cleared before anything new is shown.
            CanCreateProtocol = protocolTypeSelectedEventArgs.ProtocolType != null;

            MyGraphBase.RemoveGraphModel();
            PropertiesControl = null;

            if (ProtocolListVM.CustomProtocolListVM != null)
            {
                ProtocolListVM.CustomProtocolListVM.ResetProtocolSelection();
            }

            CleanGraphEvents();        

            // With no type selected the view stays empty. Otherwise the type graph is drawn
            // through the wizard info, with SelectProtocolCommand set before RetrieveTypeGraph.
            if (protocolTypeSelectedEventArgs.ProtocolType != null)
            {
                MiniAppInfo = GUIModel.Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(protocolTypeSelectedEventArgs.ProtocolType.ElementShortName).GetWizardInfo() as ProtocolWizardToMiniAppInfo;

                if (MiniAppInfo != null)
                {
                    MiniAppInfo.SelectProtocolCommand = SelectProtocolCommand;
                    MiniAppInfo.RetrieveTypeGraph(MyGraphBase);                    
                }
            }
        }

        private bool CanLoad
        {
            get { return true; }
        }


        private void ShowProtocolData(Protocol selectedProtocol)
        {
            // The logged total includes both wizard data retrieval and properties control
            // creation, which are also timed separately.
            Stopwatch stopwatch = Stopwatch.StartNew();
            
            CleanGraphEvents();

            CanModifyProtocol = selectedProtocol != null;
            CanDeleteProtocol = selectedProtocol != null;
            
            if (selectedProtocol != null)
            {
                GuiWizard wizard = null;
                // If GetGuiWizard returns false, nothing is drawn and the previous graph and
                // properties control stay as they were.
                if (GetGuiWizard(selectedProtocol.ElementAddress, out wizard))
                {
                    // The protocol's address is set on the wizard before its info is requested.
                    wizard.ElementAddress = selectedProtocol.ElementAddress;
                    MiniAppInfo = wizard.GetWizardInfo() as ProtocolWizardToMiniAppInfo;

                    Stopwatch wrdSw = Stopwatch.StartNew();
                    WCFWizardData wizardData = selectedProtocol.GetItsWizardData();
                    wrdSw.Stop();

                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "RetrieveData finished (time in method: {0})", wrdSw.ElapsedMilliseconds);

                    if (MiniAppInfo != null && wizardData != null)
                    {
                        // The graph is drawn only when a graph control exists, but the properties
                        // control is built in either case.
                        if (MyGraphBase.ItsGraphControl != null)
                        {
                            MiniAppInfo.RetrieveGraph(MyGraphBase, wizardData);
                            MiniAppInfo.SelectProtocolCommand = SelectProtocolCommand;
                        }

                        // Invoke with an empty action at Background priority returns only after
                        // the dispatcher has handled queued work of higher priority. This lets
                        // layout and rendering of the new graph run before the properties control
                        // is built.
                        Application.Current.Dispatcher.Invoke(() => { }, DispatcherPriority.Background);

                        Stopwatch ppsw = Stopwatch.StartNew();
                        PropertiesControl = MiniAppInfo.GetPropertiesControl(wizardData);
                        ppsw.Stop();

                        Logging.Write(KnownTracer.GUI, TracingLevel.Information, "GetPropertiesControl finished (time in method: {0})", ppsw.ElapsedMilliseconds);
                    }
                }
            }
            else
            {
                // With no protocol, the graph and properties are cleared. If the custom list also
                // has a selected row tag, its own graph and properties control are shown instead.
                MyGraphBase.RemoveGraphModel();
                PropertiesControl = null;

                if (ProtocolListVM.CustomProtocolListVM != null && ProtocolListVM.SelectedProtocolRowTag != null)
                {
                    ProtocolListVM.CustomProtocolListVM.RetrieveGraph(MyGraphBase);
                    PropertiesControl = ProtocolListVM.CustomProtocolListVM.GetPropertiesControl();
                }
            }
            stopwatch.Stop();
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "ShowProtocolData finished (time in method: {0})", stopwatch.ElapsedMilliseconds);

        }

        private void OnProtocolSelected(object sender, ProtocolSelectedEventArgs protocolSelectedEventArgs)
        {
            ShowProtocolData(protocolSelectedEventArgs.Protocol);
        }

        private void Init()
        {
            // The list is created in Config mode with the cached commands, and the property setter
            // attaches the selection handlers.
            ProtocolListVM = new ProtocolListVM()
            {
                Mode = ProtocolListMode.Config,
                LoadCommand = LoadCommand,
                CreateProtocolCommand = CreateProtocolCommand,
                ModifyProtocolCommand = ModifyProtocolCommand,
                DeleteProtocolCommand = DeleteProtocolCommand,
                ShowTypeGraphCommand = ShowTypeGraphCommand
            };

        }

        private void GraphInitGraphModelDone(object sender, EventArgs e)
        {
            try
            {
                // The Contains check stops the editor input mode from being added again if
                // InitGraphModelDone fires more than once. A failure is shown in a message box
                // instead of propagating.
                if (!MyGraphBase.ItsGraphControl.InputModes.Contains(MyGraphBase.EditorInputMode))
                {
                    MyGraphBase.ItsGraphControl.InputModes.Add(MyGraphBase.EditorInputMode);
                }
            }
            catch (Exception ex)
            {
                DXMessageBox.Show(Application.Current.MainWindow, "InitGraphModel: " + ex.Message);
            }
        }



        private void CreateProtocol()
        {
            if (ProtocolListVM.SelectedProtocolType == null) return;

            StartWizard(ProtocolListVM.SelectedProtocolType);
        }

        private void SelectProtocol(Protocol protocol)
        {
            // Null is ignored, and so is a protocol already selected in the custom list. Otherwise
            // the custom list's selection is set first, then the main list's.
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

        private void StartWizard(ProtocolType protocolType)
        {
            if (protocolType == null) return;

            // The wizard is found by the type's element name followed by "wizard". It opens only
            // when its usage includes UsedInXtran. Otherwise, or when no wizard is found, a
            // warning box is shown, and only the not-found case is logged.
            GuiWizard connectionWizard = GUIModel.Statics.ItsIModel.GuiWizardFactory.FindWizardsByName(protocolType.GetElementName() + "wizard");
            if (connectionWizard != null)
            {

                if (connectionWizard.WizardUsage == GuiWizard.EnumWizardUsage.UsedInXtran || connectionWizard.WizardUsage == GuiWizard.EnumWizardUsage.UsedInBothFemAndXtran)
                {
                    // For a new protocol the wizard starts with cleared data and ModifyAction set
                    // to false. ModifyWizard uses the opposite settings and also sets
                    // ElementAddress.
                    connectionWizard.AppControlFactory = MainFactory;
                    connectionWizard.ModifyAction = false;
                    connectionWizard.ClearData = true;
                    
                    WizardDialogViewModel wizd = new WizardDialogViewModel(connectionWizard, GUIModel.Statics.Icon);
                    wizd.ShowWindow(AppInterface.GetGuiMainWindow());
                }
                else
                {
                    DXMessageBox.Show(GuiTranslation.Translate("ProtocolNotAvailable", ModuleType.MainApp), GuiTranslation.Translate("Warning"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            else
            {
                DXMessageBox.Show(GuiTranslation.Translate("ProtocolNotAvailable", ModuleType.MainApp), GuiTranslation.Translate("Warning"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "WizardControlViewModel: ConnectionWizard Not Found");
            }
        }
       
        private void ModifyWizard(Protocol protocol)
        {
            if (protocol?.ProtocolType == null) return;

            // This is the same lookup and usage check as StartWizard, but the wizard opens on the
            // existing protocol's address and keeps its data.
            GuiWizard connectionWizard = GUIModel.Statics.ItsIModel.GuiWizardFactory.FindWizardsByName(protocol.ProtocolType.GetElementName() + "wizard");
            if (connectionWizard != null)
            {
                if (connectionWizard.WizardUsage == GuiWizard.EnumWizardUsage.UsedInXtran || connectionWizard.WizardUsage == GuiWizard.EnumWizardUsage.UsedInBothFemAndXtran)
                {
                    connectionWizard.AppControlFactory = MainFactory;
                    connectionWizard.ModifyAction = true;
                    connectionWizard.ElementAddress = protocol.ElementAddress;
                    connectionWizard.ClearData = false;

                    WizardDialogViewModel wizd = new WizardDialogViewModel(connectionWizard, GUIModel.Statics.Icon);
                    wizd.ShowWindow(AppInterface.GetGuiMainWindow());
                }
                else
                {
                    DXMessageBox.Show(GuiTranslation.Translate("ProtocolNotAvailable", ModuleType.MainApp), GuiTranslation.Translate("Warning"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            else
            {
                DXMessageBox.Show(GuiTranslation.Translate("ProtocolNotAvailable", ModuleType.MainApp), GuiTranslation.Translate("Warning"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "WizardControlViewModel: ConnectionWizard Not Found");
            }
        }

        private void CleanGraphEvents()
        {
            // Handlers of both the current info and the custom list are removed. This method is
            // called before each new graph is drawn and on disposal.
            MiniAppInfo?.RemoveGraphEvents();
            
            if (ProtocolListVM.CustomProtocolListVM != null)
            {
                protocolListVM.CustomProtocolListVM.RemoveGraphEvents();
            }
        }

        private void ModifyProtocol()
        {
            // Modify and delete act on the main list's selected protocol and do nothing when none
            // is selected.
            if (ProtocolListVM.SelectedProtocol == null) return;

            ModifyWizard(ProtocolListVM.SelectedProtocol);
        }


        private void DeleteProtocol()
        {
            if (ProtocolListVM.SelectedProtocol == null) return;
            
            ShowDeleteWindow(ProtocolListVM.SelectedProtocol);
        }

        public void Subscribe()
        {
            
        }

        public void UnSubscribe()
        {
            // Only the list is unsubscribed here. The selection handlers attached by the
            // ProtocolListVM setter stay attached.
            if (ProtocolListVM != null)
            {
                ProtocolListVM.UnSubscribe();
            }
            
            
        }

        #region Handle Changed Element 
        private delegate void UpdateElementDelegate(IElement parent, IElement child);
        private delegate void ElementNameChangedDelegate(IElement parent, IElement child);

        public void ElementUpdated(IElement element)
        {
            // A call from another thread is queued with BeginInvoke and returns at once, while on
            // the UI thread the update runs synchronously. In both cases element.Parent is read on
            // the calling thread.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateElementDelegate(UpdateElement), element.Parent, element);
            }
            else
            {
                UpdateElement(element.Parent, element);
            }
        }

        public void ElementNameChanged(IElement element)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ElementNameChangedDelegate(ElementNameChanged), element.Parent, element);
            }
            else
            {
                ElementNameChanged(element.Parent, element);
            }
        }

        protected override void BWDeleteElement(IElement element, LoadControlViewModel loadControlVM)
        {
            // Only Protocol elements are deleted. A BWDeleteProtocol worker gets the element
            // address and the user cookie, runs asynchronously, and reports completion to the load
            // control view model. Other element types are ignored.
            if (element is Protocol)
            {
                BWDeleteProtocol deleteProtocol = new BWDeleteProtocol(element.ElementAddress, GUIModel.Statics.UserCookie);
                deleteProtocol.BwDoneEvent += loadControlVM.BwGetNodesDoneEvent;
                deleteProtocol.RunWorkerAsync();
            }

        }

        public void AddLogLine(string time, string user, string address, string text)
        {
            // ignore
        }

        public void UpdateElement(IElement parentElement, IElement childElement)
        {
        }

        public void ElementNameChanged(IElement parentElement, IElement childElement)
        {
        }
    #endregion
    }
}
