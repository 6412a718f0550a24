/*
 * Names eight movement directions: the four straight ones and the four diagonals between them, in
 * clockwise order starting from left.
 */
namespace BELROBEX.GUI.PacMan {
    internal enum MovementDirection {
        Left,
        LeftAndUp,
        Up,
        RightAndUp,
        Right,
        RightAndDown,
        Down,
        LeftAndDown
    }
}
