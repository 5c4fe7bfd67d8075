/*
 * Drives the main menu scene. Awake removes a duplicate background music object and asks the
 * mediation singleton for consent, a banner and an interstitial. Start keeps the s_bg music object
 * alive across scene loads, plays it when the "sound" setting allows, and after a second gives the
 * packing machine a random sprite pair. Button handlers pass work to the leaderboard, purchase,
 * mediation and helper singletons, open pages, or toggle "sound", where 0 means on and 1 means
 * muted. The static music field is set in Start and read by Awake on later menu loads.
 */
using System.Collections;
using NnUtilityNS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class MainMenu : MonoBehaviour
{

    // The music object kept from the first menu visit.
    private static GameObject music;

    /// <summary>
    /// Runs before Start, while music still holds the object kept from an earlier visit; on the
    /// first visit music is null and nothing is removed.
    /// </summary>
    private void Awake()
    {
        // A menu loaded again brings its own s_bg; it goes at once, so only the kept one is found
        // and plays.
        if (music != null)
            foreach (AudioSource source in FindObjectsOfType<AudioSource>())
                if (source.name == "s_bg" && source.gameObject != music)
                    DestroyImmediate(source.gameObject);
        Mediation.Instance.LoadConsent();
        Mediation.Instance.RequestBanner();
        Mediation.Instance.RequestInterstitial();
    }

    public void Signin()
    {
        LeaderboardManager.Instance.Authenticate();
    }

    public void Leaderboards()
    {
        LeaderboardManager.Instance.ShowLeaderboard("Coins");
    }

    public void Achievements()
    {
        LeaderboardManager.Instance.ShowAchievements();
    }

    // Use this for initialization
    IEnumerator Start()
    {
        // Posts the stored "coin" total to the "Coins" board; a missing key reads as 0.
        LeaderboardManager.Instance.PostScore("Coins", PlayerPrefs.GetInt("coin"));

        music = GameObject.Find("s_bg");
        // Lets the music survive loads of other scenes, which is why later menu loads must drop
        // their own copy in Awake.
        DontDestroyOnLoad(music);
        GameObject.Find("s_bg").GetComponent<AudioSource>().enabled = true;

        // Play is skipped while the music is muted or already playing, so a pass neither undoes Mute
        // nor restarts the track on returning to the menu.
        if (PlayerPrefs.GetInt("sound") == 0 && !GameObject.Find("s_bg").GetComponent<AudioSource>().isPlaying)
        {
            GameObject.Find("s_bg").GetComponent<AudioSource>().Play();
        }

        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Time.timeScale = 1;
        Mediation.Instance.ShowBanner();
        yield return new WaitForSeconds(1f);
        // Integer Random.Range excludes the upper bound, so random is 1 to 6; for example, 3 loads
        // packing_machine_3 and packing_machine_3_back, so the front and back sprites come from
        // the same set.
        int random = Random.Range(1, 7);
        GetName._currentObj = string.Empty;
        GameObject.Find("packing_machine").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("_packing_machine/packing_machine_" + random);
        GameObject.Find("packing_machine_back").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("_packing_machine/packing_machine_" + random + "_back");
        StartCoroutine(Start());

        // sound 0 plays s_bg and sound 1 stops it, but only when the active scene is one of the
        // five factory gameplay scenes; any other value or scene changes nothing.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            if (SceneManager.GetActiveScene().name == "3_GamePlay_Factory_1" || SceneManager.GetActiveScene().name == "3_GamePlay_Factory_2" || SceneManager.GetActiveScene().name == "3_GamePlay_Factory_3" || SceneManager.GetActiveScene().name == "3_GamePlay_Factory_4" || SceneManager.GetActiveScene().name == "3_GamePlay_Factory_5")
            {
                GameObject.Find("s_bg").GetComponent<AudioSource>().Play();
                print("play sound");
            }
        }
        else if (PlayerPrefs.GetInt("sound") == 1)
        {
            if (SceneManager.GetActiveScene().name == "3_GamePlay_Factory_1" || SceneManager.GetActiveScene().name == "3_GamePlay_Factory_2" || SceneManager.GetActiveScene().name == "3_GamePlay_Factory_3" || SceneManager.GetActiveScene().name == "3_GamePlay_Factory_4" || SceneManager.GetActiveScene().name == "3_GamePlay_Factory_5")
            {
                GameObject.Find("s_bg").GetComponent<AudioSource>().Stop();
                print("play stop");
            }

        }
    }

    public GameObject revokeConsent;
    // Update is called once per frame
    void Update()
    {
        // Only Consented shows the revoke button, and Unknown or Denied hides it; any other status
        // leaves it as it was.
        if (MoPubAndroid.CurrentConsentStatus == MoPubBase.Consent.Status.Consented)
        {
            revokeConsent.SetActive(true);
        }
        else if (MoPubAndroid.CurrentConsentStatus == MoPubBase.Consent.Status.Unknown || MoPubAndroid.CurrentConsentStatus == MoPubBase.Consent.Status.Denied)
        {
            revokeConsent.SetActive(false);
        }
    }

    void Loading()
    {
        // The click sound starts before the asynchronous load of 1_loading replaces the scene.
        GameObject.Find("s_click_ui").GetComponent<AudioSource>().Play();
        SceneManager.LoadSceneAsync("1_loading");//<== Loading
    }

    void Mute()
    {
        // Toggles "sound": 0 becomes 1 and stops s_bg, and 1 becomes 0 and plays it; any other
        // stored value is left unchanged.
        if (PlayerPrefs.GetInt("sound") == 0)
        {

            PlayerPrefs.SetInt("sound", 1);
            GameObject.Find("s_bg").GetComponent<AudioSource>().Stop();
        }
        else if (PlayerPrefs.GetInt("sound") == 1)
        {
            PlayerPrefs.SetInt("sound", 0);
            GameObject.Find("s_bg").GetComponent<AudioSource>().Play();

        }
    }

    void _restore()
    {
        InAppController.Instance.RestorePurchases();
    }

    void _remove()
    {
        InAppController.Instance.BuyInAppProduct(0);
    }

    void policy()
    {
        Helper.Instance.PlaySound("s_click_ui", 0f);
        Application.OpenURL(Helper.Instance.PolicyLink);
    }

    void rate()
    {
        Helper.Instance.PlaySound("s_click_ui", 0f);
        NPBinding.Utility.RateMyApp.AskForReviewNow();
    }

    void more()
    {
        Helper.Instance.PlaySound("s_click_ui", 0f);
        Application.OpenURL(Helper.Instance.MoreGameLink);
    }

    public void gdpr()
    {
        Helper.Instance.PlaySound("s_click_ui", 0f);
        // Update hides revokeConsent once the status reads Unknown or Denied.
        Mediation.Instance.RevokeConsent();
    }

    void _fb()
    {
        Application.OpenURL("https://www.facebook.com/SampleStudio/");
    }

    /// <summary>
    /// Disables the six menu buttons so they don't react behind the popup, then scales pop_btns to
    /// 1; ClosePop undoes both.
    /// </summary>
    void MoreBtns()
    {


        GameObject.Find("SignIn").GetComponent<tk2dButton>().enabled = false;
        GameObject.Find("Leaderboard").GetComponent<tk2dButton>().enabled = false;
        GameObject.Find("Achievements").GetComponent<tk2dButton>().enabled = false;
        GameObject.Find("btns").GetComponent<tk2dButton>().enabled = false;
        GameObject.Find("play").GetComponent<tk2dButton>().enabled = false;
        GameObject.Find("policy").GetComponent<tk2dButton>().enabled = false;
        Helper.Instance.SetScale("pop_btns", 1, 1, 0.2f, 0.5f);
    }

    /// <summary>
    /// Re-enables the same six buttons and scales pop_btns back to 0, so its list must match
    /// MoreBtns when buttons change.
    /// </summary>
    void ClosePop()
    {
        GameObject.Find("SignIn").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("Leaderboard").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("Achievements").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("btns").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("play").GetComponent<tk2dButton>().enabled = true;
        GameObject.Find("policy").GetComponent<tk2dButton>().enabled = true;
        Helper.Instance.SetScale("pop_btns", 0, 0, 0.2f, 0.5f);
    }

}
