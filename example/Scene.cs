// The host's part of the example: what a Unity scene and its prefabs would hold. It builds the objects
// that the game's scripts look up by name, wires them as the Inspector would, and registers blank
// placeholder prefabs (no meshes or art) in Resources under the paths the game loads.
using System;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;

/// <summary>
/// Stands in for a Unity scene file. Every name built here is one that a game script looks up with
/// Helpers.Find.
/// </summary>
public static class Scene {
    /// <summary>
    /// Starts the game afresh: clears the engine and the game's static state, then builds the scene.
    /// </summary>
    public static void Build() {
        // Prefabs are registered before any scene object exists, and the main camera is created
        // last. Its components are added at creation, and their Awake methods look up the UI
        // objects by name, so those objects must already exist.
        Engine.Reset();
        // Static fields outlive a scene, so each Build puts them back to start values. isGameOver
        // starts true, which keeps PlayerMoveVer3.Update from moving anyone before a run begins.
        ResetGameStatics();
        RegisterPrefabs();

        GameObject canvas = new GameObject("Canvas");
        Child(canvas, "LoadPanel", "TextLoading");
        new GameObject("ProgressBarProcess", typeof(RectTransform)).transform.parent = Helpers.Find("LoadPanel").transform;
        Child(canvas, "PanelShopPlayers", "ButtonNext_players", "ButtonPrev_players", "ButtonBuy_players", "ButtonPlay_players",
            "TextPrice_players", "TextMoney_players", "RatingInMenu", "ButtonGetFree", "ButtonQuality", "ButtonPaint", "ButtonSounds");
        // The play button carries a child Text reading "Play", which Show lists.
        Child(Helpers.Find("ButtonPlay_players"), "ButtonPlay_Text").GetComponent<Text>().text = "Play";
        Child(canvas, "PanelShopBonuses", "ButtonShopBonusesBack", "ButtonNext_bonuses", "ButtonPrev_bonuses", "ButtonBuy_bonuses", "TextPrice_bonuses");
        Child(canvas, "PanelInGame", "TextScore_InGame", "TextCoins_InGame", "ButtonShowTasks_InGame");
        Child(canvas, "PanelGameOver", "TextScoreGameOver", "ButtonMenu", "ButtonRating", "ButtonRestart");
        Child(canvas, "PanelGameOverClock", "TextGameOverClock", "ButtonWatchVideo");
        GameObject colorPanel = Child(canvas, "PanelColorChanger", "ButtonBody", "ButtonHead", "ButtonBack", "ButtonSetColor");
        // ColorPicker sits on "Picker 2.0", the name the host's color command finds.
        Child(colorPanel, "Picker 2.0").AddComponent<ColorPicker>();
        // The TaskCrystals row matches Task_Crystals.taskName and holds the Text and image objects
        // for that task.
        Child(Child(canvas, "PanelTasks"), "TaskCrystals", "TextTask", "TextComment", "ImageTaskCompleted");
        Child(canvas, "PanelTaskCompleted", "TextTaskCompleted", "ButtonTaskCompletedOk");
        Child(canvas, "ButtonChangeShop");

        new GameObject("ShopPlayersLookAt").transform.position = new Vector3(0, 1.5f, 0);
        new GameObject("ShopBonusesElements").transform.position = new Vector3(40, 0, 0);
        new GameObject("Directional Light", typeof(Light)).GetComponent<Light>().shadows = LightShadows.Soft;

        GameObject camera = new GameObject("Main Camera", typeof(Controller), typeof(StaticParams), typeof(ShopControllerPlayers),
            typeof(ShopControllerBonusesLlider), typeof(ColorWorker), typeof(SmoothFollow), typeof(Language), typeof(AudioSource),
            typeof(SoundMusicController), typeof(SoundEffectsController), typeof(TaskController), typeof(Task_Crystals),
            typeof(GoogleAnalyticsV4), typeof(AdmobVNTIS_Interstitial), typeof(EZ_Time));
        // Wires the set-colour button to the player shop as the Inspector would. This happens
        // after the camera exists, because the listener belongs to one of its components.
        camera.GetComponent<ShopControllerPlayers>().distanceBetween = 8f;
        ((Button)Helpers.Find("ButtonSetColor", typeof(Button))).onClick.AddListener(camera.GetComponent<ShopControllerPlayers>().OnTextureSetColorPressed);
    }

    static void ResetGameStatics() {
        StaticParams.player = null;
        StaticParams.isLoadCompleted = false;
        StaticParams.isGameOver = true;
        StaticParams.isSound = true;
        StaticParams.score = 0;
        StaticParams.scoreInMemory = 0;
        StaticParams.coinsMultiplyer = 1;
        StaticParams.scoreMultiplyer = 1;
        StaticParams.speedMultiplyer = 1f;
        Language.sLanguage = string.Empty;
        Language.RU = Language.EN = null;
        MagnetController.playerHaveMagnet = false;
        MagnetController.isMagnetActive = false;
        MagnetController.magnetTimer = 0f;
        SoundEffectsController.list_sound_effects.Clear();
        SoundMusicController.list_background_music.Clear();
        OnPlayerAlive.effect = null;
        EZ_Time.myDateTime = default(DateTime);
    }

    /// <summary>
    /// A UI object: a Text when its name holds "Text", a Button when it is a button.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params string[] children) {
        // The Text test comes first, so "ButtonPlay_Text" gets a Text, not a Button. RatingInMenu
        // is the one button whose name lacks the prefix. Names matching neither rule stay plain
        // objects.
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        if (name.Contains("Text")) {
            go.AddComponent<Text>();
        } else if (name.StartsWith("Button") || name == "RatingInMenu") {
            go.AddComponent<Button>();
        }
        foreach (string child in children) {
            Child(go, child);
        }
        return go;
    }

    /// <summary>
    /// Returns the object it registered so calls can be chained.
    /// </summary>
    static GameObject Asset(string path, GameObject go) {
        Resources.Register(path, go);
        return go;
    }

    /// <summary>
    /// The position is set after parenting, so it is local to the parent. With a null parent it is
    /// the world position.
    /// </summary>
    static GameObject Thing(string name, string tag, Vector3 position, Transform parent, params Type[] components) {
        GameObject go = new GameObject(name, components);
        go.tag = tag;
        if (parent) {
            go.transform.parent = parent;
        }
        go.transform.localPosition = position;
        return go;
    }

    static void RegisterPrefabs() {
        GameObject prefabEffect = Asset("RoadElements/3D_PickItem", new GameObject("3D_PickItem"));
        Asset("RoadElements/3D_PickItem_02", new GameObject("3D_PickItem_02"));
        GameObject shieldEffect = Asset("MagicEffectShield", new GameObject("MagicEffectShield"));
        GameObject turboEffect = Asset("FxSpeedFront", new GameObject("FxSpeedFront"));
        GameObject magnet = Asset("MagnetOnPlayer", new GameObject("MagnetOnPlayer", typeof(MagnetController), typeof(SphereCollider)));
        magnet.GetComponent<SphereCollider>().radius = 10f;

        // Each effect clip is one second long. "slide1" and "slide2" both contain "slide", the
        // name of AuType.slide.
        foreach (string clip in new[] { "coin", "bomb", "magnet", "shield", "getitem", "score", "slide1", "slide2", "wheel" }) {
            Resources.Register("Sounds/" + clip, new AudioClip(clip, 1f));
        }
        Resources.Register("Sounds/music1", new AudioClip("music1", 30f));
        Resources.Register("Sounds/music2", new AudioClip("music2", 30f));
        foreach (string font in new[] { "v_CCZoinks", "RU", "EN" }) {
            Resources.Register("Texts/" + font, new Font(font));
        }

        // Sections: coins in the middle lane, obstacles on both side lanes near the start, the
        // crystal in section_1; dropped bonuses land in the middle (z = 0).
        for (int i = -1; i < 4; i++) {
            // Index -1 makes sectionStart, which has ground only; indices 0 to 3 make section_0 to
            // section_3.
            string name = i < 0 ? "sectionStart" : "section_" + i;
            GameObject section = Asset("Sections/" + name, new GameObject(name, typeof(Track)));
            // The ground is 20 long in z, twice Track.terrainSizeZ's 10.
            Thing("Ground", "Terrain", Vector3.zero, section.transform, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(8, 2, 20);
            if (i < 0) {
                continue;
            }
            foreach (float z in new[] { 3f, 6f }) {
                Thing("Coin", "Coin", new Vector3(0, 1, z), section.transform, typeof(BoxCollider), typeof(Animator), typeof(OnBonusCoin), typeof(OnBonusGlobal));
            }
            // Obstacles stand at x = -2.5 and 2.5 (the lane distance read now) at z = -8, which
            // leaves the middle lane clear.
            foreach (float x in new[] { -PlayerMoveVer3.laneDistance, PlayerMoveVer3.laneDistance }) {
                Thing("Obstacle", "Obstacle", new Vector3(x, 1, -8), section.transform, typeof(BoxCollider), typeof(OnBonusGlobal));
            }
            if (i == 1) {
                Thing("Crystal", "Bonus", new Vector3(0, 1, -3), section.transform, typeof(BoxCollider), typeof(OnBonusCrystal))
                    .GetComponent<OnBonusCrystal>().goEffect = prefabEffect;
            }
        }

        for (int i = 0; i < 4; i++) {
            // Four characters, player0 to player3, tagged Player with no parent. The box collider
            // spans 2 by 2 by 1 and is raised 1 so it sits above the ground.
            GameObject player = Asset("player" + i, Thing("player" + i, "Player", Vector3.zero, null, typeof(Animator), typeof(PlayerMoveVer3), typeof(BoxCollider)));
            player.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
            player.GetComponent<BoxCollider>().size = new Vector3(2, 2, 1);
            foreach (string part in new[] { "body", "hair", "tail" }) {
                Thing(part, "Untagged", Vector3.zero, player.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>().material = new Material(Shader.Find("Standard"));
            }
            Thing("LookAt", "Untagged", new Vector3(0, 2, 0), player.transform);
            // Only player2 is the promo character, unlocked with the get-free button instead of
            // being bought.
            if (i == 2) {
                player.AddComponent<PromoPlayer>();
            }
        }

        Asset("RoadElements/Coin", Thing("Coin", "Coin", Vector3.zero, null, typeof(BoxCollider), typeof(OnBonusCoin)));
        // The bomb's empty price and value arrays override what Bonus set. With level 0 not below
        // length 0, the shop shows no price and Buy returns at once.
        GameObject bomb = Bonus("Bomb", typeof(OnBonusBomb), typeof(SphereCollider));
        bomb.GetComponent<OnBonusBomb>().effectChildren = prefabEffect;
        bomb.GetComponent<SphereCollider>().radius = 10f;
        bomb.GetComponent<SphereCollider>().enabled = false;
        bomb.GetComponent<OnBonusForShop>().prices = new int[0];
        bomb.GetComponent<OnBonusForShop>().valuesToAdd = new int[0];
        Bonus("Magnet", typeof(OnBonusMagnet));
        Bonus("Shield", typeof(OnBonusShield)).GetComponent<OnBonusShield>().goEffectSource = shieldEffect;
        Bonus("Turbo", typeof(OnBonusTurbo)).GetComponent<OnBonusTurbo>().goSourceEffectTurboFront = turboEffect;
        Bonus("ScoreX2", typeof(OnBonusScoreX2)).GetComponent<OnBonusScoreX2>().goEffect = prefabEffect;
        Bonus("CoinsX2", typeof(OnBonusCoinsX2)).GetComponent<OnBonusCoinsX2>().goEffect = prefabEffect;
    }

    /// <summary>
    /// A bonus prefab with three shop levels.
    /// </summary>
    static GameObject Bonus(string name, params Type[] components) {
        // Components are added after OnBonusForShop. In the shop, buying the Turbo at level 0
        // costs 500 and adds 2, so an unset "turbo" time of 5 becomes 7.
        GameObject bonus = Asset("RoadElements/" + name, Thing(name, "Bonus", Vector3.zero, null, typeof(BoxCollider), typeof(OnBonusForShop)));
        foreach (Type component in components) {
            bonus.AddComponent(component);
        }
        OnBonusForShop shop = bonus.GetComponent<OnBonusForShop>();
        shop.prices = new[] { 500, 1000, 2000 };
        shop.valuesToAdd = new[] { 2, 3, 5 };
        shop.YposInShop = 1f;
        return bonus;
    }
}
