/*
 * Extension shorthands for SetActive(true) and SetActive(false), so a call reads
 * gameObject.Activate() or gameObject.Deactivate().
 */
using UnityEngine;

namespace Extra.Acme.Helpers
{
    public static class GameObjectExtensions
    {
        public static void Activate(this GameObject gameObject) => gameObject.SetActive(true);

        public static void Deactivate(this GameObject gameObject) => gameObject.SetActive(false);
    }
}
