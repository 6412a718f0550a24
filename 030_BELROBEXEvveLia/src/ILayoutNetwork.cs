namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The graph layout of the network view.
    /// </summary>
    public interface ILayoutNetwork : ILayoutDefault
    {
        void NetworkPortLayoutChange(int length, int animationTime = 100);
    }
}
