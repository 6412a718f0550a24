/*
 * Gives the base detail style large-slot geometry. A port's relative position comes from
 * per-card-type tables indexed by port number. A card label's position comes from the slot
 * container and the label-position dictionary, and each slot type maps to a fixed large slot size.
 */
using System.Collections.Generic;
using yWorks.Canvas.Geometry.Structs;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.Model;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public abstract class BaseDetailNodeLargePortStyle : BaseDetailNodePortStyle
    {
        private const double DefaultYSpaceBetweenSlots = 3.0;

        //Large card slot sizes
        protected static readonly SizeD CsmLargeSlotSize = new SizeD { Height = 255, Width = 2200 };
        protected static readonly SizeD IfcLargeSlotSize = new SizeD { Height = 256, Width = 1100 };
        protected static readonly SizeD PsuLargeSlotSize = new SizeD { Height = 255, Width = 1183 };

        /// <summary>
        /// In this table, port numbers 1 to 9 alternate between -0.25 and 0.25, and port 10 sits at
        /// 0.
        /// </summary>
        protected static readonly Dictionary<int, double> ModelLayer3Ports = new Dictionary<int, double>
        {
            { 1, -0.25},
            { 2, 0.25},
            { 3, -0.25 },
            { 4, 0.25 },
            { 5, -0.25},
            { 6, 0.25},
            { 7, -0.25},
            { 8, 0.25},
            { 9, -0.25},
            { 10, 0 }
        };

        protected BaseDetailNodeLargePortStyle(ISlotContainer slotContainer) : base(slotContainer)
        {
        }

        /// <inheritdoc />
        protected override bool GetRelativePoint(IElement port, ref PointD relativePortLocation)
        {
            // The owning ConfiguredCard may be the port's parent or its grandparent; if neither is
            // a card, no position is given.
            if (!((port.Parent as ConfiguredCard ?? port.Parent.Parent as ConfiguredCard) is ConfiguredCard parentCard)) return false;

            var card = parentCard.ElementType;
            int port_no = port.ElementAddress.Number;

            // Both the card's element type and the port number must be present in the X table
            // before anything is written.
            if (!XModelPerCard.ContainsKey(card) || !XModelPerCard[card].ContainsKey(port_no)) return false;

            relativePortLocation.X = XModelPerCard[card][port.ElementAddress.Number];
            // The Y value is optional. When it is missing, Y keeps whatever the caller passed in
            // and the method still returns true.
            if (YModelPerCard.ContainsKey(card) && YModelPerCard[card].ContainsKey(port_no))
            {
                relativePortLocation.Y = YModelPerCard[card][port_no];
            }

            return true;
        }
        /// <inheritdoc/>
        public override bool ModelParamForCardLabelLocation(IElement element, ref ILabelModelParameter labelModelParameter)
        {
            // Succeeds only for a ConfiguredCard whose address name resolves to a slot with a
            // successful MethodResult.
            if (!(element is ConfiguredCard card)) return false;

            var mr = MethodResult.OK;
            if (SlotContainer.GetSlot(card.ElementAddress.Name, ref mr) == null || !mr.Success) return false;

            labelModelParameter = LabelPosition(card.ElementAddress.Name);
            return true;
        }

        /// <inheritdoc/>
        public override double XSpaceBetweenSlots { get { return 3.0; } }

        /// <inheritdoc/>
        public override ILabelModelParameter LabelPosition(string slotName)
        {
            ILabelModelParameter labelModelParameter;
            // Slot names without an entry fall back to ExteriorLabelModel.North.
            if (!LabelPositions.TryGetValue(slotName, out labelModelParameter))
            {
                return ExteriorLabelModel.North;
            }
            return labelModelParameter;
        }

        /// <inheritdoc/>
        public override SizeD SlotSize(SlotType slotType)
        {
            // Nsm slots use the CSM size (2200 wide). Any type not listed falls back to the IFC
            // size.
            switch (slotType)
            {
                case SlotType.Nsm:
                    return CsmLargeSlotSize;
                case SlotType.Ifc_1G4G:
                    return IfcLargeSlotSize;
                case SlotType.Psu:
                    return PsuLargeSlotSize;
                default:
                    return IfcLargeSlotSize;
            }
        }
    }
}
