using System;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// This is an event arg used to pass objects.
    /// </summary>
    public class ObjectEventArgs : EventArgs
    {
        #region Private Variables

        /// <summary>
        /// Both fields are set only by the constructors. Result stays false when the
        /// single-argument constructor is used.
        /// </summary>
        private bool result = false; // Result of trycatch
        private object itsObject; // Object (from eventhandler)

        #endregion Private Variables

        #region Properties

        /// <summary>
        /// Gets the boolean result.
        /// </summary>
        /// <value>
        /// The boolean result (default false).
        /// </value>
        public bool Result
        {
            get { return result; }
        }

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <value>
        /// The object or null of unavailable.
        /// </value>
        public object ItsObject
        {
            get { return itsObject; }
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectEventArgs"/> class with an object.
        /// </summary>
        /// <param name="obj">The object.</param>
        public ObjectEventArgs(object obj)
        {
            this.itsObject = obj;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectEventArgs"/> class with result and object.
        /// </summary>
        /// <param name="result">if set to <c>true</c> [result].</param>
        /// <param name="obj">The object.</param>
        public ObjectEventArgs(bool result, object obj)
        {
            // This overload carries a success flag alongside the object; the object is not checked
            // and may still be null.
            this.result = result;
            this.itsObject = obj;
        }

        #endregion Constructor
    }
}
