/*
 * Black cover fade used by RoomController around level swaps. FadeOut makes the cover opaque in
 * 0.5 s and runs its callback with the cover still up. FadeIn then clears the cover over 1.5 s,
 * runs its callback and hides the object.
 */
using System;
using DG.Tweening;
using Extra.Acme.Helpers;
using UnityEngine;

namespace Obneria.Gameplay.Widgets
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class Fade : MonoBehaviour
    {
        private SpriteRenderer _renderer;

        private void Start()
        {
        }

        public void FadeIn(Action callback)
        {
            // _renderer is fetched only here, so FadeIn must run once before FadeOut is used.
            _renderer = GetComponent<SpriteRenderer>();
            _renderer.color = Color.black;

            _renderer.gameObject.Activate();

            _renderer.color = Color.black;
            _renderer
                .DOColor(new Color(0, 0, 0, 0), 1.5f)
                .SetEase(Ease.OutSine)
                .OnComplete(() => DeactivateFade(callback));
        }

        public void FadeOut(Action callback)
        {
            _renderer.gameObject.Activate();

            _renderer.color = new Color(0, 0, 0, 0);
            _renderer
                .DOColor(Color.black, 0.5f)
                .SetEase(Ease.InSine)
                .OnComplete(() =>
                {
                    callback.Invoke();
                });
        }

        private void DeactivateFade(Action action)
        {
            // The callback runs before the cover is deactivated.
            action.Invoke();
            _renderer.gameObject.Deactivate();
        }
    }
}
