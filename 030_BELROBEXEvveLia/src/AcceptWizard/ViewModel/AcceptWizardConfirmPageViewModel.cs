/*
 * Shows the confirm page of the accept wizard, plus a base page that only supplies its own display
 * name. On each load the confirm page builds a network view holding only the cards currently
 * marked for accept and sets the Next button label. The page is valid only while at least one card
 * in the full network is still marked.
 */
namespace BELROBEX.EvveLia.AcceptWizard.ViewModel
{
	using EvveLia.ViewModel.Download;
	using GuiRD;
	using System.Linq;
	
	public class AcceptWizardConfirmPageViewModel : WizardAcceptBasePageViewModel
	{
		#region fields

		private Network filteredNetwork;

		#endregion

		#region ctor

		public AcceptWizardConfirmPageViewModel(GuiWizard guiWizard)
			: base(guiWizard)
		{
			IsCustomPage = true;
		}

		#endregion

		#region properties

		public override string DisplayName
		{
			get
			{
				return GuiTranslation.Translate("AcceptWizardConfirmDisplayName", ModuleType.Wizard);
			}
		}

		public string TextSelectedCards
		{
			get
			{
				var keyString = "AcceptWizardConfirmTextFormatSelectedCards";
				var format = GuiTranslation.Translate(keyString, ModuleType.Wizard);
				try
				{
					// If the translated format is null or has placeholders that do not fit these
					// two arguments, string.Format throws, and the property falls back to showing
					// the raw translation key.
					return string.Format(format, Wizard.Model.CardType, Wizard.Model.FirmwareVersion);
				}
				catch
				{
					return keyString;
				}
			}
		}

		public Network FilteredNetwork
		{
			get { return filteredNetwork; }
		}

		#endregion
		
		public override void LoadPage()
		{
			base.LoadPage();

			// The filtered view is rebuilt on every load, so it reflects changes made on the
			// selection page before returning here.
			filteredNetwork = this.BuildFilteredNetwork(c => c.SelectedForAccept);

			this.NextButtonCustomContent = GuiTranslation.Translate("AcceptWizardConfirmNextButtonCustomContent", ModuleType.Wizard);
		}

		/// <summary>
		/// The whole wizard network is checked here, not the filtered view.
		/// </summary>
		public override bool IsValid()
		{
			// Check that at least one card is selected
			if (Wizard.Model.Network.IterateAllItems.OfType<Card>().Where(c => c.SelectedForAccept).ToList().Count > 0)
			{
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Adds nothing to the shared base except the translated display name.
	/// </summary>
	public class AcceptWizardConfirmBasePageViewModel : WizardAcceptBasePageViewModel
	{
		#region ctor

		public AcceptWizardConfirmBasePageViewModel(GuiWizard guiWizard) : base(guiWizard)
		{
		}

		#endregion

		#region properties

		public override string DisplayName
		{
			get
			{
				return GuiTranslation.Translate("AcceptWizardInfoDisplayName", ModuleType.Wizard);
			}
		}

		#endregion

	}
}
