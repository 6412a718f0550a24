/*
 * Code-behind for a network view that swaps panel layouts into a content grid, collapses or shows
 * a left column, and saves and restores this layout per user through remote services. On load, a
 * stored layout is applied if one can be fetched; otherwise the default panel is chosen. Saving
 * captures three things: whether the left column is collapsed, the selected panel name, and the
 * pixel size of each named grid splitter's row or column. These are serialized with
 * DataContractSerializer and stored under a key built from the view model's MiniAppType. Restoring
 * replays the same steps in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia.ViewModel;

namespace BELROBEX.EvveLia
{
    /// <summary>
    ///     Interaction logic for LargeNetworkView.xaml
    /// </summary>
    public partial class LargeNetworkView : ISerializeLayout
    {
        #region Attributes

        /// <summary>
        /// Holds the panel type name without namespace, for example "Panels1". It is only updated
        /// once that panel has been placed in ContentGrid.
        /// </summary>
        private string selectedPanel;

        #endregion

        #region Properties

        public string SelectedPanel
        {
            get { return selectedPanel; }
            private set
            {
                selectedPanel = value;
                OnPropertyChanged("SelectedPanel");
            }
        }

        /// <summary>
        /// Resolves to null when DataContext is not a LargeNetworkViewVM, and members such as
        /// OnLoaded and the save and load methods then dereference it.
        /// </summary>
        private LargeNetworkViewVM LargeNetworkViewVM => DataContext as LargeNetworkViewVM;
        #endregion

        #region Constructors

        public LargeNetworkView()
        {
            InitializeComponent();
        }

        #endregion

        #region OnLoaded

        protected override void OnLoaded(object sender, EventArgs e)
        {
            base.OnLoaded(sender, e);

            // When the view model already reports IsLoaded, neither the stored layout nor the
            // default panel is applied again, so the current arrangement stays as it is.
            if (LargeNetworkViewVM.IsLoaded)
                return;

            // If there is no serialized data, set default view
            if (!LoadLayoutSettings())
                SetSelectedPanel();
        }
        #endregion

        #region Panel logic

        /// <summary>
        /// The layout name is an item name minus its first character, so "cPanels2Hh" becomes the
        /// type "BELROBEX.EvveLia.Panels2Hh". Null or blank falls back to "Panels1". If the type
        /// cannot be found or is not a UserControl, the current panel is kept.
        /// </summary>
        private void SetSelectedPanel(string layout = null)
        {
            if (string.IsNullOrWhiteSpace(layout))
                layout = cPanels1.Name.Substring(1);

            Type panelType = Type.GetType($"BELROBEX.EvveLia.{layout}");
            // A new instance is created on every call, so reselecting the same layout replaces the
            // panel with a fresh control.
            UserControl newLayoutUc = null;

            if (panelType != null)
                newLayoutUc = Activator.CreateInstance(panelType) as UserControl;

            if (newLayoutUc == null)
                return;

            // When ContentGrid is null the created control is dropped and SelectedPanel keeps its
            // old value.
            if (ContentGrid != null)
            {
                ContentGrid.Children.Clear();
                ContentGrid.Children.Add(newLayoutUc);
                SelectedPanel = layout;
            }
        }

        private void PanelLayoutButton_OnCheckedChanged(object sender, ItemClickEventArgs e)
        {
            var barCheckItem = sender as BarCheckItem;
            // Unchecking a layout item does nothing; only the item being checked drives the
            // switch.
            if (barCheckItem == null || barCheckItem.IsChecked == false)
                return; //only work when checking whe control 

            // Bar items carry a one-character prefix before the panel type name, so "cPanels1"
            // yields "Panels1".
            string layout = barCheckItem.Name.Substring(1);

            SetSelectedPanel(layout);
        }

        #endregion

        #region ShowColumn

        private void ShowLeftColumn_OnItemClick(object sender, ItemClickEventArgs e)
        {
            ShowLeftColumn();
        }

        private void ShowLeftColumn()
        {
            if (LeftColumn == null || MainGridSplitter == null)
                return;

            cShowLeftColumn.IsVisible = false;
            cHideLeftColumn.IsVisible = true;

            LeftColumn.Visibility = Visibility.Visible;
            MainGridSplitter.Visibility = Visibility.Visible;

            var index = Grid.GetColumn(LeftColumn);
            // The left column gets a minimum width of 200 while visible. Its Width is not reset
            // here, so it stays Auto until a splitter drag or a restored splitter size sets a
            // pixel value.
            MainGrid.ColumnDefinitions[index].MinWidth = 200;
        }

        #endregion

        #region Save config

        private void SaveCOnfig_OnItemClick(object sender, ItemClickEventArgs e)
        {
            SaveConfig();
        }
        private void SaveConfig()
        {
            // save local layout configuration for Largenetwork view
            SaveLayoutSettings();

            // save local layout configuration for all alarm views
            LargeNetworkViewVM.SaveLayoutSettings();

            DXMessageBox.Show(GuiRD.GuiTranslation.Translate("CVSaveViewSuccessTooltip", GuiRD.ModuleType.MainApp),
                GuiRD.GuiTranslation.Translate("CVSaveViewSuccessTitleText", GuiRD.ModuleType.MainApp),
                MessageBoxButton.OK, MessageBoxImage.Information);
        }

        #endregion

        #region HideColumns

        private void HideLeftColumn_OnItemClick(object sender, ItemClickEventArgs e)
        {
            HideLeftColumn();
        }

        private void HideLeftColumn()
        {
            if (LeftColumn == null || MainGridSplitter == null)
                return;

            cShowLeftColumn.IsVisible = true;
            cHideLeftColumn.IsVisible = false;

            LeftColumn.Visibility = Visibility.Collapsed;
            MainGridSplitter.Visibility = Visibility.Collapsed;

            var index = Grid.GetColumn(LeftColumn);
            var column = MainGrid.ColumnDefinitions[index];
            // With Width set to Auto and MinWidth set to 0, the column shrinks to its collapsed
            // content, which takes no space.
            column.Width = GridLength.Auto;
            column.MinWidth = 0;
        }

        #endregion

        #region Table Data

        private void TableViewControlNodes_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            this.TableViewControlNodes.View.ScrollIntoView(e.NewItem);
        }

        private void TableViewControlLinks_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            this.TableViewControlLinks.View.ScrollIntoView(e.NewItem);
        }

        #endregion

        /// <summary>
        /// DataContractSerializer handles a [Serializable] type by writing its fields, here the
        /// auto-property backing fields. Renaming a property or this class therefore changes the
        /// stored format, and layouts saved earlier no longer read back.
        /// </summary>
        [Serializable]
        class LayoutSettings
        {
            public bool LeftColumnCollapsed { get; set; }
            public string SelectedPanelLayout { get; set; }

            public Dictionary<string, double> GridSplitterData { get; set; }
        }

        #region ISerialize Methods
        public void SaveLayoutSettings()
        {
            BELROBEX.Common.MethodResult iwcfCallResult;
            // The user id comes from the current session. If that lookup fails, nothing is saved.
            var userInfo = Statics.IWCF_UM.GetUserInfo(Statics.UserCookie.SessionId, out iwcfCallResult);

            if (iwcfCallResult.Success)
            {
                var settings = new LayoutSettings
                {
                    LeftColumnCollapsed = LeftColumn.Visibility != Visibility.Visible,
                    SelectedPanelLayout = SelectedPanel,
                    GridSplitterData = GetGridSplitterData()
                };

                using (var fs = new MemoryStream())
                {
                    var serializer = new DataContractSerializer(typeof(LayoutSettings));
                    serializer.WriteObject(fs, settings);

                    // The record key is per mini-app type, for example a MiniAppType of X gives
                    // "X_MYVIEWLAYOUT", and it is stored for this user id.
                    Statics.IWCF_DBS.InsertUpdateLayoutForUser($"{LargeNetworkViewVM.MiniAppType}_MYVIEWLAYOUT", fs.ToArray(), userInfo.UserId, false, ref iwcfCallResult);
                }

                Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Saved layout LNM View {0}, LeftColumnCollapsed: {1}, SelectedPanelLayout: {2} ", LargeNetworkViewVM.MiniAppType, settings.LeftColumnCollapsed, SelectedPanel);
            }
        }
        private Dictionary<string, double> GetGridSplitterData()
        {
            var result = new Dictionary<string, double>();

            // Get all gridsplitters in tree and save the size of their grid column/row
            foreach (var gridSplitter in FindDescendantsOfTypeInLogicalTree<GridSplitter>(this.MainGrid))
            {
                // Splitters without a name cannot be matched on restore, so they are not recorded.
                if (!string.IsNullOrWhiteSpace(gridSplitter.Name))
                {
                    var size = GetGridSplitterRowOrColumnSize(gridSplitter);

                    // Splitters whose parent is not a Grid give no size and are left out.
                    if (size != null)
                        result.Add(gridSplitter.Name, size.Value);
                }
            }

            return result;
        }

        private void SetGridSplitterData(Dictionary<string, double> gridSplitterData)
        {
            foreach (var gridSplitter in FindDescendantsOfTypeInLogicalTree<GridSplitter>(this.MainGrid))
            {
                if (!string.IsNullOrWhiteSpace(gridSplitter.Name) && gridSplitterData.ContainsKey(gridSplitter.Name))
                    SetGridSplitterRowOrColumnSize(gridSplitter, gridSplitterData[gridSplitter.Name]);
            }
        }

        /// <summary>
        /// Walks the logical tree lazily and depth-first, the element itself first and then each
        /// child in turn. Children that are not FrameworkElement, such as text content, become null
        /// and end their branch at the null check.
        /// </summary>
        private static IEnumerable<T> FindDescendantsOfTypeInLogicalTree<T>(FrameworkElement element) where T : FrameworkElement
        {
            if (element == null)
                yield break;

            if (element is T)
                yield return element as T;

            foreach (var child in LogicalTreeHelper.GetChildren(element))
            {
                foreach (var item in FindDescendantsOfTypeInLogicalTree<T>(child as FrameworkElement))
                {
                    if (item != null)
                        yield return item;
                }
            }
        }

        private static double? GetGridSplitterRowOrColumnSize(GridSplitter gridSplitter)
        {
            Grid grid = gridSplitter.Parent as Grid;

            if (grid == null)
                return null;

            // A splitter stretched horizontally is treated as resizing a row, so its row's
            // ActualHeight is read. Any other alignment is treated as resizing a column. Both
            // values are rendered pixel sizes.
            if (gridSplitter.HorizontalAlignment == HorizontalAlignment.Stretch)
            {
                var row = Grid.GetRow(gridSplitter);
                return grid.RowDefinitions[row].ActualHeight;
            }

            var col = Grid.GetColumn(gridSplitter);
            return grid.ColumnDefinitions[col].ActualWidth;
        }

        private static void SetGridSplitterRowOrColumnSize(GridSplitter gridSplitter, double size)
        {
            Grid grid = gridSplitter.Parent as Grid;

            if (grid == null)
                return;

            if (gridSplitter.HorizontalAlignment == HorizontalAlignment.Stretch)
            {
                var row = Grid.GetRow(gridSplitter);
                // The stored size becomes a fixed pixel length, replacing any star or Auto sizing.
                // For example, 250 gives a row 250 pixels high.
                grid.RowDefinitions[row].Height = new GridLength(size);
                return;
            }

            var col = Grid.GetColumn(gridSplitter);
            grid.ColumnDefinitions[col].Width = new GridLength(size);
        }

        private bool LoadLayoutSettings()
        {
            BELROBEX.Common.MethodResult iwcfCallResult;
            var userInfo = Statics.IWCF_UM.GetUserInfo(Statics.UserCookie.SessionId, out iwcfCallResult);
            // Returning false on a failed service call makes OnLoaded fall back to the default
            // panel.
            if (!iwcfCallResult.Success)
                return false;

            var layout = Statics.IWCF_DBS.GetLayoutForUser($"{LargeNetworkViewVM.MiniAppType}_MYVIEWLAYOUT", userInfo.UserId, false, ref iwcfCallResult);
            if (!iwcfCallResult.Success)
                return false;

            using (var fs = new MemoryStream(layout))
            {
                try
                {
                    var serializer = new DataContractSerializer(typeof(LayoutSettings));

                    var settings = serializer.ReadObject(fs) as LayoutSettings;

                    if (settings != null)
                    {
                        // Column visibility is set before the splitter sizes because Hide and Show
                        // change the left column's width and minimum. Applying the saved sizes
                        // afterwards keeps those sizes from being reset to Auto.
                        if (settings.LeftColumnCollapsed)
                            HideLeftColumn();
                        else
                            ShowLeftColumn();

                        // A missing panel name in the stored data falls back to Panels1 inside
                        // SetSelectedPanel.
                        SetSelectedPanel(settings.SelectedPanelLayout);

                        SetGridSplitterData(settings.GridSplitterData);

                        Logging.Write(KnownTracer.GUI, TracingLevel.Debug, $"Restored layout LNM View {LargeNetworkViewVM.MiniAppType}, SelectedPanelLayout: {SelectedPanel}");
                    }
                    else
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Warning,
                            $"Restore layout LNM View {LargeNetworkViewVM.MiniAppType} could not be deserialised");
                    }
                }
                catch (Exception ex)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning,
                        $"Restore layout LNM View {LargeNetworkViewVM.MiniAppType} could not be deserialised" + Environment.NewLine + ex);
                }

                // True is returned once the stored bytes were fetched, even when they could not be
                // deserialised. In that case OnLoaded does not set the default panel.
                return true;
            }
        }

        #endregion
    }
}
