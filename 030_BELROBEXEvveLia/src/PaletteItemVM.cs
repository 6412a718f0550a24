using System;
using System.Windows.Input;
using BELROBEX.GuiRD;
using GalaSoft.MvvmLight.Command;
using yWorks.Canvas.Model;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// An item of a toolbox page: the graph item it drops (its Tag says what it creates) and
    /// whether it is selected. Clicking it (SelectCommand) raises PaletteItemSelected; the toolbox
    /// keeps one item selected at a time.
    /// </summary>
    public class PaletteItemVM : BaseControl
    {
        private bool paletteItemIsSelected;

        public event EventHandler PaletteItemSelected;

        public IModelItem SimpleModelItem { get; private set; }

        public string PaletteItemName
        {
            get
            {
                var tag = SimpleModelItem.Tag as ModelItemTag;
                return tag != null ? tag.DisplayName : string.Empty;
            }
        }

        public bool PaletteItemIsSelected
        {
            get { return paletteItemIsSelected; }
            set
            {
                paletteItemIsSelected = value;
                OnPropertyChanged("PaletteItemIsSelected");
            }
        }

        public ICommand SelectCommand { get; private set; }

        public PaletteItemVM(IModelItem modelItem)
        {
            SimpleModelItem = modelItem;
            SelectCommand = new RelayCommand(() => PaletteItemSelected?.Invoke(this, EventArgs.Empty));
        }
    }
}
