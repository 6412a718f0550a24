using System;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// The exported results (CSV bytes) of one measurement.
    /// </summary>
    public class MeasurementResultsExportEventArgs : EventArgs
    {
        public MeasurementResultsExportEventArgs(Address measurementAddress, byte[] measurementResultsExports, MethodResult result)
        {
            MeasurementAddress = measurementAddress;
            MeasurementResultsExports = measurementResultsExports;
            Result = result;
        }

        public Address MeasurementAddress { get; private set; }
        public byte[] MeasurementResultsExports { get; private set; }
        public MethodResult Result { get; private set; }
    }
}
