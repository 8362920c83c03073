using Plugins.Extensions.Zenject.OptionalExtras.Signals;

namespace Extra.Acme.Gui.Signals
{
    public class NavigationSignal
    {
        /// <summary>
        /// The player asked to go back.
        /// </summary>
        public class OnBack : Signal<OnBack> { }
    }
}
