using BELROBEX.Common;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Card presence as the interface card manager reports it.
    /// </summary>
    public static class Hardware
    {
        public enum Value
        {
            PRESENT = 1,
            NOT_PRESENT = 2
        }
    }

    /// <summary>
    /// The interface card types the card manager reports (IfcMgrDetectedCardType).
    /// </summary>
    public static class CommonIM
    {
        public enum IfcType
        {
            Unknown = 0,
            L3OMSP = 1
        }
    }

    /// <summary>
    /// Interface card types whose firmware upgrade is checked against the controllers'.
    /// </summary>
    public enum CardType
    {
        Dpfp = 2,
        Quattro_DFP = 3
    }

    /// <summary>
    /// An interface card in a node slot (id: the slot number, as in the card manager's table);
    /// its link end points are its children.
    /// </summary>
    public class CardMeasuredModel : NetworkElementIM, ICardMeasuredModel
    {
        public CardMeasuredModel(int slotId)
            : this(slotId, InventoryManager.TYPE_XTRAN_MODULE)
        {
        }

        protected CardMeasuredModel(int slotId, string type)
            : base("IFC-" + slotId, -1, AddressType.CardAddress, type, slotId)
        {
            AddProperty(new Indication<int>(this, new IfcMgrDetectedCardType(), new IfcMgrDetectedCardTypeSNMP()));
            AddProperty(new Indication<string>(this, new IfcDlCardName(), new IfcDlCardNameSNMP()));
            AddProperty(new StateInformation<int>(this, new VersionState(), new StatePropertyValueIM<int>()));
        }

        /// <summary>
        /// The rows of the card manager's table are the slot numbers.
        /// </summary>
        public override void CompletePropertyIdentifier(ref PropertyIdentifier propertyIdentifier)
        {
            propertyIdentifier.RowIndex = Id.ToString();
        }

        /// <summary>
        /// The card type the card manager detected.
        /// </summary>
        public int GetMeasuredCardType(ref MethodResult result)
        {
            return GetProperty<IfcMgrDetectedCardType>() is Indication<int> cardType ? cardType.MeasuredValue.Get(ref result) : 0;
        }
    }

    /// <summary>
    /// A layer 3 interface card; its extension cards are separate children of the node.
    /// </summary>
    public class L3CardMeasuredModel : CardMeasuredModel
    {
        public L3CardMeasuredModel(int slotId)
            : base(slotId, InventoryManager.TYPE_XTRAN_L3MODULE)
        {
        }
    }

    /// <summary>
    /// The network supervision module (id 300 + slot).
    /// </summary>
    public class NSMMeasuredModel : NetworkElementIM
    {
        public NSMMeasuredModel(int slot)
            : base("NSM-" + (slot + 1), -1, AddressType.CardAddress, InventoryManager.TYPE_XTRAN_NSM, 300 + slot)
        {
        }
    }

    /// <summary>
    /// A power supply (id 200 + slot).
    /// </summary>
    public class PSUMeasuredModel : NetworkElementIM
    {
        public static class PowerSupplyState
        {
            public enum Value
            {
                PRESENT = 1,
                NOT_PRESENT = 2
            }
        }

        public PSUMeasuredModel(int slot)
            : base("PSU-" + (slot + 1), -1, AddressType.CardAddress, InventoryManager.TYPE_XTRAN_PSU, 200 + slot)
        {
        }
    }
}
