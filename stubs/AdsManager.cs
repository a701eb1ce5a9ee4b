// A stand-in for the game's ad service (AdMob), which is not rebuilt here: it shows no ad and only
// prints which one the game asked for.
using System;

public static class AdsManager
{
    public static void ShowAdmobInterstitial() => Console.WriteLine("ad: interstitial");

    public static void ShowBanner() => Console.WriteLine("ad: banner");
}
