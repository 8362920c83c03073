using System;
using Acme.Merchant;
using UnityEngine;

namespace Obneria.Gameplay.Levels
{
    /// <summary>
    /// The maps and their levels. Map slots are numbered globally, one map after another; a map of
    /// N slots starts where the earlier maps' slots end, and its slot N is the stairs to the next
    /// map (slot 0 of that map). Levels are the slots that are not stairs, in order.
    /// </summary>
    [CreateAssetMenu(menuName = "Levels/LevelsMap", fileName = "LevelsMap")]
    public class LevelsMap : ScriptableObject
    {
        [Serializable]
        public class PaywallSettings
        {
            /// <summary>
            /// The map slot that shows the lock.
            /// </summary>
            public int LockLink;
            public Valuable PriceInSilver;
            public Valuable PriceInGolden;
            /// <summary>
            /// Minutes from paying in silver until the level opens.
            /// </summary>
            public int TimeForReady;
        }

        [Serializable]
        public class Level
        {
            public int Difficulty;
            public int Award;
            public bool HasPaywall;
            public PaywallSettings Paywall;
        }

        /// <summary>
        /// The slot count of each map.
        /// </summary>
        public int[] Maps;
        /// <summary>
        /// By level number (GetLevelNumber), stairs left out.
        /// </summary>
        public Level[] Levels;
    }
}
