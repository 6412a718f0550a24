namespace BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation
{
    /// <summary>
    /// Navigates the network mini app to an element.
    /// </summary>
    public interface INetworkVMNavigator : IElementNavigator
    {
    }
}
