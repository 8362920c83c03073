/*
 * Serializable daily-present record; Initialiaze resets it to day 1, stamps the current local time
 * in ticks and marks a prize as due.
 */
using System;
using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Interfaces;
using Obneria.Ui.Map.Present;

namespace Obneria.Ux.Map.DailyPresents
{
    [Serializable]
    public class DataPresent
    {
        public int Day;
        public long Time;
        public bool NeedPrize;

        public DataPresent()
        {
        }

        public void Initialiaze()
        {
            Day = 1;
            Time = DateTime.Now.Ticks;
            NeedPrize = true;
        }
    }
}
