namespace BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation
{
    /// <summary>
    /// A view model that the Navigator can navigate to.
    /// </summary>
    public interface INavigator
    {
    }
}
