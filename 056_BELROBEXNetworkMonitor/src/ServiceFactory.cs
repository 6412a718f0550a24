#region Using directives
using System;
using System.Reflection;
using BELROBEX.Common;
#endregion

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// Collection of potential Service types that the Network Monitor can use when building monitor elements. 
    /// </summary>
    public class ServiceFactory : RegisteredTypeCollection
    {
        /// <summary>
        /// Returns the types that Service monitors are created from.
        /// </summary>
        protected override Type[] KnownNetworkElementConstructorParameters
        {
            get
            {
                // Registered types are built through their constructor that takes a single
                // Address.
                Type[] types = { typeof(Address) };
                return types;
            }
        }

        /// <summary>
        /// Create a Service object. 
        /// </summary>
        /// <param name="typeName">
        /// The name of the service type must match a registered type in the network monitor factory. Types are usually registered when
        /// a model is loaded by the network monitor.
        /// </param>
        /// <param name="address">The address of the Service.</param>
        /// <param name="result">Error status</param>
        public virtual Service CreateService(string typeName, Address address, ref MethodResult result)
        {
            try
            {
                if (LoadedTypes.ContainsKey(typeName))
                {
                    ConstructorInfo constructor = LoadedTypes[typeName].GetConstructor(KnownNetworkElementConstructorParameters);
                    if (constructor != null)
                    {
                        // A constructed object that is not a Service is discarded and reported
                        // with the same error as an unknown type.
                        if (constructor.Invoke(new object[] { address }) is Service element)
                        {
                            return element;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failing constructor is logged rather than rethrown, and the caller receives
                // the error code below instead.
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "CreateService failed " + e);
            }

            // Return an error to the caller. The service type could not be found in the factory.
            result.AddErrorCode(new NMMethodResult(NMErrorCode.createServiceFailed, typeName, address));
            return null;
        }
    }
}
