using UnityEngine;

namespace Tests
{
    /// <summary>Each test starts on an empty scene with no saved data.</summary>
    public abstract class Scene
    {
        protected Scene()
        {
            Host.Output = null;
            Host.Reset();
            PlayerPrefs.FilePath = null;
        }

        protected static T Make<T>(string name = null) where T : Component
            => new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }
}
