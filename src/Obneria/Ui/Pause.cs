/*
 * Holds the pause screen's widgets. Four buttons forward straight to the controller's callbacks,
 * while the music and sound buttons flip their own on-mark and then report its new state.
 * SetStatePlayers sets the marks from the real volumes, so it is needed before the first toggle
 * for the reported state to match the audio.
 */
using System;
using Extra.Acme.Gui.Interfaces;
using Plugins.Extensions.NGUI.Scripts.UI;
using UnityEngine;
using Widgets.Buttons;

namespace Obneria.Ui
{
    /// <summary>
    /// Pause: restart, skip, resume and menu buttons, and the music and sound toggles.
    /// </summary>
    public class Pause : Prefab
    {
        [SerializeField] private SimpleButton _restart;
        [SerializeField] private SimpleButton _skip;
        [SerializeField] private UILabel _skipText;
        [SerializeField] private SimpleButton _resume;
        [SerializeField] private SimpleButton _menu;
        [SerializeField] private SimpleButton _music;
        [SerializeField] private GameObject _musicOn;
        [SerializeField] private SimpleButton _sound;
        [SerializeField] private GameObject _soundOn;

        /// <summary>
        /// The toggle lambdas capture the mark objects, not a bool, so each press reads whatever
        /// the mark shows at that moment, including a state set later by SetStatePlayers.
        /// </summary>
        public void Listen(Action onRestart, Action onSkip, Action onResume, Action onMenu, Action<bool> onMusic, Action<bool> onSound)
        {
            _restart.Listen(onRestart);
            _skip.Listen(onSkip);
            _resume.Listen(onResume);
            _menu.Listen(onMenu);
            _music.Listen(() => Toggle(_musicOn, onMusic));
            _sound.Listen(() => Toggle(_soundOn, onSound));
        }

        public override void Unlisten()
        {
            _restart.Unlisten();
            _skip.Unlisten();
            _resume.Unlisten();
            _menu.Unlisten();
            _music.Unlisten();
            _sound.Unlisten();
        }

        public void SetSkipText(string text)
        {
            _skipText.text = text;
        }

        public void SetStatePlayers(bool music, bool sound)
        {
            _musicOn.SetActive(music);
            _soundOn.SetActive(sound);
        }

        /// <summary>
        /// The mark is flipped first and then read back, so the callback gets the new state. A mark
        /// that was on passes false, which the controller turns into zero volume.
        /// </summary>
        private static void Toggle(GameObject mark, Action<bool> action)
        {
            mark.SetActive(!mark.activeSelf);
            action(mark.activeSelf);
        }
    }
}
