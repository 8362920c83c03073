/*
 * Make adds one button per title, named from 1 (e.g. "achiv1") while passing the zero-based index
 * to onClick. Clear destroys every button made since the last Clear. Make does not clear first, so
 * a second call appends.
 */
using System;
using System.Collections.Generic;
using Plugins.Extensions.NGUI.Scripts.UI;
using UnityEngine;
using Widgets.Buttons;

namespace Obneria.Ui
{
    /// <summary>
    /// A column of labelled IndexedButtons made under a view, one per entry.
    /// </summary>
    public class Buttons
    {
        private readonly List<GameObject> _made = new List<GameObject>();

        public void Make(Transform parent, string name, IList<string> titles, Action<int> onClick)
        {
            for (var i = 0; i < titles.Count; i++)
            {
                var button = new GameObject(name + (i + 1)).AddComponent<IndexedButton>();
                button.transform.SetParent(parent);
                button.gameObject.AddComponent<UILabel>().text = titles[i];
                button.Listen(onClick, i);
                _made.Add(button.gameObject);
            }
        }

        public void Clear()
        {
            _made.ForEach(UnityEngine.Object.Destroy);
            _made.Clear();
        }
    }
}
