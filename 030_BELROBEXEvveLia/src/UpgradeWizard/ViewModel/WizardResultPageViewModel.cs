using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using BELROBEX.Common;
using BELROBEX.EvveLia.Wizards.UpgradeWizard;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.UserFeedback;

namespace BELROBEX.EvveLia.UpgradeWizard.ViewModel
{
  /// <summary>
  ///   Implements the page model for the upgrade wizard result.
  /// </summary>
  public class WizardResultPageViewModel : WizardUpgradeBasePageViewModel
  {
    #region Private Members

    private bool sendingUpgradeCommand;
    private bool sendUpgradeCommandOK;
    private bool sendUpgradeCommandFailed;
    private string errorText;
    private int deviceCount;
    private bool busyIndicatorIsBusy;
    private string busyIndicatorBusyContent = string.Empty;
    private bool canContinue = true;

    #endregion Private Members

    #region Construction and Destruction
    /// <summary>
    ///   Initializes a new instance of the WizardResultPageViewModel class
    /// </summary>
    /// <param name="guiWizard">
    ///   The reference to the wizard model, must be a GuiUpgradeWizard
    /// </param>
    public WizardResultPageViewModel(BELROBEX.GuiRD.GuiWizard guiWizard) : base(guiWizard)
    {
      IsCustomPage = true;
      
      // Reset busy indicator
      BusyIndicatorIsBusy = false;
      BusyIndicatorBusyContent = string.Empty;
    }

    #endregion Construction and Destruction

    #region INDACWizardBasePageMemberModel Implementation

    /// <summary>
    ///   Gets display name of the wizard page
    /// </summary>
    public override string DisplayName
    {
      get { return GuiTranslation.Translate("UpgradeWizardResultDisplayName", ModuleType.Wizard); }
    }
    #endregion

    #region Public Setters and Getters

    /// <summary>
    ///   Gets or sets BusyIndicatorIsBusy
    /// </summary>
    public bool BusyIndicatorIsBusy
    {
      get
      {
        return busyIndicatorIsBusy;
      }

      set
      {
        busyIndicatorIsBusy = value;
        OnPropertyChanged("BusyIndicatorIsBusy");
      }
    }

    /// <summary>
    ///   Gets or sets BusyIndicatorBusyContent
    /// </summary>
    public string BusyIndicatorBusyContent
    {
      get
      {
        return busyIndicatorBusyContent;
      }

      set
      {
        busyIndicatorBusyContent = value;
        OnPropertyChanged("BusyIndicatorBusyContent");
      }
    }

    /// <summary>
    ///   Gets or sets SendingUpgradeCommand
    /// </summary>
    public bool SendingUpgradeCommand
    {
      get
      {
        return sendingUpgradeCommand;
      }

      set
      {
        if (sendingUpgradeCommand == value)
        {
          return;
        }

        sendingUpgradeCommand = value;
        OnPropertyChanged("SendingUpgradeCommand");
      }
    }

    /// <summary>
    ///   Gets or sets SendUpgradeCommandOK
    /// </summary>
    public bool SendUpgradeCommandOK
    {
      get
      {
        return sendUpgradeCommandOK;
      }

      set
      {
        if (sendUpgradeCommandOK == value)
        {
          return;
        }

        sendUpgradeCommandOK = value;
        OnPropertyChanged("SendUpgradeCommandOK");
      }
    }

    /// <summary>
    ///   Gets or sets SendUpgradeCommandFailed
    /// </summary>
    public bool SendUpgradeCommandFailed
    {
      get
      {
        return sendUpgradeCommandFailed;
      }

      set
      {
        if (sendUpgradeCommandFailed == value)
        {
          return;
        }

        sendUpgradeCommandFailed = value;
        OnPropertyChanged("SendUpgradeCommandFailed");
      }
    }
    /// <summary>
    ///   Gets or sets ErrorText
    /// </summary>
    public string ErrorText
    {
      get
      {
        return errorText;
      }

      set
      {
        if (errorText == value)
        {
          return;
        }

        errorText = value;
        OnPropertyChanged("ErrorText");
      }
    }

    #endregion Public Setters and Getters

    #region Methods

    /// <summary>
    ///   Load the page
    ///   Call this function before navigating to the page
    /// </summary>
    public override void LoadPage()
    {
      base.LoadPage();

      NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonNext");

      // Shows the in-progress state before the background send starts, so the page never briefly
      // shows a stale OK or failed result from an earlier visit.
      SendingUpgradeCommand = true;
      SendUpgradeCommandOK = false;
      SendUpgradeCommandFailed = false;

      // Start sending command in a thread
      ThreadPool.QueueUserWorkItem(o => StartSendUpgradeCommand());
    }

    /// <summary>
    ///   Validate the page
    /// </summary>
    /// <returns>
    ///   True if valid, false if not
    /// </returns>
    public override bool IsValid()
    {
      // Skip Result page for Next
      return false;
    }

    /// <summary>
    ///   Check if the Cancel button is enabled
    /// </summary>
    /// <returns>
    ///   True if enabled, false if not
    /// </returns>
    public override bool CancelEnabled()
    {
      // Do not allow Cancel while communicating with the Software Download Server
      return canContinue;
    }

    /// <summary>
    ///   Check if the previous page is valid
    /// </summary>
    /// <returns>
    ///   True if the previous page is valid, otherwise false
    /// </returns>
    public override bool IsPreviousPageValid()
    {
      // Do not allow Back while the upgrade command is being sent
      return canContinue;
    }

    #endregion Methods

    #region Help Methods

    private void StartSendUpgradeCommand()
    {
      try
      {
        var methodResult = MethodResult.OK;

        // Reads the selection from the full model rather than the confirm page's filtered copy, so
        // every card still marked SelectedForUpgrade is sent.
        var upgradeNetwork = Wizard.Model.Network.IterateAllItems.OfType<Card>().Where(c => c.SelectedForUpgrade).ToList();

        // With no cards selected the feedback total falls back to 100 instead of 0, so progress is
        // never reported against a zero total.
        var feedback = new FeedbackData(upgradeNetwork.Count != 0 
        ? upgradeNetwork.Count 
        : 100);

      Statics.ItsIModel.ImFeedbackManager.ManageFeedback(feedback);

      // Subscribed only for the duration of the send; the matching unsubscribe runs after the
      // result is reported, and on an exception the handler stays attached.
      feedback.FeedbackReceived += GuiFeedback_FeedbackReceived;

        if (upgradeNetwork.Count > 0)
        {
          deviceCount = upgradeNetwork.Count();

          // Convert to upgrade data
            var upgradeData = upgradeNetwork.GetUpgradeData(Wizard.Model.FirmwareVersion);

          // Start upgrade
          canContinue = false;
            // methodResult stays MethodResult.OK when no cards are selected, so the empty case is
            // reported through the same success path.
            Statics.ItsIModel.IWCF_IM.StartUpgrade(upgradeData, feedback, Statics.UserCookie, out methodResult);
          canContinue = true;

          Logging.Write(KnownTracer.GUI, TracingLevel.Information, "WizardResultPageViewModel.StartSendUpgradeCommand - Upgrade command sent for " + upgradeNetwork.Count + " elements");
        }
        else
        {
          Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "WizardResultPageViewModel.StartSendUpgradeCommand - No cards selected for upgrade");
        }

          // Check for errors
          if (methodResult.Errors.Count > 0)
          {
            // Only the first error code is shown, translated, although several may be present.
            SendUpgradeDone(methodResult.Success, GuiTranslation.Translate(methodResult.ErrorCodes[0].ErrorText));
          }
          else
          {
            SendUpgradeDone(methodResult.Success, "");
          }
          feedback.FeedbackReceived -= GuiFeedback_FeedbackReceived;
      }
      catch (Exception ex)
      {
        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardResultPageViewModel.StartSendUpgradeCommand - Exception: " + ex.ToString());
        // On an exception the full exception text, stack trace included, becomes the error text
        // shown on the page.
        SendUpgradeDone(false, ex.ToString());
      }
    }

    /// <summary>
    /// Raised from the upgrade feedback, possibly off the UI thread, and relies on property change
    /// notification to refresh the busy indicator. Example: progress 3 with deviceCount 5 reads
    /// "Device: 3 of 5  (status)".
    /// </summary>
    private void GuiFeedback_FeedbackReceived(BELROBEX.UserFeedback.FeedbackData feedback)
    {
      string text = GuiTranslation.Translate("Device") + ": " + feedback.Progress + " " + GuiTranslation.Translate("of") + " " + deviceCount + "  (" + feedback.Status + ")";
      // The space padding on both sides widens the busy indicator text.
      BusyIndicatorBusyContent = "                      " + text + "                      ";
      BusyIndicatorIsBusy = true;
    }

    /// <summary>
    /// Sets the final page state once: clears the busy indicator, then sets exactly one of OK or
    /// Failed, and re-enables Cancel and Back.
    /// </summary>
    private void SendUpgradeDone(bool success, string result)
    {
      canContinue = true;

      // Reset busy indicator
      BusyIndicatorIsBusy = false;
      BusyIndicatorBusyContent = string.Empty;

      SendingUpgradeCommand = false;
      SendUpgradeCommandOK = success;
      SendUpgradeCommandFailed = !success;
      ErrorText = result;
      // Command CanExecute states are re-queried so the wizard buttons pick up the new canContinue
      // value.
      UpdateGui();
    }

    delegate void UpdateGuiDelegate();
    private void UpdateGui()
    {
      // CommandManager.InvalidateRequerySuggested must run on the UI thread, so a call from a
      // worker thread posts itself back to the dispatcher and then re-enters this method.
      if (Application.Current.Dispatcher.Thread == System.Threading.Thread.CurrentThread)
        CommandManager.InvalidateRequerySuggested();
      else
        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateGuiDelegate(UpdateGui));
    }

    #endregion Help Methods
  }
}
