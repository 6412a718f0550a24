/*
 * Backs a WPF control that fetches the scenarios for loading or unloading network elements, shows
 * them as a checkable tree with error and warning icons, runs the checked ones and shows their
 * progress. The control does not fetch or run anything itself. GetTheScenarios raises
 * GetScenariosEvent, and a subscriber reports back through BwGetNodesDoneEvent or BwDoneEvent; the
 * scenario list from BwDoneEvent is drawn by DisplayTheScenarios. StartLoading builds
 * ScenariosToLoad and starts a background task. That task drains a locked feedback queue filled by
 * the work-package callbacks and pushes status changes to the UI thread.
 * BwWizardRunScenarios_RunScenariosDone marks every result in the tree, builds the list used by
 * next/previous error navigation and raises LoadControlDoneEvent, while the action field picks the
 * message texts and which done event is raised.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.Scenarios;
using BELROBEX.UserFeedback;

#endregion

namespace BELROBEX.GuiRD
{
    public class LoadControlViewModel : BaseControl
    {
        #region Private Datamembers

        /// <summary>
        /// Scenario/result pairs received in BwDoneEvent after filtering; assigning it through
        /// LoadScenarios rebuilds the whole tree.
        /// </summary>
        private List<KeyValuePair<Scenario, MethodResult>> allScenarios = new List<KeyValuePair<Scenario, MethodResult>>();
        /// <summary>
        /// Scenarios that will not be run: those the user unchecked plus those whose retrieval
        /// failed or warned. StartLoading subtracts them from the full list, and the selected count
        /// shown is the total minus this count.
        /// </summary>
        private readonly List<Scenario> deSelectedScenarios = new List<Scenario>();
        private string messageText = string.Empty;
        private bool persistConfig = true;
        private bool persistConfigEnabled = true;
        /// <summary>
        /// When true, toggling PersistConfig clears the tree and asks for the scenarios again.
        /// </summary>
        private bool reRetrieveScen = true;
        private readonly ProgressBarControlViewModel progressBarControlVM;
        private StringTreeViewControlViewModel stringTreeViewControlVM;
        /// <summary>
        /// Maps display strings to tree items. It has three kinds of key: the node or card parent
        /// string, the scenario string from GetTreeItemString, and the scenario address followed by
        /// the translated sub-scenario text. Progress updates and counters look items up by these
        /// keys.
        /// </summary>
        private readonly Dictionary<string, StringTreeViewItemViewModel> treeViewContent;
        private IViewContent content;
        private IElement itsElement;
        private IAppControlFactory appControlFactory;
        private bool graphControlVisible;
        private bool pageControlVisible;
        /// <summary>
        /// Current mode. It picks the message texts and switches from GetScenariosFirst to
        /// LoadElement once the first fetch is done, which decides the done event BwDoneEvent
        /// raises.
        /// </summary>
        private EnumAction action;
        private string resultString;
        private bool resultSuccess;
        private bool resultHasWarnings;
        private bool finished;
        private bool controlValid;
        private ICommand loadScenariosCommand;
        /// <summary>
        /// Set when NodesToLoad is assigned and cleared when a fetch starts; while it is set,
        /// PersistConfigEnabled reads false unless IgnoreCanLoadScenarios is set.
        /// </summary>
        private bool canLoadScenarios;
        private List<Address> nodesToLoad;
        private bool loadScenariosButtonVisible;
        private bool ignoreCanLoadScenarios;
        private bool expandAllNodes;
        private bool busyIndicatorIsBusy;
        private string busyIndicatorBusyContent = string.Empty;
        /// <summary>
        /// Created but not started in the constructor; StartLoading starts it, and because a Task
        /// can be started only once, loading is expected to start once per instance.
        /// </summary>
        private Task progressTask;
        /// <summary>
        /// Volatile so the progress task's loop sees the UI thread clearing it and exits.
        /// </summary>
        private volatile bool isLoading;
        /// <summary>
        /// Shared between the work-package callbacks that enqueue and the progress task that
        /// drains; every access is under a lock on the queue itself.
        /// </summary>
        private readonly Queue<FeedbackDataScenarioListWorkPackagePair> feedbackQueue = new Queue<FeedbackDataScenarioListWorkPackagePair>();
        private string numberOfErrors;
        private string numberOfWarnings;
        private string numberOfSelected;
        private StringTreeViewItemViewModel selectedScenario;
        /// <summary>
        /// Scenario items whose retrieval already failed or warned; after a run they are all forced
        /// to MajorAlarm together with their parents.
        /// </summary>
        private readonly List<StringTreeViewItemViewModel> itemsWithError = new List<StringTreeViewItemViewModel>();
        /// <summary>
        /// Tree items showing a result image, rebuilt by CreateErrorList; this is the sequence
        /// walked by the next and previous error buttons.
        /// </summary>
        private readonly List<StringTreeViewItemViewModel> errorList = new List<StringTreeViewItemViewModel>();
        /// <summary>
        /// Position in errorList that NextError jumps to; equal to errorList.Count when the
        /// selection is at or past the last error.
        /// </summary>
        private int indexForNextError;
        private RelayCommand nextErrorCommand;
        /// <summary>
        /// Position in errorList that PreviousError jumps to; -1 when no error lies before the
        /// selection.
        /// </summary>
        private int indexForPreviousError;
        private RelayCommand prevErrorCommand;
        private ICommand expandAllCommand;
        private ICommand collapseAllCommand;
        #endregion

        #region Public Datamembers

        /// <summary>
        /// Raised with an ObjectEventArgs carrying success and a text: after nodes are retrieved,
        /// after a fetch outside GetScenariosFirst mode, when nothing is left to load, and after a
        /// run.
        /// </summary>
        public event EventHandler LoadControlDoneEvent;

        /// <summary>
        /// Raised only by BwDoneEvent while the mode is GetScenariosFirst.
        /// </summary>
        public event EventHandler GetScenariosDoneEvent;

        public event EventHandler PersistConfigChangedEvent;

        /// <summary>
        /// The subscriber to this event performs the actual retrieval and reports back through
        /// BwGetNodesDoneEvent or BwDoneEvent.
        /// </summary>
        public event EventHandler GetScenariosEvent;

        #endregion

        #region Text Constants

        /// <summary>
        /// Captions and tooltips are translated on every read; the expand and collapse texts use
        /// the Download module and the error navigation texts the Wizard module.
        /// </summary>
        public string ContentExpandAll => GuiTranslation.Translate("DLContentExpandAll", ModuleType.Download);

        public string TooltipExpandAll => GuiTranslation.Translate("DLTooltipExpandAll", ModuleType.Download);

        public string ContentCollapseAll => GuiTranslation.Translate("DLContentCollapseAll", ModuleType.Download);

        public string TooltipCollapseAll => GuiTranslation.Translate("DLTooltipCollapseAll", ModuleType.Download);

        public string ContentNextError => GuiTranslation.Translate("ContentNextError", ModuleType.Wizard);

        public string TooltipNextError => GuiTranslation.Translate("TooltipNextError", ModuleType.Wizard);

        public string ContentPrevError => GuiTranslation.Translate("ContentPrevError", ModuleType.Wizard);

        public string TooltipPrevError => GuiTranslation.Translate("TooltipPrevError", ModuleType.Wizard);
        #endregion

        #region Public Properties

        public string GetScenariosButtonContent => GuiTranslation.Translate("LoadControlGetScenariosButtonContent");

        public ProgressBarControlViewModel ProgressBarControlVM => progressBarControlVM;

        public StringTreeViewControlViewModel TreeViewControlVM => stringTreeViewControlVM;

        public bool LoadScenariosButtonVisible
        {
            // The button shows only when its own flag is set and the tree is the visible view.
            get { return TreeViewControlVisible && loadScenariosButtonVisible; }
            set
            {
                loadScenariosButtonVisible = value;
                OnPropertyChanged("LoadScenariosButtonVisible");
            }
        }

        /// <summary>
        /// The tree is shown only while neither the graph nor the page view is; the progress bar
        /// additionally hides once Finished is set.
        /// </summary>
        public bool TreeViewControlVisible => !GraphControlVisible && !PageControlVisible;

        public bool ProgressBarControlVisible => TreeViewControlVisible && !Finished;

        public bool GraphControlVisible
        {
            get { return graphControlVisible; }
            set
            {
                graphControlVisible = value;
                // These derived visibility properties have no setters, so the change is announced
                // for each of them here.
                OnPropertyChanged("GraphControlVisible");
                OnPropertyChanged("TreeViewControlVisible");
                OnPropertyChanged("ProgressBarControlVisible");
                OnPropertyChanged("LoadScenariosButtonVisible");
            }
        }

        public bool PageControlVisible
        {
            get { return pageControlVisible; }
            set
            {
                pageControlVisible = value;
                // Same dependent notifications as GraphControlVisible, since the tree, progress
                // bar and button visibility all read this flag.
                OnPropertyChanged("PageControlVisible");
                OnPropertyChanged("TreeViewControlVisible");
                OnPropertyChanged("ProgressBarControlVisible");
                OnPropertyChanged("LoadScenariosButtonVisible");
            }
        }

        public PageControl PageControlVM { get; private set; }

        public IGraphControlVM GraphControlVM { get; private set; }

        public string MessageText
        {
            get { return messageText; }
            set
            {
                messageText = value;
                OnPropertyChanged("MessageText");
                // QuestionBoxVisible is derived from the message, so it is re-announced on every
                // message change.
                OnPropertyChanged("QuestionBoxVisible");
            }
        }

        public System.Windows.Visibility QuestionBoxVisible
        {
            get
            {
                // An empty message hides the question box with Hidden, which keeps its layout
                // space, rather than collapsing it.
                return messageText == string.Empty ? Visibility.Hidden : Visibility.Visible;
            }
        }

        public bool ReRetrieveScen
        {
            get { return reRetrieveScen; }
            set { reRetrieveScen = value; }
        }

        public bool PersistConfig
        {
            get { return persistConfig; }
            set
            {
                // Setting the same value does nothing, so no re-fetch or event happens.
                if (persistConfig != value)
                {
                    persistConfig = value;
                    if (ReRetrieveScen)
                    {
                        // While the scenarios are fetched again, the checkbox and the control are
                        // disabled; DisplayTheScenarios enables the checkbox again when the new
                        // list arrives.
                        PersistConfigEnabled = false;
                        ControlValid = false;
                        ReRetrieveScenarios();
                    }

                    // Raised on every real change, whether or not a re-fetch was started.
                    PersistConfigChangedEvent?.Invoke(this, new EventArgs());

                    OnPropertyChanged("PersistConfig");
                }
            }
        }

        public bool PersistConfigEnabled
        {
            // Reads false while nodes are known but no fetch has started yet, unless
            // IgnoreCanLoadScenarios overrides that.
            get { return persistConfigEnabled && (!canLoadScenarios || IgnoreCanLoadScenarios); }
            set
            {
                persistConfigEnabled = value;
                OnPropertyChanged("PersistConfigEnabled");
            }
        }

        public string PersistMessageText => GuiTranslation.Translate("PersistMessageText");

        public List<KeyValuePair<Scenario, MethodResult>> LoadScenarios
        {
            get
            {
                return allScenarios;
            }
            set
            {
                allScenarios = value;

                // Setting the list always redraws the tree, resets the deselection and error
                // state, and recounts errors, warnings and selection.
                DisplayTheScenarios();
            }
        }

        public List<Address> NodesToLoad
        {
            get { return nodesToLoad; }

            set
            {
                nodesToLoad = value;
                // Knowing the nodes makes the fetch command executable and shows its button;
                // PersistConfigEnabled is re-announced because its getter reads canLoadScenarios.
                canLoadScenarios = true;
                LoadScenariosButtonVisible = true;
                OnPropertyChanged("PersistConfigEnabled");
            }
        }

        /// <summary>
        /// Filled by StartLoading with every scenario in LoadScenarios except the deselected ones.
        /// </summary>
        public List<Scenario> ScenariosToLoad { get; private set; }

        public override bool Finished
        {
            get
            {
                return finished;
            }

            set
            {
                finished = value;
                OnPropertyChanged("Finished");
                OnPropertyChanged("ProgressBarControlVisible");
            }
        }

        public override bool ControlValid
        {
            get
            {
                return controlValid;
            }

            set
            {
                if (controlValid != value)
                {
                    controlValid = value;
                    // Makes WPF re-query CanExecute on its commands so buttons bound to this
                    // validity update.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        public override string ResultString
        {
            get
            {
                return resultString;
            }

            set
            {
                resultString = value;
                OnPropertyChanged("ResultString");
            }
        }

        public override bool ResultSuccess
        {
            get
            {
                return resultSuccess;
            }

            set
            {
                resultSuccess = value;
                OnPropertyChanged("ResultSuccess");
            }
        }

        public bool ResultHasWarnings
        {
            get
            {
                return resultHasWarnings;
            }

            set
            {
                resultHasWarnings = value;
                OnPropertyChanged("ResultHasWarnings");
            }
        }

        public bool IsLoading
        {
            get { return isLoading; }
            // Writes go through the volatile field, which the progress task polls.
            private set { isLoading = value; }
        }

        /// <summary>
        /// One queued progress message; exactly one of the two properties is set, step feedback
        /// filling FeedbackData and scenario feedback filling ScenarioListWorkPackage.
        /// </summary>
        private class FeedbackDataScenarioListWorkPackagePair
        {
            public FeedbackDataScenarioListWorkPackagePair(FeedbackData feedbackData, ScenarioListWorkPackage scenarioListWorkPackage)
            {
                FeedbackData = feedbackData;
                ScenarioListWorkPackage = scenarioListWorkPackage;
            }

            public ScenarioListWorkPackage ScenarioListWorkPackage { get; set; }

            public FeedbackData FeedbackData { get; set; }
        }
        public string NumberOfErrors
        {
            get { return numberOfErrors; }

            set
            {
                numberOfErrors = value;
                OnPropertyChanged("NumberOfErrors");
            }
        }

        public string NumberOfWarnings
        {
            get { return numberOfWarnings; }

            set
            {
                numberOfWarnings = value;
                OnPropertyChanged("NumberOfWarnings");
            }
        }

        public string NumberOfSelected
        {
            get { return numberOfSelected; }

            set
            {
                numberOfSelected = value;
                OnPropertyChanged("NumberOfSelected");
            }
        }

        /// <summary>
        /// Flat list of every tree item added, covering parents, scenarios and sub-scenarios.
        /// </summary>
        public BindingList<StringTreeViewItemViewModel> AllScenarios { get; set; }

        public BindingList<StringTreeViewItemViewModel> AllScenariosSelection { get; set; }

        public StringTreeViewItemViewModel SelectedScenario
        {
            get
            {
                return selectedScenario;
            }

            set
            {
                selectedScenario = value;
                // Both navigation indices are recomputed from the new selection so the next and
                // previous buttons reflect its position.
                indexForNextError = GetIndexOfSelectedScenarioInNext();
                indexForPreviousError = GetIndexOfSelectedScenarioInPrev();
                OnPropertyChanged("SelectedScenario");
            }
        }

        public bool ExpandAllNodes
        {
            get { return expandAllNodes; }
            set
            {
                expandAllNodes = value;
                OnPropertyChanged("ExpandAllNodes");
            }
        }

        public bool BusyIndicatorIsBusy
        {
            get { return busyIndicatorIsBusy; }
            set
            {
                busyIndicatorIsBusy = value;
                OnPropertyChanged("BusyIndicatorIsBusy");
            }
        }

        public string BusyIndicatorBusyContent
        {
            get { return busyIndicatorBusyContent; }
            set
            {
                busyIndicatorBusyContent = value;
                OnPropertyChanged("BusyIndicatorBusyContent");
            }
        }
        #endregion

        #region CTOR, Dispose & OnPropertyChanged

        public LoadControlViewModel(EnumAction action)
        {
            ScenariosToLoad = new List<Scenario>();
            progressBarControlVM = new ProgressBarControlViewModel();
            stringTreeViewControlVM = new StringTreeViewControlViewModel();
            treeViewContent = new Dictionary<string, StringTreeViewItemViewModel>();
            this.action = action;
            PersistConfigEnabled = false;
            // This first message is overwritten by the switch for the three listed actions and
            // remains only for any other action.
            MessageText = this.action == EnumAction.LoadElement ? GuiTranslation.Translate("LoadControlGettingLoadScenarios") : GuiTranslation.Translate("LoadControlPressDeleteQuestion");
            switch (this.action)
            {
                case EnumAction.GetScenariosFirst:
                    MessageText = GuiTranslation.Translate("LoadControlGettingScenariosFirst");
                    // In GetScenariosFirst mode the control stays invalid until scenarios have
                    // been fetched and checked.
                    ControlValid = false;
                    break;
                case EnumAction.LoadElement:
                    BusyIndicatorBusyContent = GuiTranslation.Translate("CommonPleaseWait", ModuleType.MainApp);
                    BusyIndicatorIsBusy = true;
                    MessageText = GuiTranslation.Translate("LoadControlGettingLoadScenarios");
                    break;
                case EnumAction.UnloadElement:
                    MessageText = GuiTranslation.Translate("LoadControlPressDeleteQuestion");
                    break;
            }

            AllScenarios = new BindingList<StringTreeViewItemViewModel>();
            AllScenariosSelection = new BindingList<StringTreeViewItemViewModel>();
            // Only created here; StartLoading starts it after IsLoading is set.
            progressTask = new Task(DoProgressUpdate);
        }

        #region Dispose

        protected override void OnDispose()
        {
            try
            {
                // Disposes the page held by a PageViewVM; any exception is logged and not
                // rethrown, so disposal never fails outward.
                base.OnDispose();
                if (PageControlVM != null)
                {
                    (PageControlVM as PageViewVM)?.ThePage?.Dispose();
                }
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, e.ToString());
            }
        }

        #endregion

        #endregion

        #region Command for 'Get Scenarios'

        public ICommand LoadScenariosCommand
        {
            get
            {
                if (loadScenariosCommand == null)
                {
                    // The command calls GetTheScenarios and can execute only while
                    // canLoadScenarios is set, which NodesToLoad sets and a fetch clears.
                    loadScenariosCommand = new RelayCommand<object>(param => GetTheScenarios(), param => CanLoadScenarios);
                }

                return loadScenariosCommand;
            }
        }

        public bool IgnoreCanLoadScenarios
        {
            get { return ignoreCanLoadScenarios; }
            set { ignoreCanLoadScenarios = value; }
        }

        bool CanLoadScenarios
        {
            get { return canLoadScenarios; }
            set { canLoadScenarios = value; }
        }

        /// <summary>
        /// Prepares the UI for a fetch and hands it off through GetScenariosEvent; without nodes it
        /// only logs and returns, leaving cursor and busy state unchanged.
        /// </summary>
        private void GetTheScenarios()
        {
            if (NodesToLoad == null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "LoadControl getting scenarios but NodesToLoad is null");
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;

            BusyIndicatorBusyContent = GuiTranslation.Translate("CommonPleaseWait", ModuleType.MainApp);

            BusyIndicatorIsBusy = true;

            Mouse.OverrideCursor = Cursors.Wait;

            // Clearing the flag disables the fetch button and, through the getter, lets
            // PersistConfigEnabled read its stored value again.
            canLoadScenarios = false;
            OnPropertyChanged("PersistConfigEnabled");
            MessageText = GuiTranslation.Translate("LoadControlGettingLoadScenarios");

            GetScenariosEvent?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Same preparation as GetTheScenarios but without the node check, used when a
        /// PersistConfig change forces a fresh list.
        /// </summary>
        private void ReGetTheScenarios()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            BusyIndicatorBusyContent = GuiTranslation.Translate("CommonPleaseWait", ModuleType.MainApp);

            BusyIndicatorIsBusy = true;

            // Switching LoadElement back to GetScenariosFirst makes BwDoneEvent raise
            // GetScenariosDoneEvent for this re-fetch and then return to LoadElement.
            if (action == EnumAction.LoadElement)
            {
                action = EnumAction.GetScenariosFirst;
            }

            canLoadScenarios = false;
            OnPropertyChanged("PersistConfigEnabled");
            MessageText = GuiTranslation.Translate("LoadControlGettingLoadScenarios");

            GetScenariosEvent?.Invoke(this, new EventArgs());
        }
        #endregion

        #region Command for 'Next Error'-button

        public RelayCommand NextErrorCommand => nextErrorCommand ?? (nextErrorCommand = new RelayCommand(NextError, () => HasNextErrors));

        /// <summary>
        /// Example: with two errors and the selection on the last one, indexForNextError is 2,
        /// equal to the count, so this reads false; with no errors it is false as well.
        /// </summary>
        public bool HasNextErrors
        {
            get
            {
                if (errorList.Count == indexForNextError)
                {
                    return false;
                }

                return errorList.Count > 0 ? true : false;
            }
        }

        private void NextError()
        {
            // The index is recomputed from the current selection; if it is past the end,
            // navigation wraps to the first error.
            indexForNextError = GetIndexOfSelectedScenarioInNext();
            if (indexForNextError < errorList.Count)
            {
                SelectedScenario = errorList[indexForNextError];
            }
            else if (errorList.Count > 0)
            {
                SelectedScenario = errorList[0];
            }
        }
        #endregion

        #region Command for 'Prev Error'-button

        public RelayCommand PrevErrorCommand => prevErrorCommand ?? (prevErrorCommand = new RelayCommand(PreviousError, () => HasPrevErrors));

        /// <summary>
        /// False when no error precedes the selection, including when nothing is selected, since
        /// the index is then -1.
        /// </summary>
        public bool HasPrevErrors
        {
            get
            {
                if (indexForPreviousError == -1)
                {
                    return false;
                }

                return errorList.Count > 0 ? true : false;
            }
        }

        private void PreviousError()
        {
            // A value of -1 or one past the end makes navigation wrap to the last error.
            indexForPreviousError = GetIndexOfSelectedScenarioInPrev();

            if (indexForPreviousError != -1 && indexForPreviousError < errorList.Count)
            {
                SelectedScenario = errorList[indexForPreviousError];
            }
            else if (errorList.Count > 0)
            {
                SelectedScenario = errorList[errorList.Count - 1];
            }
        }

        /// <summary>
        /// Collects every item with a visible result image in the dictionary's enumeration order,
        /// which is the order the navigation buttons follow.
        /// </summary>
        private void CreateErrorList()
        {
            errorList.Clear();
            foreach (var scenario in treeViewContent)
            {
                if (scenario.Value.ResultImageVisible)
                {
                    errorList.Add(scenario.Value);
                }
            }
        }

        /// <summary>
        /// Counts error items up to and including the selected one. Example: entries A(error), B,
        /// C(error) with B selected gives 1, so NextError selects errorList[1]=C; with C selected
        /// it gives 2, past the end; with nothing selected it gives 0, the first error.
        /// </summary>
        private int GetIndexOfSelectedScenarioInNext()
        {
            var index = 0;
            if (selectedScenario != null)
            {
                foreach (var scenario in treeViewContent)
                {
                    if (scenario.Value.ResultImageVisible)
                    {
                        index++;
                    }

                    if (scenario.Value.Equals(SelectedScenario))
                    {
                        break;
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Counts error items strictly before the selected one, then subtracts one. Example:
        /// entries A(error), B, C(error) with B selected counts 1 and returns 0, so PreviousError
        /// selects A; with nothing selected it returns -1.
        /// </summary>
        private int GetIndexOfSelectedScenarioInPrev()
        {
            var index = 0;
            if (selectedScenario != null)
            {
                foreach (var scenario in treeViewContent)
                {
                    if (scenario.Value.Equals(SelectedScenario))
                    {
                        break;
                    }

                    if (scenario.Value.ResultImageVisible)
                    {
                        index++;
                    }
                }
            }

            index--;

            return index;
        }
        #endregion

        #region Command for 'ExpandAll'-button

        public ICommand ExpandAllCommand => expandAllCommand ?? (expandAllCommand = new RelayCommand(ExpandAll, () => CanExpandAll));

        /// <summary>
        /// Both expand and collapse are available only when at least one scenario is listed.
        /// </summary>
        bool CanExpandAll => allScenarios.Count > 0;

        private void ExpandAll()
        {
            // Setting false then true makes the bound view see a transition to expanded even when
            // the flag was already true; clearing the selection resets navigation to the start.
            ExpandAllNodes = false;
            ExpandAllNodes = true;
            SelectedScenario = null;
        }
        #endregion

        #region Command for 'CollapseAll'-button

        public ICommand CollapseAllCommand => collapseAllCommand ?? (collapseAllCommand = new RelayCommand(CollapseAll, () => CanExpandAll));

        private void CollapseAll()
        {
            // The reverse toggle so the view always sees a transition to collapsed; clearing the
            // selection lets a following NextError land on the first error.
            ExpandAllNodes = true;
            ExpandAllNodes = false;
            SelectedScenario = null;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the given wizard as a page; PageControlVisible hides the tree and progress bar
        /// through the derived visibility properties. A null wizard changes nothing.
        /// </summary>
        public void ShowGraphNdac(GuiWizard guiWiz)
        {
            if (guiWiz != null)
            {
                PageControlVM = new PageViewVM(guiWiz, false);

                PageControlVisible = true;
            }
        }

        /// <summary>
        /// Returns true when loading goes ahead and the run is expected to end in
        /// BwWizardRunScenarios_RunScenariosDone; returns false and raises LoadControlDoneEvent
        /// with success when the list is empty.
        /// </summary>
        public bool StartLoading()
        {
            // IsLoading must be set before the task starts, otherwise DoProgressUpdate's loop
            // would exit at once.
            IsLoading = true;
            Mouse.OverrideCursor = Cursors.Wait;
            ControlValid = false;
            progressTask.Start();
            BaseControlWait(true);

            TreeViewControlVM.IsEnabled = false;

            var scenarioList = LoadScenarios;
            ScenariosToLoad.Clear();
            foreach (var scenario in scenarioList)
            {
                ScenariosToLoad.Add(scenario.Key);
            }

            // Contains guards the removal, so a deselected scenario missing from the list is
            // skipped.
            foreach (var scenario in deSelectedScenarios)
            {
                if (ScenariosToLoad.Contains(scenario))
                {
                    ScenariosToLoad.Remove(scenario);
                }
            }

            // The check uses the full scenario list, not the selected subset.
            if (scenarioList.Count > 0)
            {
                MessageText = action == EnumAction.UnloadElement
                    ? GuiTranslation.Translate("LoadControlRunningUnloadScenarios")
                    : GuiTranslation.Translate("LoadControlRunningLoadScenarios");

                PersistConfigEnabled = false;

                return true;
            }

            // The empty case ends loading at once, so the progress task's loop stops after its
            // current pass.
            MessageText = GuiTranslation.Translate("NoScenariosToLoad");
            BaseControlWait(false);
            IsLoading = false;

            LoadControlDoneEvent?.Invoke(this, new ObjectEventArgs(true, string.Empty));

            return false;
        }
        #endregion

        #region Start Worker Events

        public void BwGetNodesDoneEvent(object sender, EventArgs e)
        {
            Mouse.OverrideCursor = null;

            // Only arguments without an overall Result are treated as a node retrieval; any other
            // arguments are ignored here.
            if (e is IScenarioEventArgs args && args.Result == null)
            {
                if (args.ResultSuccess)
                {
                    // Assigning the nodes enables the fetch command and shows its button.
                    NodesToLoad = args.NodeListForScenarios;
                    MessageText = GuiTranslation.Translate("LoadControlGettingScenariosFirst");
                    if (GraphControlVisible)
                    {
                        // Any graph or page view is removed so the tree becomes the visible view
                        // for the coming scenario fetch.
                        GraphControlVM.RemoveGraphModel();
                        GraphControlVisible = false;
                    }

                    if (PageControlVisible)
                    {
                        PageControlVisible = false;
                    }
                }
                else
                {
                    MessageText = string.Empty;
                }

                // The control stays invalid after node retrieval because no scenarios have been
                // fetched or checked yet.
                ControlValid = false;
                LoadControlDoneEvent?.Invoke(this, new ObjectEventArgs(args.ResultSuccess, args.ResultString));
            }
        }

        public void BwDoneEvent(object sender, EventArgs e)
        {
            Mouse.OverrideCursor = null;
            BusyIndicatorIsBusy = false;
            if (e is IScenarioEventArgs args)
            {
                if (args.ResultSuccess)
                {
                    // Keeps scenarios that have at least one step or whose retrieval failed, so
                    // successful empty scenarios are dropped; assigning LoadScenarios draws the
                    // tree.
                    LoadScenarios = args.ScenList.Where(scenarioPair => scenarioPair.Key.StepsCount > 0 || !scenarioPair.Value.Success).ToList();
                }

                if (args.Result != null)
                {
                        ResultHasWarnings = args.Result.HasWarnings;
                }

                // The first completed fetch in GetScenariosFirst mode switches to LoadElement and
                // raises GetScenariosDoneEvent; every later fetch raises LoadControlDoneEvent.
                if (action == EnumAction.GetScenariosFirst)
                {
                    action = EnumAction.LoadElement;
                    GetScenariosDoneEvent?.Invoke(this, new ObjectEventArgs(args.ResultSuccess, args.ResultString));
                }
                else
                {
                    LoadControlDoneEvent?.Invoke(this, new ObjectEventArgs(args.ResultSuccess, args.ResultString));
                }
            }
        }

        /// <summary>
        /// Runs when the scenario run ends: marks each address result in the tree, recounts, jumps
        /// to the first error and raises LoadControlDoneEvent, finally clearing IsLoading so the
        /// progress task stops.
        /// </summary>
        public void BwWizardRunScenarios_RunScenariosDone(object sender, EventArgs e)
        {
            Mouse.OverrideCursor = null;
            var args = e as IScenarioEventArgs;

            // Deselected scenarios did not run, so any result icon they carry from retrieval is
            // removed first.
            foreach (var scenario in deSelectedScenarios)
            {
                StringTreeViewItemViewModel scenarioVM = null;
                if (TreeViewControlVM.FindChildInParent(scenario.Address.ToString(), null, ref scenarioVM))
                {
                    scenarioVM.RemoveResultIcon();
                }
            }

            foreach (var item in args.AddressList)
            {
                var node = string.Empty;
                var onlyScenario = string.Empty;
                // For a card address the parent key is the address itself and the child key its
                // CSM card string, matching GetParentItem and GetTreeItemString; otherwise the
                // child is the address and the parent its parent address.
                if (item.Key.AddressType == AddressType.CardAddress)
                {
                    node = Address.CreateCardAddress(item.Key, "CSM").ToString();
                    onlyScenario = item.Key.ToString();
                }
                else
                {
                    node = item.Key.ToString();
                    onlyScenario = item.Key.ParentAddress.ToString();
                }
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "BwWizardRunScenarios_RunScenariosDone, Address={0} Success={1} HasWarnings={2}", node, item.Value.Success, item.Value.HasWarnings);
                // Only failures and warnings get an icon; the second argument to AddResultIcon is
                // true for a failure.
                if (!item.Value.Success || item.Value.HasWarnings)
                {
                    bool warning = !item.Value.Success;

                    StringTreeViewItemViewModel scenarioVM = null;
                    if (TreeViewControlVM.FindChildInParent(onlyScenario, node, ref scenarioVM))
                    {
                        // Reads the first error code, so a failed or warned result is expected to
                        // carry at least one.
                        scenarioVM.AddResultIcon(item.Value.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(item.Value.ErrorCodes[0].ErrorText), warning);
                        // A success with warnings marks the item and its parent MinorAlarm, a
                        // failure marks them MajorAlarm.
                        UpdateElementStatus(scenarioVM, item.Value.Success ? EnumLedStatus.MinorAlarm : EnumLedStatus.MajorAlarm);
                        StringTreeViewItemViewModel scenarioVM2 = TreeViewControlVM.FindParent(scenarioVM.Parent.ItemName);
                        if (scenarioVM2 != null)
                        {
                            UpdateElementStatus(scenarioVM2, item.Value.Success ? EnumLedStatus.MinorAlarm : EnumLedStatus.MajorAlarm);
                        }
                    }
                }
                else
                {
                    // A clean result marks the item and its related tree items complete by address
                    // string.
                    TreeViewControlVM.ForceChildrenAndParentComplete(item.Key.ToString());
                }
            }

            // Scenarios that failed at retrieval were not run, so they and their parents are
            // marked MajorAlarm here.
            foreach (var item in itemsWithError)
            {
                UpdateElementStatus(item, EnumLedStatus.MajorAlarm);
                StringTreeViewItemViewModel scenarioVM2 = TreeViewControlVM.FindParent(item.Parent.ItemName);
                if (scenarioVM2 != null)
                {
                    UpdateElementStatus(scenarioVM2, EnumLedStatus.MajorAlarm);
                }
            }

            TreeViewControlVM.ExpandAll = false;

            TreeViewControlVM.IsEnabled = false;

            // The error list must be built before navigating. Collapsing clears the selection, so
            // the following NextError computes index 0 and selects the first error, if any.
            CreateErrorList();

            CollapseAllCommand.Execute(null);

            NextErrorCommand.Execute(null);

            // Example: 12 scenarios with 4 deselected show "8 / 12" selected.
            SetNumbers(LoadScenarios.Count, deSelectedScenarios.Count);

            MessageText = string.Empty;
            var overallString = "";
            var success = false;
            // Only a success without warnings counts as overall success; otherwise the message
            // adds the translated text of the first overall error code.
            if ((args.Result.Success) && (!args.Result.HasWarnings))
            {
                success = true;
                overallString = action != EnumAction.LoadElement ? GuiTranslation.Translate("UnLoadSuccess") : GuiTranslation.Translate("LoadSuccess");
            }
            else
            {
                overallString = action != EnumAction.LoadElement ?
                    GuiTranslation.Translate("UnLoadFailed") + ": " + GuiTranslation.Translate(((IScenarioEventArgs)e).Result.ErrorCodes[0].ErrorText.ToString())
                    : GuiTranslation.Translate("LoadFailed") + ": " + GuiTranslation.Translate(((IScenarioEventArgs)e).Result.ErrorCodes[0].ErrorText.ToString());
            }

            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "BwWizardRunScenarios_RunScenariosDone, Global Result={0} Success={1} HasWarnings={2}", overallString, args.Result.Success, args.Result.HasWarnings);
            // Warnings are cleared before the done event is raised.
            ResultHasWarnings = false;
            LoadControlDoneEvent?.Invoke(this, new ObjectEventArgs(success, overallString));

            IsLoading = false;
        }

        #endregion

        #region Progress Bar Methods

        /// <summary>
        /// Called for scenario-level feedback; the loop only logs completed sub-scenarios, and only
        /// the work package is queued, so this feedback argument is not passed on.
        /// </summary>
        public void WorkPackage_ScenarioFeedbackReceived(FeedbackData feedback, ScenarioListWorkPackage workPackage)
        {
            foreach (var scen in workPackage.MonitoredScenarios)
            {
                foreach (var subScen in scen.SubScenarios)
                {
                    if (workPackage.IsComplete(subScen))
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Information, "WorkPackage_ScenarioFeedbackReceived finished, subscenario {0} complete enqueued ", subScen.ToString());
                    }
                }
            }

            lock (feedbackQueue)
            {
                // Queued with null feedback so DoProgressUpdate routes it to
                // UpdateScenarioProgress.
                feedbackQueue.Enqueue(new FeedbackDataScenarioListWorkPackagePair(null, workPackage));
            }
        }

        public void WorkPackage_ScenarioStepFeedbackReceived(FeedbackData feedback, ScenarioListWorkPackage workPackage)
        {
            lock (feedbackQueue)
            {
                // Queued with a null work package so DoProgressUpdate routes it to
                // UpdateStepProgress.
                feedbackQueue.Enqueue(new FeedbackDataScenarioListWorkPackagePair(feedback, null));
            }
        }

        /// <summary>
        /// Body of progressTask, running off the UI thread for as long as IsLoading is true.
        /// </summary>
        private void DoProgressUpdate()
        {
            while (IsLoading)
            {
                FeedbackDataScenarioListWorkPackagePair[] feedback;

                // The queue is copied and cleared in one locked block, so the callbacks are
                // blocked only briefly and items are handled outside the lock in arrival order.
                lock (feedbackQueue)
                {
                    feedback = new FeedbackDataScenarioListWorkPackagePair[feedbackQueue.Count];

                    feedbackQueue.CopyTo(feedback, 0);
                    feedbackQueue.Clear();
                }

                foreach (var item in feedback)
                {
                    if (item.FeedbackData != null)
                    {
                        UpdateStepProgress(item.FeedbackData); 
                    }
                    else if (item.ScenarioListWorkPackage != null)
                    {
                        UpdateScenarioProgress(item.ScenarioListWorkPackage);
                    }
                }

                int count;

                lock (feedbackQueue)
                {
                    count = feedbackQueue.Count;
                }

                // Sleeps 100 ms only when nothing new arrived meanwhile, so a busy queue is
                // drained without pauses.
                if (count == 0)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Marks completed sub-scenarios Active, then their card, then their node once all their
        /// children are in a final state; each step skips items already Active.
        /// </summary>
        private void UpdateScenarioProgress(ScenarioListWorkPackage workPackage)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            foreach (var scen in workPackage.MonitoredScenarios)
            {
                var scenString = scen.Address.ToString();

                foreach (var subScen in scen.SubScenarios)
                {
                    // Builds the same key DisplayTheScenarios used for sub-scenario items, the
                    // scenario address text followed by the translated action and the involved
                    // element, so both must keep the same format.
                    var availableString = scenString + $"{GuiTranslation.Translate("SubScenarioAction" + subScen.Action)} {subScen.InvolvedElement}";

                    if (workPackage.IsComplete(subScen) && treeViewContent.ContainsKey(availableString) && treeViewContent[availableString].ElementStatus != EnumLedStatus.Active)
                    {
                        UpdateElementStatus(treeViewContent[availableString], EnumLedStatus.Active);
                        Logging.Write(KnownTracer.GUI, TracingLevel.Information, "WorkPackage_ScenarioFeedbackReceived finished, subscenario {0} complete dequeued ", subScen.ToString());
                    }
                }

                // The card key comes from GetTreeItemString; the node key is the scenario's own
                // string for card addresses and its parent address string otherwise.
                var stringForCard = GetTreeItemString(scen.Address);

                var stringForNode = scen.Address.AddressType == AddressType.CardAddress ? scenString : scen.Address.ParentAddress.ToString();

                if (treeViewContent.ContainsKey(stringForCard) && treeViewContent[stringForCard].ElementStatus != EnumLedStatus.Active && CheckCardComplete(stringForNode, stringForCard))
                {
                    UpdateElementStatus(treeViewContent[stringForCard], EnumLedStatus.Active);
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "WorkPackage_ScenarioFeedbackReceived finished, Card {0} completed ", stringForCard);
                }

                if (treeViewContent.ContainsKey(stringForNode) && treeViewContent[stringForNode].ElementStatus != EnumLedStatus.Active && CheckNodeComplete(stringForNode))
                {
                    UpdateElementStatus(treeViewContent[stringForNode], EnumLedStatus.Active);
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "WorkPackage_ScenarioFeedbackReceived finished, Node {0} completed ", stringForNode);
                }
            }
            stopWatch.Stop();
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "WorkPackage_ScenarioFeedbackReceived finished : time in method: {0}", stopWatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Dispatcher.Invoke waits until the status is set on the UI thread; called from the UI
        /// thread it runs directly.
        /// </summary>
        private static void UpdateElementStatus(TreeViewItemViewModel element, EnumLedStatus status)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                element.ElementStatus = status;
            }));
        }

        /// <summary>
        /// BeginInvoke queues the progress bar update without waiting, so the progress task is not
        /// held up by the UI.
        /// </summary>
        private void UpdateStepProgress(FeedbackData data)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                ProgressBarControlVM.ProgressMaxValue = data.MaxProgress;
                ProgressBarControlVM.ProgressValue = data.Progress;
                ProgressBarControlVM.ProgressStatus = data.ProgressPercentage + "%";
            }));
        }
        #endregion

        #region Event-Handling

        /// <summary>
        /// For an external LAN address only the nodes are drawn and the element refreshed;
        /// otherwise nodes, each node's south ports and the ELANs are added.
        /// </summary>
        private void NetworkControlViewModel_RequestInit(object sender, EventArgs e)
        {
            if (itsElement != null)
            {
                if (itsElement.ElementAddress.AddressType == AddressType.ExternalLanAddress)
                {
                    GraphControlVM.GraphAddElements(content.ContentGetNodes());
                    GraphControlVM.GraphChangeElement(itsElement, new List<IElement>());
                }
                else
                {
                    GraphControlVM.GraphAddElements(content.ContentGetNodes());
                    foreach (var node in content.ContentGetNodes())
                    {
                        GraphControlVM.GraphAddElements(node, content.ContentGetPorts(node, PortLocation.South));
                    }

                    GraphControlVM.GraphAddElements(content.ContentGetElans());
                }
            }
        }

        /// <summary>
        /// Keeps deSelectedScenarios in step with a checkbox change, then updates the selected
        /// count and the control's validity.
        /// </summary>
        private void TreeViewControlVMCheckedChanged(object sender, System.EventArgs e)
        {
            var itemWithChange = sender as StringTreeViewItemViewModel;

            if (itemWithChange == null)
            {
                return;
            }

            foreach (var scen in LoadScenarios)
            {
                var stringOfItem = GetTreeItemString(scen.Key.Address);
                var scenario = scen.Key;

                // A tree item is matched to its scenario by comparing its text with the scenario's
                // tree string; the Contains checks stop duplicate adds and removal of absent
                // entries.
                if (stringOfItem == itemWithChange.StringContent)
                {
                    if (itemWithChange.CheckboxChecked == EnumCheckBox.NotChecked && !deSelectedScenarios.Contains(scenario))
                    {
                        deSelectedScenarios.Add(scenario);
                    }
                    else if (itemWithChange.CheckboxChecked == EnumCheckBox.Checked && deSelectedScenarios.Contains(scenario))
                    {
                        deSelectedScenarios.Remove(scenario);
                    }
                }
            }

            SetNumbersSelected(LoadScenarios.Count, deSelectedScenarios.Count);

            ControlValid = GetIsControlValid();
        }
        #endregion

        #region TreeView-related Methods

        /// <summary>
        /// Disposes the old tree view model and replaces it with a new empty one; the view learns
        /// of it when DisplayTheScenarios announces TreeViewControlVM.
        /// </summary>
        public void ClearScenarios()
        {
            if (stringTreeViewControlVM != null)
            {
                stringTreeViewControlVM.Dispose();
            }

            treeViewContent.Clear();
            AllScenarios.Clear();
            stringTreeViewControlVM = new StringTreeViewControlViewModel();
        }

        private void ReRetrieveScenarios()
        {
            ClearScenarios();
            ReGetTheScenarios();
        }

        /// <summary>
        /// Puts an item in the Init state and, when a checkbox is wanted, shows it with the given
        /// checked state.
        /// </summary>
        private void InitTreeViewItemPerf(StringTreeViewItemViewModel treeViewItem, bool checkbox = true, bool checkboxChecked = true)
        {
            treeViewItem.ElementStatus = EnumLedStatus.Init;

            if (checkbox)
            {
                treeViewItem.CheckboxVisible = true;
                // Set before the checked state is assigned.
                treeViewItem.CheckboxChangeByCode = true; 
                treeViewItem.CheckboxChecked = checkboxChecked ? EnumCheckBox.Checked : EnumCheckBox.NotChecked;
            }
        }

		/// <summary>
		/// Finds an address containing "://" in the content; text up to a space before it is cut off
		/// </summary>
		/// <param name="content"></param>
		/// <param name="str_address"></param>
		/// <returns></returns>

        private bool FindStringAddress(string content, ref string str_address)
        {
            var find = "://";
            var pos = content.IndexOf(find);
            if (pos != -1)
            {
                str_address = content;
                find = " ";
                int pos2 = content.IndexOf(find);
                // Only a space before the "://" cuts text; a space after it leaves the content
                // whole.
                if (pos2 != -1 && pos2 < pos)
                {
                    str_address = content.Remove(0, pos2+1);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the cached parent item or creates and caches one; a card address is its own
        /// parent, any other address is grouped under its node address.
        /// </summary>
        private StringTreeViewItemViewModel GetParentItem(Address scenAddress)
        {
            var nodString = scenAddress.AddressType == AddressType.CardAddress ? scenAddress.ToString() : scenAddress.NodeAddress.ToString();

            if (treeViewContent.ContainsKey(nodString))
            {
                return treeViewContent[nodString];
            }
            

            var parent = TreeViewControlVM.AddItem(nodString);
           
            treeViewContent.Add(nodString, parent);
            return parent;
        }

        /// <summary>
        /// Rebuilds the tree from LoadScenarios: resets deselection and errors, adds parent,
        /// scenario and sub-scenario items, marks scenarios that failed or warned at retrieval,
        /// then refreshes bindings, counters and the error list.
        /// </summary>
        private void DisplayTheScenarios()
        {
            deSelectedScenarios.Clear();
            itemsWithError.Clear();
            BusyIndicatorIsBusy = false;

            PersistConfigEnabled = true;

            // List-change events are paused during the bulk add and replaced by one ResetBindings
            // at the end.
            AllScenarios.RaiseListChangedEvents = false;

            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            MessageText = string.Empty;
            MessageText = action == EnumAction.UnloadElement ? GuiTranslation.Translate("LoadControlScenarioUnload") : GuiTranslation.Translate("LoadControlScenarioLoad");
            ProgressBarControlVM.ProgressValue = 0;

            // The messages and progress are reset before this check, so a null list still leaves
            // them reset.
            if (LoadScenarios == null)
            {
                return;
            }

            foreach (var test in LoadScenarios)
            {
                var scenario = test.Key;
                var methodResult = test.Value;

                var parent = GetParentItem(scenario.Address);
                if (!AllScenarios.Contains(parent))
                {
                    parent.ElementStatus = EnumLedStatus.Init;
                    AllScenarios.Add(parent);
                }

                var scenToDisplay = GetTreeItemString(scenario.Address);
                StringTreeViewItemViewModel scen = null;
                // An item that cannot be added ends the whole build here, skipping the remaining
                // scenarios and the final refresh steps.
                if (!parent.AddChild(scenToDisplay, ref scen))
                {
                    return;
                }

                if (!treeViewContent.ContainsKey(scenToDisplay))
                {
                    treeViewContent.Add(scenToDisplay, scen);
                    AllScenarios.Add(scen);
                }

                // A scenario starts checked only if its retrieval succeeded.
                var checkBox = methodResult.Success;
                if (deSelectedScenarios.Contains(scenario))
                {
                    checkBox = false;
                }

                InitTreeViewItemPerf(scen, true, checkBox);
                if (!methodResult.Success || methodResult.HasWarnings)
                {
                    // Either of two specific error codes, or any warnings, classes the problem as
                    // a warning; the icon's second argument is true only otherwise.
                    var warning = methodResult.Contains(ErrorCode.ErrorDomain.ElementManager, 17) || methodResult.Contains(ErrorCode.ErrorDomain.NetworkConfiguration, 374) || methodResult.HasWarnings;
                    string test2 = methodResult.ErrorCodes[0].SimpleCode + "\r\n" + GuiTranslation.Translate(methodResult.ErrorCodes[0].ErrorText);
                    scen.AddResultIcon(test2, !warning);
                    scen.IsEnabled = false;
                    // A scenario with a retrieval problem is disabled and counted as deselected,
                    // so it never runs and lowers the selected count.
                    deSelectedScenarios.Add(scenario);
                    itemsWithError.Add(scen);
                }

                foreach (var subScenario in scenario.SubScenarios)
                {
                    var subScen = $"{GuiTranslation.Translate("SubScenarioAction" + subScenario.Action)} {subScenario.InvolvedElement}";
                    StringTreeViewItemViewModel subScenarioItem = null;
                    if (scen.AddChild(subScen, ref subScenarioItem))
                    {
                        InitTreeViewItemPerf(subScenarioItem, false);
                        // Duplicate sub-scenario keys are logged and only the first item is kept
                        // in the lookup.
                        if (!treeViewContent.ContainsKey(scenario.Address + subScen))
                        {
                            treeViewContent.Add(scenario.Address + subScen, subScenarioItem);
                            AllScenarios.Add(subScenarioItem);
                        }
                        else
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Double Address in SubScenarioList: {0}", scenario.Address + subScen);
                        }
                    }
                }

                // Subscribes the handler that tracks checkbox changes and asks the tree to expand.
                TreeViewControlVM.CheckedChanged += TreeViewControlVMCheckedChanged;
                TreeViewControlVM.ExpandAll = true;
            }

            ControlValid = GetIsControlValid();
            OnPropertyChanged("TreeViewControlVM");

            AllScenarios.RaiseListChangedEvents = true;
            AllScenarios.ResetBindings();

            // Toggling false then true makes the bound view see an expansion after every rebuild.
            ExpandAllNodes = false;
            ExpandAllNodes = true;

            SetNumbers(LoadScenarios.Count, deSelectedScenarios.Count);
            CreateErrorList();
            stopwatch.Stop();
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Display scenarios={0}", stopwatch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Card addresses are shown as their CSM card address; any other address as its own string.
        /// </summary>
        private string GetTreeItemString(Address address)
        {
            return address.AddressType == AddressType.CardAddress ? Address.CreateCardAddress(address, "CSM").ToString() : address.ToString();
        }

        /// <summary>
        /// True when the card is found and every sub-scenario under it is Active, MajorAlarm or
        /// MinorAlarm; a card with no children counts as complete.
        /// </summary>
        private bool CheckCardComplete(string node, string card)
        {
            StringTreeViewItemViewModel cardVM = null;
            if (TreeViewControlVM.FindChildInParent(node, card, ref cardVM))
            {
                foreach (var subScenario in cardVM.Children)
                {
                    if (subScenario.ElementStatus != EnumLedStatus.Active && subScenario.ElementStatus != EnumLedStatus.MajorAlarm && subScenario.ElementStatus != EnumLedStatus.MinorAlarm)
                    {
                        return false;
                    }
                }
            }
            else
            {
                // scenario has been deselected
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same test one level up: the node is complete when each of its children is in one of the
        /// three final states.
        /// </summary>
        private bool CheckNodeComplete(string node)
        {
            StringTreeViewItemViewModel cardVM = null;
            if (TreeViewControlVM.FindChildInParent(node, null, ref cardVM))
            {
                foreach (var child in cardVM.Children)
                {
                    if (child.ElementStatus != EnumLedStatus.Active && child.ElementStatus != EnumLedStatus.MajorAlarm && child.ElementStatus != EnumLedStatus.MinorAlarm)
                    {
                        return false;
                    }
                }
            }
            else
            {
                // scenario has been deselected
                return false;
            }

            return true;
        }

        /// <summary>
        /// Invalid when every scenario is deselected, which includes an empty list since 0 equals
        /// 0, or when any result carries one specific ElementManager error code.
        /// </summary>
        private bool GetIsControlValid()
        {
            if (LoadScenarios.Count == deSelectedScenarios.Count)
            {
                return false;
            }
            if (LoadScenarios.Any(scenario => scenario.Value.Contains(ErrorCode.ErrorDomain.ElementManager, 21)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Counts error and warning icons across every tree item, each item counted once with error
        /// taking precedence, and formats the three counter texts.
        /// </summary>
        private void SetNumbers(int loadableElements, int deselected)
        {
            var error = 0;
            var warning = 0;
            foreach (var scen in treeViewContent)
            {
                if (scen.Value.IsResultIconError())
                {
                    error++;
                }
                else if (scen.Value.IsResultIconWarning())
                {
                    warning++;
                }
            }

            NumberOfErrors = GuiTranslation.Translate("LoadwindowNumberOfErrors", ModuleType.Wizard) + ": " + error;
            NumberOfWarnings = GuiTranslation.Translate("LoadwindowNumberOfWarnings", ModuleType.Wizard) + ": " + warning;
            NumberOfSelected = GuiTranslation.Translate("LoadwindowNumberOfSelected", ModuleType.Wizard) + ": " + (loadableElements - deselected) + " / " + loadableElements;
        }

        /// <summary>
        /// Updates only the selected count, used when a checkbox changes and the icon counts stay
        /// the same.
        /// </summary>
        private void SetNumbersSelected(int loadableElements, int deselected)
        {
            NumberOfSelected = GuiTranslation.Translate("LoadwindowNumberOfSelected", ModuleType.Wizard) + ": " + (loadableElements - deselected) + " / " + loadableElements;
        }

        #endregion
    }
}
