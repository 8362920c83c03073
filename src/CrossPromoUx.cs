/*
 * Binds the mahjong cross-promo window to its actions. Listen hands the view four callbacks: a
 * click handler that opens an external tracking link, a close handler,
 * CrossPromoManager.CheckInstall as the install test, and GetReward. The click, close and reward
 * paths all end by firing the map transition, so any of them leaves this window.
 */
using Acme.Merchant;
using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Interfaces;
using Extra.Acme.Gui.Signals;
using Plugins.Extensions.Zenject.Source.Usage;
using Obneria.Ux.Map;
using UnityEngine;

/// <summary>
/// Controller for the mahjong cross-promo window.
/// </summary>
public class CrossPromoUx : UxManager
{
    private readonly CrossPromoUI _view;
    private readonly NavigationSignal.OnBack _back;
    private readonly CrossPromoManager _crossPromoManager;
    private readonly MerchantController _merchantController;
    private readonly Transitions _transitions;

    public CrossPromoUx(
        CrossPromoUI view,
        NavigationSignal.OnBack back,
        CrossPromoManager crossPromoManager,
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
        // CheckInstall is only invoked on resume.
        _view.Listen(OnClick, OnClose, _crossPromoManager.CheckInstall, GetReward);
    }

    private void OnClick()
    {
        // Leaves the app to the store, so a resume follows.
        Application.OpenURL("https://redirect.appmetrica.yandex.com/serve/MAHJONG_TRACKING_LINK_ID");
        // The map opens right after the link, so the player comes back to the map rather than to
        // this window.
        _transitions.Map.Fire();
    }

    private void OnClose()
    {
        _transitions.Map.Fire();
    }

    public void GetReward()
    {
        // Grants 50 silver_tooths once: the window then returns to the map.
        _merchantController.Give("silver_tooths", 50);
        _transitions.Map.Fire();
    }

    /// <summary>
    /// Built by injection; Map is the WindowManager's open signal for the map window.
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
