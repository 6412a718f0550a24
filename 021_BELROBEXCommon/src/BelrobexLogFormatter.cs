/*
 * Formats Enterprise Library log entries as one text line: local timestamp, a tab, the entry's
 * categories abbreviated and bracketed, a tab, then the message. Format walks the categories and
 * passes each through CategoryShortString. That method fills a static lookup table on first use,
 * shares it across all instances, and cuts unknown categories to five characters. The
 * ConfigurationElementType attribute lets the logging configuration create the formatter through
 * CustomFormatterData.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using users = Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;

namespace BELROBEX.Common
{
    [ConfigurationElementType(typeof(CustomFormatterData))]
    public class BelrobexLogFormatter : LogFormatter
    {
        //cache the trace level and tracer name that would be used
        private static Dictionary<string, string> shortCategoryNames;

        /// <summary>
        /// The attributes from configuration are not read, so the formatter has no settings.
        /// </summary>
        public BelrobexLogFormatter(NameValueCollection attributes)
        {
        }

        /// <summary>
        /// A known level or tracer name returns its table entry. Any other name returns its first
        /// five characters. Example: "Database" gives "DB   ", and "Replication" gives "Repli". A
        /// name of five characters or fewer comes back unchanged and unpadded.
        /// </summary>
        private string CategoryShortString(string category)
        {
            // Called on every lookup so the table exists before ContainsKey runs; after the first
            // build this is only a null check.
            InitCategories();

            if (shortCategoryNames.ContainsKey(category))
            {
                return shortCategoryNames[category];
            }

            // return a string that is at most 5 characters.
            return category.Length > 5 ? category.Substring(0, 5) : category;
        }

        private static void InitCategories()
        {
            // Two threads can both see null and both build a table. The tables hold identical
            // entries, so whichever assignment lands last is equivalent.
            if (shortCategoryNames == null)
            {
                // Levels are padded to seven characters and most tracers to five so the columns
                // line up; a few entries are longer. The table is filled before it is published, so
                // a formatter on another thread never sees it half filled.
                Dictionary<string, string> shortCategoryNames = new Dictionary<string, string>();
                // Keys are enum member names, which are the same strings Logging uses as category
                // names, so a category written as "Debug" finds "DEBUG  ".
                shortCategoryNames.Add(TracingLevel.Debug.ToString(), "DEBUG  ");
                shortCategoryNames.Add(TracingLevel.Warning.ToString(), "WARNING");
                shortCategoryNames.Add(TracingLevel.Information.ToString(), "INFO   ");
                shortCategoryNames.Add(TracingLevel.Error.ToString(), "ERROR  ");
                shortCategoryNames.Add(KnownTracer.Common.ToString(), "COM  ");
                shortCategoryNames.Add(KnownTracer.Database.ToString(), "DB   ");
                shortCategoryNames.Add(KnownTracer.ElementManager.ToString(), "EM   ");
                shortCategoryNames.Add(KnownTracer.NetworkConfigurator.ToString(), "NC   ");
                shortCategoryNames.Add(KnownTracer.WCF.ToString(), "WCF  ");
                shortCategoryNames.Add(KnownTracer.SNMP.ToString(), "SNMP ");
                shortCategoryNames.Add(KnownTracer.GUI.ToString(), "GUI  ");
                shortCategoryNames.Add(KnownTracer.GuiNetwork.ToString(), "GUI N");
                shortCategoryNames.Add(KnownTracer.GuiMemory.ToString(), "GUI M");
                shortCategoryNames.Add(KnownTracer.GuiProperties.ToString(), "GUI PROP");
                shortCategoryNames.Add(KnownTracer.Logging.ToString(), "LOG  ");
                shortCategoryNames.Add(KnownTracer.Alarms.ToString(), "ALARM");
                shortCategoryNames.Add(KnownTracer.Rollback.ToString(), "ROLLB");
                shortCategoryNames.Add(KnownTracer.InventoryManager.ToString(), "IM   ");
                shortCategoryNames.Add(KnownTracer.BootDaemon.ToString(), "BOOT ");
                shortCategoryNames.Add(KnownTracer.Application.ToString(), "APP  ");
                shortCategoryNames.Add(KnownTracer.VerificationRouting.ToString(), "VR   ");
                shortCategoryNames.Add(KnownTracer.DatabaseServer.ToString(), "DBSRV ");                
                shortCategoryNames.Add(KnownTracer.OmsConsole.ToString(), "CONS  ");                
                shortCategoryNames.Add(KnownTracer.ElementPoller.ToString(), "EP   ");                
                BelrobexLogFormatter.shortCategoryNames = shortCategoryNames;
            }
        }

        public override string Format(users.LogEntry log)
        {
            StringBuilder builder = new StringBuilder();
            // The stored timestamp is converted to local time and printed with day-month-year
            // order and millisecond precision.
            builder.Append(log.TimeStamp.ToLocalTime().ToString("dd-MM-yyyy HH:mm:ss.fff") + "\t[");            
            // A ", " goes before every category except the first. An entry from Logging.Write
            // carries the level and then the tracer, so it prints as "[INFO   , DB   ]".
            for (int i = 0; i < log.Categories.Count; i++)
            {
                if( i > 0)
                {
                    builder.Append(", ");
                }

                string category = log.Categories.ElementAt(i);
                builder.Append(CategoryShortString(category));
            }                       
            // No line ending is added here; the listener that writes the result decides that.
            builder.Append("]\t" + log.Message);

            return builder.ToString();
        }
    }
}
