/*
 * Sends the fallback command for every card marked SelectedForFallback and shows the progress and
 * the result. LoadPage resets the result flags and queues StartSendFallbackCommand on the thread
 * pool. That worker collects the card addresses, registers a FeedbackData with the feedback
 * manager, subscribes to its progress events and makes a blocking Fallback call through IWCF_IM.
 * SendFallbackDone then sets the OK or Failed flag and uses UpdateGui to get the dispatcher thread
 * to re-query command states. While the call runs, canContinue is false, which disables Cancel and
 * going back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.GuiRD;
using BELROBEX.UserFeedback;
using BELROBEX.InventoryManager;

namespace BELROBEX.EvveLia.FallbackWizard.ViewModel
{
    /// <summary>
    ///
    /// </summary>
    public class
        FallbackWizardResultPageViewModel : WizardFallbackBasePageViewModel
    {
        #region definition of class variables

        /// <summary>
        /// True between LoadPage and the end of the send; the three flags drive the view's
        /// in-progress, success and failure states.
        /// </summary>
        private bool sendingFallbackCommand;
        private bool sendFallbackCommandOK;
        private bool sendFallbackCommandFailed;
        /// <summary>
        /// Number of cards sent; written by the worker and read by the progress handler to build
        /// the "of N" text.
        /// </summary>
        private int deviceCount;
        private bool busyIndicatorIsBusy;
        private string busyIndicatorBusyContent = string.Empty;
        /// <summary>
        /// Written on the worker thread and read by CancelEnabled and IsPreviousPageValid on the UI
        /// side.
        /// </summary>
        private bool canContinue = true;

        #endregion

        #region definintion of class constructors

        /// <summary>
        ///
        /// </summary>
        /// <param name="guiWizard"></param>
        public FallbackWizardResultPageViewModel(GuiWizard guiWizard)
            : base(guiWizard)
        {
            // Flags this as a custom page for the base wizard.
            IsCustomPage = true;
            BusyIndicatorIsBusy = false;
            BusyIndicatorBusyContent = String.Empty;
        }

        #endregion

        #region definition of wrapper props

        /// <summary>
        ///
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return
                    GuiTranslation.Translate(
                        "FallbackWizardResultDisplayName", ModuleType.Wizard);
            }
        }

        /// <summary>
        ///
        /// </summary>
        public bool BusyIndicatorIsBusy
        {
            [SuppressMessage("Microsoft.Usage",
                "CA2214:DoNotCallOverridableMethodsInConstructors")]
            get { return busyIndicatorIsBusy; }

            set
            {
                busyIndicatorIsBusy = value;
                OnPropertyChanged("BusyIndicatorIsBusy");
            }
        }

        /// <summary>
        ///
        /// </summary>
        public string BusyIndicatorBusyContent
        {
            [SuppressMessage("Microsoft.Usage",
                "CA2214:DoNotCallOverridableMethodsInConstructors")]
            get { return busyIndicatorBusyContent; }

            set
            {
                busyIndicatorBusyContent = value;
                OnPropertyChanged("BusyIndicatorBusyContent");
            }
        }

        /// <summary>
        ///
        /// </summary>
        public bool SendingFallbackCommand
        {
            get { return sendingFallbackCommand; }
            set
            {
                // Skips the notification when the value does not change, so repeated sets raise no
                // extra PropertyChanged events.
                if (sendingFallbackCommand == value)
                {
                    return;
                }

                sendingFallbackCommand = value;
                OnPropertyChanged("SendingFallbackCommand");
            }
        }

        /// <summary>
        ///
        /// </summary>
        public bool SendFallbackCommandOK
        {
            get { return sendFallbackCommandOK; }
            set
            {
                if (sendFallbackCommandOK == value)
                {
                    return;
                }

                sendFallbackCommandOK = value;
                OnPropertyChanged("SendFallbackCommandOK");
            }
        }

        /// <summary>
        ///
        /// </summary>
        public bool SendFallbackCommandFailed
        {
            get { return sendFallbackCommandFailed; }
            set
            {
                if (sendFallbackCommandFailed == value)
                {
                    return;
                }

                sendFallbackCommandFailed = value;
                OnPropertyChanged("SendFallbackCommandFailed");
            }
        }

        #endregion

        #region methods and functions

        /// <summary>
        ///
        /// </summary>
        public override void LoadPage()
        {
            base.LoadPage();
            NextButtonCustomContent = GuiTranslation.Translate(
                "WPFWizardButtonNext");

            // Flags are set before the work is queued so the view shows the sending state at once.
            SendingFallbackCommand = true;

            SendFallbackCommandOK = false;
            SendFallbackCommandFailed = false;

            // Runs the blocking send on a pool thread so the UI thread stays free; every later UI
            // update has to go through UpdateGui.
            ThreadPool.QueueUserWorkItem(o => StartSendFallbackCommand());
        }

        /// <summary>
        ///
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            // The page never reports itself valid, so Next stays unavailable through this check.
            return false;
        }

        /// <summary>
        ///   Can the Cancel button enabled?
        /// </summary>
        /// <returns></returns>
        public override bool CancelEnabled()
        {
            return canContinue;
        }

        /// <summary>
        /// Can the page get left?
        /// </summary>
        /// <returns></returns>
        public override bool IsPreviousPageValid()
        {
            return canContinue;
        }

        private void StartSendFallbackCommand()
        {
            try
            {
                MethodResult methodResult = MethodResult.OK;

                // The query is deferred, so Count() below and the Fallback call each enumerate the
                // network again.
                IEnumerable<Address> addressList =
                    Enumerable.OfType<Card>(Wizard.Model.Network.IterateAllItems)
                        .Where(c => c != null)
                        .Where(c => c.SelectedForFallback)
                        .Select(c => c.ElementAddress);

                deviceCount = addressList.Count();

                // With no selected cards the total becomes 100 instead of 0. Example: 5 cards give
                // FeedbackData(5), 0 cards give FeedbackData(100).
                FeedbackData feedbackData = new FeedbackData(
                    deviceCount > 0 ? deviceCount : 100);

                Statics.ItsIModel.ImFeedbackManager.ManageFeedback(feedbackData);

                feedbackData.FeedbackReceived += GuiFeedback_FeedbackReceived;

                // Blocks Cancel and Back only for as long as the synchronous Fallback call runs.
                canContinue = false;
                Statics.ItsIModel.IWCF_IM.Fallback(
                    addressList, feedbackData, Statics.UserCookie, out methodResult);
                canContinue = true;

                // The result comes from methodResult.Success, which the out parameter sets.
                SendFallbackDone(methodResult.Success);

                feedbackData.FeedbackReceived -= GuiFeedback_FeedbackReceived;
            }
            catch (Exception e)
            {
                // Any exception, whether from building the list, the feedback setup or the remote
                // call, is logged and reported as a failure.
                Logging.Write(
                    KnownTracer.Alarms,
                    TracingLevel.Error,
                    "WizardResultPageViewModel.StartSendFallbackCommand - Exception: " + e);

                SendFallbackDone(false);
            }
        }

        private void GuiFeedback_FeedbackReceived(FeedbackData feedback)
        {
            // Builds text such as "Device: 2 of 5  (status)", with the words taken from
            // translations and the progress number taken from the event.
            string progressFeedback = GuiTranslation.Translate(
                "Device") + ": " + feedback.Progress.ToString() + " " +
                GuiTranslation.Translate("of") + " " + deviceCount.ToString() + "  (" + feedback.Status + ")";

            // Pads the text with spaces on both sides before showing it in the busy indicator.
            BusyIndicatorBusyContent = "                      " + progressFeedback + "                      ";
            BusyIndicatorIsBusy = true;
        }

        private void SendFallbackDone(bool success)
        {
            // Sets canContinue again because the exception path reaches this point without passing
            // the reset after the Fallback call.
            canContinue = true;
            BusyIndicatorIsBusy = false;
            BusyIndicatorBusyContent = String.Empty;
            SendingFallbackCommand = false;
            SendFallbackCommandOK = success;
            SendFallbackCommandFailed = !success;
            // The flags changed on a worker thread, so command enablement has to be re-evaluated
            // on the dispatcher thread.
            UpdateGui();
        }

        /// <summary>
        /// Delegate type needed to pass UpdateGui to Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void UpdateGuiDelegate();

        private void UpdateGui()
        {
            // On the dispatcher thread, the command states are re-queried directly. On any other
            // thread, UpdateGui posts itself to the dispatcher and runs again there, taking the
            // first branch.
            if (Application.Current.Dispatcher.Thread == System.Threading.Thread.CurrentThread)
            {
                CommandManager.InvalidateRequerySuggested();
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new UpdateGuiDelegate(UpdateGui));
            }
        }

        #endregion
    }
}
