/*
 * Keeps, per communication Guid, the state, result list and return value of long-running calls in
 * three dictionaries, each guarded by its own lock, and writes each change to the WCF trace.
 * SetRunningState, SetResults and SetReturnValue record progress. GetReturnValueAndClear or
 * ClearResultAndStateAndReturnValue remove an entry, and WaitForClientToGetResults polls until the
 * state entry is gone.
 */
namespace BELROBEX
{
    using BELROBEX.Common;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    public class LongRunningWcfCallStateHelper
    {
        /// <summary>
        /// A missing key reads as unKnown, which WaitForClientToGetResults treats as the entry
        /// having been cleared.
        /// </summary>
        private Dictionary<Guid, LongRunningWcfState> states = new Dictionary<Guid, LongRunningWcfState>();

        private Dictionary<Guid, List<MethodResult>> results = new Dictionary<Guid, List<MethodResult>>();

        private Dictionary<Guid, object> returnValues = new Dictionary<Guid, object>();

        public void SetRunningState(Guid communicationId, LongRunningWcfState state)
        {
            lock (states)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Information, "{0} {1} {2}", "SetRunningState", communicationId, state.ToString());
                // Indexer assignment adds a new id or overwrites the previous state of an existing
                // one.
                states[communicationId] = state;
            }
        }

        public LongRunningWcfState GetState(Guid communicationId)
        {
            lock (states)
            {
                LongRunningWcfState state;
                if (states.TryGetValue(communicationId, out state))
                {
                    return state;
                }
            }
            // Ids that were never set and ids already cleared both return unKnown.
            return LongRunningWcfState.unKnown;
        }

        public List<MethodResult> GetResults(Guid communicationId)
        {
            lock (results)
            {
                List<MethodResult> state;
                if (results.TryGetValue(communicationId, out state))
                {
                    // Returns the stored list itself, so changes made by the caller are seen by
                    // later readers.
                    return state;
                }
            }
            // A missing id yields a new empty list on each call, never null.
            return new List<MethodResult>();
        }

        public void SetResults(Guid communicationId, List<MethodResult> results)
        {
            lock (this.results)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Information, "{0} {1} {2}", "SetResults", communicationId, results.ToCommaSeparatedString());
                this.results[communicationId] = results;
            }
        }

        /// <summary>
        /// The three removals take their locks one after another, not together; state is removed
        /// last, so once GetState reports unKnown the results and return value are already gone.
        /// </summary>
        public void ClearResultAndStateAndReturnValue(Guid communicationId)
        {
            lock (results)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Information, "{0} {1} {2}", "ClearResultAndStateAndReturnValue", "remove results", communicationId);
                results.Remove(communicationId);
            }
            lock (returnValues)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Information, "{0} {1} {2}", "ClearResultAndStateAndReturnValue", "remove returnvalues", communicationId);
                returnValues.Remove(communicationId);
            }
            lock (states)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Information, "{0} {1} {2}", "ClearResultAndStateAndReturnValue", "remove state", communicationId);
                states.Remove(communicationId);
            }
        }

        public void SetReturnValue(Guid communicationId, object returnValue)
        {
            lock (returnValues)
            {
                // returnValue must not be null, because it is formatted with ToString for the
                // trace before it is stored.
                Logging.Write(KnownTracer.WCF, TracingLevel.Information, "{0} {1} {2}", "SetReturnValue", communicationId, returnValue.ToString());
                returnValues[communicationId] = returnValue;
            }
        }

        public T GetReturnValueAndClear<T>(Guid communicationId)
            where T : class
        {
            T result;
            lock (returnValues)
            {
                object returnValue;
                if (returnValues.TryGetValue(communicationId, out returnValue))
                {
                    Logging.Write(KnownTracer.WCF, TracingLevel.Information, "{0} {1} {2}", "GetReturnValueAndClear", communicationId, returnValue.ToString());
                    // This takes the returnValues lock again, which is allowed because Monitor
                    // locks are reentrant on the same thread; the entry is cleared even if the
                    // cast below fails.
                    ClearResultAndStateAndReturnValue(communicationId);
                    // The as operator gives null when the stored value is not a T, for example
                    // when a List<string> is requested and a string was stored.
                    return returnValue as T;
                }
            }
            // With no stored value, null is returned and nothing is cleared.
            result = default(T);
            Logging.Write(KnownTracer.WCF, TracingLevel.Information, "{0} {1} {2}", "GetReturnValueAndClear", communicationId, result);
            return result;
        }

        public void WaitForClientToGetResults(Guid communicationId, int timeout)
        {
            Logging.Write(KnownTracer.WCF, TracingLevel.Information, "{0} {1} {2}", "WaitForClientToGetResults", communicationId, "start waiting");
            Stopwatch sw = Stopwatch.StartNew();
            do
            {
                // Sleeps before the first check, so the wait always lasts at least 100 ms.
                System.Threading.Thread.Sleep(100);
            }
            while (GetState(communicationId) != LongRunningWcfState.unKnown && sw.ElapsedMilliseconds < timeout + 100); //add extra 100 mill seconds
            Logging.Write(KnownTracer.WCF, TracingLevel.Information, "{0} {1} {2}", "WaitForClientToGetResults", communicationId, "waiting done");
        }
    }
}
