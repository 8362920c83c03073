/*
 * Clickable item that passes the index given at Listen to an int callback when it is interacted
 * with.
 */
using System;
using Extra.Cola.Interfaces;
using UnityEngine;

namespace Widgets.Buttons
{
    public class IndexedButton : AbstractInteractable
    {
        private Action<int> _action;
        private int _index;

        public void Listen(Action<int> action, int index)
        {
            _action = action;
            _index = index;
        }

        public void Unlisten()
        {
            // Only the callback is cleared; later Interact calls then do nothing because of the
            // null-conditional invoke.
            _action = null;
        }

        /// <summary>
        /// A plain auto-property that this class never reads.
        /// </summary>
        public override double Value { get; set; }
        public override void Interact()
        {
            _action?.Invoke(_index);
        }
    }
}
