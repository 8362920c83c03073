namespace Obneria.Gameplay.Levels
{
    /// <summary>
    /// A paywall is paid in silver, then waits its time (Paid) before the level opens (Ready).
    /// </summary>
    public enum PaywallStates
    {
        Close,
        Paid,
        Ready
    }
}
