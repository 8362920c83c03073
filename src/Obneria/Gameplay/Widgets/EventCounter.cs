/*
 * Counts calls to IncrementCounter. Each call first fires the per-step event stored at the current
 * count, if one exists, then increments, and fires _event once the count reaches
 * _targetEventCount.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Obneria.Gameplay.Widgets
{
    public class EventCounter : MonoBehaviour
    {
        [SerializeField] private int _targetEventCount;
        [SerializeField] private UnityEvent _event;

        [SerializeField] private UnityEvent[] _onEveryInc;

        private int _currentCount;
        private bool _resultCondition;

        public void IncrementCounter()
        {
            D.Log("Increment Event Counter", _currentCount);

            if (_onEveryInc != null && _onEveryInc.Length - 1 >= _currentCount && (_onEveryInc[_currentCount] != null))
            {
                _onEveryInc[_currentCount].Invoke();
            }

            _currentCount++;

            // _event keeps firing on every later call: with a target of 3, calls 3, 4 and onward
            // all invoke it.
            if (_currentCount >= _targetEventCount)
            {
                _event.Invoke();
            }
        }
    }
}
