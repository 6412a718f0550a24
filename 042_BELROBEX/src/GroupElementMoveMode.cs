namespace BELROBEX
{
    /// <summary>
    /// Describes how elements that belong to a group should move when that group's contents change.
    /// </summary>
    public enum GroupElementMoveMode
    {
        /// <summary>Elements in the group will not be moved.</summary>
        DoNotMove = 0,
        /// <summary>Elements that belong to a group (including parent groups) will be moved together with the group.</summary>
        MoveToOwningGroups = 1,
        /// <summary>Elements that belong to a group (including parent groups) will be moved together with the group's root parent.</summary>
        MoveToRootGroups = 2
    }
}
