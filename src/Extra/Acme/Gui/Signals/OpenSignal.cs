using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Interfaces;

namespace Extra.Acme.Gui.Signals
{
    /// <summary>
    /// Opens the window or pop-up T.
    /// </summary>
    public class OpenSignal<T> where T : UxManager
    {
        private readonly WindowManager _manager;
        private readonly bool _popUp;

        public OpenSignal(WindowManager manager, bool popUp)
        {
            _manager = manager;
            _popUp = popUp;
        }

        public void Fire()
        {
            _manager.Open<T>(_popUp);
        }
    }

    /// <summary>
    /// Opens the window T, then hands it the parameter.
    /// </summary>
    public class OpenSignal<T, P> where T : UxManager, IOpen<P>
    {
        private readonly WindowManager _manager;

        public OpenSignal(WindowManager manager)
        {
            _manager = manager;
        }

        public void Fire(P value)
        {
            _manager.Open<T>(false).Open(value);
        }
    }
}
