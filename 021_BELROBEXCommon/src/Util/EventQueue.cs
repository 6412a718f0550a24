using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;

namespace BELROBEX.Common.Util
{
    /// <summary>
    /// Hands queued items, in arrival order, to a handler on one named thread of its own that runs
    /// with the given culture (e.g. the language of texts in the items). A handler that throws is
    /// logged and the next item follows.
    /// </summary>
    public class EventQueue : IDisposable
    {
        private readonly BlockingCollection<object> items = new BlockingCollection<object>();
        private readonly Action<object> handler;
        private readonly Thread thread;

        public EventQueue(Action<object> handler, string threadName, string language)
        {
            this.handler = handler;
            thread = new Thread(Run) { Name = threadName, IsBackground = true };
            if (!string.IsNullOrEmpty(language))
            {
                CultureInfo culture = new CultureInfo(language);
                thread.CurrentCulture = culture;
                thread.CurrentUICulture = culture;
            }
            thread.Start();
        }

        public void Enqueue(object item)
        {
            items.Add(item);
        }

        private void Run()
        {
            foreach (object item in items.GetConsumingEnumerable())
            {
                try
                {
                    handler(item);
                }
                catch (Exception ex)
                {
                    Logging.Write(KnownTracer.Common, TracingLevel.Error, "{0}: {1}", thread.Name, ex.ToString());
                }
            }
        }

        /// <summary>
        /// Items still queued are handled before the thread ends.
        /// </summary>
        public void Dispose()
        {
            items.CompleteAdding();
        }
    }
}
