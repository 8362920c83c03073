/*
 * Swaps a room's backdrop sprites. Load turns the four integer indices of a Background record into
 * Resources paths and assigns them to the wall, floor, door and both plinth renderers. Release
 * clears those renderers and then asks Unity to unload assets that nothing references any more.
 * RoomScene calls Load when a room starts.
 */
using System;
using UnityEngine;

namespace Obneria.Gameplay
{
    public class RoomBackground : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer _wall;
        [SerializeField] private SpriteRenderer _floor;
        [SerializeField] private SpriteRenderer _door;
        [SerializeField] private SpriteRenderer _plinthLeft;
        [SerializeField] private SpriteRenderer _plinthRight;
        /// <summary>
        /// RoomController hides this sprite on every level load, and QuestButton fades it in when a
        /// door is unlocked.
        /// </summary>
        [SerializeField] public SpriteRenderer Korridor;

        [SerializeField] public GameObject Arrow;

        /// <summary>
        /// Serializable so each RoomScene prefab can store its own set of indices.
        /// </summary>
        [Serializable]
        public class Background
        {
            public int Wall;
            public int Floor;
            public int Door;
            public int Plinth;
        }
        
        public void Load(RoomBackground.Background background)
        {           
            // The index is appended to a fixed prefix, so Wall = 3 loads Background/Walls/wall_3;
            // Resources.Load gives null when no such sprite exists.
            _wall.sprite = Resources.Load<Sprite>("Background/Walls/wall_" + background.Wall);
            _floor.sprite = Resources.Load<Sprite>("Background/Floors/floor_" + background.Floor);
            _door.sprite = Resources.Load<Sprite>("Background/Doors/door_" + background.Door);
            _plinthLeft.sprite = Resources.Load<Sprite>("Background/Plinths/plinth_" + background.Plinth);
            // Both plinths share one sprite, so Plinth has no separate index for the right side.
            _plinthRight.sprite = _plinthLeft.sprite;
        }
        
        public void Release()
        {
            _wall.sprite = null;
            _floor.sprite = null;
            _door.sprite = null;
            _plinthLeft.sprite = null;
            _plinthRight.sprite = null;

            // Runs after every reference is cleared, since UnloadUnusedAssets only frees assets
            // that nothing points to.
            Resources.UnloadUnusedAssets();
        }
    }
}
