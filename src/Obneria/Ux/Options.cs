/*
 * Options window controller: Listen wires the music toggle, the sound toggle and a back button to
 * the menu, and each Show syncs the toggle view with the current volumes.
 */
using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Interfaces;
using Extra.Acme.Gui.Signals;
using Extra.AudioManagers;
using Plugins.Extensions.Zenject.Source.Usage;

namespace Obneria.Ux
{
    public sealed class Options : UxManager
    {
        private readonly Ui.Options _view;
        private readonly Transitions _transitions;
        private readonly AudioPlayer _audio;
        private readonly MusicPlayer _music;

        public Options(
            Ui.Options view,
            Transitions transitions,
            AudioPlayer audio,
            MusicPlayer music)
            : base(view)
        {
            _view = view;
            _transitions = transitions;
            _audio = audio;
            _music = music;
        }
        
        public override void Listen()
        {
            // The view receives the toggles in music-then-sound order, with Menu.Fire as the back
            // action.
            _view.Listen(_music.Toggle, _audio.Toggle, _transitions.Menu.Fire);
        }

        public override void Show()
        {
            base.Show();
            
            // A channel counts as on when its volume is above 0; Set takes audio first, then
            // music, which is the reverse of the Listen order.
            _view.Set(_audio.Volume > 0, _music.Volume > 0);
        }
        
        public class Transitions
        {
            public readonly OpenSignal<Menu> Menu;

            [Inject]
            public Transitions(WindowManager window)
            {
                Menu = window.Window<Menu>();
            }
        }
    }
}
