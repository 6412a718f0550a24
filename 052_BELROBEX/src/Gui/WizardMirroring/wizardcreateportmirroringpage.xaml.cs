/*
 * Code-behind for a wizard page that reports loading to its view model, then re-expands every
 * RulesTable tree node whenever the view model's SessionTable collection changes.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardMirroring
{
  public partial class WizardCreatePortMirroringPage : UserControl
  {
    public WizardCreatePortMirroringPage()
    {
      InitializeComponent();
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
      ((WizardBasePageViewModel)DataContext).PageLoaded();

      // Only a port-mirroring view model gets the change subscription; other base page models just
      // receive PageLoaded.
      var pageModel = DataContext as WizardCreatePortMirroringPageViewModel;
      if (pageModel != null)
      {
        pageModel.SessionTable.CollectionChanged +=
                                    DataSourceCollection_CollectionChanged;
      }
    }

    /// <summary>
    /// Every change to SessionTable, of any kind, re-expands all RulesTable nodes.
    /// </summary>
    private void DataSourceCollection_CollectionChanged(object sender,
                                    NotifyCollectionChangedEventArgs e)
    {
      (RulesTable.View as TreeListView).ExpandAllNodes();
    }
  }
}
