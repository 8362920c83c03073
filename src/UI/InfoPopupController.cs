/*
 * Controls the info popup. On Listen it binds the yes button to quitting the application and the
 * no button to returning to the map. It also fills the title and button labels from the localized
 * "Info" section.
 */
using Acme.Localization.Controllers;
using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Interfaces;
using Extra.Acme.Gui.Signals;
using Plugins.Extensions.Zenject.Source.Usage;
using Obneria.Ux.Map;
using UnityEngine;

namespace UI
{
    public class InfoPopupController : UxManager
    {
        private readonly InfoPopup view;
        private readonly Transitions transitions;
        private readonly LocalizationManager localizationManager;

        public InfoPopupController(InfoPopup view, Transitions transitions, LocalizationManager localizationManager) : base(view)
        {
            this.view = view;
            this.transitions = transitions;
            this.localizationManager = localizationManager;
        }

        public override void Listen()
        {
            Debug.Log("InfoPopupController");
            // OnExit goes to the yes button and OnBack to the no button, matching
            // InfoPopup.Listen's order.
            view.Listen(OnExit, OnBack);
            view.SetText(localizationManager.Get("Info", "Title"), localizationManager.Get("Info", "Yes"),
                localizationManager.Get("Info", "No"));
        }

        public void OnExit()
        {
            Debug.Log("Exit");
            // Application.Quit ends the player; Unity ignores it in the editor.
            Application.Quit();
        }
        
        public void OnBack()
        {
            transitions.Map.Fire();
        }
        
        /// <summary>
        /// Resolves the map window that the back button opens.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<MapUx> Map;

            [Inject]
            public Transitions(WindowManager window)
            {
                Map = window.Window<MapUx>();
            }
        }
    }
}
