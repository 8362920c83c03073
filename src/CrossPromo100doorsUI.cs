/*
 * Passes the click callback to its single serialized button and detaches it again in Unlisten.
 */
using Extra.Acme.Gui.Interfaces;
using UnityEngine;
using Widgets.Buttons;

public class CrossPromo100doorsUI : Prefab
{
    [SerializeField] private SimpleButton image;

    public void Listen(System.Action click)
    {
        image.Listen(click);
    }

    public override void Unlisten()
    {
        image.Unlisten();
    }
}
