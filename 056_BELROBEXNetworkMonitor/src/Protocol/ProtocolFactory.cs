#region Using directives
using System;
using System.Reflection;
using BELROBEX.Common;
#endregion

namespace BELROBEX.NetworkMonitor.Protocol
{
    /// <summary>
    /// Collection of potential Protocol types that Network Monitor can use when building monitor elements. 
    /// </summary>
    public class ProtocolFactory : RegisteredTypeCollection
    {
        /// <summary>
        /// Returns the types that protocols are created from.
        /// </summary>
        protected override Type[] KnownNetworkElementConstructorParameters
        {
            get
            {
                // Registered protocol types need a public constructor that takes a single Address.
                Type[] types = { typeof(Address) };
                return types;
            }
        }

        /// <summary>
        /// Create a Protocol object. 
        /// </summary>
        /// <param name="typeName">
        /// The name of the Protocol type must match a registered type in the network monitor factory. Types are usually registered when
        /// a model is loaded by the network monitor.
        /// </param>
        /// <param name="address">The address of the Element.</param>
        /// <param name="result">The error information if the element can't be created.</param>
        /// <returns> The network element, if it can be created. </returns>
        public virtual IProtocol CreateProtocol(string typeName, Address address, ref MethodResult result)
        {
            try
            {
                if (LoadedTypes.ContainsKey(typeName))
                {
                    ConstructorInfo constructor = LoadedTypes[typeName].GetConstructor(KnownNetworkElementConstructorParameters);
                    if (constructor != null)
                    {
                        // Objects that do not implement IProtocol are dropped and treated the same
                        // as an unknown type.
                        if (constructor.Invoke(new object[] { address }) is IProtocol element)
                        {
                            return element;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from the lookup or the constructor are logged rather than rethrown,
                // so the caller sees only the error code below.
                Logging.Write(KnownTracer.NetworkMonitor, TracingLevel.Error, "CreateProtocol failed " + e);
            }

            // Return an error to the caller. The protocol type could not be found in the factory.
            result.AddErrorCode(new NMMethodResult(NMErrorCode.createProtocolFailed, typeName, address));
            return null;
        }
    }
}
