/*
 * Connection-lost state of a measurement. It moves to running, failed or invalid by setting the
 * measurement's State, rejects a move to idle with goToIdleFailed, and treats a move to its own
 * state as a no-op.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    public class MeasurementStateConnectionLost : MeasurementState, IMeasurementStateConnectionLost
    {
        public MeasurementStateConnectionLost(IMeasurement measurement) : base(measurement, MeasurementStatus.ConnectionLost)
        {
        }

        public void GoToIdle(ref MethodResult result)
        {
            result.AddErrorCode(new NMMethodResult(NMErrorCode.goToIdleFailed, StatusEnum));
        }

        public void GoToRunning(ref MethodResult result)
        {
            // Only the state object is swapped. Unlike the idle state's GoToRunning, no start call
            // or thread start happens here.
            Measurement.State = Measurement.StateRunning;
        }

        public void GoToFailed(ref MethodResult result)
        {
            Measurement.State = Measurement.StateFailed;
        }

        public void GoToConnectionLost(ref MethodResult result)
        {
        }

        public void GoToInvalid(ref MethodResult result)
        {
            Measurement.State = Measurement.StateInvalid;
        }
    }
}
