/*
 * Fills a measurement config control from parameters, clears it, and reports whether it is valid.
 */
namespace BELROBEX.GuiRD
{
    public interface IMeasurementConfigControlVM
    {
        void InitControl(BELROBEX.MeasurementParameters parameters);
        void ClearControl();
        bool ControlIsValid { get; }
    }
}
