/*
 * Listen makes one IndexedButton per quest line, each reporting its index to onTake, and binds
 * close. Unlisten destroys those buttons, so each Listen starts from an empty list.
 */
using System;
using System.Collections.Generic;
using Extra.Acme.Gui.Interfaces;
using UnityEngine;
using Widgets.Buttons;

namespace Obneria.Ui
{
    /// <summary>
    /// The achievements list: a button per quest, and close.
    /// </summary>
    public class Achiv : Prefab
    {
        [SerializeField] private SimpleButton _close;
        private readonly Buttons _quests = new Buttons();

        public void Listen(IList<string> quests, Action<int> onTake, Action onClose)
        {
            _quests.Make(transform, "achiv", quests, onTake);
            _close.Listen(onClose);
        }

        public override void Unlisten()
        {
            _quests.Clear();
            _close.Unlisten();
        }
    }
}
