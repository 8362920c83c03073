/*
 * Pause window controller: Listen wires restart, skip, resume, menu and the music and sound
 * toggles. It labels the skip button by whether the current room is the last level and syncs the
 * toggles with the volumes. Skipping plays a rewarded video when one is ready, and ResolveVideo
 * completes the level on success or shows an error label otherwise. Restart and menu reset room
 * state through RoomController before firing the game or menu transition.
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
using Acme.Localization.Controllers;
using UI;
using UnityEngine;

namespace Obneria.Ux
{
    
    
    public class Pause : UxManager
    {
        private readonly Ui.Pause _view;
        private readonly Transitions _transitions;
        private readonly AudioPlayer _audio;
        private readonly MusicPlayer _music;
        private readonly AdvertiseManager _banners;
        private readonly RoomController _roomController;
        private readonly LocalizationManager _localizationManager;


        public Pause(Ui.Pause view, Transitions transitions, AudioPlayer audio, MusicPlayer music, AdvertiseManager banners, RoomController roomController, LocalizationManager localizationManager)
            : base(view)
        {
            _view = view;
            _transitions = transitions;
            _audio = audio;
            _music = music;
            _banners = banners;
            _roomController = roomController;
            _localizationManager = localizationManager;
        }


        public override void Listen()
        {
            _view.Listen(OnRestart, OnSkip, _transitions.Game.Fire, GoToMenu, OnMusic, OnSound);
            
            // Logs whether the current room index equals the last level index.
            D.Log("last", _roomController.CurrentRoomIndex == _roomController.GetLastLevel);

            // On any level but the last the skip button reads the SkipLevel text; on the last it
            // reads the LastLevel text.
            if (_roomController.CurrentRoomIndex != _roomController.GetLastLevel) _view.SetSkipText(_localizationManager.Get("Tips", "SkipLevel"));
            
            else _view.SetSkipText(_localizationManager.Get("Pause", "LastLevel"));

            // Toggles show on when their volume is above 0, with music before sound.
            _view.SetStatePlayers(_music.Volume > 0, _audio.Volume > 0);
        }

        /// <summary>
        /// A toggle maps to full volume 1 when on and 0 when off, so any earlier partial volume is
        /// lost.
        /// </summary>
        private void OnMusic(bool state)
        {
            _music.Volume = state ? 1f : 0;
        }
        
        private void OnSound(bool state)
        {
            _audio.Volume = state ? 1f : 0;
        }

        /// <summary>
        /// Does nothing when no rewarded video is ready; the label stays as it was.
        /// </summary>
        private void OnSkip()
        {
            //Block skip last level
            if (_roomController.CurrentRoomIndex == _roomController.GetLastLevel) return;
            
            D.Log("level", _roomController.CurrentRoomIndex);

            if (_banners.Controller.Video().IsReady())
            {
                // The Loading label stays until ResolveVideo replaces it with the result text.
                _view.SetSkipText(_localizationManager.Get("Tips", "Loading"));
                _banners.Controller.Video().Show(x => { 
                    ResolveVideo(x);
                });
            }
            
        }
        
        /// <summary>
        /// Success restores the SkipLevel label and completes the level; all four failure results
        /// show the same NoInet text; any other value throws.
        /// </summary>
        private void ResolveVideo(Result result)
        {

            switch(result) {
            case Result.Success:
                D.Log("Show Video");
                _view.SetSkipText(_localizationManager.Get("Tips","SkipLevel"));
                // Completes the level with false, the same call Tips uses for its skip slot.
                _roomController.CompleteLevel(false);
                break;
            case Result.NoInternet:
                D.Log("NO INTERNET!!!");
                _view.SetSkipText(_localizationManager.Get("Pause","NoInet"));
                break;
            case Result.NoAdvertise:
                D.Log("NoAdvertise!!!");
                _view.SetSkipText(_localizationManager.Get("Pause","NoInet"));
                break;
            case Result.Fail:
                D.Log("Fail!!!");
                _view.SetSkipText(_localizationManager.Get("Pause","NoInet"));
                break;
            case Result.GlobalError:
                D.Log("GlobalError!!!");
                _view.SetSkipText(_localizationManager.Get("Pause","NoInet"));
                break;
            default:
                throw new ArgumentOutOfRangeException("result", result, null);
            }        
        }

        private void OnRestart()
        {
            // The level is restarted before the game window opens again.
            _roomController.RestartLevel();
            _transitions.Game.Fire();
        }

        public override void Show()
        {
            // Only calls the base Show.
            base.Show();
        }

        public void GoToMenu()
        {
            // Room state is reset before the menu opens.
            _roomController.ResetRoom();
            _transitions.Menu.Fire();
        }
        
        /// <summary>
        /// Resolves the menu and game windows from the WindowManager once, at construction.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<Menu> Menu;
            public readonly OpenSignal<Game> Game;

            [Inject]
            public Transitions(WindowManager window)
            {
                Menu = window.Window<Menu>();
                Game = window.Window<Game>();
            }
        }
    }
}
