using System;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.BELROBEX_NDAC
{
    public class AppControlFactory : IAppControlFactory
    {
        #region IAppControlFactory

        /// <summary>
        /// Returns Icon URI
        /// </summary>
        /// <param name="address"></param>
        /// <param name="uri"></param>
        /// <returns></returns>
        public bool GetIconUri(Address address, ref Uri uri)
        {
            GuiWizard guiWizard = GUIModel.Statics.ItsIModel.GuiWizardFactory.FindWizardByAddressTypeAndUsage(address, GuiRD.GuiWizard.EnumWizardUsage.UsedInXtran);
            if (guiWizard != null)
            {
                // A wizard icon that is set but invalid is only logged. The default icon is not
                // tried, so the method returns false.
                if (guiWizard.WizardIcon != String.Empty)
                {
                    // first try wizard icon
                    uri = new Uri(guiWizard.WizardIcon);
                    if (GuiRD.ImageHelpMethods.IsUriValid(uri))
                    {
                        return true;
                    }
                    else
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "{0} not found", guiWizard.WizardIcon);
                    }
                }
                else
                {
                    // use default icon
                    string typeSubType = "";
                    switch (address.AddressType)
                    {
                        case AddressType.GenericAddress:
                            typeSubType = address.AddressSubtype.ToString();
                            break;
                        case AddressType.RightAddress:
                            typeSubType = address.AddressType.ToString();
                            break;
                        default:
                            break;
                    }
                    uri = new Uri("pack://application:,,,/GUIResources;Component/Icons/" + typeSubType + ".png");
                    if (GuiRD.ImageHelpMethods.IsUriValid(uri))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The graph a wizard page or monitor draws its content in: an element's own view (its cards and ports)
        /// as the equipment graph, a network of nodes as the layered graph the wizards' pages use.
        /// </summary>
        public IGraphControlVM CreateGraph(GraphControlType type, string name, int config = 0)
        {
            switch (type)
            {
                case GraphControlType.MainElement:
                case GraphControlType.ElementElement:
                    return new EvveLia.GraphEquipmentVM();
                default:
                    return new EvveLia.GraphDefaultLayerVM(false);
            }
        }

        public IViewContent CreateContent()
        {
            return new EvveLia.ViewContent();
        }
        #endregion
    }
}
