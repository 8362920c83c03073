using UnityEngine;

namespace Extra.Acme.Gui.Interfaces
{
    /// <summary>
    /// The view of a window: its labels and buttons; Unlisten drops the callbacks its Listen set.
    /// </summary>
    public class Prefab : MonoBehaviour
    {
        public virtual void Unlisten()
        {
        }
    }
}
