/*
 * Base class for connection wizard pages. It passes the wizard to the base page view model.
 * Derived pages can wrap the wizard's data in a ConnectionWizardDataHandler to read and change the
 * connection being configured.
 */
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator;
using BELROBEX.EvveLia;
using yWorks.Canvas.Model;
using yWorks.yFiles.UI;
using yWorks.yFiles.UI.Model;
using yWorks.Canvas.Input;
using System.Windows;
using yWorks.Support;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia.ViewModel.HelperClasses;

namespace BELROBEX.Gui.WizardConnection
{
    public abstract class WizardConnectionPageViewModel : WizardBasePageViewModel
    {
        // Constructor
        /// <summary>
        /// Constructor for a connection wizard page
        /// </summary>
        public WizardConnectionPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }
        protected ConnectionWizardDataHandler GetWizardDataHandler(WCFWizardData wizData)
        {
            // A new handler is built on every call. The `as` cast gives null when the data is not
            // ConnectionWizardData, and that null is passed to the constructor unchanged.
            return new ConnectionWizardDataHandler(wizData as ConnectionWizardData);
        }
    }
}
