using BELROBEX.Common;
using BELROBEX.Common.Util;
using BELROBEX.Gui;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Interface containing common properties and methods for Assurance wizards.
    /// </summary>
    public interface IGuiAssurance : IGuiWizardBase
    {
        /// <summary>
        /// The name and type are plain strings and are settable from outside the wizard.
        /// </summary>
        string MeasurementName { get; set; }
        string MeasurementType { get; set; }
        BELROBEX.MeasurementParameters MeasurementParameters { get; set; }
        IMeasurementConfigData MeasurementConfigData { get; set; }
        /// <summary>
        /// Provides InitControl, ClearControl and ControlIsValid for the configuration step.
        /// </summary>
        IMeasurementConfigControlVM MeasurementConfigControl { get; set; }
    }
}
