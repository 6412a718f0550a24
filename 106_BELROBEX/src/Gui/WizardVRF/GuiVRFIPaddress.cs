/*
 * Builds the IP address input for a VRF entry. It shows the given address string and uses
 * VrfDataHandler.CheckIpAddressAndSubnetMask as its check delegate.
 */
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.VRFWizard;

namespace BELROBEX.Gui.WizardVRF
{
    public class GuiVRFIPaddress : GuiBaseContent
    {
        #region Properties
        /// <summary>
        /// Label
        /// </summary>
        public const string Label  = "VRFIpAddress";
        public IModelElement ItsElement { get; private set; }

        #endregion

        #region Constructor

        public GuiVRFIPaddress(IElement element, string address)
        {
            // The as-cast leaves ItsElement null when the element passed in is not an
            // IModelElement, and the constructor does not reject that case.
            ItsElement = element as IModelElement;
            GuiLabel = GuiTranslation.Translate(Label);
            SetCheckDelegate(VrfDataHandler.CheckIpAddressAndSubnetMask);
            VisibleInfoValue = address;
            SetGuiType(IPropertyImplementationGUI.EGuiType.IpAddress);
        }

        #endregion
    }
}
