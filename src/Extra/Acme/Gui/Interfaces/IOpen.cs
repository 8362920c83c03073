namespace Extra.Acme.Gui.Interfaces
{
    /// <summary>
    /// A window opened with a parameter.
    /// </summary>
    public interface IOpen<in T>
    {
        void Open(T value);
    }
}
