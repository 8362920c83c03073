using UnityEngine;

namespace Extra.Cola.Interfaces
{
    /// <summary>
    /// An object the player taps: the click message (NGUI's OnClick) calls Interact.
    /// </summary>
    public abstract class AbstractInteractable : MonoBehaviour
    {
        public abstract double Value { get; set; }

        public abstract void Interact();

        private void OnClick()
        {
            Interact();
        }
    }
}
