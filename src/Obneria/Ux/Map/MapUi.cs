/*
 * Drives the world map's view. A controller supplies every action and callback through one Listen
 * call, then paints the map through the setters. Slot buttons are made lazily as labelling calls
 * reach a slot index, placed one unit apart up _map's y axis, and each reports its index plus the
 * start level. The figure lives under _map, walks slot by slot with a tween, and its slot is
 * stored in PlayerPrefs per map. Panels are shown or hidden by toggling their parts' GameObjects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Extra.AudioManagers;
using Extra.Acme.Gui.Interfaces;
using Plugins.Extensions.NGUI.Scripts.UI;
using Plugins.Extensions.Zenject.Source.Usage;
using UnityEngine;
using Widgets.Buttons;

namespace Obneria.Ux.Map
{
    /// <summary>
    /// World map: one labelled slot button per level of the map (closed, open, completed or lock)
    /// and the figure walking between them; the teeth, gift, achievements and cross-promo buttons;
    /// the teeth, error, start-level and stairs panels.
    /// </summary>
    public class MapUi : Prefab
    {
        /// <summary>
        /// Seconds per one-slot step of the figure, so a walk of n slots takes n times this.
        /// </summary>
        private const float StepTime = 0.5f;

        [SerializeField] private UILabel _teeth;
        [SerializeField] private SimpleButton _plus;
        [SerializeField] private SimpleButton _present;
        [SerializeField] private GameObject _presentActive;
        [SerializeField] private SimpleButton _achiv;
        [SerializeField] private UILabel _achivCount;
        [SerializeField] private SimpleButton _crossPromo;
        [SerializeField] private UILabel _crossPromoText;
        [SerializeField] private SimpleButton _crossPromoDoors;
        [SerializeField] private UILabel _crossPromoDoorsText;
        [SerializeField] private SimpleButton _error;
        [SerializeField] private UILabel _errorText;
        [SerializeField] private SimpleButton _video;
        [SerializeField] private UILabel _videoText;
        [SerializeField] private SimpleButton _shop;
        [SerializeField] private SimpleButton _closeTeeth;
        [SerializeField] private UILabel _level;
        [SerializeField] private UILabel _stars;
        [SerializeField] private UILabel _award;
        [SerializeField] private SimpleButton _play;
        [SerializeField] private SimpleButton _paySilver;
        [SerializeField] private UILabel _silverPrice;
        [SerializeField] private SimpleButton _skip;
        [SerializeField] private UILabel _skipText;
        [SerializeField] private UILabel _time;
        [SerializeField] private GameObject _hand;
        [SerializeField] private SimpleButton _closeLevel;
        [SerializeField] private SimpleButton _go;
        [SerializeField] private SimpleButton _closeGo;
        [SerializeField] private Transform _map;
        [SerializeField] private Transform _man;
        [SerializeField] private AudioClip _giveTooth;
        [SerializeField] private AudioClip _step;
        /// <summary>
        /// Filled by injection; both sound methods play through it.
        /// </summary>
        [Inject] private AudioPlayer _audio;

        /// <summary>
        /// Labels of the slot buttons made so far on the current map, indexed by slot; Slot grows
        /// the list on demand.
        /// </summary>
        private readonly List<UILabel> _slots = new List<UILabel>();
        private int _mapIndex;
        private int _manPosition = -1;
        /// <summary>
        /// Largest slot given to SetLimitScroll; ScrollMap stops there.
        /// </summary>
        private int _scrollLimit;
        /// <summary>
        /// Global index of this map's slot 0, added to each slot a button reports.
        /// </summary>
        private int _startLevel;
        private Action<int> _onSelect;
        private Action _tick;
        /// <summary>
        /// Asked on resume only while the matching button is shown; true gives the reward.
        /// </summary>
        private Func<bool> _crossPromoCheck;
        private Func<bool> _crossPromoDoorsCheck;
        private Action _getReward;
        private Action _refreshTeeth;

        private void Awake()
        {
            // The figure walks in map space, so it scrolls with the slots.
            _man.SetParent(_map);
        }

        /// <summary>
        /// Binds each panel button to its action and stores the callbacks that slots, Update and
        /// the resume reward use later. The stairs panel starts hidden.
        /// </summary>
        public void Listen(Action onPlus, Action onPresent, Action onCloseError, Action onShowVideo, Action onVisitShop,
            Action onCloseTeeth, Action<int> onSelect, Action onStartLevel, Action onPaidSilver, Action onPaidGolden,
            Action onCloseStartLevel, Action onAchiv, Action tick, Action onGo, Action onCloseGo, Action onCrossPromo,
            Action onCrossPromoDoors, int startLevel, Func<bool> crossPromoCheck, Func<bool> crossPromoDoorsCheck,
            Action getReward, Action refreshTeeth)
        {
            _plus.Listen(onPlus);
            _present.Listen(onPresent);
            _error.Listen(onCloseError);
            _video.Listen(onShowVideo);
            _shop.Listen(onVisitShop);
            _closeTeeth.Listen(onCloseTeeth);
            _play.Listen(onStartLevel);
            _paySilver.Listen(onPaidSilver);
            _skip.Listen(onPaidGolden);
            _closeLevel.Listen(onCloseStartLevel);
            _achiv.Listen(onAchiv);
            _go.Listen(onGo);
            _closeGo.Listen(onCloseGo);
            _crossPromo.Listen(onCrossPromo);
            _crossPromoDoors.Listen(onCrossPromoDoors);
            _onSelect = onSelect;
            _startLevel = startLevel;
            _tick = tick;
            _crossPromoCheck = crossPromoCheck;
            _crossPromoDoorsCheck = crossPromoDoorsCheck;
            _getReward = getReward;
            _refreshTeeth = refreshTeeth;
            ShowStairsPanel(false);
        }

        /// <summary>
        /// Unbinds every SimpleButton under this object, hidden ones included. Dropping the select
        /// and tick callbacks makes slot presses and Update do nothing; the cross-promo callbacks
        /// are kept.
        /// </summary>
        public override void Unlisten()
        {
            foreach (var button in GetComponentsInChildren<SimpleButton>(true))
            {
                button.Unlisten();
            }

            _onSelect = null;
            _tick = null;
        }

        /// <summary>
        /// Clears the slots of the last map shown; the slots of this one are made as the calls
        /// reach them.
        /// </summary>
        public void InitialiazeMap(int map)
        {
            _mapIndex = map;
            // Each label shares its button's GameObject, so destroying it removes the button too.
            _slots.ForEach(slot => Destroy(slot.gameObject));
            _slots.Clear();
        }

        /// <summary>
        /// The figure's slot on this map; -1 until set or loaded.
        /// </summary>
        public int GetManPosition()
        {
            return _manPosition;
        }

        public void SetManPosition(int slot)
        {
            _manPosition = slot;
            // Place is in _map's space, so the figure stands on the slot's button however far the
            // map is scrolled.
            _man.localPosition = Place(slot);
        }

        public void SaveManPosition()
        {
            // Written to disk at once so the position survives a quit.
            PlayerPrefs.SetInt(ManKey(), _manPosition);
            PlayerPrefs.Save();
        }

        public bool LoadManPositon()
        {
            if (!PlayerPrefs.HasKey(ManKey()))
            {
                return false;
            }

            // A stored slot also moves the figure; returning false leaves _manPosition and the
            // figure as they were.
            SetManPosition(PlayerPrefs.GetInt(ManKey()));
            return true;
        }

        /// <summary>
        /// Walks the figure one slot at a time, facing back when it walks back.
        /// </summary>
        public void MoveMan(int from, int to, Action onMoved)
        {
            if (from == to)
            {
                onMoved();
                return;
            }

            // Faces 180 degrees round y when walking to a lower slot, e.g. from 5 to 2; that
            // facing stays after arrival until SetManRotate resets it.
            _man.localRotation = Quaternion.Euler(0, to < from ? 180 : 0, 0);
            var next = from + Math.Sign(to - from);
            // Each step tweens one slot and recurses on completion, so a walk from 2 to 5 makes
            // three half-second steps and calls onMoved once, at 5.
            _man.DOLocalMove(Place(next), StepTime).OnComplete(() => MoveMan(next, to, onMoved));
        }

        public void SetManRotate()
        {
            _man.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// Brings the figure's slot to the middle, but never past the farthest slot open.
        /// </summary>
        public void ScrollMap()
        {
            // Moves the map down by the figure's slot so that slot sits at the map's origin; e.g.
            // figure at 7 with limit 4 puts the map at y -4.
            _map.localPosition = Place(-Mathf.Min(_manPosition, _scrollLimit));
        }

        public void SetLimitScroll(List<int> slots)
        {
            // Max throws on an empty list, so at least one slot must be given.
            _scrollLimit = slots.Max();
        }

        public void ShowWarShadow(int slot, bool show)
        {
            // Asking for a slot not made yet creates it and every slot before it.
            Slot(slot).text = show ? "closed" : "open";
        }

        public void ShowComletedLevelShadow(int slot, bool show)
        {
            // False leaves the label unchanged.
            if (show)
            {
                Slot(slot).text = "completed";
            }
        }

        public void ShowTransitions(int slot)
        {
            Slot(slot).text = "open";
        }

        public void SetVisibleLockPaywall(int slot, bool visible)
        {
            Slot(slot).text = visible ? "lock" : "open";
        }

        public void ShowStartLevelPanel(string title, bool show)
        {
            _level.text = title;
            ShowStartLevelPanel(show);
        }

        public void ShowStartLevelPanel(bool show)
        {
            // Hiding also resets the start button to no variant and hides the hand, so nothing
            // from the last level shows on the next opening.
            Show(show, _level, _stars, _award, _closeLevel);
            if (!show)
            {
                SetVariantStartButton(-1);
                ShowStartLevelHand(false);
            }
        }

        public void SetStarsDifficulty(int difficulty)
        {
            // One asterisk per difficulty point, e.g. 3 gives "***"; a negative value makes the
            // string constructor throw.
            _stars.text = new string('*', difficulty);
        }

        public void SetAwardText(int award)
        {
            _award.text = award.ToString();
        }

        /// <summary>
        /// 0 play, 1 pay silver, 2 wait for the timer or skip it by video.
        /// </summary>
        public void SetVariantStartButton(int variant)
        {
            // Any value other than 0, 1 or 2, such as -1, hides all three groups.
            Show(variant == 0, _play);
            Show(variant == 1, _paySilver, _silverPrice);
            Show(variant == 2, _skip, _skipText, _time);
        }

        public void ShowStartLevelHand(bool show)
        {
            _hand.SetActive(show);
        }

        public void SetAmountSilverTeeths(int price, bool enough)
        {
            // For example, price 40 without enough teeth reads "40 (too few teeth)".
            _silverPrice.text = price + (enough ? "" : " (too few teeth)");
        }

        public void ShowTime(long seconds)
        {
            // Uses TimeSpan's format: 3725 seconds shows 01:02:05, and a full day or more adds a
            // day part.
            _time.text = TimeSpan.FromSeconds(seconds).ToString();
        }

        public void SetAmountGoldenTooths(int amount)
        {
            _teeth.text = amount.ToString();
        }

        public void SetQuantityFinishedAchiv(int amount)
        {
            _achivCount.text = amount.ToString();
        }

        public void ShowActivePresent(bool active)
        {
            _presentActive.SetActive(active);
        }

        public void ShowErrorBuy(bool show, string error = "")
        {
            _errorText.text = error;
            Show(show, _error, _errorText);
        }

        public void ShowToothPanel(bool show)
        {
            Show(show, _video, _videoText, _shop, _closeTeeth);
        }

        public void ShowStairsPanel(bool show)
        {
            Show(show, _go, _closeGo);
        }

        public void SetTextOnButtonShowVideo(string text)
        {
            _videoText.text = text;
        }

        public void SetTextOnButtonSkipVideo(string text)
        {
            _skipText.text = text;
        }

        public void SetActiveCrossPromo(bool active)
        {
            Show(active, _crossPromo, _crossPromoText);
        }

        public void SetActiveCrossPromoDoors(bool active)
        {
            Show(active, _crossPromoDoors, _crossPromoDoorsText);
        }

        public void SetCrossPromoMessage(string text)
        {
            _crossPromoText.text = text;
        }

        public void SetCrossPromoDoorsMessage(string text)
        {
            _crossPromoDoorsText.text = text;
        }

        public void PlaySoundGiveTooth()
        {
            _audio.Play(_giveTooth);
        }

        public void PlaySoundStep()
        {
            _audio.Play(_step);
        }

        private void Update()
        {
            _tick?.Invoke();
        }

        /// <summary>
        /// Back from the store: a promoted app whose button was shown is now installed, so its
        /// reward is given once and its button hidden.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if (!paused)
            {
                // Runs only on resume; each promo is checked on its own, so both can pay out at
                // once.
                Reward(_crossPromoDoors, _crossPromoDoorsText, _crossPromoDoorsCheck);
                Reward(_crossPromo, _crossPromoText, _crossPromoCheck);
            }
        }

        private void Reward(SimpleButton button, UILabel text, Func<bool> check)
        {
            // A hidden button means this promo was not on offer or was already rewarded, so check
            // is not called.
            if (!button.gameObject.activeSelf || !check())
            {
                return;
            }

            // The button is hidden first, so a later resume finds it inactive and gives nothing
            // more.
            Show(false, button, text);
            _getReward();
            _refreshTeeth();
        }

        /// <summary>
        /// The first map keeps the figure under "manpos", the key the menu checks for a fresh
        /// install; later maps add their number.
        /// </summary>
        private string ManKey()
        {
            // Map 0 uses "manpos" and map 2 uses "manpos2".
            return "manpos" + (_mapIndex > 0 ? _mapIndex.ToString() : "");
        }

        private static Vector3 Place(int slot)
        {
            // Slot n sits n units up the y axis, e.g. slot 3 at (0,3,0).
            return new Vector3(0, slot, 0);
        }

        private UILabel Slot(int slot)
        {
            // Creates every missing slot up to the one asked for, each placed and bound to its own
            // index.
            while (_slots.Count <= slot)
            {
                var button = new GameObject("slot" + _slots.Count).AddComponent<IndexedButton>();
                button.transform.SetParent(_map);
                button.transform.localPosition = Place(_slots.Count);
                // _slots.Count is read before the label is added, so it equals this button's slot
                // number.
                button.Listen(Select, _slots.Count);
                _slots.Add(button.gameObject.AddComponent<UILabel>());
            }

            return _slots[slot];
        }

        private void Select(int slot)
        {
            // Turns the map-local slot into a global one, e.g. start level 12 and slot 3 give 15.
            _onSelect?.Invoke(_startLevel + slot);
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
