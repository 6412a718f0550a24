/*
 * Names the four states a game character can be in, from spawning through waiting and moving to
 * dead.
 */
namespace BELROBEX.GUI.PacMan {
    public enum CharacterState {
        Spawning,
        Waiting,
        Moving,
        Dead
    }
}
