using Plugins.Extensions.Zenject.OptionalExtras.Signals;

namespace Obneria.Signals
{
    public static class QuestSignal
    {
        /// <summary>
        /// A room was loaded.
        /// </summary>
        public class LevelStart : Signal<LevelStart> { }

        /// <summary>
        /// The room is about to be left (fired on every load, before the old room goes).
        /// </summary>
        public class LevelEnd : Signal<LevelEnd> { }

        /// <summary>
        /// Asks the daily present pop-up to close.
        /// </summary>
        public class ClosePresent : Signal<ClosePresent> { }

        /// <summary>
        /// Asks the achievements pop-up to close.
        /// </summary>
        public class CloseAchiv : Signal<CloseAchiv> { }

        /// <summary>
        /// The prize of an achievement was taken.
        /// </summary>
        public class GetPrizeForAchiv : Signal<GetPrizeForAchiv> { }
    }
}
