// Stand-in for the MoPub ad service: no ad is served here. It prints and records each call. Its
// consent dialog has nobody to answer it: the status stays until a run sets CurrentConsentStatus, as a
// person answering the dialog would.
using System;
using System.Collections.Generic;

public class MoPubBase
{
    public class Consent
    {
        public enum Status { Unknown, Denied, Consented }
    }

    public static readonly List<string> calls = new List<string>();

    public static Consent.Status CurrentConsentStatus { get; set; }

    public static bool IsInterstitialReady { get; private set; }

    static void Record(string call)
    {
        calls.Add(call);
        Console.WriteLine("MoPub: " + call);
    }

    public static void ShowConsentDialog() => Record("ShowConsentDialog");

    public static void RequestBanner() => Record("RequestBanner");

    public static void ShowBanner() => Record("ShowBanner");

    public static void RequestInterstitialAd()
    {
        Record("RequestInterstitialAd");
        IsInterstitialReady = true;
    }

    public static void ShowInterstitialAd()
    {
        Record("ShowInterstitialAd");
        IsInterstitialReady = false;
    }

    public static void RevokeConsent()
    {
        Record("RevokeConsent");
        CurrentConsentStatus = Consent.Status.Denied;
    }
}

public class MoPubAndroid : MoPubBase { }
