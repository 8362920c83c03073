/*
 * INativeBridge over an AndroidJavaObject: each Invoke calls the Java method of that name with the
 * given arguments, and the generic form returns that method's result as T.
 */
using UnityEngine;

namespace Extentons.Bridge
{
    public class AndroidBridge : INativeBridge
    {
        private readonly AndroidJavaObject _object;

        public AndroidBridge(AndroidJavaObject javaObject)
        {
            _object = javaObject;
        }

        public void Invoke(string method, params object[] args)
        {
            _object.Call(method, args);
        }

        public T Invoke<T>(string method, params object[] args)
        {
            return _object.Call<T>(method, args);
        }
    }
}
