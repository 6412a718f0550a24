/*
 * Navigator that can also move to an element given its address.
 */
using BELROBEX.Common;

namespace BELROBEX.EvveLia.ViewModel.HelperClasses.Navigation
{
    public interface IElementNavigator : INavigator
    {
        void NavigateToElement(Address elementAddress);
    }
}
