namespace BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation
{
    /// <summary>
    /// Navigates the equipment mini app to an element.
    /// </summary>
    public interface IEquipmentVMNavigator : IElementNavigator
    {
    }
}
