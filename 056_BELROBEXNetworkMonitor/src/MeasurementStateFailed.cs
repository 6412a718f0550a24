/*
 * Failed state of a measurement. To leave it for idle, the measurement must be stopped and the
 * stop verified; only when both succeed does the state become idle and the latest result get
 * stopped. Moves to running or connection lost add an error code, a move to failed does nothing,
 * and a move to invalid is always accepted.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    public class MeasurementStateFailed : MeasurementState, IMeasurementStateFailed
    {
        public MeasurementStateFailed(IMeasurement measurement) : base(measurement, MeasurementStatus.Failed)
        {
        }

        public void GoToIdle(ref MethodResult result)
        {
            // If StopMeasuring fails, VerifyStopMeasurement is skipped and the state stays Failed;
            // the failure is only logged.
            Measurement.StopMeasuring(ref result);

            if (result.Success)
            {
                Measurement.VerifyStopMeasurement(ref result);

                if (result.Success)
                {
                    Measurement.State = Measurement.StateIdle;
                    // The latest result is stopped only after the state has become idle, so a
                    // failed stop or failed verification leaves that result untouched.
                    Measurement.Results[Measurement.LatestResultIndex].Stop();
                }
                else
                {
                    Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error,
                                  "Measurement {0} stopping failed {1}", Measurement.Name, result);
                }
            }
            else
            {
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "Measurement {0} stopping failed {1}",
                              Measurement.Name, result);
            }
        }

        public void GoToRunning(ref MethodResult result)
        {
            result.AddErrorCode(new NMMethodResult(NMErrorCode.goToRunningFailed,
                                                   StatusEnum));
        }

        public void GoToFailed(ref MethodResult result)
        {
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
