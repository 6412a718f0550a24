/*
 * Extends the simple content view model with a unit label read from the wrapped BaseContent, plus
 * a flag that tells the view whether to show that label.
 */
using BELROBEX.Common;

namespace BELROBEX.GuiRD
{

    public class ContentSimpleUnitVM : ContentSimpleVM
    {
        public ContentSimpleUnitVM()
            : base()
        {

        }

        public ContentSimpleUnitVM(IPropertyImplementationGUI.EGuiType type)
            : base(type)
        {

        }

        public ContentSimpleUnitVM(GuiBaseContent content)
            : base(content)
        {

        }

        public string GuiUnitLabel
        {
            get
            {
                if (BaseContent != null)
                {
                    return BaseContent.GuiUnitLabel;
                }

                return "";
            }
        }

        public bool UnitLabelVisible
        {
            get
            {
                // True only when content exists and its unit label is not "". A null label still
                // counts as visible, because only the empty string is excluded.
                return ((BaseContent != null) && (BaseContent.GuiUnitLabel != ""));
            }
        }
    }

}
