using System.Collections.Generic;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A property table control that an element's DllInfo gives: the properties changed in it (with
    /// their new values, as Model.ApplyProperties sends them), whether its changes are to be
    /// committed, reverting them, and closing it.
    /// </summary>
    public interface IPropertyTableControl
    {
        bool ShouldCommit { get; set; }

        Dictionary<IPropertyGui, string> ChangedProperties { get; }

        void RevertProperties();

        void Close();
    }
}
