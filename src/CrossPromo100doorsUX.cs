/*
 * Drives the cross-promotion screen. The constructor hands the view to the base UxManager, and
 * Listen wires the view's button to OnClick. A click opens an external store page through
 * Application.OpenURL, then fires the map window's open signal.
 */
using Obneria.Ux.Map;
using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Interfaces;
using Extra.Acme.Gui.Signals;
using Plugins.Extensions.Zenject.Source.Usage;
using UnityEngine;

public class CrossPromo100doorsUX : UxManager
{
    private readonly CrossPromo100doorsUI _view;
    private readonly NavigationSignal.OnBack _back;
    private readonly Transitions _transitions;

    public CrossPromo100doorsUX(
        CrossPromo100doorsUI view,
        NavigationSignal.OnBack back,
        CrossPromoManager crossPromoManager,
        Acme.Merchant.MerchantController merchantController,
        Transitions transitions) : base(view)
    {
        _view = view;
        _back = back;
        _transitions = transitions;
    }

    public override void Listen()
    {
        _view.Listen(OnClick);
    }

    private void OnClick()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=onehundred.doors.horror&referrer=appmetrica_tracking_id%3DAPPMETRICA_TRACKING_ID%26ym_tracking_id%3DYM_TRACKING_ID");
        // This runs after OpenURL, so the screen moves on to the map once the page request is
        // made.
        _transitions.Map.Fire();
    }

    private void OnClose()
    {
        _transitions.Map.Fire();
    }

    public class Transitions
    {
        public readonly OpenSignal<MapUx> Map;

        [Inject]
        public Transitions(WindowManager window)
        {
            // The map's open signal is resolved from the WindowManager once, when the injected
            // Transitions object is constructed.
            Map = window.Window<MapUx>();
        }
    }
}
