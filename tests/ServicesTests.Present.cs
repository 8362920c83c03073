/*
 * Checks the daily present over simulated days: each day's prize is given once, and the day moves
 * on only after a full 24 hours from the saved start. The Later helper moves that saved start back
 * in stored data to stand in for waiting.
 */
using System;
using Acme.DataService.Interfaces;
using Acme.Merchant;
using Obneria.Ux.Map.DailyPresents;
using Xunit;

namespace Tests
{
    public partial class ServicesTests
    {
        /// <summary>Moves the saved start of the day back, then loads and defines as the menu does.</summary>
        private static void Later(DailyPresent present, IDataService service, int hours)
        {
            var data = service.GetObject<DataPresent>("DailyPresent");
            // Subtracting ticks from the saved start makes the present count that many hours as
            // already gone.
            data.Time -= TimeSpan.FromHours(hours).Ticks;
            service.SetObject("DailyPresent", data);
            present.Load();
            present.Define();
        }

        [Fact]
        public void The_daily_present_gives_each_days_prize_once()
        {
            var container = Container();
            var present = container.Resolve<DailyPresent>();
            present.Load();
            present.Define();
            Assert.Equal(1, present.GetCurrentDay());
            Assert.True(present.IsNeedTakePrize());
            // A fresh day shows a full 24 hours in seconds, with one second of slack for time
            // spent running the test.
            Assert.InRange(present.GetTimer(), 24 * 60 * 60 - 1, 24 * 60 * 60);

            present.TakePrize();
            present.TakePrize();
            // The second TakePrize adds nothing, so the silver count equals a single day-1 reward.
            Assert.Equal(present.GetReward(1), container.Resolve<MerchantController>().Count("silver_tooths"));
            Assert.False(present.IsActivePrize());

            Later(present, container.Resolve<IDataService>(), 23);
            Assert.Equal(1, present.GetCurrentDay());
            // With 23 of 24 hours gone, one hour (3600 seconds) is left and it is still day 1.
            Assert.InRange(present.GetTimer(), 60 * 60 - 1, 60 * 60);
            Later(present, container.Resolve<IDataService>(), 1);
            Assert.Equal(2, present.GetCurrentDay());
            Assert.True(present.IsNeedTakePrize());
        }
    }
}
