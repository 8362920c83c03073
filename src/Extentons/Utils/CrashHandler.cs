using System;
using Advertising.AdSDK;
using UnityEngine;

namespace Extentons.Utils
{
    /// <summary>
    /// Logs each exception nothing caught, with the name of the ad listener's object, before the
    /// app goes down; it does nothing else.
    /// </summary>
    public class CrashHandler
    {
        public CrashHandler(AdSDKListener listener)
        {
            var name = listener.name;
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => Debug.Log("Crash (" + name + "): " + e.ExceptionObject);
        }
    }
}
