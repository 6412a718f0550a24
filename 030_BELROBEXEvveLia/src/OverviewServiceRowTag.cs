/*
 * Row tag for the service overview grid; when the element is a Service, ServiceType is the wizard
 * translation of "ServiceWizard" plus its TypeFromDatahandler, otherwise it stays null.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class OverviewServiceRowTag : ElementRowTag
    {
        public string ServiceType
        {
            get;
            set;
        }

        public OverviewServiceRowTag(IElement element)
            : base(element)
        {
            var service = element as GUIModel.Service;
            if (service != null)
            {
                ServiceType = GuiTranslation.Translate("ServiceWizard" + service.TypeFromDatahandler, ModuleType.Wizard);
            }
        }
    }
}
