/*
 * Binds and removes a click callback on this button's own GameObject through
 * UIEventListenerHelper.
 */
using Extra.Acme.Helpers;
using UnityEngine;

namespace Widgets.Buttons
{
    
    
    public class SimpleButton : MonoBehaviour
    {
		public void Listen(System.Action callback)
        {
			UIEventListenerHelper.ListenClick(gameObject, callback);
        }

		public void Unlisten() {
			UIEventListenerHelper.UnlistenClick(gameObject);
		}
	}
}
