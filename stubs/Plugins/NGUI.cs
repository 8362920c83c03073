// Stand-in for the NGUI plug-in: a label keeps its text; UIEventListener turns the OnClick message
// (sent by NGUI's camera on a tap, here by the host) into its onClick delegate.
using UnityEngine;

namespace Plugins.Extensions.NGUI.Scripts.UI
{
    public class UILabel : MonoBehaviour
    {
        [SerializeField] private string mText = "";
        public string text { get => mText; set => mText = value ?? ""; }
    }

    public class UIEventListener : MonoBehaviour
    {
        public delegate void VoidDelegate(GameObject go);
        public VoidDelegate onClick;

        public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();

        private void OnClick() => onClick?.Invoke(gameObject);
    }
}
