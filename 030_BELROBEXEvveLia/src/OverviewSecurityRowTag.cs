/*
 * Backs an overview grid row that shows translated type texts for a connection or a service
 * element.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class OverviewSecurityRowTag : ElementRowTag
    {
        public string TopologyType { get; set; }
        public string ServiceType { get; set; }

        public OverviewSecurityRowTag(IElement element, IElement parent)
        : base(element, parent, false, false, "", "")
        {
            var conn = element as Connection;
            if (conn != null)
            {
                // External connections get one fixed label; others translate the type reported by
                // the data handler, using the wizard's translations.
                if (conn.IsExternalElement)
                {
                    TopologyType = GuiTranslation.Translate("TunnelTypeExternal", ModuleType.Wizard);
                }
                else
                {
                    TopologyType = GuiTranslation.Translate(conn.TypeFromDatahandler, ModuleType.Wizard);
                }
            }

            var service = element as BELROBEX.GUIModel.Service;
            if (service != null)
            {
                // Services use the IWCF translations; for an element that is neither type, both
                // texts stay null.
                ServiceType = GuiTranslation.Translate(service.TypeFromDatahandler, ModuleType.IWCF);
            }
        }
    }
}
