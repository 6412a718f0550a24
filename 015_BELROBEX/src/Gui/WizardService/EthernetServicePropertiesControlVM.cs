/*
 * Builds the view model for the Ethernet service property page on the shared base, turning off the
 * base's own refresh so this constructor decides whether data is loaded.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard;

namespace BELROBEX.Gui.WizardService
{
    public class EthernetServicePropertiesControlVM : EthernetServiceBasePropertiesControlVM
    {

        public EthernetServicePropertiesControlVM(BELROBEX.WCFWizardData data, BELROBEX.EvveLia.IMyGraphBase graph, bool performRefresh = true)
            : base(data, graph, false)
        {
            // With performRefresh false nothing is loaded here; otherwise Refresh runs first and
            // CheckFirstTable follows it.
            if (performRefresh)
            {
                Refresh();
                CheckFirstTable();
            }
        }
    }
}
