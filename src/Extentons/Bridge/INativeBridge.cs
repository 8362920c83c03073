namespace Extentons.Bridge
{
    /// <summary>
    /// Calls methods of a native (platform) object by name.
    /// </summary>
    public interface INativeBridge
    {
        void Invoke(string method, params object[] args);
        T Invoke<T>(string method, params object[] args);
    }
}
