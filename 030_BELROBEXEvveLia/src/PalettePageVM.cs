using System.Collections.Generic;
using System.Collections.ObjectModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// One page of a toolbox (MyToolBoxVM): a header and the palette items that can be dragged
    /// from it.
    /// </summary>
    public class PalettePageVM : BaseControl
    {
        public enum PalettePageType
        {
            Nodes,
            Cards
        }

        public string Header { get; private set; }

        public PalettePageType PageType { get; private set; }

        public ObservableCollection<PaletteItemVM> PalettePageContent { get; private set; }

        public PalettePageVM(string header, PalettePageType pageType)
        {
            Header = header;
            PageType = pageType;
            PalettePageContent = new ObservableCollection<PaletteItemVM>();
        }

        public void AddPaletteItem(PaletteItemVM item)
        {
            PalettePageContent.Add(item);
        }

        /// <summary>
        /// Restricts every equipment item of the page to the slots its description allows on the
        /// given node type; an item without slots for that node type has no slot restriction.
        /// </summary>
        public void CorrectPossibleL3CardPositions(string nodeType)
        {
            foreach (PaletteItemVM item in PalettePageContent)
            {
                var tag = item.SimpleModelItem.Tag as EquipmentItemTag;
                if (tag == null)
                {
                    continue;
                }
                List<int> slots = null;
                if (nodeType != null && tag.ItsNodeSlotConstraints != null)
                {
                    tag.ItsNodeSlotConstraints.TryGetValue(nodeType, out slots);
                }
                tag.ItsSlotConstraints = slots;
            }
        }

        protected override void OnDispose()
        {
            PalettePageContent.Clear();
        }
    }
}
