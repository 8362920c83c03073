/*
 * Controls the update prompt. The update button opens an external address through
 * Application.OpenURL, and the close button returns to the menu. All labels come from the
 * localized "Update" section when Listen runs.
 */
using Acme.Localization.Controllers;
using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Interfaces;
using Extra.Acme.Gui.Signals;
using Plugins.Extensions.Zenject.Source.Usage;
using Obneria.Ux;
using UnityEngine;

namespace UI
{
    public class UpdateWindowController : UxManager
    {
        private readonly UpdateWindow _view;
        private readonly Transitions _transitions;    
        private readonly LocalizationManager _localizationManager;
        
        public UpdateWindowController
        (UpdateWindow view,
            Transitions transitions, LocalizationManager localizationManager) : base(view)
        {
            _view = view;
            _transitions = transitions;
            _localizationManager = localizationManager;
        }

        public override void Listen()
        {
            _view.Listen(OnUpdate, OnMenu);
            _view.SetText(_localizationManager.Get("Update","Title"), _localizationManager.Get("Update","Description"));
            _view.SetButtonText(_localizationManager.Get("Update","Action"),_localizationManager.Get("Update","Close"));
        }

        private void OnUpdate()
        {
            // Hands the address to the system; the window stays open afterwards.
            Application.OpenURL("https://redirect.appmetrica.yandex.com/serve/YOUR_TRACKING_ID");
        }
        
        private void OnMenu()
        {
            _transitions.Menu.Fire();
        }

        /// <summary>
        /// Resolves the menu window that the close button opens, named by its full namespace.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<Obneria.Ux.Menu> Menu ;

            [Inject]
            public Transitions(WindowManager window)
            {
                Menu = window.Window<Obneria.Ux.Menu>();
            }
        }
    }
}
