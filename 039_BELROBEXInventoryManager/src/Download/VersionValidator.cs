/*
 * Refreshes and validates the versions of the NetworkElementIM children an entry point returns,
 * then sets each element's version alarm. Update builds a ValidationPolicy from the current
 * settings. Only if that policy asks for it, Update first re-reads each element's current version
 * property. It then hands all elements to the policy in one call. Alarms change only when
 * validation succeeds, so a failed validation leaves earlier alarm states in place. Settings can
 * be swapped at any time through the locked DownloadSettings property.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;

namespace BELROBEX.InventoryManager.Download
{
    public class VersionValidator
    {
        /// <summary>
        /// Guards reads and writes of downloadSettings made through the DownloadSettings property.
        /// </summary>
        private readonly object settingsLock = new object();

        private DownloadSettings downloadSettings = new DownloadSettings();

        public DownloadSettings DownloadSettings
        {
            get
            {
                lock (settingsLock)
                {
                    return downloadSettings;
                }
            }
            set
            {
                // A null assignment is ignored, so the settings keep their previous value and
                // never become null through this setter.
                if (value == null)
                    return;
                lock (settingsLock)
                {
                    downloadSettings = value;
                }
            }
        }

        /// <summary>
        /// Errors go to the log and to result; any exception is caught and logged here and never
        /// reaches the caller.
        /// </summary>
        public void Update(EntryPoint entryPoint, ref MethodResult result)
        {
            try
            {
                IEnumerable<NetworkElementIM> elements = entryPoint.GetAllChildrenOfType<NetworkElementIM>(true);
                ValidationPolicy validationPolicy = ValidationPolicy.Create(downloadSettings.VersionValidationPolicy);

                if (validationPolicy.NeedsUpdatedCurrentVersion)
                {
                    foreach (NetworkElementIM element in elements)
                    {
                        PropertyIM<string> currentVersion = element.CurrentVersionProperty;

                        // An element without a version property is marked NoVersion and skipped,
                        // so it is never read.
                        if (currentVersion == null)
                        {
                            element.VersionState = VersionState.Values.NoVersion;
                            continue;
                        }

                        currentVersion.Update(ref result);

                        // A failed read is only logged, and the loop goes on to the next element.
                        if (!result.Success)
                        {
                            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Error, "VersionValidator.Update - Failed to update version of element '{0}': {1}", element.GetElementAddress(), result);
                        }
                    }
                }

                validationPolicy.ValidateVersions(elements, ref result);

                if (!result.Success)
                {
                    Logging.Write(KnownTracer.InventoryManager, TracingLevel.Error, "VersionValidator.Update - ValidateVersions returned an error: {0}", result);
                    // Returning before the alarm loop keeps every element's current alarm state.
                    return; // preserve last state
                }

                foreach (NetworkElementIM element in elements)
                {
                    // The alarm is raised only when the setting is on and the state is
                    // Incompatible. For example, with the setting off, every element gets false.
                    bool doAlarm = downloadSettings.RaiseAlarmWhenVersionConflict && element.VersionState == VersionState.Values.Incompatible;
                    element.SetVersionAlarmState(doAlarm);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.InventoryManager, TracingLevel.Error, "VersionValidator.Update - Exception: " + ex.Message);
            }
        }
    }
}
