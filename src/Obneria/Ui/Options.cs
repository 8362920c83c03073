/*
 * Each toggle flips its own mark before calling the caller's action, so the mark shows the new
 * state at once. Set puts both marks to given values, such as stored settings; until then they
 * stay as the prefab left them.
 */
using System;
using Extra.Acme.Gui.Interfaces;
using UnityEngine;
using Widgets.Buttons;

namespace Obneria.Ui
{
    /// <summary>
    /// Options: music and sound toggles, each with a mark shown while on, and the way back.
    /// </summary>
    public class Options : Prefab
    {
        [SerializeField] private SimpleButton _music;
        [SerializeField] private GameObject _musicOn;
        [SerializeField] private SimpleButton _sound;
        [SerializeField] private GameObject _soundOn;
        [SerializeField] private SimpleButton _back;

        public void Listen(Action onMusic, Action onSound, Action onBack)
        {
            _music.Listen(() => Toggle(_musicOn, onMusic));
            _sound.Listen(() => Toggle(_soundOn, onSound));
            _back.Listen(onBack);
        }

        public override void Unlisten()
        {
            _music.Unlisten();
            _sound.Unlisten();
            _back.Unlisten();
        }

        public void Set(bool sound, bool music)
        {
            _soundOn.SetActive(sound);
            _musicOn.SetActive(music);
        }

        private static void Toggle(GameObject mark, Action action)
        {
            // The action receives no value; the mark's new state is known only here.
            mark.SetActive(!mark.activeSelf);
            action();
        }
    }
}
