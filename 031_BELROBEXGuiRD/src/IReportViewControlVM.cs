/*
 * Initializes a report view control and clears it, with a flag for view removal.
 */
namespace BELROBEX.GuiRD
{
    public interface IReportViewControlVM
    {
        void InitControl();
        void ClearControl(bool viewRemove = false);
    }
}
