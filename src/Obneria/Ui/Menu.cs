/*
 * Wires the main menu's four buttons to callbacks supplied by its controller and lets it change
 * the start label. Listen and Unlisten cover the same four buttons, so every binding Listen makes
 * is released again.
 */
using System;
using Extra.Acme.Gui.Interfaces;
using Plugins.Extensions.NGUI.Scripts.UI;
using UnityEngine;
using Widgets.Buttons;

namespace Obneria.Ui
{
    /// <summary>
    /// Main menu: start, levels and map buttons, and the background that also starts the game.
    /// </summary>
    public class Menu : Prefab
    {
        [SerializeField] private SimpleButton _start;
        [SerializeField] private UILabel _startText;
        [SerializeField] private SimpleButton _levels;
        [SerializeField] private SimpleButton _map;
        [SerializeField] private SimpleButton _background;

        /// <summary>
        /// Callbacks map to buttons by position, so the same action can be passed first and last to
        /// make the start button and the background behave alike.
        /// </summary>
        public void Listen(Action onStart, Action onLevels, Action onMap, Action onBackground)
        {
            _start.Listen(onStart);
            _levels.Listen(onLevels);
            _map.Listen(onMap);
            _background.Listen(onBackground);
        }

        public override void Unlisten()
        {
            _start.Unlisten();
            _levels.Unlisten();
            _map.Unlisten();
            _background.Unlisten();
        }

        public void ChangeTextStartGame(string text)
        {
            _startText.text = text;
        }
    }
}
