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
        PostLoad = 3
    }
}
