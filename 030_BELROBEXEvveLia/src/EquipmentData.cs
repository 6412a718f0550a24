/*
 * Describes one palette entry for an equipment editor: its palette group, display name, creation
 * type, drag image, and the slot types and node slots it may be dropped into. The two constructors
 * differ in what they fill. The full one sets all of these and creates an empty SlotModelItems
 * dictionary. The short one sets only group and name, leaving the slot-related properties null.
 * The IDefaultData members are plain settable properties with no logic.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI.Drawing;

namespace BELROBEX.EvveLia
{
    public class EquipmentData : DllData, IDefaultData
    {

        public enum EnumPaletteGroup
        {
            eNode, e3p, eIfc, eCtrl, eOther, eLink, eSfp
        };

        /// <summary>
        /// nodeSlotList and slotcontainers default to null and are stored as passed, not replaced
        /// by empty dictionaries. Only SlotModelItems is always a fresh, empty instance here.
        /// </summary>
        public EquipmentData(EnumPaletteGroup paletteGroup, String paletteName, String type, BitmapImage dropImage, List<SlotType> dropIn
            , bool usesDoubleSlot = false, Dictionary<String, List<int>> nodeSlotList = null, Dictionary<string, ISlotContainer> slotcontainers = null)
        {
            this.InPaletteGroup = paletteGroup;
            this.PaletteItemName = paletteName;
            this.CreationType = type;
            this.DropInSlotType = dropIn;
            this.DropImage = dropImage;
            this.UsesDoubleSlot = usesDoubleSlot;
            this.SlotModelItems = new Dictionary<string, IModelItem>();
            this.DropInNodeSlots = nodeSlotList;
            this.SlotContainers = slotcontainers;
        }

        /// <summary>
        /// Only group and name are set, so DropInSlotType, DropInNodeSlots, SlotContainers and
        /// SlotModelItems stay null; SlotModelItems cannot be assigned from outside, so code
        /// reading it must handle null for such entries.
        /// </summary>
        public EquipmentData(EnumPaletteGroup paletteGroup, String paletteName)
        {
            this.InPaletteGroup = paletteGroup;
            this.PaletteItemName = paletteName;
        }

        public EnumPaletteGroup InPaletteGroup { get; private set; }
        public INodeStyle PaletteNodeStyle { get; private set; }
        public IEdgeStyle PaletteEdgeStyle { get; private set; }
        public String PaletteItemName { get; private set; }
        public String CreationType { get; private set; }
        public BitmapImage DropImage { get; set; }
        public BitmapImage NodeTypeSelectionNodeImage { get; set; }
        public List<SlotType> DropInSlotType { get; private set; }
        public Dictionary<String, List<int>> DropInNodeSlots { get; set; }
        /// <summary>
        /// The initializer runs before either constructor body, so both constructors start with
        /// XTran unless a caller overwrites it.
        /// </summary>
        public ElementFamilyType ElementFamilyType { get; set; } = ElementFamilyType.XTran;
        public Dictionary<String, ISlotContainer> SlotContainers { get; set; }

        public IMyGraphBase MyGraph { get; set; }

        public enum EnumUserAction { createElement, test };


        public EnumUserAction UserAction { get; set; }

        public ICommand DeleteCommand { get; set; }

        /// <summary>
        /// The setter is private but the dictionary itself is mutable, so callers fill it with Add
        /// rather than replacing it.
        /// </summary>
        public Dictionary<string, IModelItem> SlotModelItems { get; private set; }
        public IModelItem DroppedInModelItem { get; set; }

        public bool UsesDoubleSlot { get; set; }

        #region IDefaultData
        public BitmapImage DefaultIcon
        {
            get;set;
        }

        public DefaultElementTag NodeTag
        {
            get; set;
        }

        public DefaultPortTag PortTag
        {
            get; set;
        }
        public DefaultElementTag CardTag
        {
            get; set;
        }
        public DefaultLinkTag LinkTag
        {
            get; set;
        }
        public DefaultLabelTag LabelOnNodeTag
        {
            get; set;
        }
        #endregion
    }
}
