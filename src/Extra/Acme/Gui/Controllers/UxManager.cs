using Extra.Acme.Gui.Interfaces;

namespace Extra.Acme.Gui.Controllers
{
    /// <summary>
    /// The controller of a window: shows its view and wires the view's callbacks.
    /// </summary>
    public abstract class UxManager
    {
        private readonly Prefab _view;

        protected UxManager(Prefab view)
        {
            _view = view;
        }

        public virtual void Show()
        {
            _view.gameObject.SetActive(true);
        }

        public void Hide()
        {
            _view.gameObject.SetActive(false);
        }

        public virtual void Listen()
        {
        }

        public virtual void Unlisten()
        {
            _view.Unlisten();
        }
    }
}
