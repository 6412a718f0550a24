using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Utility methods used by TDM service.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Gets list of timeslots that are free on the port and are not reserved for CESoP/SAToP.
        /// </summary>
        /// <param name="port">The port on which the timeslots are found.</param>
        /// <param name="cesop">A value indicating whether a CESoP compliant service is being used.</param>
        /// <returns>List of available timeslots.</returns>
        public static List<int> GetAvailableTimeslots(this ITdmServicePort port, bool cesop)
        {
            List<int> timeslotAvailable = new List<int>();
            List<int> timeslotUsed = GetUsedTimeslots(port);
            // The reserved set depends on the service kind. CESoP and SAToP keep different
            // timeslots out of use.
            List<int> timeslotReserved = cesop ? port.ReservedTimeslotsCesop : port.ReservedTimeslotsSatop;
            // Timeslots are numbered from 0 up to NumberTimeslots minus 1. For example, 32
            // timeslots with 0 used and 0 reserved gives 1 to 31 as available.
            for (int timeslotIndex = 0; timeslotIndex < port.NumberTimeslots; timeslotIndex++)
            {
                // A timeslot is available only if it is neither used by any TDM service on the
                // port nor reserved.
                if (!timeslotUsed.Contains(timeslotIndex))
                {
                    if (!timeslotReserved.Contains(timeslotIndex))
                    {
                        timeslotAvailable.Add(timeslotIndex);
                    }
                }
            }

            return timeslotAvailable;
        }

        /// <summary>
        /// Gets list of timeslots that are free on the port and are not reserved for CESoP/SAToP.
        /// Here the timeslots used by the service with address=serviceAddress are also included in
        /// the available list for CESoP, SAToP creation wizard.
        /// </summary>
        /// <param name="port">The port on which the timeslots are found.</param>
        /// <param name="serviceAddress">Address of the service with which this port is associated.</param>
        /// <param name="cesop">A value indicating whether a CESoP compliant service is being used.</param>
        /// <returns>List of available timeslots.</returns>
        public static List<int> GetAvailableTimeslotsForService(this ITdmServicePort port, Address serviceAddress, bool cesop)
        {
            List<int> timeslotAvailable = new List<int>();
            List<int> timeslotUsed = GetUsedTimeslots(port);
            // These timeslots are treated as free again, so a service being edited can keep the
            // timeslots it already holds.
            List<int> timeslotUsedForService = GetUsedTimeslotsForService(port, serviceAddress);
            List<int> timeslotReserved = cesop ? port.ReservedTimeslotsCesop : port.ReservedTimeslotsSatop;
            for (int timeslotIndex = 0; timeslotIndex < port.NumberTimeslots; timeslotIndex++)
            {
                // A timeslot in use by the same service stays available, but the reserved check
                // below still applies to it. For example, if the service holds 5 and another
                // service holds 6, then 5 is offered and 6 is not.
                if (!timeslotUsed.Contains(timeslotIndex) || timeslotUsedForService.Contains(timeslotIndex))
                {
                    if (!timeslotReserved.Contains(timeslotIndex))
                    {
                        timeslotAvailable.Add(timeslotIndex);
                    }
                }
            }

            return timeslotAvailable;
        }

        /// <summary>
        /// Gets a list of all the timeslots used on all TDM services on any 
        /// OSLT/ULT/UUT port instances for a given physical port.
        /// </summary>
        /// <param name="port">the physical port to check for used timeslots</param>
        /// <returns>List of used timeslots for the given port.</returns>
        public static List<int> GetUsedTimeslots(this ITdmServicePort port)
        {
            List<int> result = new List<int>();
            // Non-TDM services on the port are skipped because they hold no timeslots.
            foreach (var s in port.Services)
            {
                var tdmService = s as ITdmService;
                if (tdmService != null)
                {
                    List<int> usedTimeslots = tdmService.GetUsedTimeslots(port);

                    // Duplicates are dropped, so a timeslot claimed by several services appears
                    // once.
                    foreach (var usedTimeslot in usedTimeslots)
                    {
                        if (!result.Contains(usedTimeslot))
                        {
                            result.Add(usedTimeslot);
                        }
                    }
                }
            }

            // The result is always returned in ascending order, whatever order the services
            // report.
            result.Sort();
            return result;
        }

        /// <summary>
        /// Gets a list of all the timeslots used on all TDM services on all ports for a given physical port.
        /// These timeslots are currently used by the TDM service without counting conflicts
        /// created by any other TDM service.
        /// </summary>
        /// <param name="port">The physical port to check for used timeslots.</param>
        /// <param name="serviceAddress">Address of the service with which this port is associated.</param>
        /// <returns>List of used timeslots for the given port.</returns>
        public static List<int> GetUsedTimeslotsForService(this ITdmServicePort port, Address serviceAddress)
        {
            List<int> result = new List<int>();
            foreach (var s in port.Services)
            {
                var tdmService = s as ITdmService;
                // Services are matched by address. When no service has that address, the list is
                // empty and only generally free timeslots remain available.
                if (tdmService != null && tdmService.Address.Equals(serviceAddress))
                {
                    List<int> usedTimeslots = tdmService.GetUsedTimeslots(port);

                    foreach (var usedTimeslot in usedTimeslots)
                    {
                        if (!result.Contains(usedTimeslot))
                        {
                            result.Add(usedTimeslot);
                        }
                    }
                }
            }

            result.Sort();
            return result;
        }
    }
}
