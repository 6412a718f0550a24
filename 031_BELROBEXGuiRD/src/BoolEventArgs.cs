namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Generic event args used to pass on a boolean with an eventhandler.
    /// </summary>
    public class BoolEventArgs : System.EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets the generic bool.
        /// </summary>
        /// <value>
        /// The generic bool (default false).
        /// </value>
        public bool GenericBool { get; private set; }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BoolEventArgs"/> class with boolState
        /// </summary>
        /// <param name="genericBool">The generic bool.</param>
        public BoolEventArgs(bool genericBool)
        {
            // The value is fixed at construction; the private setter keeps handlers from changing
            // it for later subscribers.
            this.GenericBool = genericBool;
        }
        #endregion Constructor
    }
}
