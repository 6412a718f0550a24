/*
 * Tells which way movement runs along a link segment: from its start toward its end, or the
 * reverse.
 */
namespace BELROBEX.GUI.PacMan {
    internal enum LinkSegmentMovementDirection {
        StartToEnd,
        EndToStart
    }
}
