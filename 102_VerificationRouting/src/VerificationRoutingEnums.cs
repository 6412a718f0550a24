namespace VerificationRouting
{
    /// <summary>
    /// All means no filter in GetLSPs; the other values are compared against a tunnel's termination
    /// at a node.
    /// </summary>
    public enum Termination
    {
        Undefined,
        Edge,
        Transit,
        All
    }

    public enum BwpProperty
    {
        Undefined,
        CIR,
        EIR,
        CBS,
        EBS
    }

    /// <summary>
    /// PRIO_HIGH, PRIO_LOW and PRIO_UNDEFINED are aliases with the same value as PRIO7 or PRIO0, so
    /// they cannot be told apart once stored or switched on. PRIO_ALL is 8, just above the highest
    /// real priority.
    /// </summary>
    public enum ConnectionPriority
    {
        /// <summary>
        /// Means all priorities.
        /// </summary>
        PRIO_ALL = 0x0008, 
        /// <summary>
        /// Meant to specify priority-based routing only.
        /// </summary>
        PRIO_HIGH = PRIO7,
        /// <summary>
        /// Highest priority (7).
        /// </summary>
        PRIO7 = 0x0007,
        /// <summary>
        /// High priority (6).
        /// </summary>
        PRIO6 = 0x0006,
        /// <summary>
        /// Priority 5.
        /// </summary>
        PRIO5 = 0x0005,
        /// <summary>
        /// Priority 4.
        /// </summary>
        PRIO4 = 0x0004,
        /// <summary>
        /// Priority 3.
        /// </summary>
        PRIO3 = 0x0003,
        /// <summary>
        /// Priority 2.
        /// </summary>
        PRIO2 = 0x0002,
        /// <summary>
        /// Priority 1.
        /// </summary>
        PRIO1 = 0x0001,
        /// <summary>
        /// Lowest priority (0).
        /// </summary>
        PRIO0 = 0x0000,
        /// <summary>
        /// Meant to specify priority-based routing only.
        /// </summary>
        PRIO_LOW = PRIO0,
        /// <summary>
        /// Undefined priority (0).
        /// </summary>
        PRIO_UNDEFINED = PRIO0,
    }
}
