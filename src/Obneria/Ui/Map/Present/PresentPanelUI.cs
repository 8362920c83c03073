using System;
using System.Linq;
using Extra.Acme.Gui.Interfaces;
using Plugins.Extensions.NGUI.Scripts.UI;
using UnityEngine;
using Widgets.Buttons;

namespace Obneria.Ui.Map.Present
{
    /// <summary>
    /// Daily gift: the list of the week's days with the timer to the next gift and the take
    /// button when one is due, the box opened by a video, and the teeth it gave.
    /// </summary>
    public class PresentPanelUI : Prefab
    {
        private const int Days = 7;

        [SerializeField] private UILabel _days;
        [SerializeField] private UILabel _timer;
        [SerializeField] private SimpleButton _take;
        [SerializeField] private UILabel _takeText;
        [SerializeField] private SimpleButton _open;
        [SerializeField] private UILabel _openText;
        [SerializeField] private UILabel _amount;
        [SerializeField] private SimpleButton _close;

        private Action _tick;

        public void Listen(Action onOpen, Action onClose, Action tick)
        {
            _open.Listen(onOpen);
            _close.Listen(onClose);
            _tick = tick;
        }

        public override void Unlisten()
        {
            _open.Unlisten();
            _close.Unlisten();
            _take.Unlisten();
            _tick = null;
        }

        public void ShowPresentes(bool show)
        {
            Show(show, _days, _timer, _take, _takeText);
        }

        /// <summary>
        /// One line a day, the current day marked; the take button shows while its gift is due.
        /// </summary>
        public void ShowDays(int currentDay, bool needTake, Action onTake, string dayText, string takeText)
        {
            _days.text = string.Join("\n", Enumerable.Range(1, Days)
                .Select(day => (day == currentDay ? "> " : "") + dayText + " " + day));
            _take.Listen(onTake);
            _takeText.text = takeText;
            Show(needTake, _take, _takeText);
        }

        /// <summary>
        /// Time left to the next gift, in seconds.
        /// </summary>
        public void SetTimerPresent(int day, long seconds)
        {
            _timer.text = TimeSpan.FromSeconds(seconds).ToString();
        }

        public void ShowPresentBox(bool show, int day)
        {
            Show(show, _open, _openText);
        }

        public void SetTextForPresentButton(string text)
        {
            _openText.text = text;
        }

        public void ShowCollectTeeths(bool show, int day)
        {
            _amount.gameObject.SetActive(show);
        }

        public void SetAmountTeeth(string text)
        {
            _amount.text = text;
        }

        public bool IsShowCollect()
        {
            return _amount.gameObject.activeSelf;
        }

        private void Update()
        {
            _tick?.Invoke();
        }

        private static void Show(bool show, params Component[] parts)
        {
            foreach (var part in parts)
            {
                part.gameObject.SetActive(show);
            }
        }
    }
}
