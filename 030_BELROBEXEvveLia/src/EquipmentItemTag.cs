/*
 * Tag for an equipment item, built from a name and a display name. It carries a message, lists of
 * slot-type and slot-number constraints, per-node slot constraints, named slot containers, a
 * double-slot flag, a highlight brush, a drop image, a parent item tag and a delete command.
 * Tooltips are turned off.
 */
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class EquipmentItemTag : ModelItemTag
    {
        public string AMessage { get; set; }

        public List<SlotType> ItsConstraints { get; set; }
        public List<int> ItsSlotConstraints { get; set; }
        
        public Dictionary<string, List<int>> ItsNodeSlotConstraints { get; set; }
        
        public Dictionary<string, ISlotContainer> ItsSlotContainers { get; set; }

        public bool UsesDoubleSlot { get; set; }
        
        public Brush ItsHighligthColor { get; set; }
        public BitmapImage DropPicture { get; set; }

        public EquipmentItemTag NetworkItemParent { get; set; }
        public ICommand DeleteCommand { get; set; }

        public override bool ShowToolTip
        {
            get { return false; }
        }

        public EquipmentItemTag(string itsName, string displayName)
            : base(itsName)
        {
            DisplayName = displayName;
            // Type constraints start as an empty list, but slot-number constraints start null, so
            // readers must treat a missing list apart from an empty one.
            ItsConstraints = new List<SlotType>();
            ItsSlotConstraints = null;
        }
    }
}
