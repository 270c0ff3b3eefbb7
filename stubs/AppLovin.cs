// Stand-in for the AppLovin SDK's Unity interface: no ad network is reached. A preloaded
// interstitial shows as a printed line; the user closes it at once, and the SDK's "HIDDENINTER"
// goes to the listener object's onAppLovinEventReceived.
using System;
using UnityEngine;

public static class AppLovin
{
    private static string listenerName;
    private static bool preloaded;

    /// <summary>
    /// Starts the SDK afresh: nothing is preloaded.
    /// </summary>
    public static void InitializeSdk()
    {
        preloaded = false;
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listenerName = gameObjectName;
    }

    public static void PreloadInterstitial()
    {
        preloaded = true;
    }

    public static bool HasPreloadedInterstitial()
    {
        return preloaded;
    }

    public static void ShowInterstitial()
    {
        Console.WriteLine("AppLovin interstitial shown");
        preloaded = false;
        var listener = GameObject.Find(listenerName);
        if (listener != null) {
            listener.SendMessage("onAppLovinEventReceived", "HIDDENINTER");
        }
    }
}
