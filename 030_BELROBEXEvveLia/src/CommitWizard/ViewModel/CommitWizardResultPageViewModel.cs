/*
 * Final step of the commit wizard: on load it asks the user to confirm, then sends the commit for
 * all marked cards from a thread-pool thread. It reports success or failure through bindable
 * flags. The confirmation in the SendingCommitCommand setter sets doCommit, which the background
 * StartSendCommitCommand reads afterwards. Progress events from the feedback object update the
 * busy indicator text. SendCommitDone resets the indicator, sets the result flags and has WPF
 * re-query command states on the UI thread. While the commit call runs, canContinue is false,
 * which disables Cancel and going back.
 */
namespace BELROBEX.EvveLia.CommitWizard.ViewModel
{
    using Common;
    using DevExpress.Xpf.Core;
    using GalaSoft.MvvmLight.Command;
    using EvveLia.ViewModel.Download;
    using GuiRD;
    using GUIModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using UserFeedback;

    public class CommitWizardResultPageViewModel : WizardCommitBasePageViewModel
    {
        private string busyIndicatorBusyContent = string.Empty;

        private bool busyIndicatorIsBusy;

        private bool canContinue = true;

        /// <summary>
        /// Set only by the confirmation dialog in SendingCommitCommand; StartSendCommitCommand
        /// skips the commit while it is false.
        /// </summary>
        private bool doCommit;

        /// <summary>
        /// Number of distinct card addresses sent in the last commit, used as the total in progress
        /// messages.
        /// </summary>
        private int deviceCount;

        private bool sendingCommitCommand;

        private bool sendCommitCommandOK;

        private bool sendCommitCommandFailed;

        public CommitWizardResultPageViewModel(GuiWizard guiWizard)
            : base(guiWizard)
        {
            this.IsCustomPage = true;

            this.BusyIndicatorIsBusy = false;
            this.BusyIndicatorBusyContent = string.Empty;
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("CommitWizardResultDisplayName", ModuleType.Wizard); }
        }

        public bool BusyIndicatorIsBusy
        {
            get
            {
                return this.busyIndicatorIsBusy;
            }

            set
            {
                this.busyIndicatorIsBusy = value;
                this.OnPropertyChanged("BusyIndicatorIsBusy");
            }
        }

        public string BusyIndicatorBusyContent
        {
            get
            {
                return this.busyIndicatorBusyContent;
            }

            set
            {
                this.busyIndicatorBusyContent = value;
                this.OnPropertyChanged("BusyIndicatorBusyContent");
            }
        }

        public bool SendingCommitCommand
        {
            get
            {
                return this.sendingCommitCommand;
            }

            set
            {
                if (this.sendingCommitCommand == value)
                {
                    return;
                }

                // Turning the flag on first asks for confirmation. On Cancel both this flag and
                // doCommit stay false, so the background step ends in the failed state without
                // contacting the server.
                if (value == true)
                {
                    this.doCommit = false;

                    string resultText = GuiTranslation.Translate("CommitWizardCommitText", ModuleType.Wizard);

                    // An extra warning is appended when any marked, visible card has an action
                    // value that ModulesWithClearReset checks for.
                    if (this.ModulesWithClearReset())
                    {
                        resultText += Environment.NewLine + Environment.NewLine + GuiTranslation.Translate("CommitWizardCommitWarningText", ModuleType.Wizard);
                    }

                    var result = DXMessageBox.Show(resultText, GuiTranslation.Translate("CommitWizardCommitTitle", ModuleType.Wizard), System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question);
                    if (result == MessageBoxResult.OK)
                    {
                        this.doCommit = true;

                        // The field changes only after OK, so bindings see SendingCommitCommand
                        // turn true only for a confirmed commit.
                        this.sendingCommitCommand = value;
                        this.OnPropertyChanged("SendingCommitCommand");
                    }
                }
                else
                {
                    this.sendingCommitCommand = value;
                    this.OnPropertyChanged("SendingCommitCommand");
                }
            }
        }

        public bool SendCommitCommandOK
        {
            get
            {
                return this.sendCommitCommandOK;
            }

            set
            {
                if (this.sendCommitCommandOK == value)
                {
                    return;
                }

                this.sendCommitCommandOK = value;
                this.OnPropertyChanged("SendCommitCommandOK");
            }
        }

        public bool SendCommitCommandFailed
        {
            get
            {
                return this.sendCommitCommandFailed;
            }

            set
            {
                if (this.sendCommitCommandFailed == value)
                {
                    return;
                }

                this.sendCommitCommandFailed = value;
                this.OnPropertyChanged("SendCommitCommandFailed");
            }
        }

        public override void LoadPage()
        {
            base.LoadPage();

            this.NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonNext");

            // The property is set before the work item is queued, so the dialog has already
            // decided doCommit when StartSendCommitCommand reads it.
            this.SendingCommitCommand = true;
            this.SendCommitCommandOK = false;
            this.SendCommitCommandFailed = false;

            ThreadPool.QueueUserWorkItem(o => this.StartSendCommitCommand());
        }

        public override bool IsValid()
        {
            // Next is never enabled on this page; the user leaves it through Cancel or Previous
            // once canContinue is true.
            return false;
        }

        public override bool CancelEnabled()
        {
            return this.canContinue;
        }

        public override bool IsPreviousPageValid()
        {
            return this.canContinue;
        }

        private bool ModulesWithClearReset()
        {
            try
            {
                var selectedCards = this.Wizard.Model.Network.IterateAllItems.OfType<Card>()
                    .Where(c => c != null)
                    .Where(c => c.SelectedForCommit)
                    .Where(c => c.ConfigVisible)
                    .Select(c => c)
                    .ToList();

                foreach (var card in selectedCards)
                {
                    // This is the same action value sent in StartSendCommitCommand: for example,
                    // ConfigSelectionIndex 1 with offset 0 gives 2, which triggers the warning.
                    var index = card.ConfigSelectionIndex + card.ConfigSelectionListOffset + 1;
                    if (index == 2 || index == 3)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                // On any error the warning is shown rather than skipped, since true is returned.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardResultPageViewModel.ModulesWithClearReset - Exception: " + ex.ToString());
                return true;
            }
        }

        private void StartSendCommitCommand()
        {
            // Without confirmation the page goes straight to its end state; SendCommitDone(false)
            // leaves SendCommitCommandFailed true.
            if (!this.doCommit)
            {
                this.SendCommitCommandFailed = false;

                this.SendCommitDone(false);

                return;
            }

            try
            {
                BELROBEX.Common.MethodResult mr = BELROBEX.Common.MethodResult.OK;

                // Get the selected cards
                var selectedCards = this.Wizard.Model.Network.IterateAllItems.OfType<Card>()
                    .Where(c => c != null)
                    .Where(c => c.SelectedForCommit)
                    .Select(c => c)
                    .ToList();

                // Create a list with elements and the corresponding action
                var elementActions = new Dictionary<Address, int>();
                for (int i = 0; i < selectedCards.Count(); i++)
                {
                    // Each card maps to ConfigSelectionIndex + 1 + ConfigSelectionListOffset. Two
                    // cards with the same ElementAddress make Add throw, which the catch turns
                    // into a failed commit.
                    elementActions.Add(selectedCards[i].ElementAddress, (int)selectedCards[i].ConfigSelectionIndex + 1 + selectedCards[i].ConfigSelectionListOffset);
                }

                // Get the no of cards to handle.
                this.deviceCount = elementActions.Count();

                // Set up the external feedback mechanism in order to present the user how the distribution is going on.
                var guiFeedback = new FeedbackData(this.deviceCount == 0 ? 100 : this.deviceCount);
                // The feedback total set just above falls back to 100 when no card is marked, so
                // it is never zero; with five cards it is 5.
                Statics.ItsIModel.ImFeedbackManager.ManageFeedback(guiFeedback);
                guiFeedback.FeedbackReceived += this.GuiFeedback_FeedbackReceived;

                // Blocks Cancel and Previous while the blocking CommitUpgrade call runs; the
                // result it writes into mr decides success.
                this.canContinue = false;

                // Send commit command
                Statics.ItsIModel.IWCF_IM.CommitUpgrade(elementActions, guiFeedback, Statics.UserCookie, out mr);
                this.canContinue = true;

                this.SendCommitDone(mr.Success);

                guiFeedback.FeedbackReceived -= this.GuiFeedback_FeedbackReceived;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardResultPageViewModel.StartSendCommitCommand - Exception: " + ex.ToString());

                // SendCommitDone also restores canContinue, so an exception from CommitUpgrade
                // does not leave Cancel disabled.
                this.SendCommitDone(false);
            }
        }

        private void GuiFeedback_FeedbackReceived(FeedbackData feedback)
        {
            // With Progress 3 and deviceCount 5 this gives the translated "Device: 3 of 5"
            // followed by the status in parentheses. The spaces around it pad the busy indicator
            // text.
            string deviceMessage = GuiTranslation.Translate("Device") + ": " + feedback.Progress + " " + GuiTranslation.Translate("of") + " " + this.deviceCount + "  (" + feedback.Status + ")";
            this.BusyIndicatorBusyContent = "                      " + deviceMessage + "                      ";
            this.BusyIndicatorIsBusy = true;
        }

        private void SendCommitDone(bool success)
        {
            this.canContinue = true;
            this.BusyIndicatorIsBusy = false;
            this.BusyIndicatorBusyContent = string.Empty;

            // Result flags are set after the busy indicator is cleared; OK and Failed are always
            // opposite after this call.
            this.SendingCommitCommand = false;
            this.SendCommitCommandOK = success;
            this.SendCommitCommandFailed = !success;
            this.UpdateGui();
        }

        #region Dispatch
        private void UpdateGui()
        {
            // Command states are re-queried on the WPF dispatcher thread. From the thread-pool
            // thread, the method queues itself there with BeginInvoke and then takes this first
            // branch.
            if (System.Windows.Application.Current.Dispatcher.Thread == System.Threading.Thread.CurrentThread)
            {
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateGuiDelegate(this.UpdateGui));
            }
        }

        private delegate void UpdateGuiDelegate();
        #endregion
    }
}
