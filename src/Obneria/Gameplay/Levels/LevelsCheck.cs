using UnityEngine;

namespace Obneria.Gameplay.Levels
{
    /// <summary>
    /// Records by room index whether a level was last completed normally or skipped.
    /// </summary>
    public static class LevelsCheck
    {
        private const string Key = "LevelsCheck.";

        public static void SetNormalComplete(int index)
        {
            PlayerPrefs.SetString(Key + index, "Normal");
        }

        public static void SetSkipComplete(int index)
        {
            PlayerPrefs.SetString(Key + index, "Skip");
        }
    }
}
