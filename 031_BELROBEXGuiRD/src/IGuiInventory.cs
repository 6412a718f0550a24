/*
 * Adds inventory data to the shared wizard base: name and type, report config data, a WCF server
 * handle, the report object and its config control.
 */
namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Interface containing common properties for Inventory wizards.
    /// </summary>
    public interface IGuiInventory : IGuiWizardBase
    {
        string InventoryName { get; set; }
        string InventoryType { get; set; }
        IReportConfigData ReportConfigData { get; set; }
        BELROBEX.IWCFServer WCFServer { get; set; }
        object Report { get; set; }
        System.Windows.Controls.ContentControl ReportConfigControl { get; set; }
    }
}
