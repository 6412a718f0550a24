/*
 * Loads an Enterprise Library logging configuration from a file and lets callers read or change
 * four things: its tracing level, which trace sources write to its rolling flat-file listener, and
 * that listener's roll size and archive count. The constructor loads the settings and keeps the
 * rolling flat-file listener it finds. Every other method works on that in-memory settings object
 * and listener, so they depend on the constructor having reported success. The tracing level is
 * stored as one category filter whose entries are TracingLevel names. Changes reach the file only
 * when Write is called, which replaces the logging section with a rebuilt copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Configuration;

using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Filters;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace BELROBEX.Common
{
    public class LoggingConfigFile
    {
        private LoggingSettings settingsFile;
        private string settingsFileName;
        /// <summary>
        /// The rolling flat-file listener found at load. Enabling a tracer and the file size and
        /// count accessors all refer to it, either directly or through its Name.
        /// </summary>
        RollingFlatFileTraceListenerData rollingFlatFileTraceListenerData;
        /// <summary>
        /// failed starts true and becomes false only once a rolling flat-file listener is found. A
        /// missing file or a file without such a listener leaves it true, and so does an exception
        /// swallowed below. If the file is missing, settingsFile also stays unset. With several
        /// rolling listeners, the last one in the collection is kept.
        /// </summary>
        public LoggingConfigFile(string fileName, out bool failed)
        {
            failed = true;

            try {
                settingsFileName = fileName;
                if (File.Exists(settingsFileName))
                {
                    settingsFile = LoggingSettings.GetLoggingSettings(new FileConfigurationSource(settingsFileName));

                    //Get the tracing listener with logging path
                    foreach (TraceListenerData listener in settingsFile.TraceListeners)
                    {
                        RollingFlatFileTraceListenerData rollFile = listener as RollingFlatFileTraceListenerData;
                        if (rollFile != null)
                        {
                            rollingFlatFileTraceListenerData = rollFile;
                            failed = false;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The tracing level is defined by ranges.  A range begins at Error and stops at one of the 
        /// other tracing levels.  Possible ranges are:
        /// NONE = no filter
        /// Error
        /// Error & Warning
        /// Error & Warning & Information 
        /// Error & Warning & Information & Verbose
        /// Error & Warning & Information & Verbose & All
        /// </summary>

        public TracingLevel GetCurrentTracingLevel()
        {
            // The parse result is discarded, so callers cannot tell a malformed filter or a
            // missing filter from a real Error level.
            bool parseSuccess;

            return FindCurrentTracingLevel(out parseSuccess);
        }

        /// <summary>
        /// Makes every level numerically at or above newLevel pass the category filter and every
        /// level below it blocked, keeping the existing filter's mode. In deny mode the lower
        /// levels are listed, and in allow mode the higher ones are. Example: if TracingLevel had
        /// values 0 to 4 and newLevel were 2, a deny-mode filter ends with entries for 0 and 1,
        /// which FindCurrentTracingLevel reads back as 2.
        /// </summary>
        public void SetCurrentTracingLevel(TracingLevel newLevel)
        {

            // change an existing filter type as the level changes, or create one
            CategoryFilterData filter = null;
            // If several category filters exist, the last one found is the one changed.
            foreach (LogFilterData logFilter in settingsFile.LogFilters)
            {
                CategoryFilterData categoryFilter = logFilter as CategoryFilterData;
                if (categoryFilter != null)
                {
                    // set the filter to an include or exclude type with a specified
                    // range of filter values, which build the range of supported tracing
                    // levels.  if for some reason one is already present, use it.
                    filter = categoryFilter;
                }
            }

            // A new filter starts in deny mode, so the loop below fills it with the levels below
            // newLevel.
            if (filter == null)
            {
                filter = new CategoryFilterData();
                filter.Name = "Tracing Level Filter";
                filter.Type = typeof(CategoryFilter);
                filter.CategoryFilterMode = CategoryFilterMode.AllowAllExceptDenied;

                
                settingsFile.LogFilters.Add(filter);
 
            }

            foreach (TracingLevel level in Enum.GetValues(typeof(TracingLevel)))
            {


                if (filter.CategoryFilterMode == CategoryFilterMode.AllowAllExceptDenied)
                {
                    if (level < newLevel)
                    {
                     filter.CategoryFilters.Add(new CategoryFilterEntry(level.ToString()));
                    }
                    else
                    {
                        //Exclude them
                        filter.CategoryFilters.Remove(level.ToString());
                    }
                   
                }

                else
                {
                    if (level < newLevel)
                    {
                        filter.CategoryFilters.Remove(level.ToString());
                    }
                    else
                    {
                        filter.CategoryFilters.Add(new CategoryFilterEntry(level.ToString()));
                    }
                   
                }

            }
            
            // In deny mode this happens when newLevel is the lowest value. Dropping the empty
            // filter leaves no category filter, and FindCurrentTracingLevel then returns
            // TracingLevel.Error.
            if (filter.CategoryFilters.Count == 0)
            {
                settingsFile.LogFilters.Remove(filter.Name);
                
            }
        }


        /// <summary>
        /// A tracer counts as enabled only when a trace source named after it references the
        /// rolling flat-file listener. A source that exists but points only at other listeners
        /// counts as disabled.
        /// </summary>
        private bool TracerEnabled(KnownTracer tracer)
        {
            foreach (TraceSourceData tsd in this.settingsFile.TraceSources)
            {
                if (tsd.Name == tracer.ToString())
                {
                    if (tsd.TraceListeners.Contains(new TraceListenerReferenceData(rollingFlatFileTraceListenerData.Name)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Each tracer from Logging.GetKnownTracers is checked against the loaded trace sources.
        /// GetDisabledTracers below returns the complement of this list.
        /// </summary>
        public List<KnownTracer> GetEnabledTracers()
        {
            List<KnownTracer> enabledTracers = new List<KnownTracer>();
            foreach (KnownTracer tracer in Logging.GetKnownTracers())
            {
                if (TracerEnabled(tracer))
                {
                    enabledTracers.Add(tracer);
                }
            }

            return enabledTracers;
        }
        public List<KnownTracer> GetDisabledTracers()
        {
            List<KnownTracer> enabledTracers = new List<KnownTracer>();
            foreach (KnownTracer tracer in Logging.GetKnownTracers())
            {
                if (!TracerEnabled(tracer))
                {
                    enabledTracers.Add(tracer);
                }
            }

            return enabledTracers;
        }
        /// <summary>
        /// A missing source is created with SourceLevels.All and auto-flush on. An existing source
        /// keeps its level and its other listeners. The reference to the rolling listener is added
        /// only if absent, so calling this twice still adds it once.
        /// </summary>
        public void EnableTracer(KnownTracer tracer)
        {
            TraceSourceData tracerEntry = null;
            foreach (TraceSourceData data in this.settingsFile.TraceSources)
            {
                if (data.Name == tracer.ToString())
                {
                    tracerEntry = data;
                }
            }

            if (tracerEntry == null)
            {
                tracerEntry = new TraceSourceData(tracer.ToString(), System.Diagnostics.SourceLevels.All, true);
                this.settingsFile.TraceSources.Add(tracerEntry);
            }


            if (!tracerEntry.TraceListeners.Contains(new TraceListenerReferenceData(rollingFlatFileTraceListenerData.Name)))
            {
                tracerEntry.TraceListeners.Add(new TraceListenerReferenceData(rollingFlatFileTraceListenerData.Name));
            }
        }

        /// <summary>
        /// Only the rolling listener reference is removed. The source itself is deleted only once
        /// it has no listeners left, so sources also routed to other listeners stay.
        /// </summary>
        public void DisableTracer(KnownTracer tracer)
        {
            foreach (TraceSourceData tsd in this.settingsFile.TraceSources)
            {
                if (tsd.Name == tracer.ToString())
                {
                    tsd.TraceListeners.Remove(rollingFlatFileTraceListenerData.Name);
                    if (tsd.TraceListeners.Count == 0)
                    {
                        this.settingsFile.TraceSources.Remove(tracer.ToString());
                        // Leaves the loop right after removing an element from the collection
                        // being enumerated.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// RollSizeKB is the listener's roll threshold in kilobytes. This and the three accessors
        /// below change only the in-memory listener until Write is called.
        /// </summary>
        public int GetFileSize()
        {
            return rollingFlatFileTraceListenerData.RollSizeKB;
        }
        public void SetFileSize(int size)
        {
            rollingFlatFileTraceListenerData.RollSizeKB = size;
        }
        /// <summary>
        /// MaxArchivedFiles is how many rolled files the listener keeps.
        /// </summary>
        public int GetNumberOfFiles()
        {
            return rollingFlatFileTraceListenerData.MaxArchivedFiles;
        }
        public void SetNumberOfFiles(int number)
        {
            rollingFlatFileTraceListenerData.MaxArchivedFiles = number;
        }

        /// <summary>
        /// Opens the file again as a configuration source, removes its logging section, then saves
        /// the copy built by CopySettings under the same section name. The file thus gets the
        /// current in-memory state, including any level, tracer or size changes.
        /// </summary>
        public void Write()
        {

            FileConfigurationSource source = new FileConfigurationSource(this.settingsFileName);

            // strip out the old copy of the settings
            source.Remove(LoggingSettings.SectionName);
            this.settingsFile.IsReadOnly();
            source.Save(LoggingSettings.SectionName, CopySettings());
        }


         /// <summary>
         /// Builds a new LoggingSettings with the same section name, tracing flag and default
         /// category. Formatters, filters and listeners are added from the loaded collections as
         /// they are. Each trace source is rebuilt from its name, auto-flush and default level, and
         /// its listener references are recreated from their names.
         /// </summary>
         private LoggingSettings CopySettings()
        {
            LoggingSettings settings = new LoggingSettings(this.settingsFile.SectionInformation.Name,
            this.settingsFile.TracingEnabled,
            this.settingsFile.DefaultCategory);
            settings.LogWarningWhenNoCategoriesMatch = this.settingsFile.LogWarningWhenNoCategoriesMatch;
            
            foreach(FormatterData formatterData in this.settingsFile.Formatters)
            {
                settings.Formatters.Add(formatterData);
            }

            foreach (LogFilterData logFilterData in this.settingsFile.LogFilters)
            {
                settings.LogFilters.Add(logFilterData);
            }

            foreach (TraceListenerData traceListenerData in this.settingsFile.TraceListeners)
            {
                settings.TraceListeners.Add(traceListenerData);
            }

            settings.SpecialTraceSources = this.settingsFile.SpecialTraceSources;
            foreach (TraceSourceData traceSourceData in this.settingsFile.TraceSources)
            {
                TraceSourceData newData = new TraceSourceData();
                newData.Name = traceSourceData.Name;
                newData.AutoFlush = traceSourceData.AutoFlush;
                newData.DefaultLevel = traceSourceData.DefaultLevel;
                settings.TraceSources.Add(newData);

                foreach (TraceListenerReferenceData t in traceSourceData.TraceListeners)
                {
                    newData.TraceListeners.Add(new TraceListenerReferenceData(t.Name));
                }
            }

            return settings;
        }
        
         /// <summary>
         /// Reads the level back by working out which TracingLevel names the single category filter
         /// lets through. Those values must form one run of consecutive values ending at the
         /// highest value, and the result is the lowest value in that run. parseSuccess turns false
         /// for more than one category filter, or for a run that is empty, has gaps or does not
         /// reach the top, each returning TracingLevel.Error. With no category filter it stays true
         /// and Error is also returned.
         /// </summary>
         private TracingLevel FindCurrentTracingLevel(out bool parseSuccess)
         {
             parseSuccess = true;
            // must find the one with the category filter and parse out the range of filters we 
            // care about.  If there are somehow more than one, error.
            CategoryFilterData filter = null;
            foreach (LogFilterData logFilter in this.settingsFile.LogFilters)
            {
               CategoryFilterData categoryFilter = logFilter as CategoryFilterData;
               if (categoryFilter != null)
               {
                   if (filter == null)
                   {
                       filter = categoryFilter;
                   }
                   else
                   {
                       // there are multiple types; not supported.
                       parseSuccess = false;
                       return TracingLevel.Error;
                   }
               }
            }

            if(filter != null)
            {
            List<string> allCategories = new List<string>(Enum.GetNames(typeof(TracingLevel)));

                List<string> included = new List<string>();
                if (filter.CategoryFilterMode == CategoryFilterMode.AllowAllExceptDenied)
                {
                    // In deny mode every name starts included and each listed name is taken out.
                    // Listed names that are not TracingLevel members match nothing and change
                    // nothing.
                    included.AddRange(Enum.GetNames(typeof(TracingLevel)));
                    
                    foreach (CategoryFilterEntry entry in filter.CategoryFilters)
                    {
                        included.Remove(entry.Name);

                    }
                }
                else
                {

                    // In allow mode only listed names that are TracingLevel members count.
                    foreach (CategoryFilterEntry entry in filter.CategoryFilters)
                    {
                        if (allCategories.Contains(entry.Name))
                        {
                            included.Add(entry.Name);
                        }
                    }
                }
                List<int> includedInts = new List<int>();
                foreach (string s in included)
                {

                    includedInts.Add((int)Enum.Parse(typeof(TracingLevel), s));
                }
                // Enum.GetNames orders names by value, so the last entry of this list is the
                // highest value.
                List<int> allCategoriessInts = new List<int>();

                
                foreach (string s in allCategories)
                {

                    allCategoriessInts.Add((int)Enum.Parse(typeof(TracingLevel), s));
                }

                if (includedInts.Count == 0)
                {
                    parseSuccess = false;
                    return TracingLevel.Error;
                }

                includedInts.Sort();

                // Each neighbour must differ by exactly one: a sorted run of 2, 3, 4 passes, while
                // 2, 4 fails.
                for (int i = 0; i < includedInts.Count - 1; i++)
                {

                   
                    if (includedInts[i] + 1 != includedInts[i + 1])
                    {
                        parseSuccess = false;
                        return TracingLevel.Error;
                    }
                }

                // The run must also end at the highest value. With values 0 to 4, a run of 0, 1
                // fails here.
                if (allCategoriessInts[allCategoriessInts.Count - 1] != includedInts[includedInts.Count - 1])
                {
                    parseSuccess = false;
                    return TracingLevel.Error;
                }

                // For the run 2, 3, 4 this returns 2, the level SetCurrentTracingLevel was given.
                return (TracingLevel)includedInts[0];
                
            }

            return TracingLevel.Error;
        }
    }
}
