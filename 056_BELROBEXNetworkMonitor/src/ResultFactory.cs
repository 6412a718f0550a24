/*
 * Loads the types registered for network monitor results when constructed and creates
 * ResultDetails instances from them by type name.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor 
{
    public class ResultFactory : RegisteredTypeCollection, IResultFactory
    {
        public ResultFactory()
        {
            LoadAssemblies(TypeDestination.NetworkMonitorResult);
        }

        /// <summary>
        /// An empty type list makes GetConstructor look for the public parameterless constructor.
        /// </summary>
        protected override Type[] KnownNetworkElementConstructorParameters => new Type[] { };

        public virtual ResultDetails CreateResultDetails(string typeName)
        {
            try
            {
                // Returns null when the name is not loaded, when the type has no such constructor,
                // or when the instance is not a ResultDetails.
                if (LoadedTypes.ContainsKey(typeName))
                {
                    var constructorInfo = LoadedTypes[typeName].GetConstructor(KnownNetworkElementConstructorParameters);
                    if (constructorInfo != null)
                    {
                        var instance = constructorInfo.Invoke(new object[] { }) as ResultDetails;
                        if (instance != null)
                        {
                            return (ResultDetails)instance;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions, such as one thrown by the constructor, are logged and then rethrown
                // to the caller.
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "CreateResultDetails failed " + e);
                throw e;
            }
            return null;
        }

    }
}
