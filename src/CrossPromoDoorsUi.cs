/*
 * Cross-promo window view that wires its close and image buttons to callbacks. When the app
 * resumes, it grants the reward if the check callback returns true, so Listen has to run before
 * any resume.
 */
using System;
using Extra.Acme.Gui.Interfaces;
using UnityEngine;
using Widgets.Buttons;

public class CrossPromoDoorsUi : Prefab
{
    [SerializeField]
    private SimpleButton _close;
    [SerializeField]
    private SimpleButton _image;

    private Func<bool> _check;
    private Action _getReward;

    public void Listen(Action click, Action close, Func<bool> check, Action getReward)
    {
        _close.Listen(close);

        _image.Listen(click);

        _check      = check;
        _getReward  = getReward;
    }

    public override void Unlisten()
    {
        _close.Unlisten();
        _image.Unlisten();

        _check      = null;
        _getReward  = null; 
    }

    public void OnApplicationPause(bool state)
    {
        // Unity passes false when the app returns from pause, so the check runs on resume.
        if(!state)
        {
            if(_check.Invoke())
            {
                _getReward.Invoke();
            }
        }
    }
}
