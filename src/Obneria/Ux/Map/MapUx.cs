/*
 * Drives the level map screen. Listen reads the stored map index, works out the first global level
 * of that map, wires the view's callbacks and refreshes the counters, shadows and cross-promo
 * buttons. Picking a level walks the man marker there. On arrival the screen either offers stairs
 * to the next or previous map, or shows a start panel that may carry a paywall, paid with silver
 * teeth or opened by waiting or by watching ads. Tick, called back by the view, handles the
 * delayed map scroll, step sounds, the paywall countdown and the Escape key. Levels are indexed
 * globally, while view positions are relative to the current map's start level, which is cached in
 * _startLevel and must be reset to -1 whenever the map changes.
 */
using System;
using System.Collections.Generic;
using Advertising.Enums;
using Acme.DataService.Interfaces;
using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Interfaces;
using Extra.Acme.Gui.Signals;
using Plugins.Extensions.Zenject.Source.Usage;
using Obneria.Gameplay;
using Acme.Localization.Controllers;
using Acme.Market;
using Obneria.Gameplay.Levels;
using Acme.Merchant;
using Acme.Quests;
using Obneria.Ux.Map.DailyPresents;
using UnityEngine;
using Obneria.Signals;
using SimpleJSON;
using Acme.Quests.Enums;
using Acme.Quests.Models;
using Acme.Quests.Signals;

namespace Obneria.Ux.Map
{
    public class MapUx : UxManager, IOpen<bool>
    {
        /// <summary>
        /// Open signals for the screens reachable from the map, taken from the injected window
        /// manager: Game and both cross-promo screens open as windows, the others as pop-ups.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<Game> Game;
            public readonly OpenSignal<PresentPanelUx> Present;
            public readonly OpenSignal<AchivUx> Achiv;
            public readonly OpenSignal<UI.InfoPopupController> Info;
            public readonly OpenSignal<CrossPromoUx> CP;
            public readonly OpenSignal<CrossPromoDoorsUx> CPDoors;

            [Inject]
            public Transitions(WindowManager window)
            {
                Present = window.PopUp<PresentPanelUx>();
                Achiv = window.PopUp<AchivUx>();
                Game = window.Window<Game>();
                Info = window.PopUp<UI.InfoPopupController>();
                CP = window.Window<CrossPromoUx>();
                CPDoors = window.Window<CrossPromoDoorsUx>();
            }
        }

        private readonly MapUi _view;
        private readonly Transitions _transitions;
        private readonly RoomController _roomController;
        private readonly MerchantInventory _inventory;
        private readonly MerchantController _merchantController;
        private readonly MarketController _marketController;
        private readonly LevelsController _levelsController;
        private readonly LocalizationManager _localization;
        private readonly Advertising.AdvertiseManager _adSdk;
        private readonly QuestManager _questManager;
        private readonly DailyPresent _dailyPresent;
        private readonly QuestSignal.ClosePresent _closePresent;
        private readonly QuestSignal.CloseAchiv _closeAchiv;
        private readonly QuestFinish _questFinish;
        private readonly QuestSignal.GetPrizeForAchiv _getPrize;
        private readonly IDataService _dataService;
        private readonly CrossPromoManager _crossPromoManager;
        private readonly CrossPromoManagerDoors2 _crossPromoManagerDoors2;
        private readonly Analytics.AnalyticsController _analyticsController;

        /// <summary>
        /// Global index of the selected level; the start, paywall, video-reward and stairs logic
        /// all act on it.
        /// </summary>
        private int _level;
        /// <summary>
        /// Cached global index of the current map's first level, with -1 meaning not yet computed;
        /// with maps of 10 and 12 levels and _currentMap 2 it becomes 22.
        /// </summary>
        private int _startLevel = -1;
        /// <summary>
        /// Set only by ShowPaywall, so it stays null until a paywall has been shown; OnPaidSilver
        /// checks for that.
        /// </summary>
        private LevelsMap.PaywallSettings _paywallSettings;
        /// <summary>
        /// When true, Tick runs the paywall countdown; ShowPaywall turns it on only for the Paid
        /// state.
        /// </summary>
        private bool _visibleTime;
        private bool _visibleTimePresent;
        /// <summary>
        /// Ticks left before the map scrolls to the man: 3 after a plain Listen and 5 after a map
        /// change. Tick scrolls once when it reaches zero.
        /// </summary>
        private int _needStartShowMapScroll;
        /// <summary>
        /// True while the marker walks, so that Tick plays step sounds.
        /// </summary>
        private bool _isManMoved;
        /// <summary>
        /// Counts ticks between step sounds; one sound plays every 16 ticks.
        /// </summary>
        private int _timeSteps;
        /// <summary>
        /// Storage key for the index of the map being shown.
        /// </summary>
        private readonly string CURRENT_MAP = "currentMap";
        private int _currentMap;
        /// <summary>
        /// Makes sure the daily present pop-up opens automatically at most once per instance.
        /// </summary>
        private bool _isAlreadyOpenPresent;
        /// <summary>
        /// Listen runs again on every map change, so this flag keeps the quest signals from being
        /// subscribed more than once.
        /// </summary>
        private bool _alreadyListen;

        public MapUx(
            MapUi view,
            Transitions transitions,
            RoomController roomController,
            MerchantInventory inventory,
            MerchantController merchantController,
            MarketController marketController,
            LevelsController levelsController,
            LocalizationManager localization,
            Advertising.AdvertiseManager adSdk,
            QuestManager questManager,
            DailyPresent dailyPresent,
            QuestSignal.ClosePresent closePresent,
            QuestSignal.CloseAchiv closeAchiv,
            QuestFinish questFinish,
            QuestSignal.GetPrizeForAchiv getPrize,
            IDataService dataService,
            CrossPromoManager crossPromoManager,
            CrossPromoManagerDoors2 crossPromoManagerDoors2,
            Analytics.AnalyticsController analyticsController
        ) : base(view)
        {
            _view = view;
            _transitions = transitions;
            _roomController = roomController;
            _inventory = inventory;
            _merchantController = merchantController;
            _marketController = marketController;
            _levelsController = levelsController;
            _localization = localization;
            _adSdk = adSdk;
            _questManager = questManager;
            _dailyPresent = dailyPresent;
            _closePresent = closePresent;
            _closeAchiv = closeAchiv;
            _questFinish = questFinish;
            _getPrize = getPrize;
            _dataService = dataService;
            _crossPromoManager = crossPromoManager;
            _crossPromoManagerDoors2 = crossPromoManagerDoors2;
            _analyticsController = analyticsController;

            D.Plain("[MapUx]").Yellow.Bold.Log();
        }

        /// <summary>
        /// Passed to the view as a callback; gives 50 silver teeth and refreshes the teeth label.
        /// </summary>
        public void GetReward()
        {
            Debug.Log($"CrossPromo GetReward");
            _merchantController.Give("silver_tooths", 50);
            RefreshLabelQuantityTeeth();
        }

        /// <summary>
        /// Does nothing for false. For true it opens the doors promo while that one is not
        /// installed, otherwise the other promo if it is not installed, and nothing when both are
        /// installed.
        /// </summary>
        public void Open(bool value)
        {
            D.Plain("Open CROSS PROMO").Blue.Bold.Log();
            if (value)
            {
                if (!_crossPromoManagerDoors2.CheckInstall())
                {
                    _transitions.CPDoors.Fire();
                }
                else if (!_crossPromoManager.CheckInstall())
                {
                    _transitions.CP.Fire();
                }
            }
        }

        public override void Listen()
        {
            // The map index must be set before GetStartLevelForCurrentMap is called, because that
            // method sums the sizes of the maps before _currentMap.
            _currentMap = GetCurrentMap();
            _view.InitialiazeMap(_currentMap);

            // Opens the first level of the map being entered if it is still Close, for example
            // after arriving by stairs.
            if (_levelsController.GetLevelState(GetStartLevelForCurrentMap()) == LevelStates.Close)
            {
                _levelsController.SetLevelState(GetStartLevelForCurrentMap(), LevelStates.ReadyToPlay);
            }

            // Besides the callbacks, the view receives the current map's start offset and the two
            // install checks as delegates.
            _view.Listen(
                OnPlus, OnPresent, OnCloseErrorPanel, OnShowVideo, OnVisitShop, OnCloseToothPanel, OnSelect,
                OnStartLevel,
                OnPaidSilver, OnPaidGolden, OnCloseStartLevelPanel, OnAchiv, Tick, OnGo, OnCloseGo, OnCrossPromo,
                OnCrossPromoDoors, GetStartLevelForCurrentMap(), _crossPromoManager.CheckInstall,
                _crossPromoManagerDoors2.CheckInstall, GetReward, RefreshLabelQuantityTeeth);

            // The doors promo button shows while that app is missing; the other promo button is
            // offered only once doors is installed, so at most one of them is visible.
            _view.SetActiveCrossPromoDoors(!_crossPromoManagerDoors2.CheckInstall());
            _view.SetCrossPromoDoorsMessage(_localization.GetByKey("CrossPromo.Get"));
            if (!_crossPromoManagerDoors2.CheckInstall())
            {
                _view.SetActiveCrossPromo(false);
            }
            else
            {
                _view.SetActiveCrossPromo(!_crossPromoManager.CheckInstall());
                _view.SetCrossPromoMessage(_localization.GetByKey("CrossPromo.Get"));
            }

            if (!_alreadyListen)
            {
                _alreadyListen = true;
                _questFinish.Listen(OnFinishAchiv);
                _getPrize.Listen(RefreshLabelQuantityTeeth);
            }

            RefreshLabelQuantityTeeth();
            RefreshLabelQuantityFinishedAchiv();

            _view.ShowErrorBuy(false);
            _view.ShowToothPanel(false);
            _view.ShowStartLevelPanel(false);
            // Purchase results either show the error panel or refresh the teeth label through
            // OnBought.
            _marketController.ListenOnBought(OnBought);
            _view.ShowActivePresent(_dailyPresent.IsActivePrize());
            _levelsController.LoadLevels();
            SetTextVideoLoading(false);
            _visibleTime = false;
            _visibleTimePresent = false;

            // When global level 0 is ReadyToPlay, the map is skipped and level 0 starts at once.
            if (_levelsController.GetLevelState(0) == LevelStates.ReadyToPlay)
            {
                _level = 0;
                OnStartLevel();
            }

            else
            {
                // With no position in the view (-1) and none loadable, places the man at the
                // current level relative to the map start: current level 25 with start 22 gives
                // position 3.
                if (_view.GetManPosition() == -1 && !_view.LoadManPositon())
                {
                    _view.SetManPosition(_levelsController.GetCurrentLevel() - GetStartLevelForCurrentMap());
                    _view.SaveManPosition();
                }

                _needStartShowMapScroll = 3;
                _view.SetManRotate();
            }

            RefreshWarShadow();

            // Opens the daily present automatically once, but only if a prize is available and
            // global level 9 is the Current one.
            if (_dailyPresent.IsActivePrize() && _levelsController.GetLevelState(9) == LevelStates.Current && !_isAlreadyOpenPresent)
            {
                _isAlreadyOpenPresent = true;
                OnPresent();
            }
        }

        private void OpenCrossPromo()
        {
        }

        private void OnCrossPromo()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=mahjong.quest.puzzles");
        }

        private void OnCrossPromoDoors()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.onehundred.doors2");
        }

        private void OnInfo()
        {
            _transitions.Info.Fire();
        }

        private void OnCloseGo()
        {
            _view.ShowStairsPanel(false);
        }

        /// <summary>
        /// Called once the stairs are confirmed. A position equal to the map's level count is the
        /// top stairs spot and moves to the next map; any other position, which is 0 on a later
        /// map, moves back one map. Unlisten and Listen rebuild the view for the new map, and
        /// _startLevel is reset first so Listen recomputes it.
        /// </summary>
        private void OnGo()
        {
            OnCloseGo();
            if (_view.GetManPosition() == _levelsController.GetLevelsOnMap(_currentMap))
            {
                _currentMap++;
                SetCurrentMap(_currentMap);
                Unlisten();
                // At the top stairs, _level is the next map's first level. If the level after it
                // is still Close, _level is marked Completed and the following level becomes
                // ReadyToPlay: with map 0 holding 10 levels, level 10 is completed and level 11
                // opens.
                if (_levelsController.GetLevelState(_level + 1) == LevelStates.Close)
                {
                    _levelsController.SetLevelState(_level, LevelStates.Completed);
                    _level++;
                    _levelsController.SetLevelState(_level, LevelStates.ReadyToPlay);
                }

                _startLevel = -1;
                Listen();
                // Set after Listen so that it overrides any position Listen restored.
                _view.SetManPosition(0);
                _needStartShowMapScroll = 5;
            }
            else
            {
                _currentMap--;
                SetCurrentMap(_currentMap);
                Unlisten();
                // The man stood on this map's first level, so one step back is the last level of
                // the previous map, and the man is placed on that map's top stairs spot.
                _level--;
                _startLevel = -1;
                Listen();
                _view.SetManPosition(_levelsController.GetLevelsOnMap(_currentMap));
                _needStartShowMapScroll = 5;
            }
        }

        private int GetCurrentMap()
        {
            // Falls back to map 0 when no index has been stored.
            return _dataService.Has(CURRENT_MAP) ? _dataService.GetInt(CURRENT_MAP) : 0;
        }

        private void SetCurrentMap(int map)
        {
            _dataService.SetInt(CURRENT_MAP, map);
            _dataService.Save();
        }

        /// <summary>
        /// Sums GetLevelsOnMap for maps 0 to _currentMap-1 and caches the result until _startLevel
        /// is reset to -1.
        /// </summary>
        private int GetStartLevelForCurrentMap()
        {
            if (_startLevel >= 0)
            {
                return _startLevel;
            }

            int startLevel = 0;
            for (int i = 0; i < _currentMap; i++)
            {
                startLevel += _levelsController.GetLevelsOnMap(i);
            }

            _startLevel = startLevel;
            return startLevel;
        }

        private void OnFinishAchiv(string questName)
        {
            RefreshLabelQuantityFinishedAchiv();
        }

        /// <summary>
        /// Counts quests that are Finished and whose earlier tiers in the same group allow it, per
        /// IsPrevFinished, and shows that count on the view.
        /// </summary>
        private void RefreshLabelQuantityFinishedAchiv()
        {
            var achivs = _questManager.GetAll();

            int amount = 0;
            for (int i = 0; i < achivs.Count; i++)
            {
                if (achivs[i].State == QuestState.Finished && IsPrevFinished(achivs, i))
                {
                    amount++;
                }
            }

            _view.SetQuantityFinishedAchiv(amount);
        }

        /// <summary>
        /// Index is a quest's tier inside its Group. Tier 0 always passes. Tier 1 needs tier 0 to
        /// be Finished or Done. Tier 2 fails if it is itself Done, and otherwise needs both tiers 0
        /// and 1 to be Finished or Done. Any other tier fails.
        /// </summary>
        private bool IsPrevFinished(List<QuestEntry> achivs, int index)
        {
            switch (achivs[index].Index)
            {
                case 0:
                    return true;
                case 1:
                    if (FindStateInGroup(achivs, achivs[index].Group, 0) == QuestState.Finished ||
                        FindStateInGroup(achivs, achivs[index].Group, 0) == QuestState.Done)
                    {
                        return true;
                    }

                    break;
                case 2:
                    if (achivs[index].State == QuestState.Done)
                    {
                        return false;
                    }

                    if ((FindStateInGroup(achivs, achivs[index].Group, 0) == QuestState.Finished ||
                         FindStateInGroup(achivs, achivs[index].Group, 0) == QuestState.Done))
                    {
                        if ((FindStateInGroup(achivs, achivs[index].Group, 1) == QuestState.Finished ||
                             FindStateInGroup(achivs, achivs[index].Group, 1) == QuestState.Done))
                        {
                            return true;
                        }
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Picks the group's entries, then the one whose Index matches.
        /// </summary>
        private QuestState FindStateInGroup(List<QuestEntry> achivs, int group, int index)
        {
            var questsList = achivs.FindAll(x => x.Group == group);
            var quest = questsList.Find(x => x.Index == index);
            return quest.State;
        }

        private void OnPresent()
        {
            _transitions.Present.Fire();
        }

        private void OnAchiv()
        {
            _transitions.Achiv.Fire();
        }

        /// <summary>
        /// Walks global levels from start to start plus the level count inclusive, which is one
        /// spot more than the map's levels, so the top stairs spot is covered too. With start 10
        /// and 12 levels, i runs 10 to 22 and the positions run 0 to 12. Close and Completed spots
        /// get shadows, and ReadyToPlay spots get a transition marker and, when paywalled, a lock.
        /// Every spot that is not Close is added to the scroll limit.
        /// </summary>
        private void RefreshWarShadow()
        {
            var limitScroll = new List<int>();
            for (int i = GetStartLevelForCurrentMap(); i < GetStartLevelForCurrentMap() + _levelsController.GetLevelsOnMap(_currentMap) + 1; i++)
            {
                _view.ShowWarShadow(i - GetStartLevelForCurrentMap(), _levelsController.GetLevelState(i) == LevelStates.Close);
                _view.ShowComletedLevelShadow(i - GetStartLevelForCurrentMap(),
                    _levelsController.GetLevelState(i) == LevelStates.Completed);

                if (_levelsController.GetLevelState(i) == LevelStates.ReadyToPlay)
                {
                    _view.ShowTransitions(i - GetStartLevelForCurrentMap());
                    D.Plain(i, i - GetStartLevelForCurrentMap()).Red.Log();
                    if (_levelsController.IsLevelPaywall(i))
                    {
                        _view.SetVisibleLockPaywall(_levelsController.GetPaywallSettings(i).LockLink, true);
                    }
                }

                if (_levelsController.GetLevelState(i) != LevelStates.Close)
                {
                    limitScroll.Add(i - GetStartLevelForCurrentMap());
                }
            }

            _view.SetLimitScroll(limitScroll);
        }

        private void OnCloseToothPanel()
        {
            D.Log("ClosePanel");
            _view.ShowToothPanel(false);
        }

        private void OnVisitShop()
        {
        }

        /// <summary>
        /// Acts only when an ad video is ready; the buttons read "loading" until ResolveVideo
        /// restores them. Both the watch button and OnPaidGolden come through here.
        /// </summary>
        private void OnShowVideo()
        {
            if (_adSdk.Controller.Video().IsReady())
            {
                SetTextVideoLoading(true);
                _adSdk.Controller.Video().Show(x =>
                {
                    ResolveVideo(x);
                });
            }
        }

        /// <summary>
        /// A success on a paywalled level already in the Paid state calls AddMinusTime for that
        /// level; any other success gives 5 silver teeth with a sound. The listed failures only
        /// restore the button text, and any other value throws.
        /// </summary>
        private void ResolveVideo(Result result)
        {
            D.Plain("video").Bold.Log();
            SetTextVideoLoading(false);
            switch (result)
            {
                case Result.Success:
                    D.Log("Get tooth", _levelsController.IsLevelPaywall(_level),
                        _levelsController.GetPaywallState(_level) == PaywallStates.Paid);
                    if (_levelsController.IsLevelPaywall(_level) &&
                        _levelsController.GetPaywallState(_level) == PaywallStates.Paid)
                    {
                        D.Plain("minus").Blue.Log();
                        _levelsController.AddMinusTime(_level);
                    }
                    else
                    {
                        _merchantController.Give("silver_tooths", 5);
                        _view.PlaySoundGiveTooth();
                        RefreshLabelQuantityTeeth();
                    }

                    break;
                case Result.Fail:
                case Result.NoInternet:
                case Result.NoAdvertise:
                case Result.GlobalError:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(result), result, null);
            }
        }

        /// <summary>
        /// Switches the show-video and skip-video buttons between the "loading" text and their
        /// normal localized labels.
        /// </summary>
        private void SetTextVideoLoading(bool loading)
        {
            if (loading)
            {
                _view.SetTextOnButtonShowVideo(_localization.Get("Tips", "Loading"));
                _view.SetTextOnButtonSkipVideo(_localization.Get("Tips", "Loading"));
            }
            else
            {
                _view.SetTextOnButtonShowVideo(_localization.Get("Video", "Watch"));
                _view.SetTextOnButtonSkipVideo(_localization.Get("Paywall", "VideoSkip"));
            }
        }

        private void OnPlus()
        {
            _view.ShowToothPanel(true);
        }

        private void OnBought(Goods goods, MarketError error)
        {
            if (error.IsError)
            {
                _view.ShowErrorBuy(true, error.ErrorType.ToString());
            }
            else
            {
                RefreshLabelQuantityTeeth();
            }
        }

        private void OnCloseErrorPanel()
        {
            _view.ShowErrorBuy(false);
        }

        private void OnCloseStartLevelPanel()
        {
            _view.ShowStartLevelPanel(false);
            _visibleTime = false;
        }

        /// <summary>
        /// The view's golden-tooth label is filled with the inventory count of silver_tooths.
        /// </summary>
        private void RefreshLabelQuantityTeeth()
        {
            _view.SetAmountGoldenTooths(_inventory.Count("silver_tooths"));
        }

        /// <summary>
        /// Close levels are ignored. Otherwise the selection is stored and the marker walks from
        /// its current position to the level's position on this map, with OnManMoved called on
        /// arrival.
        /// </summary>
        private void OnSelect(int level)
        {
            if (_levelsController.GetLevelState(level) == LevelStates.Close)
            {
                return;
            }

            _level = level;
            _isManMoved = true;
            _view.MoveMan(_view.GetManPosition(), _level - GetStartLevelForCurrentMap(), OnManMoved);
        }

        /// <summary>
        /// Closes the present and achievement pop-ups through their signals, then stores, scrolls
        /// to and saves the new position.
        /// </summary>
        private void OnManMoved()
        {
            _isManMoved = false;
            _closePresent.Fire();
            _closeAchiv.Fire();
            _view.SetManPosition(_level - GetStartLevelForCurrentMap());
            _view.ScrollMap();
            _view.SaveManPosition();
            Debug.Log("Man.Pos=" + _view.GetManPosition());

            // The top spot, or spot 0 on any map after the first, is a stairs spot: on map 1 with
            // 12 levels, positions 12 and 0 show the stairs panel, while position 0 on map 0 is
            // just level 0.
            if (_view.GetManPosition() == _levelsController.GetLevelsOnMap(_currentMap) ||
                (_view.GetManPosition() == 0 && _currentMap > 0))
            {
                _view.ShowStairsPanel(true);
                return;
            }

            _view.SetStarsDifficulty(_levelsController.GetDifficulty(_level));
            // Completed and Current levels show an award of 0; other levels show their award.
            if (_levelsController.GetLevelState(_level) == LevelStates.Completed || _levelsController.GetLevelState(_level) == LevelStates.Current)
            {
                _view.SetAwardText(0);
            }
            else
            {
                _view.SetAwardText(_levelsController.GetAward(_level));
            }

            // The level number shown is GetLevelNumber plus 1, so it counts from 1.
            _view.ShowStartLevelPanel(_localization.Get("Game", "Level") + " " + (_levelsController.GetLevelNumber(_level) + 1), true);
            // Paywalled levels that are not yet Ready get a paywall panel; the rest get start
            // variant 0.
            if (_levelsController.IsLevelPaywall(_level) && _levelsController.GetPaywallState(_level) != PaywallStates.Ready)
            {
                ShowPaywall(_level);
            }
            else
            {
                _view.SetVariantStartButton(0);
            }
        }

        /// <summary>
        /// The countdown is cleared first so that only the Paid state turns it back on. Close shows
        /// variant 1 with the silver price and whether the player can afford it; Paid shows variant
        /// 2 and starts the countdown; Ready hides the lock and shows the plain start button. The
        /// hint hand appears only for global level 8 on map 0.
        /// </summary>
        private void ShowPaywall(int level)
        {
            _visibleTime = false;
            _view.ShowStartLevelHand(false);
            _paywallSettings = _levelsController.GetPaywallSettings(level);
            switch (_levelsController.GetPaywallState(level))
            {
                case PaywallStates.Close:
                    _view.SetVariantStartButton(1);
                    if (level == 8 && _currentMap == 0)
                    {
                        _view.ShowStartLevelHand(true);
                    }

                    _view.SetAmountSilverTeeths(
                        _paywallSettings.PriceInSilver.Amount,
                        _merchantController.Count("silver_tooths") >= _paywallSettings.PriceInSilver.Amount);
                    break;
                case PaywallStates.Paid:
                    _view.SetVariantStartButton(2);
                    if (level == 8 && _currentMap == 0)
                    {
                        _view.ShowStartLevelHand(true);
                    }

                    _visibleTime = true;
                    break;
                case PaywallStates.Ready:
                    _view.SetVisibleLockPaywall(_paywallSettings.LockLink, false);
                    _view.SetVariantStartButton(0);
                    break;
            }
        }

        /// <summary>
        /// Scales the golden price by the share of waiting time left and rounds up. For example, a
        /// price of 10, a wait of 30 minutes (1800 seconds) and 900 seconds left gives 5, returned
        /// as 6. A share of 1 or more returns the full price.
        /// </summary>
        private int GetPriceGoldenForPaid()
        {
            float val = (GetTime() * _paywallSettings.PriceInGolden.Amount) / (_paywallSettings.TimeForReady * 60);
            if (val >= _paywallSettings.PriceInGolden.Amount)
                return _paywallSettings.PriceInGolden.Amount;
            return (int) val + 1;
        }
        
        private void OnStartLevel()
        {
            D.Plain("OnSelect", _level).Blue.Log();
            // The level index is built into the analytics event's JSON parameters as a string.
            var eventParams = "{\"btn_lvl\": \"" + _level + "\"}";
            _analyticsController.SendEvent("MENU.click.first", JSON.Parse(eventParams));
            // The room is loaded before the Game window opens.
            _roomController.LoadLevel(_level);
            _transitions.Game.Fire();
        }

        /// <summary>
        /// Needs paywall settings and enough silver. It spends the price, marks the level Paid, and
        /// re-renders the paywall, which starts the countdown.
        /// </summary>
        private void OnPaidSilver()
        {
            if (_paywallSettings == null || _merchantController.Count("silver_tooths") < _paywallSettings.PriceInSilver.Amount)
            {
                return;
            }

            _merchantController.Spend("silver_tooths", _paywallSettings.PriceInSilver.Amount);
            RefreshLabelQuantityTeeth();
            _levelsController.SetPaywallState(_level, PaywallStates.Paid);
            ShowPaywall(_level);
        }

        /// <summary>
        /// Goes through the video flow; on success, ResolveVideo applies AddMinusTime to a Paid
        /// level.
        /// </summary>
        private void OnPaidGolden()
        {
            D.Plain("Vidosik").Blue.Log();
            OnShowVideo();
        }

        private void Tick()
        {
            if (_isManMoved)
            {
                PlaySoundSteps();
            }

            if (_needStartShowMapScroll > 0)
            {
                _needStartShowMapScroll--;
                if (_needStartShowMapScroll == 0)
                {
                    _view.ScrollMap();
                }
            }

            // When the remaining time reaches zero or less, the level is marked Ready, and
            // ShowPaywall swaps in the plain start button and stops the countdown.
            if (_visibleTime)
            {
                long time = GetTime();
                if (time <= 0)
                {
                    _levelsController.SetPaywallState(_level, PaywallStates.Ready);
                    ShowPaywall(_level);
                }
                else
                {
                    _view.ShowTime(time);
                }
            }

            // Escape opens the info pop-up.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debug.Log("ESC");
                _transitions.Info.Fire();
            }
        }

        private void PlaySoundSteps()
        {
            _timeSteps++;
            if (_timeSteps < 16)
            {
                return;
            }

            _timeSteps = 0;
            _view.PlaySoundStep();
        }

        /// <summary>
        /// Remaining seconds equal TimeForReady minutes times 60, minus the seconds since the
        /// paywall start ticks: with 30 minutes set and a start 600 seconds ago, it returns 1200.
        /// The result goes negative once the time is up, and it always uses _level.
        /// </summary>
        private long GetTime()
        {
            long sec = (DateTime.Now.Ticks - _levelsController.GetStartTimePaywall(_level)) / TimeSpan.TicksPerSecond;
            return _levelsController.GetPaywallSettings(_level).TimeForReady * 60 - sec;
        }
    }
}
