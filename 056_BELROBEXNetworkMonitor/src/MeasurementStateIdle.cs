/*
 * Idle state of a measurement. Starting it moves it to running, a direct move to failed or invalid
 * is accepted, and a move to idle or connection lost is rejected with an error code.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    public class MeasurementStateIdle : MeasurementState, IMeasurementStateIdle
    {
        public MeasurementStateIdle(IMeasurement measurement) : base(measurement, MeasurementStatus.Idle)
        {
        }

        public void GoToIdle(ref MethodResult result)
        {
            result.AddErrorCode(new NMMethodResult(NMErrorCode.goToIdleFailed, StatusEnum));
        }

        public void GoToRunning(ref MethodResult result)
        {
            // The state is set to running before StartMeasuring is called. If the start then
            // fails, the failure transition below runs on the running state and lands in Failed.
            Measurement.State = Measurement.StateRunning;

            Measurement.StartMeasuring(ref result);

            if (result.Success)
            {
                // The measuring thread starts only after a successful start call.
                Measurement.StartThread();
            }
            else
            {
                Measurement.State.GoToFailed(ref result);

                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "Measurement {0} starting failed {1}",
                              Measurement.Name, result);
            }
        }

        public void GoToFailed(ref MethodResult result)
        {
            Measurement.State = Measurement.StateFailed;
        }

        public void GoToConnectionLost(ref MethodResult result)
        {
            result.AddErrorCode(new NMMethodResult(NMErrorCode.goToConnectionLostFailed, StatusEnum));
        }

        public void GoToInvalid(ref MethodResult result)
        {
            Measurement.State = Measurement.StateInvalid;
        }
    }
}
