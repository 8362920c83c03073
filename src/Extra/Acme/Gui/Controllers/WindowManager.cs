using Extra.Acme.Gui.Interfaces;
using Extra.Acme.Gui.Signals;
using Plugins.Extensions.Zenject.Source.Main;

namespace Extra.Acme.Gui.Controllers
{
    /// <summary>
    /// Opens windows and pop-ups; each window is made through the container when first opened.
    /// </summary>
    public class WindowManager
    {
        private readonly DiContainer _container;
        private UxManager _window;
        private UxManager _popUp;

        public WindowManager(DiContainer container)
        {
            _container = container;
        }

        public OpenSignal<T> Window<T>() where T : UxManager => new OpenSignal<T>(this, false);

        public OpenSignal<T, P> Window<T, P>() where T : UxManager, IOpen<P> => new OpenSignal<T, P>(this);

        public OpenSignal<T> PopUp<T>() where T : UxManager => new OpenSignal<T>(this, true);

        /// <summary>
        /// A window closes the current pop-up and window first; a pop-up opens over the window.
        /// </summary>
        public T Open<T>(bool popUp) where T : UxManager
        {
            Close(ref _popUp);
            if (!popUp) Close(ref _window);
            var ux = _container.Resolve<T>();
            if (popUp) _popUp = ux;
            else _window = ux;
            ux.Show();
            ux.Listen();
            return ux;
        }

        private static void Close(ref UxManager ux)
        {
            if (ux == null) return;
            ux.Unlisten();
            ux.Hide();
            ux = null;
        }
    }
}
