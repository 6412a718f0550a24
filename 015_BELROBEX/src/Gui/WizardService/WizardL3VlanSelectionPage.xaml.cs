/*
 * Code-behind for a wizard page whose port tree grid carries one check-box column per VLAN ID. On
 * load the page hands itself to its view model, which can then rebuild, add or remove the VLAN
 * columns. Columns are placed in ascending ID order from visible index 2 onward. Pressing Space on
 * a cell toggles its check box.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardService {
  public partial class WizardL3VlanSelectionPage {
    private const int COLUMNOFFSET = 2;

    /// <summary>
    /// Kept sorted so it gives the display order; vlanColumns maps each ID to its grid column.
    /// </summary>
    private readonly List<int> vlanIdList = new List<int>();

    private readonly Dictionary<int, GridColumn> vlanColumns = new Dictionary<int, GridColumn>();

    public WizardL3VlanSelectionPage() {
      InitializeComponent();
    }

    private void Page_Loaded(object sender, RoutedEventArgs e) {
      ((WizardL3VlanSelectionViewModel)DataContext).WizardL3VlanSelectionPage = this;
      ((WizardBasePageViewModel)DataContext).PageLoaded();
    }

    public void BuildVlanColumMatrix(
      int rowCount,
      List<IElement> ports,
      Dictionary<int, string> selectedMixedVlanIDs,
      Dictionary<Address, List<int>> portVlanIdList) {
      // Only columns tracked in vlanColumns are removed, so any other grid columns stay. Of the
      // arguments, only the keys of selectedMixedVlanIDs are used to rebuild.
      foreach (GridColumn oldColumn in vlanColumns.Values)
        TreePortSelectionNodes.Columns.Remove(oldColumn);
      vlanIdList.Clear();
      vlanColumns.Clear();
      foreach (KeyValuePair<int, string> keyValuePair in selectedMixedVlanIDs)
        AddVlanColumn(keyValuePair.Key);
    }

    /// <summary>
    /// IDs must be unique, since vlanColumns.Add throws on a key already present.
    /// </summary>
    public void AddVlanColumn(int vlanId, bool reconstruct = false) {
      GridColumn gridColumn = new GridColumn();
      gridColumn.FieldName = "Vlan" + vlanId;
      gridColumn.Name = "Vlan" + vlanId;
      gridColumn.Header = "VLAN " + vlanId;
      gridColumn.HorizontalHeaderContentAlignment = HorizontalAlignment.Center;
      gridColumn.Tag = vlanId;
      gridColumn.MaxWidth = 70.0;
      gridColumn.CellTemplate = (DataTemplate)Resources["VlanColumnTemplate"];
      vlanIdList.Add(vlanId);
      vlanIdList.Sort();
      vlanColumns.Add(vlanId, gridColumn);
      TreePortSelectionNodes.Columns.Add(gridColumn);
      // Every VLAN column is renumbered after each add: adding 30 and then 10 gives 10 index 2 and
      // 30 index 3.
      int num = 2;
      foreach (int key in vlanIdList) {
        if (vlanColumns.ContainsKey(key)) {
          vlanColumns[key].VisibleIndex = num;
          ++num;
        }
      }
    }

    /// <summary>
    /// The grid column is found by its Tag instead of through vlanColumns. An unknown ID changes
    /// nothing, but the spin edit is still reset to 2.
    /// </summary>
    public void RemoveVlanColumn(int vlanId, bool reconstruct = false) {
      if (vlanIdList.Contains(vlanId)) {
        vlanIdList.Remove(vlanId);
        vlanColumns.Remove(vlanId);
      }
      GridColumn toRemove = null;
      foreach (GridColumn gridColumn in (Collection<GridColumn>)TreePortSelectionNodes.Columns) {
        // Any tagged column's Tag is assumed to hold an int VLAN ID.
        if (gridColumn.Tag != null && (int)gridColumn.Tag == vlanId) {
          toRemove = gridColumn;
          break;
        }
      }
      if (toRemove != null)
        TreePortSelectionNodes.Columns.Remove(toRemove);
      VlanSpinEdit.Value = 2M;
    }

    private void TreePortSelectionNodes_OnPreviewKeyDown(object sender, KeyEventArgs e) {
      if (e.Key != Key.Space || !(e.OriginalSource is CellEditor cellEditor))
        return;
      
      // The check box is taken as the editor's second visual child; an unset (null) state toggles
      // to checked.
      if (cellEditor.VisualChildren().Count() > 1
        && cellEditor.VisualChildren().ElementAt(1) is DevExpress.Xpf.Editors.CheckEdit checkEdit) 
      {
        checkEdit.IsChecked = checkEdit.IsChecked != true;
      }
    }
  }
}
