/*
 * Base for the measurement states. It holds the measurement whose State they replace on a
 * transition, and the status they report when a transition is refused.
 */
namespace BELROBEX.NetworkMonitor
{
    public class MeasurementState
    {
        protected IMeasurement Measurement { get; set; }
        public MeasurementStatus StatusEnum { get; internal set; }


        public MeasurementState(IMeasurement measurement, MeasurementStatus statusEnum)
        {
            Measurement = measurement;
            StatusEnum = statusEnum;
        }
    }
}
