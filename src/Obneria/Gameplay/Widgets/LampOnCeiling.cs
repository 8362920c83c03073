/*
 * Loops a flicker on two ceiling lamp sprites with DOTween until End is called. Each cycle resets
 * both colours and tweens them towards a warm tint over _duration along _curve1. End freezes them
 * at fixed final colours.
 */
using DG.Tweening;
using UnityEngine;

namespace Obneria.Gameplay.Widgets
{
    public class LampOnCeiling : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer _lamp1;
        [SerializeField] private SpriteRenderer _lamp2;
        [SerializeField] private AnimationCurve _curve1;
        [SerializeField] private float _duration;

        private bool _endLamp;
        
        void Start ()
        {
            _endLamp = false;
            ShowLamps();
        }

        /// <summary>
        /// Restarts itself through _lamp1's OnComplete; _endLamp stops the loop.
        /// </summary>
        private void ShowLamps()
        {
            if (_endLamp)
            {
                return;
            }        
            
            // Both sprites are reset at the start of each cycle, so every loop replays from the
            // same colours.
            _lamp1.color = new Color(1,1,1,0);
            _lamp2.color = new Color(1,1,1,0.85f);
            
            // Only _lamp1's tween drives the restart; both tweens share _duration and _curve1, so
            // they stay in step.
            _lamp2.DOColor(new Color(1, 0.9f, 0.5f, 1), _duration).SetEase(_curve1);
            _lamp1.DOColor(new Color(1, 0.9f, 0.5f, 0.40f), _duration).SetEase(_curve1).OnComplete(ShowLamps);
        }

        public void End()
        {       
            // The running tweens are killed, so they neither overwrite these colours nor restart
            // the loop.
            _lamp1.DOKill();
            _lamp2.DOKill();
            _lamp1.color = new Color(1, 0.9f, 0.5f, 0.9f);
            _lamp2.color = new Color(1, 0.9f, 0.5f, 0.1f);
            _endLamp = true;
        }
    }
}
