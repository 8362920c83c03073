/*
 * Listen makes one button per title, passing its zero-based position to onSelect, and binds back.
 * Unlisten destroys the buttons, so the caller must map positions to level indices.
 */
using System;
using System.Collections.Generic;
using Extra.Acme.Gui.Interfaces;
using UnityEngine;
using Widgets.Buttons;

namespace Obneria.Ui
{
    /// <summary>
    /// The levels list: a button per level given, and back.
    /// </summary>
    public class Levels : Prefab
    {
        [SerializeField] private SimpleButton _back;
        private readonly Buttons _levels = new Buttons();

        public void Listen(IList<string> titles, Action<int> onSelect, Action onBack)
        {
            _levels.Make(transform, "level", titles, onSelect);
            _back.Listen(onBack);
        }

        public override void Unlisten()
        {
            _levels.Clear();
            _back.Unlisten();
        }
    }
}
