/*
 * Controller for the cross-promo window, linking the view to the install check, the reward and
 * navigation. Clicking the image opens a tracking link and returns to the map, and closing only
 * returns to the map. On resume the view grants the reward when CrossPromoManagerDoors2 reports
 * the package installed.
 */
using Acme.Merchant;
using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Interfaces;
using Extra.Acme.Gui.Signals;
using Plugins.Extensions.Zenject.Source.Usage;
using Obneria.Ux.Map;
using UnityEngine;

public class CrossPromoDoorsUx : UxManager
{
    private readonly CrossPromoDoorsUi _view;
    private readonly NavigationSignal.OnBack _back;
    private readonly CrossPromoManagerDoors2 _crossPromoManager;
    private readonly MerchantController _merchantController;
    private readonly Transitions _transitions;

    public CrossPromoDoorsUx(
        CrossPromoDoorsUi view,
        NavigationSignal.OnBack back,
        CrossPromoManagerDoors2 crossPromoManager,
        MerchantController merchantController,
        Transitions transitions) : base(view)
    {
        _view               = view;
        _back               = back;
        _crossPromoManager  = crossPromoManager;
        _merchantController = merchantController;
        _transitions        = transitions;
    }

    public override void Listen()
    {
        // The check is the manager's CheckInstall, so a stored install flag satisfies it without
        // an Android query.
        _view.Listen(OnClick, OnClose, _crossPromoManager.CheckInstall, GetReward);
    }

    private void OnClick()
    {
        // Opens the link through the platform's URL handler before switching to the map window.
        Application.OpenURL("https://redirect.appmetrica.yandex.com/serve/DOORS_TRACKING_LINK_ID");
        _transitions.Map.Fire();
    }

    private void OnClose()
    {
        _transitions.Map.Fire();
    }

    public void GetReward()
    {
        // Fixed reward of 50 silver_tooths, then back to the map, so a later resume gives nothing
        // more.
        _merchantController.Give("silver_tooths", 50);
        _transitions.Map.Fire();
    }

    /// <summary>
    /// Holds the signal, built from the injected WindowManager, that opens the map window.
    /// </summary>
    public class Transitions
    {
        public readonly OpenSignal<MapUx> Map;

        [Inject]
        public Transitions(WindowManager window)
        {
            Map                 = window.Window<MapUx>();
        }
    }
}
