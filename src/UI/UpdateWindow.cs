/*
 * Update-prompt view with update and close buttons and four labels; the controller binds the
 * callbacks and sets the title, description and button texts separately.
 */
using System;
using Extra.Acme.Gui.Interfaces;
using Plugins.Extensions.NGUI.Scripts.UI;
using Widgets.Buttons;
using UnityEngine;

namespace UI
{
    public class UpdateWindow : Prefab
    {
        [SerializeField] private SimpleButton _update;
        [SerializeField] private SimpleButton _close;
        
        [SerializeField] private UILabel _title;
        [SerializeField] private UILabel _description;
        [SerializeField] private UILabel _btnUpdate;
        [SerializeField] private UILabel _btnClose;

        /// <summary>
        /// Binds the update and close callbacks to their buttons; Unlisten removes both.
        /// </summary>
        public void Listen(Action onUpdateClick, Action onClose)
        {
            _update.Listen(onUpdateClick);
            _close.Listen(onClose);
        }

        public override void Unlisten()
        {
            _update.Unlisten();
            _close.Unlisten();
        }
        
        /// <summary>
        /// Sets only the title and description; the button labels come from SetButtonText.
        /// </summary>
        public void SetText(string title, string description)
        {
            _title.text = title;
            _description.text = description;
        }
        
        public void SetButtonText(string update, string close)
        {
            _btnUpdate.text = update;
            _btnClose.text = close;
        }
        
    }
}
