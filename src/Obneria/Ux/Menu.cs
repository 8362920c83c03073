/*
 * Drives the main menu window. On Listen it first runs Init, which handles first-launch setup and
 * the daily present, then shows the bottom banner. It then either wires the menu buttons or sends
 * the player straight to the map when level 0 is not ready to play. When the room controller
 * reports a max level above 1, it counts the launch, relabels the start button as continue and may
 * show an interstitial. Starting a game picks an analytics label from the same max-level test,
 * sets the start level, sends the event and opens the game window, which the nested Transitions
 * resolves from the WindowManager.
 */
using System;
using Advertising;
using Advertising.Enums;
using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Interfaces;
using Extra.Acme.Gui.Signals;
using Extra.AudioManagers;
using Plugins.Extensions.Zenject.Source.Usage;
using Obneria.Gameplay;
using Obneria.Gameplay.Levels;
using Obneria.Ux.Map;
using Obneria.Ux.Map.DailyPresents;
using UnityEngine;
using Acme.DataService.Interfaces;
using Acme.Localization.Controllers;
using Acme.Merchant;
using Acme.Quests;
using Analytics;
using SimpleJSON;
using UI;




namespace Obneria.Ux
{
    
    
    /// <summary>
    /// Built by injection; the base class receives the view, and this class keeps its own typed
    /// reference for the menu-specific calls.
    /// </summary>
    public sealed class Menu : UxManager
    {
        private readonly Transitions _transitions;
        private readonly Ui.Menu _view;
        private readonly AdvertiseManager _banners;
        private readonly LocalizationManager _localizationManager;
        private readonly RoomController _roomController;
        private readonly MerchantInventory _inventory;
        private readonly LevelsController _levelsController;
        private readonly IDataService _dataService;
        private readonly QuestManager _questManager;
        private readonly DailyPresent _dailyPresent;
        private readonly CrossPromoManager _crossPromoManager;
        private readonly AnalyticsController _analyticsController;
        /// <summary>
        /// Set to true in Init only when no FirstLaunch key is stored; otherwise it stays false.
        /// </summary>
        private bool _firstLaunch;

        [Inject]
        public Menu(
            Transitions transitions, 
            Ui.Menu view,
            AdvertiseManager banners,
            MusicPlayer player,
            LocalizationManager localizationManager,
            RoomController roomController,
            MerchantInventory inventory, 
            LevelsController levelsController,
            IDataService dataService,
            QuestManager questManager, 
            DailyPresent dailyPresent,
            CrossPromoManager crossPromoManager,
            AnalyticsController analyticsController)
            : base(view)
        {
            _transitions = transitions;
            _view = view;
            _banners = banners;
            _localizationManager = localizationManager;
            _roomController = roomController;
            _inventory = inventory;
            _levelsController = levelsController;
            _dataService = dataService;
            _questManager = questManager;
            _dailyPresent = dailyPresent;
            _crossPromoManager = crossPromoManager;
            _analyticsController = analyticsController;
            
            // The music player is not stored; playback starts as soon as the menu is constructed.
            player.Play();
        }

        public override void Listen()
        {
            // With no "manpos" preference only a log line is written here; nothing else depends on
            // this check.
            if (!PlayerPrefs.HasKey("manpos"))
            {
                D.Log("DELETE ALLLLLLL!!!!");
            }

            // Init runs before the buttons are wired, so the first-launch grant and the daily
            // present are set up before any click can start a game.
            Init();
            _banners.Controller.Banner().Show(BannerPosition.HorizontalBottomCenter);

            // Buttons are wired only when level index 0 is ReadyToPlay, with OnStartGame passed
            // for two of the slots; any other state hands control to the map window at once.
            if (_levelsController.GetLevelState(0) == LevelStates.ReadyToPlay)
            {
                _view.Listen(OnStartGame, OnLevels, _transitions.Map.Fire, OnStartGame);
            }
            else
            {
                _transitions.Map.Fire();
            }
            
            // MaxLevel above 1 is treated as existing progress: with MaxLevel 3 the launch is
            // counted, the label becomes Continue and an interstitial is tried; with MaxLevel 1
            // the label is Play.
            if (_roomController.MaxLevel > 1)
            {
                // LaunchCount defaults to 0 when absent, so the first counted launch stores 1;
                // launches without progress are not counted.
                _dataService.SetInt("LaunchCount", _dataService.GetInt("LaunchCount", 0) + 1);
                _view.ChangeTextStartGame(_localizationManager.Get("Pause", "Continue").ToUpper());
                
                // The interstitial is shown only if already loaded, and its result callback does
                // nothing.
                if (_banners.Controller.Interstitial().IsReady())
                {
                    _banners.Controller.Interstitial().Show(
                        (x) =>
                        {
                        });
                }
            }
            else
            {
                _view.ChangeTextStartGame(_localizationManager.Get("Menu", "Play").ToUpper());
            }
        }

        private void Init()
        {
            // The FirstLaunch key is written on the first run, so this block runs once per saved
            // data set.
            if (!_dataService.Has("FirstLaunch"))
            {
                _firstLaunch = true;
                D.Log("First launch");
                _dataService.SetBool("FirstLaunch", true);
                
                // The first launch grants 10 of the inventory item found under "silver_tooths".
                _inventory.Set(_inventory.Find("silver_tooths"), 10);

                // Save persists both the FirstLaunch flag and the inventory grant together.
                _dataService.Save();

            }

            // Load runs before Define, so Define works on the stored daily-present state.
            _dailyPresent.Load();
            _dailyPresent.Define();
        }
        
        private void OnStartGame()
        {
            string json;
            // The label is chosen from MaxLevel before SetStartLevel runs, as the button text set
            // in Listen is.
            if (_roomController.MaxLevel > 1)
            {
                json = @"{""btn_new"": ""Click Continue Game""}";
            }
            else
            {
                json = @"{""btn_new"": ""Click New Game""}";
            }
            // SetStartLevel runs after the label is chosen, so a change to MaxLevel cannot alter
            // which label is sent.
            _roomController.SetStartLevel();
            _analyticsController.SendEvent("MENU.click.first", JSON.Parse(json));
            
            D.Log(json);
            // The game window opens only after the start level is set and the event is sent.
            _transitions.Game.Fire();
        }

        private void OnLevels()
        {
            _transitions.Levels.Fire();
        }

        /// <summary>
        /// Resolves each target window once from the WindowManager; Fire on a signal opens that
        /// window.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<Game> Game;
            public readonly OpenSignal<MapUx> Map;
            public readonly OpenSignal<Levels> Levels;
            public readonly OpenSignal<CrossPromoUx> CP;
            public readonly OpenSignal<CrossPromoDoorsUx> CPDoors;

            [Inject]
            public Transitions(WindowManager window)
            {
                Game = window.Window<Game>();
                Map = window.Window<MapUx>();
                Levels = window.Window<Levels>();
                CP = window.Window<CrossPromoUx>();
                CPDoors = window.Window<CrossPromoDoorsUx>();
            }
        }
    }
}
