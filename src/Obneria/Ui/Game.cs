/*
 * Binds the pause and hints buttons to the given actions on Listen and releases both on Unlisten;
 * the view keeps no state of its own.
 */
using System;
using Extra.Acme.Gui.Interfaces;
using UnityEngine;
using Widgets.Buttons;

namespace Obneria.Ui
{
    /// <summary>
    /// In-game buttons over the room: pause and hints.
    /// </summary>
    public class Game : Prefab
    {
        [SerializeField] private SimpleButton _pause;
        [SerializeField] private SimpleButton _hints;

        public void Listen(Action onPause, Action onHints)
        {
            _pause.Listen(onPause);
            _hints.Listen(onHints);
        }

        public override void Unlisten()
        {
            _pause.Unlisten();
            _hints.Unlisten();
        }
    }
}
