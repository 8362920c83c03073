/*
 * Runs the daily present pop-up. Listen shows the list of days and subscribes to the close signal,
 * and Tick keeps the day timer current, redrawing the list whenever DailyPresent reports a prize
 * is due. Picking a day shows a box; opening the box starts an ad and a 150-tick wait, after which
 * the collect view shows the reward. Closing while the collect view is shown claims the prize
 * through TakePrize before the map reopens.
 */
using Advertising.Enums;
using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Interfaces;
using Extra.Acme.Gui.Signals;
using Plugins.Extensions.Zenject.Source.Usage;
using Obneria.Signals;
using Obneria.Ui.Map.Present;
using Obneria.Ux.Map.DailyPresents;
using UnityEngine;

namespace Obneria.Ux.Map
{
    public class PresentPanelUx : UxManager
    {
        public class Transitions
        {
            public readonly OpenSignal<MapUx> Map;

            [Inject]
            public Transitions(WindowManager window)
            {
                Map = window.Window<MapUx>();
            }
        }

        private readonly PresentPanelUI _view;
        private readonly Transitions _transitions;
        private readonly DailyPresent _dailyPresent;
        private readonly Acme.Localization.Controllers.LocalizationManager _localizationManager;
        private readonly Advertising.AdvertiseManager _adSdk;
        private readonly QuestSignal.ClosePresent _closeWindow;

        /// <summary>
        /// Tick updates the timer only while the day list is visible.
        /// </summary>
        private bool _visibleTimePresent;
        /// <summary>
        /// Counts ticks while waiting for the ad video: a positive value is counting, 0 is idle,
        /// and -1 means the wait has been resolved.
        /// </summary>
        private int _timerWaitForVideo;

        public PresentPanelUx(PresentPanelUI view,
            Transitions transitions,
            DailyPresent dailyPresent,
            Acme.Localization.Controllers.LocalizationManager localizationManager,
            Advertising.AdvertiseManager adSdk,
            QuestSignal.ClosePresent closeWindow) : base(view)
        {
            _view = view;
            _transitions = transitions;
            _dailyPresent = dailyPresent;
            _localizationManager = localizationManager;
            _adSdk = adSdk;
            _closeWindow = closeWindow;
        }

        public override void Listen()
        {
            _view.Listen(OnOpen, OnClosePresent, Tick);
            _view.ShowPresentes(true);
            _view.ShowCollectTeeths(false, 0);
            _view.ShowPresentBox(false, 0);
            _closeWindow.Listen(OnClosePresent);
            OnPresent();
        }

        /// <summary>
        /// The wait starts whether or not an ad was ready, and the video callback does nothing, so
        /// the collect view appears when Tick runs this counter down.
        /// </summary>
        private void OnOpen()
        {
            _view.SetTextForPresentButton(_localizationManager.Get("Tips", "Loading"));
            if (_adSdk.Controller.Video().IsReady())
            {
                _adSdk.Controller.Video().Show(x =>
                {
                });
            }
            _timerWaitForVideo = 150;
        }

        /// <summary>
        /// The negative guard lets the wait resolve only once; the result value is not inspected.
        /// </summary>
        private void OnEndShowVideo(Result result)
        {
            if (_timerWaitForVideo < 0)
                return;
            
            _timerWaitForVideo = -1;
            _view.SetTextForPresentButton(_localizationManager.Get("Paywall", "Open"));
            OnTakePresentAfterVideo();
        }

        /// <summary>
        /// Reached from the close button and from the ClosePresent signal, which MapUx fires when
        /// the man arrives at a level.
        /// </summary>
        private void OnClosePresent()
        {
            if (_view.IsShowCollect())
                _dailyPresent.TakePrize();

            _visibleTimePresent = false;
            _transitions.Map.Fire();
        }

        private void OnPresent()
        {
            D.Log("OnPresent");
            _view.ShowDays(
                _dailyPresent.GetCurrentDay(),
                _dailyPresent.IsNeedTakePrize(),
                OnTakePresent,
                _localizationManager.Get("Present", "Day"),
                _localizationManager.Get("Present", "Take"));
            _visibleTimePresent = true;
        }

        private void OnTakePresentAfterVideo()
        {
            D.Log("on take");
            _view.SetAmountTeeth(_localizationManager.Get("Present", "Take") + " " + _dailyPresent.GetReward(_dailyPresent.GetCurrentDay()));
            _view.ShowCollectTeeths(true, _dailyPresent.GetCurrentDay());
            _view.ShowPresentes(false);
            _view.ShowPresentBox(false, 0);
        }

        /// <summary>
        /// Called from a day in the list; it shows that day's box and stops the timer updates.
        /// </summary>
        private void OnTakePresent()
        {
            _visibleTimePresent = false;
            _view.ShowPresentBox(true, _dailyPresent.GetCurrentDay());
            _view.ShowPresentes(false);
            _view.ShowCollectTeeths(false, 0);
        }

        private void Tick()
        {
            if (_timerWaitForVideo > 0)
            {
                _timerWaitForVideo--;
                if (_timerWaitForVideo == 0)
                {
                    OnEndShowVideo(Result.Fail);
                }
            }

            if (!_visibleTimePresent)
                return;
            _view.SetTimerPresent(_dailyPresent.GetCurrentDay(), _dailyPresent.GetTimer());
            // Define runs each tick before the due check, so a prize that becomes due redraws the
            // day list.
            _dailyPresent.Define();
            if (_dailyPresent.IsNeedTakePrize())
            {
                OnPresent();
            }
        }

        /// <summary>
        /// Removing the signal handler keeps repeated Listen calls from stacking OnClosePresent.
        /// </summary>
        public override void Unlisten()
        {
            base.Unlisten();
            _view.Unlisten();
            _closeWindow.Unlisten(OnClosePresent);
        }
    }
}
