/*
 * Hint panel view. One area shows the unlock button, the hint text or the hint picture, and each
 * Show method activates one of these and hides the other two. Reset puts the area back on the
 * unlock button with an empty label and hides the no-internet and loading panels. The title shows
 * the 1-based slot against the slot count.
 */
using System;
using Extra.Acme.Gui.Interfaces;
using Plugins.Extensions.NGUI.Scripts.UI;
using UnityEngine;
using Widgets.Buttons;

namespace Obneria.Ui
{
    /// <summary>
    /// Hints: the slot's title, the button that unlocks it by video, the hint's text or picture,
    /// previous and next, and the loading and no-internet panels.
    /// </summary>
    public class Tips : Prefab
    {
        [SerializeField] private UILabel _number;
        [SerializeField] private SimpleButton _get;
        [SerializeField] private UILabel _getText;
        [SerializeField] private UILabel _tip;
        [SerializeField] private SpriteRenderer _picture;
        [SerializeField] private SimpleButton _previous;
        [SerializeField] private SimpleButton _next;
        [SerializeField] private UILabel _nextText;
        [SerializeField] private SimpleButton _close;
        [SerializeField] private GameObject _loading;
        [SerializeField] private SimpleButton _noInet;

        /// <summary>
        /// Resetting in Awake puts the panel in its unlock state before any controller call
        /// arrives.
        /// </summary>
        private void Awake()
        {
            Reset();
        }

        public void Listen(Action onGetTip, Action onClose, Action onNoInet, Action onPrevious, Action onNext)
        {
            _get.Listen(onGetTip);
            _close.Listen(onClose);
            _noInet.Listen(onNoInet);
            _previous.Listen(onPrevious);
            _next.Listen(onNext);
        }

        public override void Unlisten()
        {
            _get.Unlisten();
            _close.Unlisten();
            _noInet.Unlisten();
            _previous.Unlisten();
            _next.Unlisten();
        }

        public void Reset()
        {
            ShowGetTip();
            ShowNoInet(false);
            ShowVideoLoading(false);
        }

        /// <summary>
        /// Only the array's length is read. With title T, slot 0 and four slots, the label is "T
        /// 1/4".
        /// </summary>
        public void SetTipNumber(string title, int current, bool[] shown)
        {
            _number.text = title + " " + (current + 1) + "/" + shown.Length;
        }

        public void SetLabelNextTip(string text)
        {
            _nextText.text = text;
        }

        /// <summary>
        /// This reuses ShowSkipLevel with an empty label, so the get-hint and skip states show the
        /// same button and differ only in its text.
        /// </summary>
        public void ShowGetTip()
        {
            ShowSkipLevel("");
        }

        public void ShowSkipLevel(string text)
        {
            _getText.text = text;
            _get.gameObject.SetActive(true);
            _tip.gameObject.SetActive(false);
            _picture.gameObject.SetActive(false);
        }

        public void ShowTip(string text)
        {
            _tip.text = text;
            _tip.gameObject.SetActive(true);
            _get.gameObject.SetActive(false);
            _picture.gameObject.SetActive(false);
        }

        public void ShowPictureTip(int index)
        {
            // The Resources path is built from the index, so index 2 loads "Tips/tip_2". If no
            // sprite exists at that path, Resources.Load returns null and the sprite is cleared.
            _picture.sprite = Resources.Load<Sprite>("Tips/tip_" + index);
            _picture.gameObject.SetActive(true);
            _tip.gameObject.SetActive(false);
            _get.gameObject.SetActive(false);
        }

        public void ShowNoInet(bool show)
        {
            _noInet.gameObject.SetActive(show);
        }

        public void ShowVideoLoading(bool show)
        {
            _loading.SetActive(show);
        }
    }
}
