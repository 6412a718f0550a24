/*
 * Lets the user choose which cards the accept wizard will act on. The first load marks every card
 * whose UpgradeStatus equals the translated pending-state text, remembers those addresses, builds
 * a network view of them and computes module counts. The Select and Unselect commands apply to the
 * rows in SelectedRows and then recount, and SingleSelect only recounts. The page is valid only
 * when at least one card is marked and the server's CheckAcceptIsValid succeeds; any server error
 * text is kept for PageMessage.
 */
namespace BELROBEX.EvveLia.AcceptWizard.ViewModel
{
	using Common;
	using GalaSoft.MvvmLight.Command;
	using EvveLia.ViewModel.Download;
	using GuiRD;
	using GUIModel;
	using InventoryManager;
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Input;
    
	public class AcceptWizardSelectCardsPageViewModel : WizardAcceptBasePageViewModel
	{
		#region fields

		/// <summary>
		/// Addresses of the cards marked at first load. Later selection changes do not update this
		/// list, and CalcNumbers bases the configured and measured counts on it.
		/// </summary>
		private List<Address> involvedElements = new List<Address>();
		
		private Network filteredNetwork;

		/// <summary>
		/// Holds the grid rows the view reports as selected, which may be Node or Card objects.
		/// </summary>
		private BindingList<Object> selectedRows = new BindingList<Object>();

		private ICommand selectForAccept;

		private ICommand unselectForAccept;

		private ICommand singelSelectCommand;

		private string pageMessage;

		#endregion

		#region ctor

		public AcceptWizardSelectCardsPageViewModel(GuiWizard guiWizard)
			: base(guiWizard)
		{
			this.NumberOfModules = new NumberOfModules();
		}

		#endregion

		#region properties

		/// <summary>
		/// Holds the configured, measured and selected counters written by CalcNumbers.
		/// </summary>
		public NumberOfModules NumberOfModules { get; set; }

		public override string DisplayName
		{
			get
			{
				return GuiTranslation.Translate("AcceptWizardSelectCardsDisplayName", ModuleType.Wizard);
			}
		}
		
		public string ContentSelectCard
		{
			get
			{
				return GuiTranslation.Translate("AcceptWizardSelectCardsContentSelectCard", ModuleType.Wizard);
			}
		}

		public string ContentUnselectCard
		{
			get
			{
				return GuiTranslation.Translate("AcceptWizardSelectCardsContentUnselectCard", ModuleType.Wizard);
			}
		}

		public string TooltipSelectCard
		{
			get
			{
				return GuiTranslation.Translate("AcceptWizardSelectCardsTooltipSelectCard", ModuleType.Wizard);
			}
		}

		public string TooltipUnselectCard
		{
			get
			{
				return GuiTranslation.Translate("AcceptWizardSelectCardsTooltipUnselectCard", ModuleType.Wizard);
			}
		}

		public Network FilteredNetwork
		{
			get { return filteredNetwork; }
		}

		public BindingList<Object> SelectedRows
		{
			get { return selectedRows; }
		}

		/// <summary>
		/// The command is created lazily on first access, and the same instance is returned
		/// afterwards.
		/// </summary>
		public ICommand SelectForAccept
		{
			get
			{
				if (null == selectForAccept)
				{
					selectForAccept = new RelayCommand(() =>
					{
						SetSelection(true);
					});
				}

				return selectForAccept;
			}
		}

		public ICommand UnselectForAccept
		{
			get
			{
				if (null == unselectForAccept)
				{
					unselectForAccept = new RelayCommand(() =>
					{
						SetSelection(false);
					});
				}

				return unselectForAccept;
			}
		}

		public ICommand SingleSelectCommand
		{
			get
			{
				return singelSelectCommand ?? (singelSelectCommand = new RelayCommand(() =>
				{
					SetSingleSelection();
				}));
			}
		}

		#endregion

		public override void LoadPage()
		{
			// The Loaded guard runs initial selection only once, so going back to this page keeps
			// the user's changes. The cursor reset below still runs on every load.
			if (!Loaded)
			{
				Loaded = true;

				base.LoadPage();

				this.involvedElements.Clear();

				foreach (var card in Wizard.Model.Network.IterateAllItems.OfType<Card>())
				{
					// A card is marked only when its status string equals the translated pending
					// text, and every other card is explicitly unmarked.
					card.SelectedForAccept = card.UpgradeStatus == GuiTranslation.Translate(IfcUpgradeStatus.Values.UPGRADE_STATE_PENDING.ToString());

					if (card.SelectedForAccept)
					{
						this.involvedElements.Add(card.ElementAddress);
					}
				}

				// The filtered view is built from the initial selection and is not rebuilt in this
				// class. Unmarked cards therefore stay visible and can be marked again.
				filteredNetwork = this.BuildFilteredNetwork(c => c.SelectedForAccept);
				CalcNumbers();
			}

			System.Windows.Input.Mouse.OverrideCursor = null;
		}

		public override bool IsValid()
		{
			// Cleared on each call so an earlier server error is not shown when no card is marked.
			pageMessage = string.Empty;

			// Because && short-circuits, the server check runs only when at least one card is
			// marked.
			if (Wizard.Model.Network.IterateAllItems.OfType<Card>().Where(c => c.SelectedForAccept).ToList().Count > 0
				&& CheckAcceptIsValid())
			{
				return true;
			}

			return false;
		}

		private bool CheckAcceptIsValid()
		{
			var selectedAddresses = Wizard.Model.Network.IterateAllItems.OfType<Card>().Where(c => c.SelectedForAccept).Select(c => c.ElementAddress).ToList();
			MethodResult result = new MethodResult();

			// With no server interface the page is invalid and pageMessage stays empty.
			if(Statics.ItsIModel.IWCF_IM == null)
			{
				return false;
			}

			Statics.ItsIModel.IWCF_IM.CheckAcceptIsValid(selectedAddresses, Statics.UserCookie, out result);

			if (!result.Success)
			{
				// Only the text of the first error code is kept.
				pageMessage = result.ErrorCodes[0].ErrorText;
			}
			else
			{
				pageMessage = string.Empty;
			}

			return result.Success;
		}

		/// <summary>
		/// Calls IsValid, so every message request repeats the server check.
		/// </summary>
		public override string PageMessage()
		{
			if (IsValid())
			{
				return string.Empty;
			}

			return pageMessage;
		}

		private void SetSingleSelection()
		{
			CalcNumbers();
		}

		private void SetSelection(bool selected)
		{
			// Child cards are changed only when every selected row is a Node. For one Node plus
			// one Card, only that Card changes.
			if (this.selectedRows.All(o => o is Node))
			{
				foreach (var node in this.selectedRows.OfType<Node>())
				{
					foreach (var card in node.Children.OfType<Card>())
					{
						card.SelectedForAccept = selected;
					}
				}
			}

			// Selected Card rows are always changed directly.
			foreach (var card in this.selectedRows.OfType<Card>())
			{
				card.SelectedForAccept = selected;
			}

			CalcNumbers();
		}

		/// <summary>
		/// The configured and measured counts use the address list fixed at load, while the
		/// selected count scans the whole network. For example, with 4 cards pending at load and
		/// one later unmarked, SelectedElements is 3 while the other two counts still cover all 4
		/// addresses.
		/// </summary>
		private void CalcNumbers()
		{
			int configuredElementsCounter = 0;
			foreach (Address address in involvedElements)
			{
				if (Statics.ItsIModel.ModelGetConfiguredElement<IElement>(address) != null)
				{
					configuredElementsCounter++;
				}
			}

			this.NumberOfModules.ConfiguredElements = configuredElementsCounter;

			int measuredElementsCounter = 0;
			foreach (Address address in involvedElements)
			{
				if (Statics.ItsIModel.ModelGetMeasuredElement<IElement>(address) != null)
				{
					measuredElementsCounter++;
				}
			}

			this.NumberOfModules.MeasuredElements = measuredElementsCounter;

			System.Collections.Generic.List<Card> selectedCards = Wizard.Model.Network.IterateAllItems.OfType<Card>().Where(c => c.SelectedForAccept).ToList();
			this.NumberOfModules.SelectedElements = selectedCards.Count;
		}
	}
}
