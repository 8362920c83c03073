/*
 * Plays a one-off darkening flash. The sprite is set to transparent black, tweened to opaque black
 * over one second along _darknessAnimation, and then the object is switched off.
 */
using DG.Tweening;
using Extra.Acme.Helpers;
using UnityEngine;

namespace Obneria.Gameplay.Widgets
{
    public class DarkFlash : MonoBehaviour
    {
        [SerializeField] private AnimationCurve _darknessAnimation;

        public void Animate()
        {
            gameObject.Activate();
            GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
            GetComponent<SpriteRenderer>().DOColor(Color.black, 1).SetEase(_darknessAnimation).OnComplete(EndAnimation);
        }

        private void EndAnimation()
        {
            gameObject.SetActive(false);
        }
    }
}
