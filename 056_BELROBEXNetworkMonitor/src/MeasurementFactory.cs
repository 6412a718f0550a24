/*
 * Creates measurement instances by reflection from the types registered in the base collection,
 * looked up by type name. One overload builds a new measurement from parameters through a (string,
 * MeasurementParameters) constructor, and the other rebuilds a stored one through a (string,
 * Belrobex_Measurement) constructor. Both add createMeasurementFailed to the result and return
 * null whenever an instance cannot be produced.
 */
using System;
using System.Reflection;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkMonitor.Assurance;

namespace BELROBEX.NetworkMonitor
{
    public class MeasurementFactory: RegisteredTypeCollection
    {
        /// <summary>
        /// The constructor signature that the parameter-based overload looks up.
        /// </summary>
        protected override Type[] KnownNetworkElementConstructorParameters
        {
            get
            {
                return new[]
                {
                    typeof (string),
                    typeof (MeasurementParameters)
                };
            }
        }

        public virtual IMeasurement CreateMeasurement(string name, MeasurementParameters param, ref MethodResult result)
        {

            try
            {
                // The type name comes from the parameters' Summary.Type. GetConstructor with a
                // type array finds only public instance constructors, so each registered
                // measurement type needs a public constructor with exactly this signature.
                if (LoadedTypes.ContainsKey(param.Summary.Type))
                {
                    var ctor = LoadedTypes[param.Summary.Type].GetConstructor(KnownNetworkElementConstructorParameters);
                    if (ctor != null)
                    {
                        var element = ctor.Invoke(new object[] { name, param }) as IMeasurement;
                        if (element != null)
                        {
                            return element;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown inside the constructor arrive wrapped in
                // TargetInvocationException and are only logged; execution falls through to the
                // error code below.
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "CreateMeasurement failed " + ex);
            }

            // Reached for an unknown type, a missing constructor, an instance that is not an
            // IMeasurement, or a caught exception.
            result.AddErrorCode(new NMMethodResult(NMErrorCode.createMeasurementFailed, param.Summary.Type, name));
            return null;
        }

        /// <summary>
        /// Database path: the type must have a (string, Belrobex_Measurement) constructor, and
        /// failures are handled as in the other overload.
        /// </summary>
        public virtual IMeasurement CreateMeasurement(string name, string measurementType, Belrobex_Measurement dbMeasurement, ref MethodResult result)
        {

            try
            {
                if (LoadedTypes.ContainsKey(measurementType))
                {
                    var ctor = LoadedTypes[measurementType].GetConstructor(new []
                    {
                        typeof (string),
                        typeof (Belrobex_Measurement)
                    });
                    if (ctor != null)
                    {
                        var element = ctor.Invoke(new object[] { name, dbMeasurement }) as IMeasurement;
                        if (element != null)
                        {
                            return element;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "CreateMeasurement failed " + ex);
            }

            result.AddErrorCode(new NMMethodResult(NMErrorCode.createMeasurementFailed, measurementType, name));
            return null;
        }
    }
}
