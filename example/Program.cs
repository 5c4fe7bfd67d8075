// The start: plays the game through once on the stand-in engine, doing the engine's part (scenes,
// frames, taps, contacts), and prints what comes back.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Scenes;

static class Program
{
    static void Say(string line) => Console.WriteLine("== " + line);

    static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Seconds this program has asked the loop to run, added up by Run; it follows PlayerLoop.time
    /// only while Time.timeScale stays 1, because the loop scales its clock and this total does
    /// not.
    /// </summary>
    static double clock;

    static void Run(double seconds)
    {
        PlayerLoop.Run(seconds);
        clock += seconds;
    }

    /// <summary>
    /// Find gives null when no active object has that name, so asking for a sound that the current
    /// scene did not build throws here.
    /// </summary>
    static string Playing(string sound) => sound + (Find(sound).GetComponent<AudioSource>().isPlaying ? " playing" : " stopped");

    static void Main()
    {
        Say("menu scene " + Menu);
        Open(Menu);
        Run(1.1);
        Say($"{Playing("s_bg")}; machine pictures {Find("packing_machine").GetComponent<SpriteRenderer>().sprite.name} and {Find("packing_machine_back").GetComponent<SpriteRenderer>().sprite.name}");
        var revoke = Find("MainMenu").GetComponent<MainMenu>().revokeConsent;
        Say("revoke button shown: " + revoke.activeSelf);
        Say("the player accepts the consent dialog");
        MoPubAndroid.CurrentConsentStatus = MoPubBase.Consent.Status.Consented;
        Run(0.1);
        Say("revoke button shown: " + revoke.activeSelf);
        Tap("MainMenu", "gdpr");
        Run(0.1);
        Say($"consent {MoPubAndroid.CurrentConsentStatus}; revoke button shown: {revoke.activeSelf}");
        // GetNoOfStepsForCompletingAchievement answers from this table and gives 0 for an id with
        // no entry, so Trucks gets its step count before the increment below.
        NPBinding.GameServices.steps["Trucks"] = 10;
        foreach (var method in new[] { "Signin", "Leaderboards" })
            Tap("MainMenu", method);
        LeaderboardManager.Instance.IncrementAchievement("Trucks", 3);
        Tap("MainMenu", "Achievements");
        LeaderboardManager.Instance.UserSignOut();
        Tap("MainMenu", "Mute");
        Run(2);
        Say($"muted: {Playing("s_bg")}, sound pref {PlayerPrefs.GetInt("sound")}");
        Tap("MainMenu", "Mute");
        Say($"unmuted: {Playing("s_bg")}, sound pref {PlayerPrefs.GetInt("sound")}");
        // Store.pays stays false in this run, so a buy reports unpaid and Restore hands on
        // nothing; neither InAppController callback then writes remove_ads, and GetInt gives 0 for
        // a key that was never set.
        Tap("MainMenu", "_remove");
        Tap("MainMenu", "_restore");
        Say("remove_ads owned: " + PlayerPrefs.GetInt("remove_ads"));
        foreach (var method in new[] { "policy", "more", "_fb", "rate", "MoreBtns" })
            Tap("MainMenu", method);
        Run(1);
        Say($"popup open: pop_btns scale {Find("pop_btns").transform.localScale}, play button enabled {Find("play").GetComponent<tk2dButton>().enabled}");
        Tap("MainMenu", "ClosePop");
        Run(1);
        Say($"popup closed: pop_btns scale {Find("pop_btns").transform.localScale}, play button enabled {Find("play").GetComponent<tk2dButton>().enabled}");

        Say("tap play");
        Tap("MainMenu", "Loading");
        Run(2.5);
        Say($"{SceneManager.GetActiveScene().name}: DepthMask at {Find("DepthMask").transform.position}");
        Run(1.4);
        Say($"{SceneManager.GetActiveScene().name}: DepthMask at {Find("DepthMask").transform.position}");
        Run(0.2);
        Say("scene " + SceneManager.GetActiveScene().name + "; tap " + Levels[0]);
        Tap(Levels[0], "OnClick");
        Run(4.1);
        Say("scene " + SceneManager.GetActiveScene().name);
        // start marks level time 0, so each Run(at - elapsed) below lands on its mark: elapsed is
        // 0.18 after the next Run, 11.18 after ten packets of 1.1 s, and 12.68 after the two Runs
        // that follow, so the first mark runs 2.82 s and the rest run 2.1, 1 and 4.
        double start = clock - 0.08; // Loading opened the level 4.02 s after the tap
        Run(0.1);
        // Find gives the first active match in creation order, which is Unit1's collider; its
        // parent is the truck, whose child 0 is bar, holding fill at 0 and label at 1.
        var collider = Find("packet_collider");
        var truck = collider.transform.parent;
        var label = truck.GetChild(0).GetChild(1).GetComponent<tk2dTextMesh>();
        Say($"truck {truck.GetComponent<SpriteRenderer>().sprite.name} label \"{label.text}\"");
        for (int packet = 1; packet <= 10; packet++)
        {
            // The contact is dropped while the collider's BoxCollider is disabled, so a packet
            // sent then leaves the label and bar as they were.
            Contact(collider, Find("pack1"));
            Run(0.1);
            Say($"packet {packet}: label \"{label.text}\", bar {truck.GetChild(0).GetChild(0).localScale.x:0.0}, truck at {truck.localPosition}");
            Run(1);
        }
        Run(0.5);
        Say($"truck at {truck.localPosition}, coins {PlayerPrefs.GetInt("coin")}, coin_text {Find("coin_text").GetComponent<UnityEngine.UI.Text>().text}");
        Run(1);
        Say($"truck back at {truck.localPosition}, label \"{label.text}\", bar {truck.GetChild(0).GetChild(0).localScale.x:0.0}");
        foreach (var at in new[] { 15.5, 17.6, 18.6, 22.6 })
        {
            Run(at - (clock - start));
            Say($"{at} s in the level: packCounter {Find("packs").GetComponent<PackMovement>().packCounter}, "
                + string.Join(", ", new[] { "pack1", "pack2", "pack3", "box" }.Select(p => p + " at " + Find(p).transform.position)));
        }

        Say("back to the menu scene");
        // Kept for comparison after the reload: Object's == treats a destroyed object as null, so
        // the line below prints True only if this same instance survived and is still Instance.
        var leaderboardManager = LeaderboardManager.Instance;
        Open(Menu);
        Run(0.1);
        // The indexer throws KeyNotFoundException if no score for Coins was reported.
        Say($"Coins leaderboard {NPBinding.GameServices.scores["Coins"]}; first LeaderboardManager kept: {LeaderboardManager.Instance == leaderboardManager}");
        LeaderboardManager.Instance.BackToAdsScene();
        Say("scene " + SceneManager.GetActiveScene().name);
    }
}
