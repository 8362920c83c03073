using DG.Tweening;
using Extra.Acme.Helpers;
using UnityEngine;

namespace Obneria.Gameplay.Widgets
{
    public partial class HandheldLamp
    {
        /// <summary>
        /// Runs once the darkness is black: the screamer shows with its two sounds, its alpha going
        /// from clear to full over one second along _screamerAnimation.
        /// </summary>
        private void AnimateScreamer()
        {
            _screamer.gameObject.Activate();
            _source.Play(_audioClip);
            _screamerSound.Play();

            _screamer.color = new Color(1, 1, 1, 0);
            _screamer.DOColor(Color.white, 1).SetEase(_screamerAnimation);
        }
    }
}
