/*
 * Hint window for the current level, with four slots: three hints and, last, a level skip, each
 * unlocked by a rewarded video. The slot index and per-slot unlocked flags persist in PlayerPrefs
 * under CurrentTip and TipsShow0 to TipsShow3 when the window closes, and they are restored on
 * Listen. An absent CurrentTip or a value of -1 means starting afresh. Analytics events named
 * GAME.level.hint are sent when the window first opens for a new room and on each video request.
 */
using System;
using Advertising;
using Advertising.Enums;
using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Interfaces;
using Extra.Acme.Gui.Signals;
using Plugins.Extensions.Zenject.Source.Usage;
using Obneria.Gameplay;
using Obneria.Ui;
using Obneria.Ux;
using UnityEngine;
using Acme.Localization.Controllers;
using Analytics;
using SimpleJSON;

namespace Obneria.Ux
{
    
    
    public class Tips : UxManager
    {
        private readonly Ui.Tips _view;
        private readonly LocalizationManager _localization;
        private readonly RoomController _roomController;
        private readonly AdvertiseManager _adSdk;
        private readonly Transitions _transitions;
        private readonly AnalyticsController _analyticsController;
        /// <summary>
        /// Room index for which the view was last reset; Listen compares it with the current room.
        /// </summary>
        private int _level;
        /// <summary>
        /// True between Listen and Unlisten; nothing shown here reads it.
        /// </summary>
        private bool _listened;
        /// <summary>
        /// Slot shown now, from 0 to 3, where 3 is the level-skip slot.
        /// </summary>
        private int _currentTip;
        /// <summary>
        /// One flag per slot, set true once that slot's video has been watched; InitTips gives it
        /// length 4.
        /// </summary>
        private bool[] _tipsShow;

        public Tips(Ui.Tips view, LocalizationManager localization, RoomController roomController, AdvertiseManager adSdk, Transitions transitions, AnalyticsController analyticsController) : base(view)
        {
            _view = view;
            _localization = localization;
            _roomController = roomController;
            _adSdk = adSdk;
            _transitions = transitions;
            _analyticsController = analyticsController;
        }

        /// <summary>
        /// Writes the slot index and a 1 or 0 per flag; this needs _tipsShow to exist, which
        /// LoadCurrentTips in Listen ensures.
        /// </summary>
        private void SaveCurrentTips()
        {
            PlayerPrefs.SetInt("CurrentTip", _currentTip);
            
            for (int i = 0; i < _tipsShow.Length; i++) PlayerPrefs.SetInt("TipsShow" + i, _tipsShow[i] ? 1 : 0);
        }
        
        /// <summary>
        /// Always resets to slot 0 with no flags first, then overrides them only from a stored
        /// index other than -1; for example, CurrentTip=1 and TipsShow0=1 restore slot 1 with the
        /// first hint unlocked.
        /// </summary>
        private void LoadCurrentTips()
        {
            InitTips();
            if(PlayerPrefs.HasKey("CurrentTip") && PlayerPrefs.GetInt("CurrentTip") != -1)
            {
                _currentTip = PlayerPrefs.GetInt("CurrentTip");
                // A missing TipsShow key reads as 0 and so as locked.
                for (int i = 0; i < _tipsShow.Length; i++) _tipsShow[i] = PlayerPrefs.GetInt("TipsShow" + i) == 1;
            }
            
        }

        public override void Listen()
        {
            _listened = true;
            _view.Listen(OnGetTip, OnClose, OnNoInet, OnPreviousTip, OnNextTip);

            LoadCurrentTips();
            RefreshLabel();
            // Nothing stored (each level load clears it): the view starts afresh on the same
            // level too.
            if (!PlayerPrefs.HasKey("CurrentTip") || PlayerPrefs.GetInt("CurrentTip") == -1) _view.Reset();
            
            // Reopening in the same room keeps the view; a new room records the index, resets the
            // view and sends the "open" event, because -1 falls to the default branch.
            if(_level == _roomController.CurrentRoomIndex) return;

            _level = _roomController.CurrentRoomIndex;
            _view.Reset();
            AppmetricaSendAction(-1);
        }
        private void InitTips()
        {
            _currentTip = 0;
            // A new bool[4] already holds four false values.
            _tipsShow = new bool[4];
            _tipsShow.Initialize();
        }
        
        private void OnClose()
        {
            // Progress is saved before returning to the game, so reopening in the same room
            // resumes at the saved slot.
            SaveCurrentTips();
            _view.ShowNoInet(false);
            _view.ShowVideoLoading(false);
            _transitions.Game.Fire();
        }
        
        private void OnNoInet()
        {
            _view.ShowNoInet(false);
        }

        public override void Unlisten()
        {
            Debug.Log("[Ux.Tips] Unlisten");
            _listened = false;
            base.Unlisten();
        }

        /// <summary>
        /// The analytics event is sent before ad readiness is checked, so it goes out even when no
        /// video is ready and nothing else happens.
        /// </summary>
        private void OnGetTip()
        {
            D.Log("Get Tip");
            AppmetricaSendAction(_currentTip);

            if (_adSdk.Controller.Video().IsReady())
            {
                _view.ShowVideoLoading(true);
                _adSdk.Controller.Video().Show(x => {
                    ResolveVideo(x);
                });
            }
        }

        /// <summary>
        /// Any number from 0 to 3 yields a video event carrying _currentTip+1; any other number
        /// yields an open event. For room index 4 and slot 1 the line is
        /// {"Level_number":{"005":{"video":"2"}}}, and the open form is
        /// {"Level_number":{"005":"open"}}.
        /// </summary>
        private void AppmetricaSendAction(int number)
        {
            string line;
            switch (number)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    line = "{\"Level_number\""+":{\""+(_roomController.CurrentRoomIndex+1).ToString("d3")+"\""+":{\"video\":\""+(_currentTip+1)+"\"}}}";
                    break;
                default:
                    line = "{\"Level_number\""+":{\""+(_roomController.CurrentRoomIndex+1).ToString("d3")+"\""+":\"open\"}}";
                    break;
            }
            _analyticsController.SendEvent("GAME.level.hint", SimpleJSON.JSONNode.Parse(line));
            Debug.Log("!!!!SEND EVEND!!!!");
            Debug.Log("GAME.level.hint,"+line);
        }

        /// <summary>
        /// The loading indicator is hidden first whatever the result; any failure result shows the
        /// no-internet panel, and an unknown value throws.
        /// </summary>
        private void ResolveVideo(Result result)
        {
            _view.ShowVideoLoading(false);
            switch(result) {
            case Result.Success:
                D.Log("Show Tip");
                // A success on slot 3 skips the level; on slots 0 to 2 it unlocks the slot, shows
                // its hint and refreshes the labels.
                if (_currentTip == 3)
                {
                    OnSkip();
                }
                else
                {
                    _tipsShow[_currentTip] = true;
                    OnShowTip();
                    RefreshLabel();
                }
                break;
            case Result.NoInternet:
                D.Log("NO INTERNET!!!");
                _view.ShowNoInet(true);
                break;
            case Result.NoAdvertise:
                D.Log("NoAdvertise!!!");
                _view.ShowNoInet(true);
                break;
            case Result.Fail:
                D.Log("Fail!!!");
                _view.ShowNoInet(true);
                break;
            case Result.GlobalError:
                D.Log("GlobalError!!!");
                _view.ShowNoInet(true);
                break;
            default:
                throw new ArgumentOutOfRangeException("result", result, null);
            }        
        }

        /// <summary>
        /// The game window is fired before the level is completed.
        /// </summary>
        private void OnSkip()
        {
            _transitions.Game.Fire();
            _roomController.CompleteLevel(false);
        }

        /// <summary>
        /// This is a no-op at slot 0; moving back shows the slot's hint without checking its flag
        /// and clears both panels.
        /// </summary>
        private void OnPreviousTip()
        {
            if (_currentTip < 1) return;
            _currentTip--;
            OnShowTip();
            RefreshLabel();
            _view.ShowNoInet(false);
            _view.ShowVideoLoading(false);
        }

        /// <summary>
        /// Advancing is blocked at slot 3 or while the current slot is locked. After the step an
        /// unlocked slot shows its hint, locked slot 3 offers the skip, and any other locked slot
        /// offers Get Tip.
        /// </summary>
        private void OnNextTip()
        {
            if (_currentTip == 3) return;
            if (!_tipsShow[_currentTip]) return;
            _currentTip++;
            if (_tipsShow[_currentTip])
            {
                OnShowTip();
            }
            else
            {
                D.Log("Current Tip=", _currentTip);
                if (_currentTip == 3) _view.ShowSkipLevel(_localization.Get("Tips", "SkipLevel"));
                else _view.ShowGetTip();
            }
            RefreshLabel();
        }

        private void RefreshLabel()
        {
            _view.SetTipNumber(_localization.Get("Tips", "Get"), _currentTip, _tipsShow);
            // At slot 2 the next button reads SkipLevel, because the slot after it is the skip
            // slot.
            if(_currentTip == 2) _view.SetLabelNextTip(_localization.Get("Tips", "SkipLevel"));
            else _view.SetLabelNextTip(_localization.Get("Tips", "Next"));
        }
        
        /// <summary>
        /// The hint key is the level name plus "_" and the slot number from 1, so slot 0 uses
        /// suffix "_1". When the localized value is "TipPicture", picture CurrentRoomIndex-10 is
        /// shown instead; room 12 gives picture 2.
        /// </summary>
        private void OnShowTip()
        {
            D.Log("Подсказка", _roomController.GetLeveName+"_"+(_currentTip+1));
            if (_localization.Get("Hint", _roomController.GetLeveName+"_"+(_currentTip+1)) == "TipPicture")
            {
                D.Log("picture=", _roomController.CurrentRoomIndex-10);
                _view.ShowPictureTip(_roomController.CurrentRoomIndex-10);
            }
            else
            {
                _view.ShowTip(_localization.Get("Hint", _roomController.GetLeveName+"_"+(_currentTip+1)));
            }
        }                       
        
        /// <summary>
        /// Unlike the other windows' Transitions, the Game field here is not readonly.
        /// </summary>
        [Serializable]
        public class Transitions
        {
            public OpenSignal<Game> Game;

            [Inject]
            public Transitions(WindowManager window)
            {
                Game = window.Window<Game>();
            }
        }
    }
}
