// Stand-ins for the ad services (Advertisements, AdsManager): no network.
// Every ad is available; each is printed as shown and closed at once, a video as watched to the end.
using System;
using UnityEngine.Events;

public class Advertisements
{
    public static Advertisements Instance { get; } = new Advertisements();

    public bool IsInterstitialAvailable() => true;
    public bool IsRewardVideoAvailable() => true;

    public void ShowInterstitial(UnityAction interstitialClosed)
    {
        Console.WriteLine("Ad: interstitial shown");
        interstitialClosed();
    }

    public void ShowRewardedVideo(UnityAction<bool> completeMethod)
    {
        Console.WriteLine("Ad: rewarded video watched");
        completeMethod(true);
    }
}

public class AdsManager
{
    public static AdsManager Ins { get; } = new AdsManager();
    public void ShowBanner() => Console.WriteLine("Ad: banner shown");
    public void HideBanner() => Console.WriteLine("Ad: banner hidden");
}
