/*
 * Describes one palette entry: its palette group, display name, drop image and the slot type it
 * may be dropped into. It also holds the graph, user action and delete command set by the caller,
 * plus the model items recorded while the entry is used. The first constructor serves droppable
 * elements and creates the slot dictionary. The second serves link creation and only sets the port
 * style, leaving the drop image and slot type at their defaults.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using yWorks.Support;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.Geometry;
using yWorks.Canvas.Model;
using System.Windows;

namespace BELROBEX.EvveLia
{
    public class ServicesData : DllData
    {
        #region Enums

        public enum EnumPaletteGroup
        {
             eEquipment
            ,eL2Features
            ,eL3Features
        }

        public enum EnumUserAction
        {
            createElement,
        }
        #endregion

        #region Constructor
        public ServicesData(EnumPaletteGroup paletteGroup, string paletteName, BitmapImage dropImage, SlotType dropIn)
        {
            InPaletteGroup = paletteGroup;
            PaletteItemName = paletteName;
            DropInSlotType = dropIn;
            DropImage = dropImage;
            SlotModelItems = new Dictionary<string, IModelItem>();
        }
        /// <summary>
        /// SlotModelItems stays null with this constructor, so code reading it must check for null
        /// first.
        /// </summary>
        public ServicesData(EnumPaletteGroup paletteGroup, string paletteName, IPortStyle portStyle)
        {
            InPaletteGroup = paletteGroup;
            PaletteItemName = paletteName;
            LinkCreationPortStyle = portStyle;
        }
        #endregion

        #region Getter
        public EnumPaletteGroup InPaletteGroup { get; private set; }

        /// <summary>
        /// No constructor sets PaletteNodeStyle or PaletteEdgeStyle, and their setters are private,
        /// so both stay null in every instance.
        /// </summary>
        public INodeStyle PaletteNodeStyle { get; private set; }
        public IEdgeStyle PaletteEdgeStyle { get; private set; }
        public string PaletteItemName { get; private set; }
        public BitmapImage DropImage { get; private set; }
        /// <summary>
        /// Ist der Slottyp, in den gedropt werden darf;
        /// ist das Item zum Droppen nicht verbunden, wird es ignoriert
        /// </summary>
        public SlotType DropInSlotType { get; private set; } 
        #endregion

        #region Setter
        public IMyGraphBase MyGraph { get; set; }
        /// <summary>
        /// Hier kann die Aktion eingestellt werden, die mit der Maus beim Klicken 
        /// ausgeführt werden soll.
        /// </summary>
        public EnumUserAction UserAction { get; set; }

        public ICommand DeleteCommand { get; set; }
        #endregion

        #region Elementverwaltung

        public Dictionary<string, IModelItem> SlotModelItems { get; private set; } // die Auflistung der Slots eines Elements

        public IModelItem DroppedInModelItem { get; set; }

        public IModelItem CreatedModelItem { get; set; }
        #endregion
     
        #region Style-Einstellungen für das Link-Zeichnen
        public IDetailNodePortStyle LinkCreationDetailNodeStyle { get; set; }

        public ImageNodeStyle LinkCreationImageNodeStyle { get; set; }

        public IPortStyle LinkCreationPortStyle { get; set; }
        #endregion
     }
}
