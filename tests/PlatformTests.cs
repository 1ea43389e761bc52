/*
 * Checks the game's links to the platform and its small helpers: sound toggling, language tables
 * and fonts, leaderboard sign-in, shadow quality, push payloads, plug-in start-up and quit, Escape
 * handling, the two follow cameras and HSV colour conversion. Each test starts from the freshly
 * built scene of GameTest, drives it with host commands such as click, key and wait, and then
 * reads static game state, PlayerPrefs or the captured log. Values that the game reads at
 * start-up, such as the system language or memory size, are set before Load, so the game starts
 * under them.
 */
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;
using Xunit;

public class PlatformTests : GameTest {
    [Fact]
    public void Sound_button_switches_music_and_effects() {
        Load();
        AudioSource music = Game.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Contains("music", music.clip.name);
        // The stored flag is inverted. Turning sound off leaves StaticParams.isSound false but
        // writes 1 to the isSound pref, and the second press below brings the pref back to 0.
        Do("click ButtonSounds", "wait 0.1");
        Assert.False(StaticParams.isSound);
        Assert.Equal(1, PlayerPrefs.GetInt("isSound"));
        Assert.False(music.isPlaying);
        // Moving into the left lane ends the run within a second. This gives a quick game over,
        // which shows that no effect clip was played while muted.
        Do("click ButtonPlay_players", "wait 0.1", "key LeftArrow", "wait 1");
        Assert.True(StaticParams.isGameOver);
        Assert.DoesNotContain("PlayClipAtPoint", log.ToString());
        // The four-second wait after the crash returns the game to the player shop, so the sound
        // and play buttons can be pressed again. With sound back on, the lane change plays the
        // slide clip.
        Do("wait 4", "click ButtonSounds", "click ButtonPlay_players", "wait 0.1", "key LeftArrow");
        Assert.Contains("PlayClipAtPoint slide", log.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("isSound"));
        Assert.True(music.isPlaying);
        // The selector finds no clip for jump and yields null.
        Assert.Null(SoundEffectsController.SelectRandom("jump"));
    }

    [Fact]
    public void English_table_serves_the_shop_and_tasks() {
        Application.systemLanguage = SystemLanguage.English;
        Load();
        Assert.Equal("Price:", Language.Translate(TextMessage.price));
        Assert.Equal("No internet connection.\nThe task needs the date.", Language.Translate(TextMessage.noInternet));
        Assert.Equal("Get free", Language.Translate(TextMessage.GetFree));
        // English text uses the font loaded from Texts/EN.
        Assert.Equal(Resources.Load<Font>("Texts/EN"), Language.DefineTextFont());
        Resources.Register("Sprites/Shop", new Sprite { name = "Shop" });
        // Only the plain sprite is registered, and English gets that sprite back as it is.
        Assert.Equal("Shop", Language.GetSprite("Sprites", "Shop").name);
    }

    [Fact]
    public void Russian_without_a_table_gets_English_lines_and_the_Cyrillic_font() {
        Application.systemLanguage = SystemLanguage.Russian;
        new GameObject("TextFrame");
        Load();
        Assert.Equal("Russian", Language.sLanguage);
        // No Russian table is loaded, so Translate falls back to the English line.
        Assert.Equal("Not enough money", Language.Translate(TextMessage.notEnoughMoney));
        // The price label keeps the v_CCZoinks font, while DefineTextFont reports the RU font, so
        // the two are checked separately.
        Assert.Equal(Resources.Load<Font>("Texts/v_CCZoinks"), ((Text)Helpers.Find("TextPrice_players", typeof(Text))).font);
        Assert.Equal(Resources.Load<Font>("Texts/RU"), Language.DefineTextFont());
        Resources.Register("Sprites/Shop", new Sprite { name = "Shop" });
        Resources.Register("Sprites/ShopRU", new Sprite { name = "ShopRU" });
        // When both sprites are registered, Russian picks the RU-suffixed one over the plain one.
        Assert.Equal("ShopRU", Language.GetSprite("Sprites", "Shop").name);
    }

    [Fact]
    public void Leaderboard_signs_in_and_shows_the_best_score() {
        PlayerPrefs.SetInt("BestScore", 123456);
        Load();
        // Pressing the rating button signs the local user in and reports the stored best score of
        // 123456, as the logged line shows.
        Do("click RatingInMenu");
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: best 123456", log.ToString());
    }

    [Fact]
    public void Quality_button_toggles_sun_shadows() {
        Load();
        Light sun = GameObject.Find("Directional Light").GetComponent<Light>();
        Assert.Equal(LightShadows.Soft, sun.shadows);
        // Each press flips the sun between soft shadows and none, so two presses restore the
        // starting state.
        Do("click ButtonQuality");
        Assert.Equal(LightShadows.None, sun.shadows);
        Do("click ButtonQuality");
        Assert.Equal(LightShadows.Soft, sun.shadows);
    }

    [Fact]
    public void Small_memory_starts_without_shadows() {
        // 256 is set before Load, so the game sees little memory at start-up and has shadows off
        // from the first frame.
        SystemInfo.systemMemorySize = 256;
        Load();
        Assert.Equal(LightShadows.None, GameObject.Find("Directional Light").GetComponent<Light>().shadows);
    }

    [Fact]
    public void Push_with_money_adds_only_the_money() {
        Load();
        // A push carrying money=20000 adds exactly that amount. The second push has only a title
        // and leaves the balance at 20000.
        Do("push money=20000 title=Gift");
        Assert.Equal(20000, Money);
        Do("push title=Hello");
        Assert.Equal(20000, Money);
    }

    [Fact]
    public void Plugins_start_with_the_game_and_the_session_stops_on_quit() {
        Load();
        string started = log.ToString();
        // Every line in this list is logged during the first second of loading, before any button
        // is pressed.
        foreach (string line in new[] { "Interstitial prepared", "Analytics: session started", "Analytics: event App Lauched / Main menu entered / User in menu / 0",
            "Analytics: event Game Started / Start", "Analytics: screen Game", "Rewarded Video loaded", "Appodeal: banner shown" }) {
            Assert.Contains(line, started);
        }
        Assert.True(Appodeal.isLoaded(Appodeal.REWARDED_VIDEO));
        // Quitting both asks the engine to stop and ends the analytics session.
        Do("quit");
        Assert.True(Engine.quitRequested);
        Assert.Contains("Analytics: session stopped", log.ToString());
    }

    [Fact]
    public void Escape_goes_back_from_the_bonus_shop_and_quits_the_player_shop() {
        Load();
        // Escape in the bonus shop goes back to the player shop instead of quitting.
        Do("click ButtonChangeShop", "key Escape");
        Assert.Equal(GameMenu.shopPlayer, Game.currentGameMenu);
        Assert.False(Engine.quitRequested);
        // Escape during a run does not quit either.
        Do("click ButtonPlay_players", "wait 0.1", "key Escape");
        Assert.False(Engine.quitRequested);
        // After the lane change ends the run, 5.5 s is enough to get back to the player shop, and
        // there Escape quits.
        Do("key LeftArrow", "wait 5.5", "key Escape");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void Cameras_follow_their_targets() {
        StartRun();
        Assert.Equal("LookAt", Game.cameraScript.target.name);
        Do("wait 1");
        // The main camera settles distance units behind its LookAt target along z, checked to
        // three decimals.
        Vector3 behind = Game.cameraScript.target.position - Vector3.forward * Game.cameraScript.distance;
        Assert.Equal(behind.z, Game.transform.position.z, 3);
        // The curved world uses the player as its pivot.
        Assert.Equal(Player, Game.GetComponent<CurvedWorld_Controller>().pivotPoint);

        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(1, 2, 20);
        // A second, free-standing camera is built here so that CameraFollowFirst can be tested on
        // its own.
        CameraFollowFirst follow = new GameObject("Camera", typeof(CameraFollowFirst)).GetComponent<CameraFollowFirst>();
        follow.target = target;
        follow.targetUP = 1.5f;
        follow.targetDistance = 2;
        Do("wait 2");
        // After two seconds it sits at z 13, behind the target's z of 20. Its height is 3.5, which
        // is the target's height of 2 plus targetUP of 1.5.
        Assert.Equal(13f, follow.transform.position.z, 2);
        Assert.Equal(3.5f, follow.transform.position.y, 2);
    }

    [Fact]
    public void Hsv_converts_both_ways() {
        // Pure green (0,1,0) gives hue 120 with full saturation and value, printed to two
        // decimals.
        HsvColor green = HSVUtil.ConvertRgbToHsv(new Color(0, 1, 0));
        Assert.Equal("{120.00,1.00,1.00}", green.ToString());
        // On the same hue circle, blue lies at 240 and red at 0.
        Assert.Equal(240, HSVUtil.ConvertRgbToHsv(new Color(0, 0, 1)).H);
        Assert.Equal(0, HSVUtil.ConvertRgbToHsv(new Color(1, 0, 0)).H);
        // For a grey, the value equals its channel level, here 0.5.
        Assert.Equal(0.5, HSVUtil.ConvertRgbToHsv(new Color(0.5f, 0.5f, 0.5f)).V, 2);
        Assert.Equal(new Color(0, 1, 0, 1), HSVUtil.ConvertHsvToRgb(120, 1, 1, 1));
        // Hue 360 wraps round to red, the same as hue 0.
        Assert.Equal(new Color(1, 0, 0, 1), HSVUtil.ConvertHsvToRgb(360, 1, 1, 1));
        // Zero saturation gives a grey at the given value, and the alpha of 0.3 passes straight
        // through.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.3f), HSVUtil.ConvertHsvToRgb(10, 0, 0.5f, 0.3f));
        // normalizedH scales the hue into 0–1 over 360 degrees: 120 / 360 = 1/3.
        Assert.Equal(1f / 3f, green.normalizedH, 4);
    }
}
