/*
 * Label tag holding an LED alarm status for the element passed to the ModelItemTag base.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class ElementAlarmLabelTag : ModelItemTag
    {
        public EnumLedStatus AlarmEnumLedStatus
        {
            get;
            set;
        }

        public ElementAlarmLabelTag(IElement element)
            : base(element)
        {
        }
    }
}
