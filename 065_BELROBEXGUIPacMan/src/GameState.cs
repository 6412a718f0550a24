/*
 * Names the game's three top-level phases: the menu, active play and game over.
 */
namespace BELROBEX.GUI.PacMan {
    internal enum GameState {
        Menu,
        Playing,
        GameOver
    }
}
