/*
 * Contract to select a group element and to publish GroupSelected events.
 */
using System;

namespace BELROBEX.EvveLia.ViewModel.UserControls
{
    public interface IGroupSelector
    {
        event EventHandler<GroupSelectedEventArgs> GroupSelected;

        void SelectGroup(BELROBEX.GuiRD.IElement group);
    }
}
