/*
 * Drives the level loop. LoadLevel tears down the current room, builds the next RoomScene prefab
 * through RoomFactory, hands it the background and CompleteLevel as its end callback, and fades
 * in. When the room finishes it calls CompleteLevel, which records the result, may show an
 * interstitial, sends analytics, fades out and opens the map. _currentRoomIndex is the shared
 * position, and GetNextLevel, RestartLevel and LoadCurrentLevel all end in LoadLevel. The highest
 * index reached is kept in PlayerPrefs as MaxLevel, and a per-session completion counter decides
 * when ads and cross-promotion are due.
 */
using System;
using Acme.LocalNotification;
using Advertising;
using Analytics;
using Extra.Acme;
using Extra.Acme.Gui.Controllers;
using Plugins.Extensions.Zenject.Source.Main;
using Plugins.Extensions.Zenject.Source.Usage;
using Extra.Acme.Gui.Signals;
using Extra.AudioManagers;
using Extra.Backpack.Controllers;
using Obneria.Ux;
using Obneria.Signals;
using Obneria.Settings;
using Obneria.Gameplay.Levels;
using Obneria.Ux.Map;
using SimpleJSON;
using UnityEngine;

namespace Obneria.Gameplay
{
    public class RoomController : MonoBehaviour
    {
        #region VARIABLES

        [SerializeField] private AudioClip _levelSwapSound;
        [SerializeField] private AudioClip _korridor;
        [SerializeField] private AudioClip _doorClosed;
        [SerializeField] private Widgets.Fade _fade;

        [SerializeField] private bool _debug;
        /// <summary>
        /// Read only when _debug is set.
        /// </summary>
        [SerializeField] private int _startRoom;

        private RoomsData _roomsData;

        /// <summary>
        /// Counts FixedUpdate ticks since the last LoadLevel, not seconds.
        /// </summary>
        [HideInInspector] public int TimeInLevel;
        #endregion

        public const string MaxLevelKey = "maxOpenedLevel";

        [ContextMenu("Clear Prefs Save")]
        private void ClearPrefs()
        {
        }

        public RoomScene CurrentRoom
        {
            get;
            private set;
        }

        /// <summary>
        /// Each access goes straight to PlayerPrefs; nothing is cached in a field.
        /// </summary>
        public int MaxLevel
        {
            get => PlayerPrefs.GetInt(MaxLevelKey);
            private set => PlayerPrefs.SetInt(MaxLevelKey, value);
        }

        [Inject]
        public void InjectDependencies(Transitions transitions, RoomFactory factory, QuestSignal.LevelEnd levelEnd, QuestSignal.LevelStart levelStart, StackContainer inventory, 
                                       AdvertiseManager advertiseController, AudioPlayer audioPlayer, RoomsData roomsData, LocalNotificationsManager localNotificationsManager,
                                       AnalyticsController analyticsController, LevelsController levelsController, CrossPromoManager crossPromoManager, CrossPromoManagerDoors2 crossPromoManagerDoors2)
        {
            _levelsController = levelsController;
            _advertiseController = advertiseController;
            _factory = factory;
            _transitions = transitions;
            _inventory = inventory;
            _levelStart = levelStart;
            _levelEnd = levelEnd;
            _audioPlayer = audioPlayer;
            // The background is looked up among this object's children, so a RoomBackground must
            // sit below the controller in the hierarchy.
            _background = GetComponentInChildren<RoomBackground>();
            _roomsData = roomsData;
            _localNotificationsManager = localNotificationsManager;
            _analyticsController = analyticsController;
            _crossPromoManager = crossPromoManager;
            _crossPromoManagerDoors2 = crossPromoManagerDoors2;

            if (!PlayerPrefs.HasKey(MaxLevelKey))
            {
                MaxLevel = 0;
            }
            
            if (_debug)
            {
                // Offset by one because GetNextLevel increments before it loads: _startRoom = 4
                // stores 3, and the first GetNextLevel loads room 4.
                _currentRoomIndex = _startRoom - 1;
            }            
        }
        #region NEXT LEVEL

        public void GetNextLevel()
        {
            _currentRoomIndex++;
            LoadLevel(_currentRoomIndex);
        }

        public void LoadLevel(int index)
        {
            // Schedules the reminder notification again on every load; CompleteLevel cancels it.
            SendPushLevel(index);

            ClearCurrentTips();

            // Only logs here. _levelCounter was already incremented by the CompleteLevel that led
            // to this load.
            if (NeedShowAdv())
            {
                D.Plain("Preload FullScreen").Blue.Bold.Log();
            }
            // Resets the per-level action log that HandheldLamp and QuestButton put into
            // analytics. The entry "000" is the fallback step, and the label is one-based with
            // three digits, so index 4 becomes "005".
            ActionList.Instance._listTrueAction.Clear();
            ActionList.Instance._listTrueAction.Add("000");
            ActionList.Instance._numberlevel = (index + 1).ToString("d3");

            // Start time that CompleteLevel subtracts to get the level duration.
            localTime = DateTime.Now;

            // The analytics number comes from LevelsController's mapping of the index, not from
            // the raw index.
            int newIndex = _levelsController.GetLevelNumber(index) + 1;

            string event_json = "{\"Level_number\":\"" + newIndex.ToString("d3") + "\"}";
            _analyticsController.SendEvent("GAME.level.start", JSONNode.Parse(event_json));
            
            D.Plain("GAME.level.start -- { \"" + newIndex.ToString("d3") + "\"}").Red.Log();

            // LevelEnd fires before the old room is destroyed. It also fires on the first load,
            // when there is no room yet.
            DestroyCurrentLevel();

            // Empties the inventory so that items do not carry over into the next room.
            _inventory.RemoveAll();

            RoomScene level = _roomsData.GetLevel(index);
            
            // Read right after GetLevel(index) and cached for the IsStudyRoom and
            // IndexOrdinaryRoom properties.
            _isStudyRoom = _roomsData.IsStudyRoom;

            _ordinaryRoom = _roomsData.OrdinaryRoom;
            
            // The corridor starts hidden in every room; QuestButton.SetLocked reveals it when a
            // door is unlocked.
            GetBackground().Korridor.gameObject.SetActive(false);

            TimeInLevel = 0;

            CurrentRoom = _factory.Create(level);
            // The new room gets CompleteLevel as its end callback, so RoomScene.EndLevel leads
            // back into this controller.
            CurrentRoom.Load(_background, CompleteLevel);

            D.Log("name=", level.name);
            _levelName = level.name;
            
            _levelStart.Fire();
            // GetNextLevel has already set this index; assigning it here matters when LoadLevel is
            // called directly.
            _currentRoomIndex = index;
            
            _fade.FadeIn(() =>
            {
            });

            // MaxLevel only grows: loading index 2 while MaxLevel is 5 leaves it at 5.
            if (_currentRoomIndex <= MaxLevel) 
                return;

            MaxLevel = _currentRoomIndex;
        }

        private void ClearCurrentTips()
        {
            PlayerPrefs.SetInt("CurrentTip", -1);
        }

        public void SendPushLevel(int index)
        {
            const int hour = 17;

            TimeSpan time_day = new TimeSpan(hour, 00, 0);

            TimeSpan hours_day = new TimeSpan(24, 0, 0);
            TimeSpan time_hour = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

            // This is the time until 17:00 on the following day. At 10:00 it is 14 h + 17 h = 31
            // h, and at 20:00 it is 4 h + 17 h = 21 h, so the target is always the next day, even
            // before 17:00.
            TimeSpan res = (hours_day - time_hour) + time_day;

            _localNotificationsManager.Level1_SendNotification((long)res.TotalSeconds);

            D.Log("-------------Послали Пуш!--------");
        }

        public void LoadCurrentLevel()
        {
            LoadLevel(_currentRoomIndex);
        }

        /// <summary>
        /// Unlike DestroyCurrentLevel, this fires no LevelEnd and leaves CurrentRoom set.
        /// </summary>
        public void ResetRoom()
        {
            if (CurrentRoom != null && CurrentRoom.gameObject != null)
            {
                Destroy(CurrentRoom.gameObject);
            }
        }

        private void DestroyCurrentLevel()
        {
            _levelEnd.Fire();

            if (CurrentRoom != null)
            {
                Destroy(CurrentRoom.gameObject);
            }
        }
        #endregion

        #region RESTART LEVEL

        /// <summary>
        /// The decrement cancels the increment in GetNextLevel, so the same index is loaded again
        /// after the fade-out.
        /// </summary>
        public void RestartLevel()
        {
            _currentRoomIndex--;

            _fade.FadeOut(GetNextLevel);
        }
        #endregion

        #region COMPLETE LEVEL

        private int _levelCounter;

        /// <summary>
        /// showAdv is true for a normal completion and false for a skip. False also rules out the
        /// interstitial.
        /// </summary>
        public void CompleteLevel(bool showAdv)
        {
            // Counts completions in this session only; it is never persisted.
            _levelCounter++;

            D.Log("Complete leve", _currentRoomIndex);                        
            
            if (showAdv)
            {
                LevelsCheck.SetNormalComplete(_currentRoomIndex);
            }
            else
            {
                LevelsCheck.SetSkipComplete(_currentRoomIndex);
            }

            if (NeedShowAdv() && showAdv)
            {
                D.Plain("Show FullScreen").Blue.Bold.Log();
                // The interstitial is shown only if it is already loaded, and its result callback
                // is ignored.
                if (_advertiseController.Controller.Interstitial().IsReady())
                {
                    _advertiseController.Controller.Interstitial().Show(x => { });
                }
            }

            // Abs makes the result independent of the order of subtraction; the value is rounded
            // to whole seconds.
            _levelTime = Math.Round(Math.Abs(localTime.Subtract(DateTime.Now).TotalSeconds), 0);

            // Rounds down to tens of seconds: 47 s becomes 40.
            int time = (int)(_levelTime / 10) * 10;
            D.Log("time " + time);

            int newIndex = _levelsController.GetLevelNumber(_currentRoomIndex) + 1;
            
            // Nests the duration under the level number, for example
            // {"Level_number":{"005":"40"}}.
            string event_json = "{\"Level_number\":{\"" + newIndex.ToString("d3") + "\":\"" + time + "\"}}";


            _analyticsController.SendEvent("GAME.level.complete", JSONNode.Parse(event_json));
            
            D.Plain("GAME.level.complete -- { \"" + newIndex + "\"}").Red.Log();

            // Cancels the pending reminder; the next LoadLevel schedules a new one.
            _localNotificationsManager.CancelLevelNotif();

            
            _audioPlayer.Play(_levelSwapSound);

            D.Plain("Current room=", _currentRoomIndex).Red.Log();
            
            _levelsController.NextLevel(_currentRoomIndex);

            // The next level is not loaded here; after the fade-out, Check only opens the map
            // window.
            _fade.FadeOut(Check);
        }

        private void Check()
        {
            // Passes the cross-promo flag to the map window as its argument.
            _transitions.Map.Fire(NeedShowCrossPromo());
        }

        /// <summary>
        /// True on the 3rd, 6th, 9th, 12th and 18th completion but not on the 15th. False at 0
        /// because 0 % 5 is 0.
        /// </summary>
        private bool NeedShowAdv()
        {
            return _levelCounter % 3 == 0 && _levelCounter % 5 != 0;
        }

        private bool NeedShowCrossPromo()
        {
            // True on the 5th, 10th, 20th and 25th completion, skipping the 15th, so this flag and
            // the ad flag are never both true.
            return _levelCounter % 5 == 0 && _levelCounter % 3 != 0;
        }
        #endregion

        #region Other

        /// <summary>
        /// Resumes from MaxLevel. LoadCurrentLevel then reloads that room, whereas GetNextLevel
        /// would move past it. Debug runs keep the _startRoom offset.
        /// </summary>
        public void SetStartLevel()
        {
            if (!_debug)
            {
                _currentRoomIndex = MaxLevel;
            }
        }
        
        public void EnableLevel(bool state)
        {
            CurrentRoom.gameObject.SetActive(state);
        }

        private void FixedUpdate()
        {
            TimeInLevel++;
        }
        #endregion

        public int CurrentRoomIndex
        {
            get { return _currentRoomIndex; }
        }

        public bool IsStudyRoom
        {
            get { return _isStudyRoom; }
        }

        public int IndexOrdinaryRoom
        {
            get { return _ordinaryRoom; }
        }

        public int GetAmountOrdinary
        {
            get { return _roomsData.GetAmountOrdinary(); }
        }

        public int GetLastLevel
        {
            get { return _roomsData.GetLastLevel(); }
        }

        public string GetLeveName
        {
            get { return _levelName; }
        }

        public RoomBackground GetBackground()
        {
            return _background;
        }

        public void PlaySoundKorridor()
        {
            _audioPlayer.Play(_korridor);
        }

        public void PlaySoundDoorClosed()
        {
            _audioPlayer.Play(_doorClosed);
        }
        
        /// <summary>
        /// Wraps the window signals so the controller can open the menu, or open the map with a
        /// bool argument.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<Menu> Menu;
            public readonly OpenSignal<MapUx, bool> Map;

            [Inject]
            public Transitions(WindowManager window)
            {
                Menu = window.Window<Menu>();
                Map = window.Window<MapUx, bool>();
            }
        }

        #region variable

        private Transitions _transitions;
        private StackContainer _inventory;
        private AudioPlayer _audioPlayer;
        private RoomFactory _factory;
        private RoomBackground _background;
        private QuestSignal.LevelStart _levelStart;
        private QuestSignal.LevelEnd _levelEnd;
        private AdvertiseManager _advertiseController;
        private LocalNotificationsManager _localNotificationsManager;
        private AnalyticsController _analyticsController;
        private CrossPromoManager _crossPromoManager;
        private CrossPromoManagerDoors2 _crossPromoManagerDoors2;

        private int _currentRoomIndex;
        private bool _isStudyRoom;
        private int _ordinaryRoom;
        private string _levelName;
        private LevelsController _levelsController;

        private double _levelTime;
        private DateTime localTime;
        #endregion
    }

    /// <summary>
    /// Builds room instances from prefabs under the GameRoom's transform.
    /// </summary>
    public class RoomFactory
    {
        private readonly DiContainer _container;
        private readonly GameRoom _parent;

        [Inject]
        public RoomFactory(DiContainer container, GameRoom parent)
        {
            _container = container;
            _parent = parent;
        }

        public RoomScene Create(RoomScene roomScene)
        {
            // Instantiating through the DiContainer lets Zenject inject the new room's components,
            // such as QuestButton.Construct.
            return _container.InstantiatePrefab(roomScene, _parent.transform)
                .GetComponent<RoomScene>();
        }
    }
}
