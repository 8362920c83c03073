/*
 * Builds the levels list opened from the menu. It walks every level index up to the room
 * controller's last one and skips those whose state is Close. The shown indices are kept in
 * _levels, so a button's position maps back to its level. Choosing a level loads it and opens the
 * in-game window; back opens the menu.
 */
using System.Collections.Generic;
using Acme.Localization.Controllers;
using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Signals;
using Obneria.Gameplay;
using Obneria.Gameplay.Levels;
using Plugins.Extensions.Zenject.Source.Usage;

namespace Obneria.Ux
{
    /// <summary>
    /// The levels list from the menu: a button for each level that is not closed, and back.
    /// </summary>
    public class Levels : UxManager
    {
        private readonly Ui.Levels _view;
        private readonly Transitions _transitions;
        private readonly RoomController _roomController;
        private readonly LevelsController _levelsController;
        private readonly LocalizationManager _localization;
        private readonly List<int> _levels = new List<int>();

        public Levels(Ui.Levels view, Transitions transitions, RoomController roomController, LevelsController levelsController, LocalizationManager localization)
            : base(view)
        {
            _view = view;
            _transitions = transitions;
            _roomController = roomController;
            _levelsController = levelsController;
            _localization = localization;
        }

        public override void Listen()
        {
            // Cleared on each Listen so that positions match the buttons made for this opening.
            _levels.Clear();
            var titles = new List<string>();
            for (var i = 0; i <= _roomController.GetLastLevel; i++)
            {
                if (_levelsController.GetLevelState(i) == LevelStates.Close) continue;
                _levels.Add(i);
                // The number shown is GetLevelNumber plus one, so a level whose number is 0 reads
                // as the localized word followed by 1.
                titles.Add(_localization.Get("Game", "Level") + " " + (_levelsController.GetLevelNumber(i) + 1));
            }
            _view.Listen(titles, OnSelect, _transitions.Menu.Fire);
        }

        private void OnSelect(int button)
        {
            // The level is loaded before the game window opens, because that window loads the
            // current level only when no room is loaded.
            _roomController.LoadLevel(_levels[button]);
            _transitions.Game.Fire();
        }

        public class Transitions
        {
            public readonly OpenSignal<Menu> Menu;
            public readonly OpenSignal<Game> Game;

            [Inject]
            public Transitions(WindowManager window)
            {
                Menu = window.Window<Menu>();
                Game = window.Window<Game>();
            }
        }
    }
}
