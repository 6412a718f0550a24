using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A group graph that shows a group.
    /// </summary>
    public interface IShowGroupGraphVM : ICommonGroupGraphVM
    {
        void UpdateElement(IElement element);
    }
}
