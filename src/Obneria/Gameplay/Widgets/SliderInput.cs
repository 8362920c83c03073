/*
 * Makes a widget draggable. On press it records the pointer and its own local position. Each drag
 * frame moves it by the pointer's travel since the press, clamped on each axis around
 * _anchorPosition. Release calls CheckTrigger, which is empty here and meant to be overridden.
 * _active gates the drag and the release check, not the grab.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Obneria.Gameplay.Widgets
{
    /// <summary>
    /// Follows the pointer while dragged, at most _constrain's size away from the anchor on each
    /// axis, and checks its trigger on release. SetActive(false) stops the dragging.
    /// </summary>
    public class SliderInput : MonoBehaviour
    {
        [SerializeField] protected BoxCollider2D _constrain;
        [SerializeField] protected float _triggerValue;
        [SerializeField] protected UnityEvent _event;
        protected Vector3 _anchorPosition;

        private bool _active = true;
        private Vector3 _grabPointer;
        private Vector3 _grabPosition;

        public void SetActive(bool state)
        {
            _active = state;
        }

        public virtual void CheckTrigger()
        {
        }

        private static Vector3 Pointer()
        {
            // Without a main camera the raw screen position is used, so drag distances are then in
            // pixels.
            return Camera.main?.ScreenToWorldPoint(Input.mousePosition) ?? Input.mousePosition;
        }

        private void OnMouseDown()
        {
            _grabPointer = Pointer();
            _grabPosition = transform.localPosition;
        }

        private void OnMouseDrag()
        {
            if (!_active) return;
            // This is the offset from the anchor. For example, grabbed at local (2,0) with the
            // anchor at (0,0), a pointer move of +5 in x gives 7, which a size.x of 3 clamps to 3.
            var offset = _grabPosition + Pointer() - _grabPointer - _anchorPosition;
            var x = Mathf.Clamp(offset.x, -_constrain.size.x, _constrain.size.x);
            var y = Mathf.Clamp(offset.y, -_constrain.size.y, _constrain.size.y);
            transform.localPosition = _anchorPosition + new Vector3(x, y, offset.z);
        }

        private void OnMouseUp()
        {
            if (_active) CheckTrigger();
        }
    }
}
