namespace BELROBEX.NetworkMonitor
{
    // The states of a measurement, each resolved from the container by its own interface (see
    // DefaultBindings) and used through IMeasurementState.

    public interface IMeasurementStateIdle : IMeasurementState
    {
    }

    public interface IMeasurementStateRunning : IMeasurementState
    {
    }

    public interface IMeasurementStateFailed : IMeasurementState
    {
    }

    public interface IMeasurementStateConnectionLost : IMeasurementState
    {
    }

    public interface IMeasurementStateInvalid : IMeasurementState
    {
    }
}
