/*
 * Reports whether the Android package named in the field is installed and caches a positive answer
 * in the data service. It checks the stored flag first, then asks the package manager for that
 * package's launch intent. A null intent or an exception means false, and only a found intent
 * stores the flag.
 */
using System;
using Acme.DataService.Interfaces;
using UnityEngine;

public class CrossPromoManagerDoors2
{
    private readonly IDataService _data;
    private string DOORS_ID = "com.example.doors2";


    public CrossPromoManagerDoors2(IDataService data)
    {
        _data = data;
    }

    public bool CheckInstall()
    {
        if (_data.GetBool("CPDoorsInstall"))
        {
            return true;
        }

        var java_class = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var unityActivity = java_class.GetStatic<AndroidJavaObject>("currentActivity");
        var manager = unityActivity.Call<AndroidJavaObject>("getPackageManager");
        Debug.Log(" ********LaunchOtherApp ");
        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = manager.Call<AndroidJavaObject>("getLaunchIntentForPackage", DOORS_ID);
        }
        catch (Exception ex)
        {
            Debug.Log("exception" + ex.Message);
        }

        // The package manager also returns null for an installed package that has no launch
        // intent, so that case is reported as not installed.
        if (launchIntent == null)
        {
            Debug.Log("CrossPromo LaunchIntent Is NULL");
            return false;
        }

        // Persisting true here makes later checks pass without the Android query.
        _data.SetBool("CPDoorsInstall", true);
        Debug.Log("CrossPromo " + launchIntent.ToString());
        return true;
    }
}
