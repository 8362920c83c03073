/*
 * A map slot's state. It is saved as its int value, so reordering the members changes what saved
 * progress means.
 */
namespace Obneria.Gameplay.Levels
{
    public enum LevelStates
    {
        Close,
        ReadyToPlay,
        Current,
        Completed
    }
}
