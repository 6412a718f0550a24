/*
 * Provides process-wide allocators for maintenance domain id offsets and L2CP ids, plus a check
 * that reports a measurement whose pseudowires overlap one already loaded on the same service.
 * Both allocators keep taken values in static thread-safe collections. A Get call reserves the
 * lowest free value, and the matching Release returns it to the pool, so every taken value stays
 * reserved until released.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX.NetworkMonitor
{
    public static class L2CpHelpers
    {
        /// <summary>
        /// Only the keys are used; the bool values are never read.
        /// </summary>
        static ThreadsafeDictionary<int, bool> usedMaintenanceDomainIdOffsets = new ThreadsafeDictionary<int, bool>();

        public static int GetFreeMaintenanceDomainIdOffset()
        {
            // Scans upward from 0 and takes the first unused offset, so released offsets are
            // handed out again first. For example, with 0, 1 and 3 taken it returns 2.
            for (int i = 0; i < int.MaxValue; i++)
            {
                if (!usedMaintenanceDomainIdOffsets.ContainsKey(i))
                {
                    usedMaintenanceDomainIdOffsets.Add(i, true);
                    return i;
                }
            }

            return -1;
        }

        public static void ReleaseMaintenanceDomainIdOffset(int offset)
        {
            if (usedMaintenanceDomainIdOffsets.ContainsKey(offset))
            {
                usedMaintenanceDomainIdOffsets.Remove(offset);
            }
        }

        /// <summary>
        /// Adds measurementRunning, naming both measurements, and stops at the first measurement
        /// that is loaded in the node, uses the same service object and shares at least one
        /// pseudowire id. result is left unchanged when no such measurement exists.
        /// </summary>
        public static void CheckForRunningMeasurementsOnSamePseudowire(INetworkMonitor networkMonitor, IMeasurement measurement, ref MethodResult result)
        {
            List<int> pws = measurement.PseudowireIds;

            IMonitoredElement service = measurement.UsedService;

            foreach (IMeasurement m in networkMonitor.Measurements.Values)
            {
                if (m.IsLoadedInNode)
                {
                    //get measurement
                    IMeasurement test_mes = m as IMeasurement;
                    if (test_mes != null)
                    {
                        if (test_mes.UsedService == service)
                        {
                            List<int> runningPws = test_mes.PseudowireIds;

                            if (measurement.PseudowireIds.Intersect(runningPws).Any())
                            {
                                result.AddErrorCode(new NMMethodResult(NMErrorCode.measurementRunning, measurement.Name, m.Name));
                                return;
                            }
                        }
                    }
                }
            }

        }

        static readonly ThreadsafeList<int> usedL2CpIds = new ThreadsafeList<int>();

        public static int GetFreeL2cPId()
        {
            // Ids run from 1000 to 1998, which is 999 values. When all of them are taken the
            // method returns -1.
            for (int id = 1000; id < 1999; id++)
            {
                if (!usedL2CpIds.Contains(id))
                {
                    usedL2CpIds.Add(id);
                    return id;
                }
            }
            return -1;
        }

        public static void ReleaseL2CpId(int id)
        {
            usedL2CpIds.Remove(id);
        }
    }
}
