using System;
using Plugins.Extensions.NGUI.Scripts.UI;
using UnityEngine;

namespace Extra.Acme.Helpers
{
    public static class UIEventListenerHelper
    {
        /// <summary>
        /// Replaces the object's click callback, so listening again on each show never stacks them.
        /// </summary>
        public static void ListenClick(GameObject gameObject, Action callback)
        {
            UIEventListener.Get(gameObject).onClick = go => callback();
        }

        public static void UnlistenClick(GameObject gameObject)
        {
            UIEventListener.Get(gameObject).onClick = null;
        }
    }
}
