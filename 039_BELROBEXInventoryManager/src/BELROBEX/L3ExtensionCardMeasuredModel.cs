using BELROBEX.Common;
using BELROBEX.InventoryManager.Download;

namespace BELROBEX
{
   namespace InventoryManager
   {
      using Selection = global::BELROBEX.Common.Selection;

      //This class is a purely ficticious model class for the l3 extension cards.
      //We wont use this for anything more than being able to present
      //some basic static information about our L3 extension cards.
      public class L3ExtensionCardMeasuredModel : NetworkElementIM
      {
        /// <summary>
        /// Every property of this card is read from the parent controller slot's row, not from its
        /// own slot.
        /// </summary>
        private int parentSlotId;

        /// <summary>
        /// slotId is zero based. Slot 0 gives the name "IFM-1".
        /// </summary>
        public L3ExtensionCardMeasuredModel(int slotId, int parentSlotId) : base("IFM-" + (slotId+1), -1, global::BELROBEX.Common.AddressType.CardAddress, InventoryManager.TYPE_L3_EXTENSION, slotId)
        {
          AddProperty(new Indication<int>(this, new Ifm9l3ExtMgrDetectedCardType(), new Ifm9l3ExtMgrDetectedCardTypeSNMP(), null));
          AddProperty(new ReadThrough<string>(this, new Ifm9l3ExtMgrPldStatusVersion(), new Ifm9l3ExtMgrPldStatusVersionSNMP()));
          AddProperty(new ReadThrough<string>(this, new Ifm9l3ExtMgrVoltageMonitorSettingsVersion(), new Ifm9l3ExtMgrVoltageMonitorSettingsVersionSNMP()));
          AddProperty(new ReadThrough<uint>(this, new Ifm9l3ExtMgrHwEdition(), new Ifm9l3ExtMgrHwEditionSNMP()));
          this.parentSlotId = parentSlotId;
        }

        public override void CompletePropertyIdentifier(ref PropertyIdentifier propertyIdentifier)
        {
          propertyIdentifier.RowIndex = parentSlotId.ToString();
        }
      }
   }
}
