/*
 * Contract for a control tied to a parent wizard page that loads, validates and returns page
 * visibility changes keyed by integer.
 */
using System.Collections.Generic;
using BELROBEX.GuiRD;

namespace BELROBEX.GuiRD
{
    public interface IServiceTypeControl
    {
        void InitControl(WizardBasePageViewModel parentPage);
        void LoadControl();
        bool IsValidControl();
        Dictionary<int, BasePageViewModel.PageVisibility> GetPageChanges();
    }
}
