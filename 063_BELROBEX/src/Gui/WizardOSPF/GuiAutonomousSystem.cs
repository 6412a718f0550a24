/*
 * A combo box whose entries are the given list. Nothing starts selected, since
 * SelectedVisibleItemsIndex is set to -1.
 */
using BELROBEX.GuiRD;
using BELROBEX.Common;
using System.Collections.Generic;

namespace BELROBEX.Gui.WizardOSPF{
	public class GuiAutonomousSystem : GuiBaseContent {
		public GuiAutonomousSystem(List<string> items) {
			this.VisibleInfoValues = items;
			this.SelectedVisibleItemsIndex = -1;
			this.GuiType = IPropertyImplementationGUI.EGuiType.ComboBox;
		}
	}
}
