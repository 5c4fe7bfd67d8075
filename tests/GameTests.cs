/*
 * Tests the game by opening its scenes and driving them on the simulated player loop. The
 * constructor resets the static state that every scene reads or writes, then opens the menu. Each
 * test then moves the clock forward with Run, sends taps and collisions through Tap and Contact
 * from Scenes, and checks positions, sprites, sounds, saved prefs, the logged ad calls and console
 * output. The waits add up, so each assertion holds only at the time reached by all the Run calls
 * before it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scenes;

// Each test starts the game afresh from the menu scene, built by the example's scene code.
public class GameTests
{
    public GameTests()
    {
        // Static state outlives a test, so the clock, purchases, logged ad calls, consent status
        // and chosen level are all cleared here. Without this, one test's calls or purchases would
        // show up in the next. This has to happen before the menu opens, because the menu's
        // scripts read this state when they start.
        PlayerLoop.Reset();
        Store.pays = false;
        Store.bought.Clear();
        MoPubAndroid.calls.Clear();
        MoPubAndroid.CurrentConsentStatus = MoPubBase.Consent.Status.Unknown;
        GetName._currentObj = null;
        Open(Menu);
    }

    static GameObject Find(string name) => GameObject.Find(name);

    static void Run(double seconds) => PlayerLoop.Run(seconds);

    static bool Playing(string sound) => Find(sound).GetComponent<AudioSource>().isPlaying;

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Sends Console output to a StringWriter while the action runs, then puts the previous writer
    /// back and returns the captured text.
    /// </summary>
    static string Output(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }

    /// <summary>
    /// Reaches the unit's truck by fixed child indices (0, 0, 5, 4) under UnitController, so any
    /// change to that scene hierarchy breaks every truck test.
    /// </summary>
    static GameObject Truck(int unit) => GameObject.Find("UnitController").transform.GetChild(unit).GetChild(0).GetChild(5).GetChild(4).gameObject;

    /// <summary>
    /// The label is the text mesh at child 0, then child 1, of the truck.
    /// </summary>
    static string Label(int unit) => Truck(unit).transform.GetChild(0).GetChild(1).GetComponent<tk2dTextMesh>().text;

    /// <summary>
    /// The extra 0.1 s lets the level's scripts set up before a test looks at them.
    /// </summary>
    static void OpenLevel()
    {
        Open("3_GamePlay_Factory_1");
        Run(0.1);
    }

    [Fact]
    public void MenuStartAsksConsentShowsAdsPostsCoinsAndPlaysMusic()
    {
        // The coins are saved before the first frame runs, so the menu posts this value to the
        // Coins leaderboard.
        PlayerPrefs.SetInt("coin", 1234);
        Run(1.1);
        // Distinct collapses repeated calls while keeping the order in which each call first
        // appeared.
        Assert.Equal(new[] { "ShowConsentDialog", "RequestBanner", "RequestInterstitialAd", "ShowBanner" }, MoPubAndroid.calls.Distinct());
        Assert.Equal(1234, NPBinding.GameServices.scores["Coins"]);
        // Samples the packing machine once a second for 20 s, and checks each time that the back
        // sprite matches the front.
        var pictures = Enumerable.Range(0, 20).Select(_ =>
        {
            Run(1);
            string front = Find("packing_machine").GetComponent<SpriteRenderer>().sprite.name;
            Assert.Equal(front + "_back", Find("packing_machine_back").GetComponent<SpriteRenderer>().sprite.name);
            return front;
        }).Distinct().ToList();
        // The picture has to change at least once, and every name is 17 characters long and ends
        // in a digit from 1 to 6.
        Assert.True(pictures.Count > 1 && pictures.All(p => p.Length == 17 && p[16] >= '1' && p[16] <= '6'));
        Open("2_selection");
        Assert.True(Playing("s_bg"));
    }

    [Fact]
    public void GameServicesSignInScoresAchievementsAndScenes()
    {
        Tap("MainMenu", "Signin");
        Assert.True(NPBinding.GameServices.LocalUser.IsAuthenticated);
        LeaderboardManager.Instance.UserSignOut();
        Assert.False(NPBinding.GameServices.LocalUser.IsAuthenticated);
        LeaderboardManager.Instance.PostScore("Coins", 42);
        Assert.Contains("leaderboard Coins (TODAY): 42", Output(() => Tap("MainMenu", "Leaderboards")));
        NPBinding.GameServices.steps["Trucks"] = 10;
        LeaderboardManager.Instance.IncrementAchievement("Trucks", 3);
        Assert.Contains("Trucks 30%", Output(() => Tap("MainMenu", "Achievements")));
        // Reopening the menu keeps the same LeaderboardManager instance and leaves just one object
        // by that name.
        var first = LeaderboardManager.Instance;
        Open(Menu);
        Assert.Same(first, LeaderboardManager.Instance);
        Assert.Single(GameObject.all, g => g.name == "LeaderboardManager");
        LeaderboardManager.Instance.BackToAdsScene();
        Assert.Equal("TW_AdsSampleScene", Scene);
    }

    [Fact]
    public void MuteStopsTheMusicUntilUnmuted()
    {
        Run(1.1);
        Tap("MainMenu", "Mute");
        // Muting saves sound as 1, and the music stays off through the next 2.5 s.
        Run(2.5);
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.False(Playing("s_bg"));
        Tap("MainMenu", "Mute");
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.True(Playing("s_bg"));
    }

    [Fact]
    public void RevokeButtonFollowsConsentAndRevokes()
    {
        var revoke = Find("MainMenu").GetComponent<MainMenu>().revokeConsent;
        // The revoke button follows the consent status on later frames, so each change needs a
        // frame to run before it shows.
        Run(0.1);
        Assert.False(revoke.activeSelf);
        MoPubAndroid.CurrentConsentStatus = MoPubBase.Consent.Status.Consented;
        Run(0.1);
        Assert.True(revoke.activeSelf);
        Tap("MainMenu", "gdpr");
        Assert.True(Playing("s_click_ui"));
        Assert.Equal(MoPubBase.Consent.Status.Denied, MoPubAndroid.CurrentConsentStatus);
        Run(0.02);
        Assert.False(revoke.activeSelf);
    }

    [Fact]
    public void RemoveAdsOwnedOnlyWhenPaid()
    {
        // While the store doesn't pay, buying and restoring both leave remove_ads at 0, and the
        // banner still appears.
        Tap("MainMenu", "_remove");
        Tap("MainMenu", "_restore");
        Assert.Equal(0, PlayerPrefs.GetInt("remove_ads"));
        Run(1.1);
        Assert.Contains("ShowBanner", MoPubAndroid.calls);
        Store.pays = true;
        Tap("MainMenu", "_remove");
        // Clearing the prefs after the paid purchase shows that restoring alone sets remove_ads
        // back to 1. After that, no ad calls are made, not even for an explicit interstitial.
        PlayerPrefs.prefs.Clear();
        Tap("MainMenu", "_restore");
        Assert.Equal(1, PlayerPrefs.GetInt("remove_ads"));
        MoPubAndroid.calls.Clear();
        Run(2);
        Mediation.Instance.ShowInterstitial();
        Assert.Empty(MoPubAndroid.calls);
    }

    [Fact]
    public void LinksOpenWithTheClickSound()
    {
        var helper = Find("Helper").GetComponent<Helper>();
        Assert.Contains("OpenURL " + helper.PolicyLink, Output(() => Tap("MainMenu", "policy")));
        Assert.True(Playing("s_click_ui"));
        Assert.Contains("OpenURL " + helper.MoreGameLink, Output(() => Tap("MainMenu", "more")));
        Assert.Contains("OpenURL https://www.facebook.com/SampleStudio/", Output(() => Tap("MainMenu", "_fb")));
        Assert.Contains("review asked", Output(() => Tap("MainMenu", "rate")));
    }

    [Fact]
    public void PopupDisablesTheButtonsAndScales()
    {
        // All six buttons must be disabled while the popup is open and enabled again once it
        // closes.
        var buttons = new[] { "SignIn", "Leaderboard", "Achievements", "btns", "play", "policy" }.Select(b => Find(b).GetComponent<tk2dButton>()).ToList();
        Tap("MainMenu", "MoreBtns");
        Assert.All(buttons, b => Assert.False(b.enabled));
        // The popup grows over about 0.8 s: about half its scale at 0.6 s and full at 0.8 s. After
        // closing, it is back to zero within 0.8 s.
        Run(0.6);
        Assert.Equal(0.5f, Find("pop_btns").transform.localScale.x, 0.1f);
        Run(0.2);
        Assert.Equal(1f, Find("pop_btns").transform.localScale.y);
        Tap("MainMenu", "ClosePop");
        Assert.All(buttons, b => Assert.True(b.enabled));
        Run(0.8);
        Assert.Equal(0f, Find("pop_btns").transform.localScale.x);
    }

    [Fact]
    public void LoadingSlidesTheMaskShowsAdsThenOpensSelection()
    {
        Tap("MainMenu", "Loading");
        MoPubAndroid.calls.Clear();
        // Times add up from the tap: at 1 s the mask is still at x 0, at 2.52 s it is at 1.575,
        // and the interstitial is shown between 2.98 s and 3.02 s. The scene then switches to
        // selection between 4.00 s and 4.02 s.
        Run(1);
        Assert.Equal(new[] { "ShowBanner" }, MoPubAndroid.calls);
        Assert.Equal(0f, Find("DepthMask").transform.position.x);
        Run(1.52);
        Assert.Equal(1.575f, Find("DepthMask").transform.position.x, 0.001f);
        Run(0.46);
        Assert.DoesNotContain("ShowInterstitialAd", MoPubAndroid.calls);
        Run(0.04);
        Assert.Contains("ShowInterstitialAd", MoPubAndroid.calls);
        Run(0.98);
        Assert.Equal("1_loading", Scene);
        Run(0.02);
        Assert.Equal("2_selection", Scene);
    }

    [Fact]
    public void LoadingStaysWithAnUnknownLevel()
    {
        // A level name that no loading branch knows keeps the loading scene open, even after 5 s.
        GetName._currentObj = "3_GamePlay_Factory_9";
        Open("1_loading");
        Run(5);
        Assert.Equal("1_loading", Scene);
    }

    [Fact]
    public void LevelButtonLeadsThroughLoadingToItsLevel()
    {
        Open("2_selection");
        Tap("3_GamePlay_Factory_3", "OnClick");
        Assert.Equal("1_loading", Scene);
        Run(4.1);
        Assert.Equal("3_GamePlay_Factory_3", Scene);
    }

    [Fact]
    public void PacksRideToTheTruckForever()
    {
        OpenLevel();
        var packs = Find("packs").GetComponent<PackMovement>();
        var final = packs.final.transform.localPosition;
        // Added to OpenLevel's 0.1 s, this is 15.9 s. The first pack hasn't moved yet, and 1.7 s
        // later it has covered 1.58/5 of the way to final.
        Run(15.8);
        Assert.Equal(0, packs.packCounter);
        Assert.Equal(0f, packs.pack1.transform.localPosition.x);
        Run(1.7);
        Assert.Equal(1, packs.packCounter);
        Assert.Equal(final.x * 1.58f / 5, packs.pack1.transform.localPosition.x, 0.01f);
        Assert.Equal(0f, packs.pack2.transform.localPosition.x);
        // Five seconds later a second pack has been counted, pack1 stays where it was, and pack3
        // has reached 3.58/5 of the way.
        Run(5);
        Assert.Equal(2, packs.packCounter);
        Assert.Equal(final.x * 1.58f / 5, packs.pack1.transform.localPosition.x, 0.01f);
        Assert.Equal(final.x * 3.58f / 5, packs.pack3.transform.localPosition.x, 0.01f);
    }

    [Fact]
    public void BoxFollowsItsPathAndLoops()
    {
        OpenLevel();
        var box = Find("box").transform;
        // Including OpenLevel's 0.1 s, the box hasn't moved at 0.5 s, is at x 4 at 1.52 s, and is
        // back at x 2 at 3.02 s because the path loops.
        Run(0.4);
        Assert.Equal(0f, box.position.x);
        Run(1.02);
        Assert.Equal(new Vector3(4, 0).ToString(), box.position.ToString());
        Run(1.5);
        Assert.Equal(new Vector3(2, 0).ToString(), box.position.ToString());
    }

    [Fact]
    public void TruckCapacityAndLabelFollowTheSavedSprite()
    {
        // The saved sprite for Unit2Factory_1 sets the second truck's sprite. The label shows two
        // numbers, for example "10 |810" for truck_1 and "25 |1575" for truck_14, and each pack
        // that lands lowers the first one, so 10 becomes 9.
        PlayerPrefs.SetString("Unit2Factory_1", "truck/truck_14");
        OpenLevel();
        Assert.Equal("truck_1", Truck(0).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("truck_14", Truck(1).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("10 |810", Label(0));
        Run(1);
        Assert.Equal("25 |1575", Label(1));
        Contact(Truck(0).transform.GetChild(1).gameObject, Find("pack1"));
        Assert.Equal("9 |810", Label(0));
    }

    [Fact]
    public void FullTruckPaysOutDrivesOffAndBack()
    {
        OpenLevel();
        var collider = Truck(0).transform.GetChild(1).gameObject;
        var truck = Truck(0).transform;
        // Every pack disables the collider and sets the fill bar to packet/10, for example 0.3 for
        // the third. The truck moves off its rest position within 0.1 s and is back by the next
        // pack.
        for (int packet = 1; packet <= 10; packet++)
        {
            Assert.Equal(new Vector3(13.87f, -3.9f).ToString(), truck.localPosition.ToString());
            Contact(collider, Find("pack1"));
            Assert.False(collider.GetComponent<BoxCollider>().enabled);
            Assert.Equal(packet / 10f, truck.GetChild(0).GetChild(0).localScale.x, 0.001f);
            Run(0.1);
            Assert.NotEqual(new Vector3(13.87f, -3.9f).ToString(), truck.localPosition.ToString());
            Run(1);
        }
        // The tenth pack pays out: three sounds, the coin particles, and 810 coins both saved and
        // shown.
        Assert.True(Playing("s_coinbell") && Playing("s_coin") && Playing("s_truck_go"));
        Assert.True(Find("coins").transform.GetChild(3).GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(810, PlayerPrefs.GetInt("coin"));
        Assert.Equal("810", Find("coin_text").GetComponent<UnityEngine.UI.Text>().text);
        // Half a second later the truck is at its drive-off position, with the bar and counter
        // reset, and after another second it is back at rest.
        Run(0.5);
        Assert.Equal(new Vector3(40.43f, -8.74f).ToString(), truck.localPosition.ToString());
        Assert.Equal(0f, truck.GetChild(0).GetChild(0).localScale.x);
        Assert.Equal(0, collider.GetComponent<GetTruckInfo>().packCcounter);
        Run(1);
        Assert.Equal(new Vector3(13.87f, -3.9f).ToString(), truck.localPosition.ToString());
    }
}
