using System;
using BELROBEX.GUIModel;
using BELROBEX.Common;
using System.Collections.Generic;
using BELROBEX.UserFeedback;
using System.Resources;
using BELROBEX.EvveLia.ViewModel.Download;
using System.Linq;

namespace BELROBEX.EvveLia.ResetWizard.ViewModel
{
    /// <summary>
    /// ViewModel for Reset wizard result page.
    /// </summary>
    public class ResetWizardResultPageViewModel : WizardResetBasePageViewModel
    {

        private bool sendingResetCommand;
        private bool sendResetCommandOK;
        private bool sendResetCommandFailed;
        private int deviceCount;
        private bool busyIndicatorIsBusy;
        /// <summary>
        /// Starts empty rather than null so bound text never receives null.
        /// </summary>
        private string busyIndicatorBusyContent = string.Empty;
        /// <summary>
        /// Cleared while the reset call runs so the user cannot cancel or go back in the middle of
        /// it.
        /// </summary>
        private bool canContinue = true;

        /// <summary>
        /// ResetWizardResultPageViewModel constructor
        /// </summary>
        public ResetWizardResultPageViewModel(GuiRD.GuiWizard guiWizard) : base(guiWizard)
        {
            this.IsCustomPage = true;
            this.BusyIndicatorIsBusy = false;
            this.BusyIndicatorBusyContent = string.Empty;
        }

        /// <summary>
        /// Wizard title
        /// </summary>
        public override string DisplayName
        {
            get { return GuiRD.GuiTranslation.Translate("ResetWizardResultDisplayName", GuiRD.ModuleType.Wizard); }
        }

        /// <summary>
        /// The state of busy indicator
        /// </summary>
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

        /// <summary>
        /// The content of busy indicator
        /// </summary>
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

        /// <summary>
        /// Indicates that reset command is being sent
        /// </summary>
        public bool SendingResetCommand
        {
            get
            {
                return this.sendingResetCommand;
            }
            set
            {
                if (this.sendingResetCommand != value)
                {
                    this.sendingResetCommand = value;
                    this.OnPropertyChanged("SendingResetCommand");
                }
            }
        }

        /// <summary>
        /// Indicates that reset command succedded
        /// </summary>
        public bool SendResetCommandOK
        {
            get
            {
                return this.sendResetCommandOK;
            }
            set
            {
                if (this.sendResetCommandOK != value)
                {
                    this.sendResetCommandOK = value;
                    this.OnPropertyChanged("SendResetCommandOK");
                }
            }
        }

        /// <summary>
        /// Indicates that reset command failed
        /// </summary>
        public bool SendResetCommandFailed
        {
            get
            {
                return this.sendResetCommandFailed;
            }
            set
            {
                if (this.sendResetCommandFailed != value)
                {
                    this.sendResetCommandFailed = value;
                    this.OnPropertyChanged("SendResetCommandFailed");
                }
            }
        }

        /// <summary>
        /// Called just before the page is loaded 
        /// </summary>
        public override void LoadPage()
        {
            base.LoadPage();

            // Change next button out put
            NextButtonCustomContent = GuiRD.GuiTranslation.Translate("WPFWizardButtonNext");

            // Send a reset command when last page in the wizard is entered. 
            this.SendingResetCommand = true;
            this.SendResetCommandOK = false;
            this.SendResetCommandFailed = false;
            // The reset is sent every time this page is entered, on a pool thread so the UI stays
            // responsive.
            System.Threading.ThreadPool.QueueUserWorkItem(o => StartSendResetCommand());
        }

        /// <summary>
        /// Indicates if the selected information is valid and the next page can be displayed
        /// </summary>
        public override bool IsValid()
        {
            // Last page: Next is never enabled.
            return false;
        }

        /// <summary>
        /// Indicates if cancel button is enabled. Each page may override this to implement a custom value.
        /// </summary>
        public override bool CancelEnabled()
        {
            return this.canContinue;
        }

        /// <summary>
        /// Indicates if the wizard can continue to previous page
        /// </summary>
        public override bool IsPreviousPageValid()
        {
            return this.canContinue;
        }

        /// <summary>
        /// Starts sending the reset command
        /// </summary>
        private void StartSendResetCommand()
        {
            try
            {
                MethodResult methodResult = MethodResult.OK;
                IEnumerable<Address> addresses =
                    Wizard.Model.Network.IterateAllItems
                        .OfType<Card>()
                        .Where(u => u != null)
                        .Where(c => c.SelectedForReset)
                        .Select<Card, Address>(c => c.ElementAddress);

                // Counting runs the query; the same query is run again when passed to
                // ResetUpgrade.
                this.deviceCount = addresses.Count();
                // With no selected cards, 100 is used as the step count, so the feedback never
                // gets a zero maximum.
                FeedbackData itsGuiFeedback = new FeedbackData(this.deviceCount != 0 ? this.deviceCount : 100); // Max number of steps
                Statics.ItsIModel.ImFeedbackManager.ManageFeedback(itsGuiFeedback);
                // Subscribed after the feedback is registered; events raised in between are not
                // shown.
                itsGuiFeedback.FeedbackReceived += GuiFeedback_FeedbackReceived;

                this.canContinue = false;
                Statics.ItsIModel.IWCF_IM.ResetUpgrade(addresses, itsGuiFeedback, Statics.UserCookie, out methodResult);
                // Set again in SendResetDone; it also covers the exception path.
                this.canContinue = true;
                SendResetDone(methodResult.Success);
                itsGuiFeedback.FeedbackReceived -= GuiFeedback_FeedbackReceived;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardResultPageViewModel.StartSendAceptCommand - Exception: " + ex.ToString());
                SendResetDone(false);
            }
        }

        /// <summary>
        /// Indicates reset feedback
        /// </summary>
        /// <param name="feedback">Feedback object</param>
        private void GuiFeedback_FeedbackReceived(FeedbackData feedback)
        {
            // Example: progress 3 of 5 cards gives "Device: 3 of 5  (status)".
            string feedbackText = GuiRD.GuiTranslation.Translate("Device") + ": "
                                    + feedback.Progress.ToString() + " " + GuiRD.GuiTranslation.Translate("of")
                                    + " " + this.deviceCount.ToString() + "  (" + feedback.Status + ")";
            // Fixed padding on both sides keeps the busy text from changing width much as the
            // numbers change.
            this.BusyIndicatorBusyContent = "                      " + feedbackText + "                      ";
            this.BusyIndicatorIsBusy = true;
        }

        /// <summary>
        /// Called when the asynch send has been finished
        /// </summary>
        #region SendAccept
        // Helper method for thread synchronization
        private delegate void UpdateGuiDelegate();
        /// <summary>
        /// May run on the pool thread; UpdateGui moves the command refresh onto the UI thread.
        /// </summary>
        void SendResetDone(bool success)
        {
            this.canContinue = true;
            this.BusyIndicatorIsBusy = false;
            this.BusyIndicatorBusyContent = string.Empty;
            SendingResetCommand = false;
            SendResetCommandOK = success;
            SendResetCommandFailed = !success;
            UpdateGui();
        }

        /// <summary>
        /// Updates the GUI
        /// </summary>
        private void UpdateGui()
        {
            // InvalidateRequerySuggested needs the UI thread, so calls from other threads re-post
            // this method through the dispatcher.
            if (System.Windows.Application.Current.Dispatcher.Thread == System.Threading.Thread.CurrentThread)
            {
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new UpdateGuiDelegate(UpdateGui));
            }
        }
        #endregion
    }
}
