/*
 * Base view model for controls that open a scenario load dialog or an element delete/unload dialog
 * inside a ToolWindowViewModel. The dialogs' events are wired to private handlers here: OK presses
 * start a scenario run through a ScenarioListWorkPackage and a background runner, and the done
 * event unhooks that package again. The toolWindowVM and workPackage fields carry this state
 * between handlers, and AppInterface keeps this instance subscribed to language changes until it
 * is disposed.
 */
namespace BELROBEX.EvveLia
{
    using System;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using BELROBEX.Common;
    using BELROBEX.GUIModel;
    using BELROBEX.GuiRD;
    using BELROBEX.UserFeedback;

    public class LoadableBaseControl : BaseControl
    {
        private IAppInterface appInterface;
        /// <summary>
        /// Load window opened by ShowLoadWindow; set only until ShowWindow returns, and used to end
        /// its wait state when loading finishes.
        /// </summary>
        private ToolWindowViewModel toolWindowVM;
        /// <summary>
        /// Work package of the scenario run started last; its feedback events are unhooked in
        /// LoadControlVM_LoadScenariosDoneEvent.
        /// </summary>
        private ScenarioListWorkPackage workPackage;

        protected IAppControlFactory MainFactory { get; private set; }

        protected IAppInterface AppInterface
        {
            get
            {
                return this.appInterface;
            }

            // Unsubscribing the old interface before subscribing the new one keeps at most one
            // OnLanguageChanged subscription; assigning null leaves none.
            private set
            {
                if (this.appInterface != null)
                {
                    this.appInterface.LanguageChanged -= this.OnLanguageChanged;
                }

                this.appInterface = value;
                if (this.appInterface != null)
                {
                    this.appInterface.LanguageChanged += this.OnLanguageChanged;
                }
            }
        }

        public LoadableBaseControl()
        {
            // used for xaml design-view (workaround)
        }

        /// <summary>
        /// MainFactory is set only here; the parameterless constructor leaves it and AppInterface
        /// null, so such instances get no language events.
        /// </summary>
        public LoadableBaseControl(IAppControlFactory mainFactory, IAppInterface appInterface)
        {
            this.MainFactory = mainFactory;
            this.AppInterface = appInterface;
        }

        protected override void OnDispose()
        {
            try
            {
                // The language handler is removed after base cleanup; if base.OnDispose throws,
                // the removal is skipped and the exception is only logged.
                base.OnDispose();
                if (this.appInterface != null)
                {
                    this.appInterface.LanguageChanged -= this.OnLanguageChanged;
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, ex.ToString());
            }
        }

        /// <summary>
        /// The dialog opens while the scenario list is still being read: the window is put in its
        /// wait state, and a BWLoadNetwork worker reports to the view model and to the window's
        /// BaseControlFinished when done.
        /// </summary>
        protected void ShowLoadWindow()
        {
            var loadVM = new LoadControlViewModel(EnumAction.LoadElement);

            this.toolWindowVM = new ToolWindowViewModel(GuiTranslation.Translate("TitleLoadNetwork"), loadVM, Statics.Icon, SizeToContent.Width, ResizeMode.CanResize);
            this.toolWindowVM.BaseControlWait(true);

            loadVM.LoadControlDoneEvent += this.LoadControlVM_LoadScenariosDoneEvent;
            // Two button levels: Load with Cancel, then Load with its first flag false and Close.
            this.toolWindowVM.AddButtonsLevel(GuiTranslation.Translate("ButtonLoad"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
            this.toolWindowVM.AddButtonsLevel(GuiTranslation.Translate("ButtonLoad"), false, true, GuiTranslation.Translate("ButtonClose"), true, true);
            this.toolWindowVM.OKButtonEvent += this.LoadNodesCommand_OKButtonEvent;
            loadVM.GetScenariosEvent += this.LoadControlVM_GetScenariosEvent;
            loadVM.GetScenariosDoneEvent += this.LoadControlVM_GetScenariosDoneEvent;

            // Read Configs
            var bWorker = new BWLoadNetwork(Statics.UserCookie, true);
            bWorker.BwDoneEvent += loadVM.BwDoneEvent;
            bWorker.BwDoneEvent += this.toolWindowVM.BaseControlFinished;
            bWorker.RunWorkerAsync();

            this.toolWindowVM.ShowWindow(null);
            // Once ShowWindow returns both fields are cleared, so a later
            // LoadControlVM_LoadScenariosDoneEvent neither touches this window nor unhooks that
            // work package.
            this.toolWindowVM = null;
            this.workPackage = null;
        }

        /// <summary>
        /// Acts only when the sender is a tool window holding a LoadControlViewModel; it sets the
        /// wait state and starts the selected scenarios if StartLoading returns true.
        /// </summary>
        private void LoadNodesCommand_OKButtonEvent(object sender, EventArgs e)
        {
            var tool = sender as ToolWindowViewModel;
            if (tool?.ItsContent is LoadControlViewModel)
            {
                var loadVM = tool.ItsContent as LoadControlViewModel;
                tool.BaseControlWait(true);
                if (loadVM.StartLoading())
                {
                    this.StartLoadingSelectedScenarios(loadVM);
                }
            }
        }

        /// <summary>
        /// Creates a work package for the chosen scenarios, forwards its scenario and step feedback
        /// to the view model, registers its feedback item with the model's feedback manager and
        /// runs BWWizardRunScenarios with that same item.
        /// </summary>
        private void StartLoadingSelectedScenarios(LoadControlViewModel loadControlVM)
        {
            this.workPackage = new ScenarioListWorkPackage(loadControlVM.ScenariosToLoad);
            this.workPackage.ScenarioFeedbackReceived += loadControlVM.WorkPackage_ScenarioFeedbackReceived;
            this.workPackage.ScenarioStepFeedbackReceived += loadControlVM.WorkPackage_ScenarioStepFeedbackReceived;
            Statics.ItsIModel.NcFeedbackManager.ManageFeedback(this.workPackage.ServerFeedbackItem);
            // Scenarios are keyed by Address with TimeStamp as value; two scenarios sharing an
            // Address make ToDictionary throw ArgumentException.
            var runner = new BWWizardRunScenarios(loadControlVM.ScenariosToLoad.ToDictionary(x => x.Address, x => x.TimeStamp), this.workPackage.ServerFeedbackItem);
            runner.BwDoneEvent += loadControlVM.BwWizardRunScenarios_RunScenariosDone;
            runner.RunWorkerAsync();
        }

        /// <summary>
        /// Ends the load window's wait if toolWindowVM is still set, then undoes
        /// StartLoadingSelectedScenarios by unhooking the work package events from the sending view
        /// model and removing its feedback item.
        /// </summary>
        private void LoadControlVM_LoadScenariosDoneEvent(object sender, EventArgs e)
        {
            if (this.toolWindowVM != null)
            {
                this.toolWindowVM.BaseControlFinished(sender, e);
            }

            var loadVM = sender as LoadControlViewModel;
            if (loadVM == null)
            {
                return;
            }

            if (this.workPackage != null)
            {
                this.workPackage.ScenarioFeedbackReceived -= loadVM.WorkPackage_ScenarioFeedbackReceived;
                this.workPackage.ScenarioStepFeedbackReceived -= loadVM.WorkPackage_ScenarioStepFeedbackReceived;
                Statics.ItsIModel.NcFeedbackManager.RemoveFeedbackData(this.workPackage.ServerFeedbackItem);
            }
        }

        /// <summary>
        /// Nothing is shown when GetGuiWizard finds no wizard for the element's address.
        /// </summary>
        protected void ShowDeleteWindow(IElement element)
        {
            var loadVM = new LoadControlViewModel(EnumAction.UnloadElement);
            loadVM.GetScenariosEvent += this.LoadControlVM_GetScenariosEvent;

            GuiWizard guiWiz;
            if (this.GetGuiWizard(element.ElementAddress, out guiWiz))
            {
                // The wizard is switched to delete mode with ClearData before InitGuiWizard runs
                // and before the view model shows it as a graph.
                guiWiz.ModifyAction = false;
                guiWiz.DeleteAction = true;
                guiWiz.ClearData = true;
                guiWiz.InitGuiWizard();

                loadVM.ShowGraphNdac(guiWiz);
                var tool = new ToolWindowViewModel($"{GuiTranslation.Translate("TitleDelete")} {element.ElementAddressName}?", loadVM, Statics.Icon, SizeToContent.Manual, ResizeMode.CanResize);
                tool.ReferenceObject = element;
                loadVM.LoadControlDoneEvent += tool.BaseControlFinished;
                loadVM.LoadControlDoneEvent += this.LoadControlVM_LoadScenariosDoneEvent;
                // Three button levels: Delete/Cancel, UnLoad/Close, then UnLoad with its first
                // flag false and Close; the OK handler acts only on levels 1 and 2.
                tool.AddButtonsLevel(GuiTranslation.Translate("ButtonDelete"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
                tool.AddButtonsLevel(GuiTranslation.Translate("ButtonUnLoad"), true, true, GuiTranslation.Translate("ButtonClose"), true, true);
                tool.AddButtonsLevel(GuiTranslation.Translate("ButtonUnLoad"), false, true, GuiTranslation.Translate("ButtonClose"), true, true);
                tool.OKButtonEvent += this.DeleteElementCommand_OKButtonEvent;
                loadVM.GetScenariosDoneEvent += this.LoadControlVM_GetScenariosDoneEvent;
                tool.ShowWindow(Application.Current.MainWindow);

                loadVM.Dispose();
            }
        }

        /// <summary>
        /// Same dialog for a wizard the caller already holds; the title is appended to the
        /// translated delete text without a space.
        /// </summary>
        protected void ShowDeleteWindow(GuiWizard guiWiz, string title)
        {
            var loadVM = new LoadControlViewModel(EnumAction.UnloadElement);
            loadVM.GetScenariosEvent += this.LoadControlVM_GetScenariosEvent;

            guiWiz.ModifyAction = false;
            guiWiz.DeleteAction = true;
            guiWiz.ClearData = true;
            guiWiz.InitGuiWizard();

            loadVM.ShowGraphNdac(guiWiz);
            var tool = new ToolWindowViewModel($"{GuiTranslation.Translate("TitleDelete")}{title}?", loadVM, Statics.Icon, SizeToContent.Manual, ResizeMode.CanResize);
            // The OK handler acts only if this Protocol lookup yields an IElement; otherwise OK
            // presses are ignored.
            tool.ReferenceObject = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(guiWiz.ElementAddress);
            loadVM.LoadControlDoneEvent += tool.BaseControlFinished;
            loadVM.LoadControlDoneEvent += this.LoadControlVM_LoadScenariosDoneEvent;
            tool.AddButtonsLevel(GuiTranslation.Translate("ButtonDelete"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
            tool.AddButtonsLevel(GuiTranslation.Translate("ButtonUnLoad"), true, true, GuiTranslation.Translate("ButtonClose"), true, true);
            tool.AddButtonsLevel(GuiTranslation.Translate("ButtonUnLoad"), false, true, GuiTranslation.Translate("ButtonClose"), true, true);
            tool.OKButtonEvent += this.DeleteElementCommand_OKButtonEvent;
            loadVM.GetScenariosDoneEvent += this.LoadControlVM_GetScenariosDoneEvent;
            tool.ShowWindow(Application.Current.MainWindow);

            loadVM.Dispose();
        }

        /// <summary>
        /// Rereads the scenario list: the view model waits, WPF requeries command CanExecute
        /// states, and a BWLoadNetwork worker runs with the view model's PersistConfig.
        /// </summary>
        private void LoadControlVM_GetScenariosEvent(object sender, EventArgs e)
        {
            var loadVM = sender as LoadControlViewModel;
            if (loadVM == null)
            {
                return;
            }

            loadVM.BaseControlWait(true);
            CommandManager.InvalidateRequerySuggested();

            var bWorker = new BWLoadNetwork(Statics.UserCookie, loadVM.PersistConfig);

            bWorker.BwDoneEvent += loadVM.BwDoneEvent;
            bWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Counterpart of LoadControlVM_GetScenariosEvent: ends the view model's wait and requeries
        /// commands so buttons reflect the new list.
        /// </summary>
        private void LoadControlVM_GetScenariosDoneEvent(object sender, EventArgs e)
        {
            var loadVM = sender as LoadControlViewModel;
            if (loadVM == null)
            {
                return;
            }

            loadVM.BaseControlFinished(sender, e);
            CommandManager.InvalidateRequerySuggested();
        }

        private void DeleteElementCommand_OKButtonEvent(object sender, EventArgs e)
        {
            var tool = sender as ToolWindowViewModel;
            if (tool == null || !(tool.ItsContent is LoadControlViewModel) || !(tool.ReferenceObject is IElement))
            {
                return;
            }

            var loadVM = tool.ItsContent as LoadControlViewModel;
            var element = tool.ReferenceObject as IElement;

            switch (tool.CurrentLevel)
            {
                // Level 1 deletes: a JPEG of the window's printable element, if any, is saved
                // under the delete title and element name before the wait state and
                // BWDeleteElement.
                case 1:
                    if (tool.PrintUiElement != null)
                    {
                        ImageHelpMethods.SaveJpgImage(ImageHelpMethods.GetJpgImage(tool.PrintUiElement), $"{GuiTranslation.Translate("TitleDelete")} {element.GetElementName()}", DashBoardVM.GetLocalConnectionSettings().DatabaseFile, "Views");
                    }

                    tool.BaseControlWait(true);

                    this.BWDeleteElement(element, loadVM);
                    break;
                // Level 2 starts the selected scenarios as the load dialog does; any other level
                // does nothing.
                case 2:
                    tool.BaseControlWait(true);
                    if (loadVM.StartLoading())
                    {
                        this.StartLoadingSelectedScenarios(loadVM);
                    }

                    break;
            }
        }

        /// <summary>
        /// Empty here; deletion happens only where a derived class overrides it.
        /// </summary>
        protected virtual void BWDeleteElement(IElement element, LoadControlViewModel loadControlVM)
        {
        }

        /// <summary>
        /// Returns false with guiWiz null when no configured element exists at the address or no
        /// wizard matches; TUNNEL elements use the wizard named ConnectionWizard, others the wizard
        /// found by the element's runtime type name.
        /// </summary>
        protected bool GetGuiWizard(Address elementAddress, out GuiWizard guiWiz)
        {
            guiWiz = null;

            var element = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(elementAddress);
            if (element != null)
            {
                if (element.ElementAddress.AddressSubtype == AddressSubtypes.TUNNEL)
                {
                    guiWiz = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName("ConnectionWizard");
                }
                else
                {
                    guiWiz = Statics.ItsIModel.GuiWizardFactory.FindWizardsByElementType(element.GetType().Name);
                }
            }

            if (guiWiz == null)
            {
                return false;
            }

            // A found wizard is bound to the main factory and this address, and the Contains check
            // merges its XAML resource dictionary into the application resources only once.
            guiWiz.AppControlFactory = Statics.MainFactory;
            guiWiz.ElementAddress = elementAddress;
            var res = Application.Current.Resources;
            if (!res.MergedDictionaries.Contains(guiWiz.WizardXamlResourceDict))
            {
                res.MergedDictionaries.Add(guiWiz.WizardXamlResourceDict);
            }

            return true;
        }

        /// <summary>
        /// No-op hook subscribed through AppInterface; override it to react to a language switch.
        /// </summary>
        protected virtual void OnLanguageChanged(object sender, LanguageChangedEventArgs e)
        {
        }
    }
}
