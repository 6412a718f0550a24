/*
 * Provides the OSPF wizard's load page by reusing WizardXtranLoadPageViewModel unchanged, passing
 * only the title key TitleWizardLoadPage and false to its constructor.
 */
using System.Windows;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator;
using BELROBEX.EvveLia;
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardOSPF
{
    public class WizardRoutingLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardRoutingLoadPageViewModel(GuiWizard gWiz) : base(gWiz, "TitleWizardLoadPage", false)
        {
            
        }
    }
}
