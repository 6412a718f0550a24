/*
 * Keeps per-element result details: adds, removes or updates one element's detail, or removes them
 * all.
 */
namespace BELROBEX.GuiRD
{
    public interface IResultViewControlVM
    {
        void AddResultDetail(IElement element);
        void RemoveResultDetail(IElement element);
        void UpdateResultDetail(IElement element);
        void RemoveAllResultDetails();
    }
}
