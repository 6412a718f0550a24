namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The graph layout of a protocol's elements.
    /// </summary>
    public interface ILayoutProtocolElement : ILayoutElement
    {
        void ProtocolBusLayout();
        void ProtocolPortLabelLayout();
    }
}
