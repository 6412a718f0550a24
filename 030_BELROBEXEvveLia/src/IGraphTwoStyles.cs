namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A graph that draws its nodes in two styles.
    /// </summary>
    public interface IGraphTwoStyles : IMyGraphBase
    {
    }
}
