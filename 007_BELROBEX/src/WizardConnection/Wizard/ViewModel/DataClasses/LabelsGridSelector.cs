using System.Windows;
using System.Windows.Controls;
using BELROBEX.Gui.WizardConnection;

namespace BELROBEX.WizardConnection.Wizard.ViewModel.DataClasses
{
	public class LabelsGridSelector : DataTemplateSelector
	{
		public DataTemplate SharedLspTemplate { get; set; }
		public DataTemplate NonSharedLspTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// Any other item type, including null, yields null, which leaves WPF to its default
			// presentation.
			var row = item as WizardMPLSLabelSelectionViewModel;
			if(row != null)
			{
				// select the template depending on whether we are using shared LSPs or just any LSP.
				return row.UseSharedLsps ? SharedLspTemplate : NonSharedLspTemplate;
			}
			else 
			{
				return null;
			}
		}
	}
}
