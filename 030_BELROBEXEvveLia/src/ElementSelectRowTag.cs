/*
 * A parentless row whose selection change fires a command, with its cell enabled by
 * ElementSelectedEnable.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class ElementSelectRowTag : ElementRowTag
    {
        public ElementSelectRowTag(IElement itsElement) : base(itsElement, null)
        {

        }

        public override bool? ElementSelected 
        {
            get => base.ElementSelected;
            set
            {
                base.ElementSelected = value;
                // Runs after the base setter, so the command reads the updated selection; a null
                // command is skipped.
                SelectCommand?.Execute(this);
            }
        }

        public override bool CellEnabled
        {
            get
            {
                return ElementSelectedEnable;
            }
        }
    }
}
