/*
 * Grid row tag pairing an element with its VlanSelectionData and a row index. The untagged traffic
 * string is read from that data, and writes to it through this row are discarded, so changes must
 * go through VlanSelectionData.
 */
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class VlanSelectionRowTag : ElementRowTag
    {
        /// <summary>
        /// The row as the element row it is (callers read the row's element through it).
        /// </summary>
        public ElementRowTag ElementRowTag => this;

        public VlanSelectionData VlanSelectionData
        {
            get;
            set;
        }

        public int RowIndex
        {
            get;
            set;
        }

        public bool ComboBoxEnabled
        {
            get;
            set;
        } = true;

        public string UnTaggedTrafficSelectionString
        {
            // Requires VlanSelectionData to be set, since it is read through on every get.
            get { return VlanSelectionData.UnTaggedTrafficSelectionString; }
            set { }
        }

        public VlanSelectionRowTag(IElement itsElement, VlanSelectionData unTaggedTrafficSelectionData, int rowIndex, IElement parent = null)
            : base(itsElement, parent)
        {
            RowIndex = rowIndex;
            VlanSelectionData = unTaggedTrafficSelectionData;
        }
    }
}
