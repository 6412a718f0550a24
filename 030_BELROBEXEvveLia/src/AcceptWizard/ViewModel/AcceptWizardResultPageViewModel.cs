/*
 * Sends the accept command for every card marked SelectedForAccept and shows the progress and
 * outcome. LoadPage resets three status flags and queues StartSendAcceptCommand on a thread-pool
 * thread. That method gathers the card addresses, hooks a feedback object that updates the busy
 * indicator text, and calls AcceptUpgrade, which blocks the worker until it returns.
 * SendAcceptDone then publishes success or failure and asks WPF to requery command state on the UI
 * dispatcher. The canContinue field is shared between the worker and the Cancel and Previous
 * checks, and IsValid always returns false.
 */
namespace BELROBEX.EvveLia.AcceptWizard.ViewModel
{
	using Common;
	using GalaSoft.MvvmLight.Command;
	using EvveLia.ViewModel.Download;
	using GuiRD;
	using GUIModel;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Threading;
	using UserFeedback;

	public class AcceptWizardResultPageViewModel : WizardAcceptBasePageViewModel
	{
		#region fields

		/// <summary>
		/// After LoadPage this is true and the next two flags are false. After SendAcceptDone it is
		/// false and exactly one of the next two flags is true.
		/// </summary>
		private bool sendingAcceptCommand;

		private bool sendAcceptCommandOK;

		private bool sendAcceptCommandFailed;

		/// <summary>
		/// Written by the worker before the send starts and read by the feedback handler for the
		/// "of N" part of the progress text.
		/// </summary>
		private int deviceCount;

		private bool busyIndicatorIsBusy = false;

		private string busyIndicatorBusyContent = string.Empty;

		/// <summary>
		/// Set to false only while AcceptUpgrade runs. It drives both CancelEnabled and
		/// IsPreviousPageValid.
		/// </summary>
		private bool canContinue = true;

		#endregion

		#region ctor

		public AcceptWizardResultPageViewModel(GuiWizard guiWizard)
			: base(guiWizard)
		{
			IsCustomPage = true;

			BusyIndicatorIsBusy = false;
			BusyIndicatorBusyContent = string.Empty;
		}

		#endregion

		#region properties

		public override string DisplayName
		{
			get
			{
				return GuiTranslation.Translate("AcceptWizardResultDisplayName", ModuleType.Wizard);
			}
		}

		/// <summary>
		/// Unlike the status flags below, this setter raises PropertyChanged even when the value is
		/// unchanged.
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

		public bool SendingAcceptCommand
		{
			get
			{
				return this.sendingAcceptCommand;
			}

			set
			{
				// Returning early keeps repeated assignments of the same value from raising change
				// notifications.
				if (this.sendingAcceptCommand == value)
				{
					return;
				}

				this.sendingAcceptCommand = value;
				this.OnPropertyChanged("SendingAcceptCommand");
			}
		}

		public bool SendAcceptCommandOK
		{
			get
			{
				return this.sendAcceptCommandOK;
			}

			set
			{
				if (this.sendAcceptCommandOK == value)
				{
					return;
				}

				this.sendAcceptCommandOK = value;
				this.OnPropertyChanged("SendAcceptCommandOK");
			}
		}

		public bool SendAcceptCommandFailed
		{
			get
			{
				return this.sendAcceptCommandFailed;
			}

			set
			{
				if (this.sendAcceptCommandFailed == value)
				{
					return;
				}

				this.sendAcceptCommandFailed = value;
				this.OnPropertyChanged("SendAcceptCommandFailed");
			}
		}

		#endregion

		public override void LoadPage()
		{
			base.LoadPage();
			
			this.NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonNext");

			// The flags are reset each time the page loads, so re-entering the page starts a fresh
			// send.
			this.SendingAcceptCommand = true;
			this.SendAcceptCommandOK = false;
			this.SendAcceptCommandFailed = false;

			// Send the accept command in the background
			ThreadPool.QueueUserWorkItem(o => this.StartSendAcceptCommand());
		}

		/// <summary>
		/// This page never reports itself valid.
		/// </summary>
		public override bool IsValid()
		{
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

		#region private and protected methods

		private void StartSendAcceptCommand()
		{
			try
			{
				MethodResult result = MethodResult.OK;

				// This is a deferred LINQ query. Count() enumerates it here, and any later
				// enumeration reads the SelectedForAccept flags again at that moment.
				IEnumerable<Address> addresses = this.Wizard.Model.Network.IterateAllItems.OfType<Card>()
					.Where(c => c != null)
					.Where(c => c.SelectedForAccept)
					.Select(c => c.ElementAddress);

				this.deviceCount = addresses.Count();

				// Receives the number of selected devices, for example 3 for three marked cards,
				// or 100 when none are marked.
				FeedbackData data = new FeedbackData(this.deviceCount != 0 ? this.deviceCount : 100);

				// Sets the feedback data to feedbacks to InventoryManager
				Statics.ItsIModel.ImFeedbackManager.ManageFeedback(data);
				data.FeedbackReceived += this.GuiFeedback_FeedbackReceived;

				//// While sending accept command there can not be used next button (sometimes the send accept operation is canceled).
				this.canContinue = false;
				// Blocks this worker thread until the server call returns. The outcome comes back
				// in result.
				Statics.ItsIModel.IWCF_IM.AcceptUpgrade(addresses, data, Statics.UserCookie, out result);
				this.canContinue = true;

				this.SendAcceptDone(result.Success);

				data.FeedbackReceived -= this.GuiFeedback_FeedbackReceived;
			}
			catch (Exception e)
			{
				// Any exception is logged and reported as a failure, so the page always leaves the
				// sending state.
				Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardResultPageViewModel.StartSendAceptCommand - Exception: " + e.ToString());
				this.SendAcceptDone(false);
			}
		}

		/// <summary>
		/// Runs on the thread that raises the feedback. With progress 2, five devices and a status
		/// value, it yields the translated text "Device: 2 of 5 (status)", padded with 22 spaces on
		/// each side.
		/// </summary>
		void GuiFeedback_FeedbackReceived(FeedbackData feedback)
		{
			string deviceString = GuiTranslation.Translate("Device") + ": " + feedback.Progress + " " + GuiTranslation.Translate("of") + " " + this.deviceCount + "  (" + feedback.Status + ")";

			this.BusyIndicatorBusyContent = "                      " + deviceString + "                      ";
			this.BusyIndicatorIsBusy = true;
		}

		/// <summary>
		/// canContinue is set again here because the exception path skips the reset after
		/// AcceptUpgrade.
		/// </summary>
		private void SendAcceptDone(bool success)
		{
			this.canContinue = true;

			this.BusyIndicatorIsBusy = false;
			this.BusyIndicatorBusyContent = string.Empty;
			this.SendingAcceptCommand = false;
			this.SendAcceptCommandOK = success;
			this.SendAcceptCommandFailed = !success;

			this.UpdateGui();
		}

		/// <summary>
		/// InvalidateRequerySuggested is called only on the UI thread. From the worker, the method
		/// posts itself asynchronously to the dispatcher, and the posted call then takes the first
		/// branch.
		/// </summary>
		private void UpdateGui()
		{
			if (Application.Current.Dispatcher.Thread == Thread.CurrentThread)
			{
				CommandManager.InvalidateRequerySuggested();
			}
			else
			{
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateGuiDelegate(this.UpdateGui));
			}
		}

		#endregion

		private delegate void UpdateGuiDelegate();
	}
}
