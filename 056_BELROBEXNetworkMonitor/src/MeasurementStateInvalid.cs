/*
 * Invalid state of a measurement, which no transition can leave. Each move to another state adds
 * an error code to the result and leaves State unchanged, and a move to invalid itself does
 * nothing.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    public class MeasurementStateInvalid : MeasurementState, IMeasurementStateInvalid
    {
        public MeasurementStateInvalid(IMeasurement measurement) : base(measurement, MeasurementStatus.Invalid)
        {
        }

        public void GoToIdle(ref MethodResult result)
        {
            // Each rejection carries StatusEnum, which is Invalid here, so the result shows which
            // state refused the move.
            result.AddErrorCode(new NMMethodResult(NMErrorCode.goToIdleFailed, StatusEnum));
        }

        public void GoToRunning(ref MethodResult result)
        {
            result.AddErrorCode(new NMMethodResult(NMErrorCode.goToRunningFailed,
                                                   StatusEnum));
        }

        public void GoToFailed(ref MethodResult result)
        {
            result.AddErrorCode(new NMMethodResult(NMErrorCode.goToRunningFailed,
                                                   StatusEnum));
        }

        public void GoToConnectionLost(ref MethodResult result)
        {
            result.AddErrorCode(new NMMethodResult(NMErrorCode.goToConnectionLostFailed, StatusEnum));
        }

        public void GoToInvalid(ref MethodResult result)
        {
        }
    }
}
