using System.Windows;
using System.Windows.Controls;
using BELROBEX.EvveLia.View.HelperClasses;

namespace BELROBEX.WizardConnection.Wizard.ViewModel.DataClasses
{
	public class LspComboBoxItemTemplateSelector : DataTemplateSelector
	{
		public DataTemplate SimpleTemplate { get; set; }
		public DataTemplate ExtendedTemplate { get; set; }


		/// <summary>
		/// Selects compact or extended data template depending
		/// on whether the combobox is opened for selecthing or just showing the selected item.
		/// </summary>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// Items inside the open drop-down sit within a ComboBoxItem and get the extended
			// template, while the closed box shows the selection outside one and gets the simple
			// template.
			return container.GetVisualParent<ComboBoxItem>() != null ? ExtendedTemplate : SimpleTemplate;
		}
	}
}
