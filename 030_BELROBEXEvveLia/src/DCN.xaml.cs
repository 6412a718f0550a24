/*
 * Code-behind for a view that replaces the filter popup of its NeighbourState grid column with a
 * custom list. The list holds the translated names of the NeighbourState enum values, sorted
 * alphabetically, and each entry is paired with its enum key.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.InventoryManager;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
	public partial class DCN : BaseView
	{
        #region Constructor
        public DCN()
        {
            InitializeComponent();
        }
        #endregion

        #region Events
        private void MeasuredNodes_ShowFilterPopup(object sender, FilterPopupEventArgs e)
        {
            // Other columns keep the grid's default filter popup.
            if (e.Column.FieldName != "NeighbourState")
                return;

            EnumerateExtension ee = new EnumerateExtension(typeof(NeighbourState.Values));
            var list = new List<object>();

            // Blank translations are dropped so empty choices never appear, and ordering by
            // display text sorts the list for the user.
            foreach (var tev in ee.GetTranslatedEnumValues().Where(tev => !string.IsNullOrWhiteSpace(tev.Value)).OrderBy(tev => tev.Value))
            {
                list.Add(new CustomComboBoxItem { DisplayValue = tev.Value, EditValue = tev.Key });
            }

            e.ComboBoxEdit.ItemsSource = list;
        }
        #endregion
    }
}
