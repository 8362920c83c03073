/*
 * Draggable object that counts as a success when moved far enough from its starting point.
 * Otherwise it fires a failure event and slides back. The anchor, constraint, threshold, success
 * event and SetActive all come from SliderInput.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Obneria.Gameplay.Widgets
{
    public class FallingObject : SliderInput
    {
        [SerializeField] private float _duration;
        [SerializeField] private UnityEvent _failEvent;
        private bool _playing;

        private void Start()
        {
            // The local position at start is the rest point that distance is measured from and
            // that the object returns to.
            _anchorPosition = transform.localPosition;
        }

        public override void CheckTrigger()
        {
            var currentDistance = Vector3.Distance(transform.localPosition, _anchorPosition);
            
            // The threshold scales the constraint's diagonal: a size magnitude of 10 with
            // _triggerValue 0.5 needs more than 5 units of distance.
            if (currentDistance > _constrain.size.magnitude * _triggerValue)
            {
                _event.Invoke();
                SetActive(false);
            }
            else
            {
                // While a return tween is running, further checks neither fire the failure event
                // again nor start another tween.
                if (_playing) return;
                _playing = true;
                _failEvent.Invoke();
                
                transform.DOLocalMove(_anchorPosition, _duration)
                    .SetEase(Ease.InQuad)
                    .OnComplete(() => _playing = false);
            }
        }

    }
}
