using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Signals;
using Obneria.Gameplay;
using Plugins.Extensions.Zenject.Source.Usage;

namespace Obneria.Ux
{
    /// <summary>
    /// The in-game window: pause and hints over the room. Coming from the menu no room is loaded
    /// yet, so it loads the one the menu chose. The room shows only while this window is open.
    /// </summary>
    public class Game : UxManager
    {
        private readonly Ui.Game _view;
        private readonly Transitions _transitions;
        private readonly RoomController _roomController;

        public Game(Ui.Game view, Transitions transitions, RoomController roomController) : base(view)
        {
            _view = view;
            _transitions = transitions;
            _roomController = roomController;
        }

        public override void Listen()
        {
            _view.Listen(_transitions.Pause.Fire, _transitions.Tips.Fire);
            if (_roomController.CurrentRoom == null) _roomController.LoadCurrentLevel();
            _roomController.EnableLevel(true);
        }

        public override void Unlisten()
        {
            base.Unlisten();
            if (_roomController.CurrentRoom != null) _roomController.EnableLevel(false);
        }

        public class Transitions
        {
            public readonly OpenSignal<Pause> Pause;
            public readonly OpenSignal<Tips> Tips;

            [Inject]
            public Transitions(WindowManager window)
            {
                Pause = window.Window<Pause>();
                Tips = window.Window<Tips>();
            }
        }
    }
}
