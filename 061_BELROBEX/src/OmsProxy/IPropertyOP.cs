using BELROBEX.Common;

namespace BELROBEX.OmsProxy
{
    /// <summary>
    /// A property of an OMS proxy element or link; its value is read and written through its
    /// configured value.
    /// </summary>
    public interface IPropertyOP<T> : IProperty
    {
        T Value { get; set; }

        IElement ParentElement { get; }

        ILink ParentLink { get; }
    }
}
