using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A view model of a group graph.
    /// </summary>
    public interface ICommonGroupGraphVM
    {
        IMyGroupGraphBase MyGraphBase { get; }
        void Init(GroupNode group);
    }
}
