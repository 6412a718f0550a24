namespace BELROBEX.NetworkConfigurator.Service.ScenarioCreators
{
    using Interface;

    /// <summary>
    /// L3 service scenario creator base class.
    /// </summary>
    /// <typeparam name="T">The service type.</typeparam>
    public abstract class L3ServiceScenarioCreator<T> : IL3ServiceScenarioCreator
        where T : IService
    {
        #region Fields

        /// <summary>
        /// The service.
        /// </summary>
        private T service;

        #endregion

        #region Public Methods and Operators
        /// <summary>
        /// Load service.
        /// </summary>
        /// <param name="il2Card">
        /// The IL 2 card.
        /// </param>
        /// <returns>
        /// The <see cref="Scenario"/> scenario.
        /// </returns>
        public abstract Scenario Load(IL2Card il2Card);

        /// <summary>
        /// Unload service.
        /// </summary>
        /// <param name="il2Card">
        /// The IL 2 card.
        /// </param>
        /// <returns>
        /// The <see cref="Scenario"/> scenario.
        /// </returns>
        public abstract Scenario UnLoad(IL2Card il2Card, INetworkConfigurator nc);

        /// <summary>
        /// The set ports not in service.
        /// </summary>
        /// <param name="il2Card">The IL 2 card.</param>
        /// <returns>The <see cref="Scenario"/>.</returns>
        public abstract Scenario SetPortsNotInService(IL2Card il2Card);

        /// <summary>
        /// The set all ports up.
        /// </summary>
        /// <param name="il2Card">The IL 2 card.</param>
        /// <returns>The <see cref="Scenario"/>.</returns>
        public abstract Scenario SetAllPortsUp(IL2Card il2Card);

        /// <summary>
        /// The set ports in service.
        /// </summary>
        /// <param name="il2Card">The IL 2 card.</param>
        /// <returns>The <see cref="Scenario"/>.</returns>
        public abstract Scenario SetPortsInService(IL2Card il2Card);

        /// <summary>
        /// The set all ports down.
        /// </summary>
        /// <param name="il2Card">The IL 2 card.</param>
        /// <returns>The <see cref="Scenario"/>.</returns>
        public abstract Scenario SetAllPortsDown(IL2Card il2Card, INetworkConfigurator nc);

        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="L3ServiceScenarioCreator{T}"/> class.
        /// </summary>
        /// <param name="service">
        /// The service.
        /// </param>
        public L3ServiceScenarioCreator(T service)
        {
            // The instance is kept for the lifetime of the creator and handed to derived classes
            // only through Service; no null check is made here.
            this.service = service;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the service instance.
        /// </summary>
        protected T Service
        {
            // Derived classes read the service only through this property, since the field is
            // private.
            get { return this.service; }
        }
        #endregion
    }
}
