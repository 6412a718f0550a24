namespace BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation
{
    /// <summary>
    /// Navigates the DCN mini app to an element.
    /// </summary>
    public interface IDCNVMNavigator : IElementNavigator
    {
    }
}
