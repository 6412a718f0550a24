using System;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Phases of property loading; only Load and Commit are current, the others are marked
    /// obsolete.
    /// </summary>
    public enum LoadPhase
    {
        [Obsolete]
        PreLoad = 0,
        Load = 1,
        Commit = 2,
        [Obsolete]
        PostLoad = 3,
        /// <summary>
        /// Collects the properties to load as scenario steps without writing them.
        /// </summary>
        AddToScenario = 4,
        /// <summary>
        /// Checks what would be loaded without writing it.
        /// </summary>
        Check = 5
    }
}
