// Stand-in for the phone's ad plug-in (not the real one): shows no ads, prints what a player would see.
using System;

public static class AdMobUnityPlugin
{
    static string banner = "SMART_BANNER";
    static string place = "center bottom";

    public static void StartAds()
    {
    }

    public static void SetBanner(string size)
    {
        banner = size;
    }

    public static void SetPosition(string horizontal, string vertical)
    {
        place = horizontal + " " + vertical;
    }

    public static void ShowAds()
    {
        Console.WriteLine("ads: " + banner + " banner shown at " + place);
    }

    public static void HideAds()
    {
        Console.WriteLine("ads: banner hidden");
    }
}
