using System;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Thrown when an element is run (polled) in a state in which it cannot be, e.g. a node that is
    /// no longer online; the poller then stops polling it.
    /// </summary>
    public class RunStateException : Exception
    {
        public RunStateException(string message) : base(message)
        {
        }
    }
}
