/*
 * Popup view with two buttons and three labels; the controller binds the callbacks with Listen and
 * fills the text with SetText.
 */
using System;
using Extra.Acme.Gui.Interfaces;
using Plugins.Extensions.NGUI.Scripts.UI;
using UnityEngine;
using Widgets.Buttons;

namespace UI
{
    public class InfoPopup : Prefab
    {
        [SerializeField] private SimpleButton onYes;
        [SerializeField] private SimpleButton onNo;

        [SerializeField] private UILabel title;
        [SerializeField] private UILabel yesButton;
        [SerializeField] private UILabel noButton;
        /// <summary>
        /// Each callback is bound to its own button; Unlisten removes both bindings.
        /// </summary>
        public void Listen(Action OnYes, Action OnNo)
        {
            onYes.Listen(OnYes);
            onNo.Listen(OnNo);
        }

        public override void Unlisten()
        {
            onYes.Unlisten();
            onNo.Unlisten();
        }
        
        public void SetText(string title, string yesButton, string noButton)
        {
            // The parameters shadow the label fields, so this. selects the fields.
            this.title.text = title;
            this.yesButton.text = yesButton;
            this.noButton.text = noButton;
        }
    }
}
