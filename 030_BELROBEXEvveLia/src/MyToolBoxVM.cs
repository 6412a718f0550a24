/*
 * Holds the pages of a palette toolbox and lets one palette item at a time be selected by
 * clicking. Items added through AddPaletteItem are wired to a shared handler. That handler clears
 * every item's selection on every page, then toggles the clicked item and records its model tag in
 * PaletteItemSelected. Switching the active page clears the selection on the newly active page.
 * Disposal empties each page's content before removing the page from the collection.
 */
namespace BELROBEX.EvveLia
{
    /// <summary>ViewModel for the ToolboxView.</summary>
    public class MyToolBoxVM : GuiRD.BaseControl
    {
        #region variables
        /// <summary>
        /// Index into PalettePages of the active page; nothing here checks its range, and
        /// ClearPaletteSelection ignores invalid values.
        /// </summary>
        private int palettePageActive;
        System.Windows.Controls.Orientation toolboxOrientation;
        #endregion variables

        #region properties
        /// <summary>Gets or sets the items used in the toolbox.</summary>
        public System.Collections.ObjectModel.ObservableCollection<PalettePageVM> PalettePages { get; private set; }

        /// <summary>Gets or sets the tag of the selected toolbox item.</summary>
        public ModelItemTag PaletteItemSelected { get; set; }

        public int PalettePageActive
        {
            get { return palettePageActive; }
            set
            {
                palettePageActive = value;
                // Clears the selection on the page being switched to (the new index), not on the
                // page being left.
                ClearPaletteSelection(value);
                OnPropertyChanged("PalettePageActive");
            }
        }
        public System.Windows.Controls.Orientation ToolboxOrientation
        {
            get { return toolboxOrientation; }
            set
            {
                toolboxOrientation = value;
                OnPropertyChanged("ToolboxOrientation");
            }
        }
        #endregion properties

        #region constructors
        public MyToolBoxVM(System.Windows.Controls.Orientation orientation = System.Windows.Controls.Orientation.Vertical)
        {
            PalettePages = new System.Collections.ObjectModel.ObservableCollection<PalettePageVM>();
            ToolboxOrientation = orientation;
        }
        #endregion constructors


        #region methods


        protected override void OnDispose()
        {
            if (PalettePages != null)
            {
                System.Collections.Generic.List<PalettePageVM> tmpList = new System.Collections.Generic.List<PalettePageVM>();
                // Pages are gathered first and removed in a second loop, because removing from an
                // ObservableCollection while enumerating it throws InvalidOperationException.
                foreach (PalettePageVM page in PalettePages)
                {
                    page.PalettePageContent.Clear();
                    tmpList.Add(page);
                }

                foreach (PalettePageVM item in tmpList)
                {
                    PalettePages.Remove(item);
                }
            }
        }

        /// <summary>Adds a page to the toolbox.</summary>
        /// <param name="page">The page to display in the toolbox.</param>
        public void AddPalettePage(PalettePageVM page)
        {
            PalettePages.Add(page);
        }

        /// <summary>Adds an item to a specified page of the toolbox.</summary>
        /// <param name="page">The page the item is added to.</param>
        /// <param name="item">The item to be added.</param>
        public void AddPaletteItem(PalettePageVM page, PaletteItemVM item)
        {
            page.AddPaletteItem(item);
            // Each call adds one subscription, so the toolbox handler runs whenever this item
            // raises PaletteItemSelected.
            item.PaletteItemSelected += ToolBox_PaletteItemSelected;
        }

        private void ToolBox_PaletteItemSelected(object sender, System.EventArgs e)
        {
            PaletteItemVM source = sender as PaletteItemVM;
            if (source == null)
            {
                return;
            }

            // Read before the loop below resets every item, so clicking an already selected item
            // deselects it instead of reselecting it.
            bool oldSelectionState = source.PaletteItemIsSelected;

            foreach (var page in PalettePages)
            {
                foreach (var item in page.PalettePageContent)
                {
                    item.PaletteItemIsSelected = false;
                }
            }
            // If the item had been selected, every item ends unselected and PaletteItemSelected
            // keeps its previous tag.
            if (oldSelectionState == false)
            {
                source.PaletteItemIsSelected = true;
                PaletteItemSelected = source.SimpleModelItem.Tag as ModelItemTag;
            }
        }

        public void ClearPaletteSelection(int test)
        {
            // Bounds check: with 3 pages, test values 0 to 2 clear that page, while -1 or 3 do
            // nothing.
            if (test >= 0 && PalettePages.Count > test)
            {
                foreach (var item in PalettePages[test].PalettePageContent)
                {
                    item.PaletteItemIsSelected = false;
                }
            }
        }
        #endregion methods
    }
}
