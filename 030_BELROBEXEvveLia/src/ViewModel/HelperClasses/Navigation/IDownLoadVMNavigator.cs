namespace BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation
{
    /// <summary>
    /// Navigates the download mini app to an element.
    /// </summary>
    public interface IDownLoadVMNavigator : IElementNavigator
    {
    }
}
