using System;
using Acme.DataService.Interfaces;
using Acme.Merchant;

namespace Obneria.Ux.Map.DailyPresents
{
    /// <summary>
    /// The daily gift: a week of days, one prize a day in silver_tooths; a day after the current
    /// one began, the next day comes with its prize due, whether or not the last one was taken.
    /// </summary>
    public class DailyPresent
    {
        private const string Key = "DailyPresent";
        private static readonly int[] Rewards = { 5, 10, 15, 20, 25, 30, 50 };

        private readonly IDataService _service;
        private readonly MerchantController _merchant;
        private DataPresent _data;

        public DailyPresent(IDataService service, MerchantController merchant)
        {
            _service = service;
            _merchant = merchant;
        }

        /// <summary>
        /// Reads the saved gift; the first time starts day 1 with its prize due.
        /// </summary>
        public void Load()
        {
            if (_service.Has(Key))
            {
                _data = _service.GetObject<DataPresent>(Key);
                return;
            }

            _data = new DataPresent();
            _data.Initialiaze();
            Save();
        }

        /// <summary>
        /// Once a day has passed since the current day began, moves on to the next day (after the
        /// last, back to day 1) and makes its prize due.
        /// </summary>
        public void Define()
        {
            if (DateTime.Now.Ticks - _data.Time < TimeSpan.TicksPerDay)
            {
                return;
            }

            _data.Day = _data.Day % Rewards.Length + 1;
            _data.Time = DateTime.Now.Ticks;
            _data.NeedPrize = true;
            Save();
        }

        /// <summary>
        /// Whether the map shows the gift as waiting.
        /// </summary>
        public bool IsActivePrize()
        {
            return _data.NeedPrize;
        }

        public bool IsNeedTakePrize()
        {
            return _data.NeedPrize;
        }

        /// <summary>
        /// 1-based.
        /// </summary>
        public int GetCurrentDay()
        {
            return _data.Day;
        }

        /// <summary>
        /// Seconds left until the next day's present.
        /// </summary>
        public long GetTimer()
        {
            return (_data.Time + TimeSpan.TicksPerDay - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond;
        }

        public int GetReward(int day)
        {
            return Rewards[day - 1];
        }

        /// <summary>
        /// Gives the current day's prize, once.
        /// </summary>
        public void TakePrize()
        {
            if (!_data.NeedPrize)
            {
                return;
            }

            _merchant.Give("silver_tooths", GetReward(_data.Day));
            _data.NeedPrize = false;
            Save();
        }

        private void Save()
        {
            _service.SetObject(Key, _data);
            _service.Save();
        }
    }
}
