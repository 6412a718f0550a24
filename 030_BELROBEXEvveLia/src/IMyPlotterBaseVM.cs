namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The view model of a counter plotter (MyPlotterBase), as a counter monitor hands it on.
    /// </summary>
    public interface IMyPlotterBaseVM
    {
    }
}
