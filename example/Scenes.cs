// Does the part of the scene files, which are not here: builds each scene's objects with the names,
// child order, tags, components and inspector values that the scripts look up, and delivers the
// player's taps and the physics contacts.
using NnUtilityNS;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public const string Menu = "0_menu";
    /// <summary>
    /// Every level name starts with 3_, so Build gives each level the factory objects, and the
    /// selection scene names its GetName buttons after them.
    /// </summary>
    public static readonly string[] Levels = { "3_GamePlay_Factory_1", "3_GamePlay_Factory_2", "3_GamePlay_Factory_3", "3_GamePlay_Factory_4", "3_GamePlay_Factory_5", "3_0_DesignGamePlay" };

    public static void Open(string scene)
    {
        // Set on every Open, so later loads made by the scripts themselves, such as GetName's
        // LoadSceneAsync, also build their objects.
        SceneManager.build = Build;
        SceneManager.LoadScene(scene);
    }

    // A tap on a button sends the button's method to the object that handles it.
    public static void Tap(string target, string method) => GameObject.Find(target).SendMessage(method);

    // Physics reports a contact only while the receiving collider is enabled.
    public static void Contact(GameObject receiver, GameObject other)
    {
        // GetComponent gives null when the receiver has no BoxCollider, and then this line throws;
        // an other without one is sent as null.
        if (receiver.GetComponent<BoxCollider>().enabled)
            receiver.SendMessage("OnTriggerEnter", other.GetComponent<BoxCollider>());
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent);
        return made;
    }

    /// <summary>
    /// The checks are separate ifs; a name that matches none loads with only the kept objects, and
    /// Menu does not start with 3_.
    /// </summary>
    static void Build(string scene)
    {
        if (scene == Menu)
            BuildMenu();
        if (scene == "1_loading")
        {
            // DepthMask is made before Loading, so it already exists when AddComponent runs
            // Loading's Awake.
            Make("DepthMask");
            Make("Loading").AddComponent<Loading>();
        }
        if (scene == "2_selection")
            foreach (var level in Levels)
                Make(level).AddComponent<GetName>();
        if (scene.StartsWith("3_"))
            BuildFactory();
    }

    static void BuildMenu()
    {
        // On a second Open of the menu, the kept InAppController and Mediation still hold
        // Instance: the new InAppController does not keep itself and goes on the next load, while
        // the new Mediation destroys its own object in Awake.
        Make("InAppController").AddComponent<InAppController>();
        Make("Mediation").AddComponent<Mediation>();
        Make("LeaderboardManager").AddComponent<LeaderboardManager>();
        var helper = Make("Helper").AddComponent<Helper>();
        helper.PolicyLink = "https://example.com/privacy-policy";
        helper.MoreGameLink = "https://example.com/more-games";
        foreach (var sound in new[] { "s_bg", "s_click_ui" })
            Make(sound).AddComponent<AudioSource>();
        foreach (var machine in new[] { "packing_machine", "packing_machine_back" })
            Make(machine).AddComponent<SpriteRenderer>();
        // revoke has to exist before MainMenu is added below, because that line finds it by name.
        foreach (var button in new[] { "SignIn", "Leaderboard", "Achievements", "btns", "play", "policy", "revoke" })
            Make(button).AddComponent<tk2dButton>();
        Make("pop_btns").transform.localScale = new Vector3(0, 0);
        // revokeConsent is set after AddComponent has already run MainMenu's Awake, so only Start
        // and later calls see it.
        Make("MainMenu").AddComponent<MainMenu>().revokeConsent = GameObject.Find("revoke");
    }

    static void BuildFactory()
    {
        Make("Helper").AddComponent<Helper>();
        foreach (var sound in new[] { "s_coinbell", "s_coin", "s_truck_go" })
            Make(sound).AddComponent<AudioSource>();
        Make("coin_text").AddComponent<UnityEngine.UI.Text>();
        // Both units repeat the same names, so GameObject.Find reaches Unit1's objects, which are
        // made first.
        var units = Make("UnitController").transform;
        for (int u = 1; u <= 2; u++)
        {
            var floor = Make("floor", Make("Unit" + u, units).transform).transform;
            var coins = Make("coins", floor);
            coins.AddComponent<coinController>();
            for (int i = 0; i < 3; i++)
                Make("coin", coins.transform);
            Make("coin_burst", coins.transform).AddComponent<ParticleSystem>();
            for (int i = 1; i < 5; i++)
                Make("machine", floor);
            var dock = Make("dock", floor).transform;
            // The four ramps come first, so truck is dock's child 4; bar is the truck's child 0,
            // with fill at 0 and label at 1, the order Program reads.
            for (int i = 0; i < 4; i++)
                Make("ramp", dock);
            var truck = Make("truck", dock);
            // Resources.Load gives null when truck/truck_1.png is not in the Resources folder
            // beside the program, and Program's sprite.name would then throw.
            truck.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("truck/truck_1");
            truck.transform.localPosition = new Vector3(13.87f, -3.9f);
            var bar = Make("bar", truck.transform).transform;
            Make("fill", bar).transform.localScale = new Vector3(0, 1);
            Make("label", bar).AddComponent<tk2dTextMesh>();
            var collider = Make("packet_collider", truck.transform, "packet");
            collider.AddComponent<BoxCollider>();
            collider.AddComponent<GetTruckInfo>();
        }
        // final and the packs are set after AddComponent, so PackMovement's Awake sees them as
        // null.
        var packs = Make("packs").AddComponent<PackMovement>();
        packs.final = Make("final");
        packs.final.transform.localPosition = new Vector3(10, -3.9f);
        packs.pack1 = Make("pack1", null, "packet");
        packs.pack2 = Make("pack2", null, "packet");
        packs.pack3 = Make("pack3", null, "packet");
        // Only pack1 gets a BoxCollider, and that is the one Program hands to Contact.
        packs.pack1.AddComponent<BoxCollider>();
        var path = Make("path").AddComponent<iTweenPath>();
        path.pathName = "box1";
        path.nodes = new[] { new Vector3(0, 0), new Vector3(4, 0), new Vector3(4, 4) };
        Make("box").AddComponent<MovePathObject>().delay = 0.5f;
    }
}
