/*
 * Promo window view that connects its close and image buttons to callbacks. When the app resumes,
 * it invokes the reward callback if the check callback returns true, so Listen has to come before
 * any resume.
 */
using System;
using Extra.Acme.Gui.Interfaces;
using UnityEngine;
using Widgets.Buttons;

public class CrossPromoUI : Prefab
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
        // Unity calls this with false when the app returns from pause, so the check runs on
        // resume.
        if(!state)
        {
            if(_check.Invoke())
            {
                _getReward.Invoke();
            }
        }
    }
}
