/*
 * Picks the registered termination type with the lowest Priority whose Fits check passes for a
 * service and an external LAN access, and lets that type build the termination. AddTerminationType
 * appends a type and marks the list unsorted, and the next lookup sorts the list before it
 * searches.
 */
using System;
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Connection;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class ExtLanAccessFactory : IExtLanAccessFactory
    {
        /// <summary>
        /// Returns null when no registered type fits, so callers must handle a missing termination.
        /// </summary>
        public IServiceExternalLanTermination CreateTermination(IService service, IAccessExternalLan accessExtLan)
        {
            IServiceExternalLanTermination termination = null;
            IServiceExternalLanTerminationType type = FindType(service, accessExtLan);
            if (type != null)
            {
                termination = type.CreateTermination(service, accessExtLan);
            }

            return termination;
        }

        private IServiceExternalLanTerminationType FindType(IService service, IAccessExternalLan accessExternalLan)
        {
            // Sorting ascending by Priority makes the first match in the loop the fitting type
            // with the smallest Priority value.
            if (!sorted)
            {
                types.Sort(new ServiceExternalLanTerminationTypeComparer());
            }

            IServiceExternalLanTerminationType type = null;
            foreach (IServiceExternalLanTerminationType testType in types)
            {
                if (testType.Fits(service, accessExternalLan))
                {
                    type = testType;
                    break;
                }
            }
            return type;
        }

        public void AddTerminationType(IServiceExternalLanTerminationType terminationType)
        {
            types.Add(terminationType);
            sorted = false;
        }

        private readonly List<IServiceExternalLanTerminationType> types = new List<IServiceExternalLanTerminationType>();

        private bool sorted = true;
    }

    internal class ServiceExternalLanTerminationTypeComparer : IComparer<IServiceExternalLanTerminationType>
    {
        public int Compare(IServiceExternalLanTerminationType x, IServiceExternalLanTerminationType y)
        {
            // Orders ascending, so a type with Priority 1 is tried before one with Priority 5.
            return x.Priority.CompareTo(y.Priority);
        }
    }
}
