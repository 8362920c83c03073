using System;
using System.Linq;
using Acme.DataService.Interfaces;
using Acme.Merchant;
using Acme.Statistics;

namespace Obneria.Gameplay.Levels
{
    /// <summary>
    /// The player's progress over the map slots (see LevelsMap) and the state of each paywall, kept
    /// through the data service.
    /// </summary>
    public class LevelsController
    {
        [Serializable]
        private class Paywall
        {
            public PaywallStates State;
            public long StartTime;
        }

        private const string LevelKey = "Levels.";
        private const string PaywallKey = "Paywalls.";
        /// <summary>
        /// How much one watched video shortens the wait of a paid paywall.
        /// </summary>
        private static readonly long MinusTime = TimeSpan.FromMinutes(10).Ticks;

        private readonly IDataService _service;
        private readonly StatisticsManager _statistics;
        private readonly LevelsMap _map;
        private readonly MerchantController _merchant;

        public LevelsController(IDataService service, StatisticsManager statistics, LevelsMap map, MerchantController merchant)
        {
            _service = service;
            _statistics = statistics;
            _map = map;
            _merchant = merchant;
        }

        /// <summary>
        /// States are read from the data service on every call, so there is nothing to load ahead.
        /// </summary>
        public void LoadLevels()
        {
        }

        /// <summary>
        /// A fresh game has slot 0 ready to play and every other slot closed.
        /// </summary>
        public LevelStates GetLevelState(int index)
        {
            return (LevelStates) _service.GetInt(LevelKey + index, (int) (index == 0 ? LevelStates.ReadyToPlay : LevelStates.Close));
        }

        public void SetLevelState(int index, LevelStates state)
        {
            _service.SetInt(LevelKey + index, (int) state);
            _service.Save();
        }

        /// <summary>
        /// Completes the slot and opens the next one, unless that is open already or past the last
        /// level (the last map's stairs lead nowhere). The level's award is given on its first
        /// completion only.
        /// </summary>
        public void NextLevel(int index)
        {
            _statistics.Record(StatisticsManager.LevelCompleted, GetLevelNumber(index) + 1);
            if (GetLevelState(index) != LevelStates.Completed)
            {
                _merchant.Give("silver_tooths", GetAward(index));
            }

            if (index + 1 < _map.Maps.Sum() && GetLevelState(index + 1) == LevelStates.Close)
            {
                SetLevelState(index + 1, LevelStates.ReadyToPlay);
            }

            SetLevelState(index, LevelStates.Completed);
        }

        /// <summary>
        /// The furthest slot that is open.
        /// </summary>
        public int GetCurrentLevel()
        {
            var index = 0;
            while (GetLevelState(index + 1) != LevelStates.Close)
            {
                index++;
            }

            return index;
        }

        public int GetLevelsOnMap(int map)
        {
            return _map.Maps[map];
        }

        /// <summary>
        /// The 0-based level number of a slot: the slot less the stairs before it. With maps of 10
        /// and 12 slots, slot 11 is level 10, as slot 10 is the stairs.
        /// </summary>
        public int GetLevelNumber(int index)
        {
            var number = index;
            var stairs = 0;
            foreach (var slots in _map.Maps)
            {
                stairs += slots;
                if (stairs < index)
                {
                    number--;
                }
            }

            return number;
        }

        public int GetDifficulty(int index)
        {
            return GetLevel(index).Difficulty;
        }

        public int GetAward(int index)
        {
            return GetLevel(index).Award;
        }

        public bool IsLevelPaywall(int index)
        {
            return GetLevel(index).HasPaywall;
        }

        public LevelsMap.PaywallSettings GetPaywallSettings(int index)
        {
            return GetLevel(index).Paywall;
        }

        public PaywallStates GetPaywallState(int index)
        {
            return GetPaywall(index).State;
        }

        /// <summary>
        /// Paying starts the wait now.
        /// </summary>
        public void SetPaywallState(int index, PaywallStates state)
        {
            var paywall = GetPaywall(index);
            paywall.State = state;
            if (state == PaywallStates.Paid)
            {
                paywall.StartTime = DateTime.Now.Ticks;
            }

            SetPaywall(index, paywall);
        }

        /// <summary>
        /// When the wait started, in DateTime ticks.
        /// </summary>
        public long GetStartTimePaywall(int index)
        {
            return GetPaywall(index).StartTime;
        }

        /// <summary>
        /// Moves the start of the wait back, so the level opens sooner.
        /// </summary>
        public void AddMinusTime(int index)
        {
            var paywall = GetPaywall(index);
            paywall.StartTime -= MinusTime;
            SetPaywall(index, paywall);
        }

        private LevelsMap.Level GetLevel(int index)
        {
            return _map.Levels[GetLevelNumber(index)];
        }

        private Paywall GetPaywall(int index)
        {
            return _service.Has(PaywallKey + index) ? _service.GetObject<Paywall>(PaywallKey + index) : new Paywall();
        }

        private void SetPaywall(int index, Paywall paywall)
        {
            _service.SetObject(PaywallKey + index, paywall);
            _service.Save();
        }
    }
}
