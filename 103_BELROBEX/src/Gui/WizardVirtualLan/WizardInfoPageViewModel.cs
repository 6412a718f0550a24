using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.WizardVirtualLan;

namespace BELROBEX.Gui.WizardVirtualLan
{
	/// <summary>
	/// Description of WizardInfoPageViewModel
	/// </summary>
	public class WizardInfoPageViewModel : WizardBasePageViewModel
	{
		/// <summary>
		/// Page visibility is applied when the wizard is constructed, before this page is shown.
		/// </summary>
		public WizardInfoPageViewModel(GuiWizard gWiz) : base(gWiz)
		{PagesVisibilityChange();} //overrides default behavior of page visibility
		/// <summary>
		/// DisplayName "TitleWizardInfoPage"
		/// </summary>
		public override string DisplayName { get {return GuiTranslation.Translate("TitleWizardInfoPage");}}
		/// <summary>
		/// Checks if the ViewModel is Valid _always true_
		/// </summary>
		/// <returns>true</returns>
		public override bool IsValid(){return true;}
		/// <summary>
		/// Checks if the ViewModel of the previous page is Valid _always true_
		/// </summary>
		/// <returns>true</returns>
		public override bool IsPreviousPageValid() {return true;}
		/// <summary>
		/// Checks the Success of the ViewModel _always true_
		/// </summary>
		/// <returns>true</returns>
		public override bool IsSuccess() {return true;}
		/// <summary>
		/// Used to load models after Page Selection
		/// </summary>
		public override void LoadPage() {}
		/// <summary>
		/// Used to check after the Page is loaded
		/// </summary>
		public override void PageLoaded() {Mouse.OverrideCursor = null;}
		/// <summary>
		/// Used to mark what happen after the page change to the next one
		/// </summary>
		public override void NextPage() {Mouse.OverrideCursor = Cursors.Wait;} 
		
		/// <summary>
		/// Returns the show/hide changes after the selection of a button
		/// </summary>
		/// <returns></returns>
		public override Dictionary<int,PageVisibility> GetPageChanges()
		{
			// Keys are page indexes: page 5 is shown and page 6 hidden. A new dictionary is
			// returned on each call.
			return new Dictionary<int,PageVisibility>{{5,PageVisibility.Visible},{6,PageVisibility.Hidden}};
		}
	}
}
