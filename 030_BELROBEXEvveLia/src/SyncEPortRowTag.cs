/*
 * Port row that shows the SyncE enabled text of its SyncEPortData, read again on each access;
 * assignments to that text are discarded. Card-address elements take their display name from the
 * card-port name, and other addresses use the base naming.
 */
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System.Windows;
using GuiRD=BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class SyncEPortRowTag : ElementRowTag
    {
        public SyncEPortData SyncEPortData
        {
            get;
            set;
        }

        public string PortSynceEnabledString
        {
            get { return SyncEPortData.PortSynceEnabledString; }
            set
            {
            }
        }

        public SyncEPortRowTag(IElement element, IElement parent, SyncEPortData syncEPortData) : base(element, parent, false, false, "", "")
        {
            // Stored as given. PortSynceEnabledString reads through it, so it must be non-null
            // before that property is read.
            SyncEPortData = syncEPortData;
        }

        protected override void OnDispose()
        {
        }

        public override void UpdateElementDisplayName()
        {
            if (ItsElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.CardAddress)
            {
                ElementDisplayName = ItsElement.GetCardPortName();
                return;
            }
            base.UpdateElementDisplayName();
        }
    }
}
