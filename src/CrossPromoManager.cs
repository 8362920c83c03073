/*
 * Reports whether an Android package is installed and caches a positive answer in the data
 * service. It checks the stored flag first, then asks the package manager for the launch intent of
 * the package id held in the field. A null intent or an exception counts as not installed, and
 * only a found intent stores the flag.
 */
using System;
using Acme.DataService.Interfaces;
using UnityEngine;

public class CrossPromoManager
{
    private readonly IDataService _data;
    private string MAJONG_ID = "mahjong.quest.puzzles";

    public CrossPromoManager(IDataService data)
    {
        _data = data;
    }

    public bool CheckInstall()
    {
        if (_data.GetBool("CPInstall"))
        {
            return true;
        }

        var java_class = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var unityActivity = java_class.GetStatic<AndroidJavaObject>("currentActivity");
        var manager = unityActivity.Call<AndroidJavaObject>("getPackageManager");
        Debug.Log(" ********LaunchOtherApp ");
        AndroidJavaObject launchIntent = null;
        // An exception from the Java call is logged and leaves launchIntent null, so the method
        // returns false.
        try
        {
            launchIntent = manager.Call<AndroidJavaObject>("getLaunchIntentForPackage", MAJONG_ID);
        }
        catch (Exception ex)
        {
            Debug.Log("exception" + ex.Message);
        }

        if (launchIntent == null)
        {
            Debug.Log("CrossPromo LaunchIntent Is NULL");
            return false;
        }

        // Stores the install so later checks pass without querying Android.
        _data.SetBool("CPInstall", true);
        Debug.Log("CrossPromo " + launchIntent.ToString());
        return true;
    }
}
