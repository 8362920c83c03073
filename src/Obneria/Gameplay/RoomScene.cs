/*
 * Holds one room prefab's background indices and its link back to the level flow. Load stores the
 * completion callback, applies the backdrop and activates the room, and EndLevel then reports a
 * normal completion once.
 */
using System;
using Extra.Acme.Helpers;
using UnityEngine;

namespace Obneria.Gameplay
{
    [Serializable]
    public class RoomScene : MonoBehaviour
    {
        [SerializeField] private RoomBackground.Background _background;
        
        private Action<bool> _endLevel;
        private bool _triggered;
        
        public void Load(RoomBackground background, Action<bool> onEnd)
        {
            _endLevel = onEnd;
            background.Load(_background);
            gameObject.Activate();
        }
        
        public void EndLevel()
        {
            // The flag makes later calls do nothing, so CompleteLevel runs at most once per room
            // instance.
            if (_triggered) return;
            // Always passes true, so an end through this path counts as a normal completion and
            // may show an ad.
            _endLevel.Invoke(true);
            _triggered = true;
        }
    }
}
