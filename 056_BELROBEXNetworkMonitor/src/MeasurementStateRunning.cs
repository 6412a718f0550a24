/*
 * Running state of a measurement. Stopping goes through StopMeasuring and then
 * VerifyStopMeasurement; if both succeed the state becomes idle and the latest result is stopped,
 * and any failure moves the state to failed and is logged. Moves to failed and to connection lost
 * just swap the state. A second start or a move to invalid is rejected with an error code.
 */
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    public class MeasurementStateRunning : MeasurementState, IMeasurementStateRunning
    {
        public MeasurementStateRunning(IMeasurement measurement) : base(measurement, MeasurementStatus.Running)
        {
        }

        public void GoToIdle(ref MethodResult result)
        {
            // ThreadStopping keeps a second stop from entering while one is in progress. Such a
            // call returns at once, and no error is added to its result.
            if (!Measurement.ThreadStopping)
            {
                Measurement.ThreadStopping = true;

                Measurement.StopMeasuring(ref result);

                if (result.Success)
                {
                    Measurement.VerifyStopMeasurement(ref result);

                    if (result.Success)
                    {
                        Measurement.State = Measurement.StateIdle;
                        Measurement.Results[Measurement.LatestResultIndex].Stop();
                    }
                    else
                    {
                        // State is still Running at this point, so this call reaches the running
                        // state's GoToFailed and sets the Failed state.
                        Measurement.State.GoToFailed(ref result);

                        Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "Measurement {0} stopping failed {1}",
                                      Measurement.Name, result);
                    }
                }
                else
                {
                    Measurement.State.GoToFailed(ref result);

                    Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "Measurement {0} stopping failed {1}",
                                  Measurement.Name, result);
                }

                // The flag is cleared on every path, success or failure, so a later stop attempt
                // is not ignored.
                Measurement.ThreadStopping = false;
            }
        }

        public void GoToRunning(ref MethodResult result)
        {
            result.AddErrorCode(new NMMethodResult(NMErrorCode.goToRunningFailed,
                                                   StatusEnum));
        }

        public void GoToFailed(ref MethodResult result)
        {
            Measurement.State = Measurement.StateFailed;
        }

        public void GoToConnectionLost(ref MethodResult result)
        {
            Measurement.State = Measurement.StateConnectionLost;
        }

        public void GoToInvalid(ref MethodResult result)
        {
            result.AddErrorCode(new NMMethodResult(NMErrorCode.goToInvalidFailed, StatusEnum));
        }
    }
}
