// Stand-in for the ConsoliAds ad service: prints the ad it would show; no ad network is reached.
using System;
using UnityEngine;

public class ConsoliAds : MonoBehaviour
{
    public static ConsoliAds Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowInterstitial(int sceneIndex)
    {
        Console.WriteLine("ConsoliAds: interstitial " + sceneIndex);
    }

    public void ShowBanner(int sceneIndex)
    {
        Console.WriteLine("ConsoliAds: banner " + sceneIndex);
    }

    public void HideBanner()
    {
        Console.WriteLine("ConsoliAds: banner hidden");
    }
}
