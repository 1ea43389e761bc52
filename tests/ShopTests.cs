/*
 * Tests that drive the shop scene through the GameTest helpers: they step the engine, click
 * controls by name, wait, then read texts, visibility, PlayerPrefs and the
 * ShopControllerPlayers.instance carousel. Every test but the first calls Load, and some seed
 * PlayerPrefs before it so the scene starts from that saved state. Prefs written after Load are
 * still honoured at the next click. Player0 and Part let the paint test read a character's part
 * materials.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest {
    [Fact]
    public void Loading_climbs_to_100_and_shows_the_player_shop() {
        // The bar's x scale is checked against each displayed percentage.
        RectTransform bar = (RectTransform)Helpers.Find("ProgressBarProcess", typeof(RectTransform));
        List<int> percents = new List<int>();
        // Steps one frame at a time until the load panel hides, sampling the label after each
        // step.
        while (Shown("LoadPanel")) {
            Engine.Step();
            string text = TextOf("TextLoading");
            // Frames with an empty label give no reading.
            if (text.Length > 0) {
                // Strips the prefix and the trailing '%', so "Loading... 42%" gives 42, and the
                // bar must then have an x scale of 0.42 to four places.
                int percent = int.Parse(text.Substring("Loading... ".Length).TrimEnd('%'));
                Assert.Equal(percent * 0.01f, bar.localScale.x, 4);
                percents.Add(percent);
            }
        }
        Assert.Equal(2, percents[0]);
        Assert.Equal(100, percents[percents.Count - 1]);
        // Sorting the readings must leave them unchanged, so repeats are allowed but the
        // percentage never drops.
        Assert.Equal(percents.OrderBy(p => p), percents);
        Assert.True(StaticParams.isLoadCompleted);
        Assert.Equal(4, Game.list_ActiveSections.Count);
        Assert.Equal(4, ShopControllerPlayers.instance.list_Players.Count);
        Assert.Equal(6, Game.GetComponent<StaticParams>().list_Bonuses.Count);
        Assert.True(Shown("PanelShopPlayers") && Shown("ButtonChangeShop"));
        // The test expects no message back from either click. Prev on the first bonus wraps to the
        // end of the six-item list, whose price reads 500.
        Assert.Equal("", Do("click ButtonChangeShop", "click ButtonPrev_bonuses"));
        Assert.Equal("Price:\n500", TextOf("TextPrice_bonuses"));
    }

    [Fact]
    public void Carousel_wraps_freezes_its_buttons_and_prices_each_character() {
        Load();
        Do("click ButtonNext_players");
        // Next counts downward, so from index 0 it wraps to the last of the four characters.
        Assert.Equal(3, ShopControllerPlayers.instance.sliderCounter);
        Assert.Equal("Crystals needed: 5\nYou have: 0", TextOf("TextPrice_players"));
        // Right after a move the arrows refuse clicks, which is why each later move waits 1.5
        // seconds first.
        Assert.Equal("ButtonPrev_players is not interactable", Do("click ButtonPrev_players"));
        Do("wait 1.5", "click ButtonPrev_players");
        Assert.Equal(0, ShopControllerPlayers.instance.sliderCounter);
        // Character 0 is already owned, so no price shows and Play is offered.
        Assert.Equal("", TextOf("TextPrice_players"));
        Assert.True(Shown("ButtonPlay_players"));
        Do("wait 1.5", "click ButtonPrev_players");
        Assert.Equal("Price:\n10000", TextOf("TextPrice_players"));
        Assert.True(Shown("ButtonBuy_players") && !Shown("ButtonPlay_players"));
        Do("wait 1.5", "click ButtonPrev_players");
        Assert.Equal("Get free", TextOf("TextPrice_players"));
        // Once the slide settles, the selected character 2 sits at x 0 and character 1 sits 8
        // units along.
        Do("wait 4");
        Assert.Equal(0f, ShopControllerPlayers.instance.list_Players[2].transform.position.x);
        Assert.Equal(8f, ShopControllerPlayers.instance.list_Players[1].transform.position.x);
    }

    [Fact]
    public void Saved_carousel_position_comes_back() {
        // A saved carousel index is restored when the scene loads.
        PlayerPrefs.SetInt("player", 1);
        Load();
        Assert.Equal(1, ShopControllerPlayers.instance.sliderCounter);
        Assert.Equal("Price:\n10000", TextOf("TextPrice_players"));
    }

    [Fact]
    public void Character_is_bought_for_coins_when_the_money_is_there() {
        Load();
        Do("click ButtonPrev_players", "click ButtonBuy_players");
        // The failure message stays for a while and the price returns after 3 seconds.
        Assert.Equal("Not enough money", TextOf("TextPrice_players"));
        Do("wait 3");
        Assert.Equal("Price:\n10000", TextOf("TextPrice_players"));
        PlayerPrefs.SetInt("money", 12000);
        Do("click ButtonBuy_players");
        // 12000 minus the 10000 price leaves 2000.
        Assert.Equal(2000, Money);
        Assert.Equal("", TextOf("TextPrice_players"));
        Assert.True(Shown("ButtonPlay_players") && !Shown("ButtonBuy_players"));
    }

    [Fact]
    public void Crystal_character_costs_five_crystals() {
        PlayerPrefs.SetInt("CountCrystals", 4);
        Load();
        // Next from index 0 wraps to character 3, the crystal-priced one.
        Do("click ButtonNext_players", "click ButtonBuy_players");
        Assert.Equal("Not enough crystals", TextOf("TextPrice_players"));
        PlayerPrefs.SetInt("CountCrystals", 6);
        Do("click ButtonBuy_players");
        // Six crystals minus five leaves one, and "player3" set to 1 records the purchase.
        Assert.Equal(1, PlayerPrefs.GetInt("CountCrystals"));
        Assert.Equal(1, PlayerPrefs.GetInt("player3"));
        Assert.True(Shown("ButtonPlay_players"));
    }

    [Fact]
    public void Promo_character_is_got_free() {
        Load();
        // The free button appears only on the promo character at index 2.
        Assert.False(Shown("ButtonGetFree"));
        Do("click ButtonPrev_players", "wait 1.5", "click ButtonPrev_players");
        Assert.Equal("Get free", TextOf("TextPrice_players"));
        Assert.True(Shown("ButtonGetFree") && !Shown("ButtonPlay_players") && !Shown("ButtonBuy_players"));
        Do("click ButtonGetFree");
        Assert.True(Shown("ButtonPlay_players") && !Shown("ButtonGetFree"));
        // Leaving and returning keeps the character owned.
        Do("wait 1.5", "click ButtonPrev_players", "wait 1.5", "click ButtonNext_players");
        Assert.True(Shown("ButtonPlay_players") && !Shown("ButtonGetFree"));
        Do("click ButtonPlay_players", "wait 0.5");
        Assert.Equal("player2", StaticParams.player.name);
        Assert.Equal(GameMenu.game, Game.currentGameMenu);
    }

    [Fact]
    public void Bonus_shop_sells_longer_bonuses() {
        Load();
        Do("click ButtonChangeShop");
        Assert.Equal(GameMenu.shopBonus, Game.currentGameMenu);
        Assert.True(Shown("PanelShopBonuses") && !Shown("PanelShopPlayers"));
        Assert.Equal("ShopBonusesElements", Game.cameraScript.target.name);
        // The first bonus shows no price, and the Buy click below leaves the 1700 untouched.
        Assert.Equal("", TextOf("TextPrice_bonuses"));
        Assert.True(Object.FindObjectOfType<OnBonusBomb>().inMenu);
        PlayerPrefs.SetInt("money", 1700);
        Do("click ButtonBuy_bonuses");
        Assert.Equal(1700, Money);
        Do("click ButtonNext_bonuses");
        Assert.NotNull(Object.FindObjectOfType<OnBonusMagnet>());
        Do("click ButtonBuy_bonuses", "click ButtonBuy_bonuses");
        // Two magnet purchases take 1500 of the 1700.
        Assert.Equal(200, Money);
        // After two purchases the stored magnet value is 13.
        Assert.Equal(8 + 2 + 3, PlayerPrefs.GetInt("magnet"));
        Do("click ButtonBuy_bonuses");
        Assert.Equal("Not enough money", TextOf("TextPrice_bonuses"));
        Do("wait 3");
        Assert.Equal("Price:\n2000", TextOf("TextPrice_bonuses"));
        PlayerPrefs.SetInt("money", 500);
        // From the magnet, two Next clicks reach the turbo, which costs at most the 500 seeded
        // here.
        Do("click ButtonNext_bonuses", "click ButtonNext_bonuses", "click ButtonBuy_bonuses");
        Assert.Equal(5 + 2, PlayerPrefs.GetInt("turbo"));
        Do("click ButtonShopBonusesBack");
        Assert.Equal(GameMenu.shopPlayer, Game.currentGameMenu);
        Assert.True(Shown("PanelShopPlayers") && !Shown("PanelShopBonuses"));
        // Leaving the bonus shop removes its preview objects and points the camera back at the
        // players.
        Assert.Null(Object.FindObjectOfType<OnBonusForShop>());
        Assert.Equal("ShopPlayersLookAt", Game.cameraScript.target.name);
    }

    [Fact]
    public void Paint_colours_the_chosen_part_and_keeps_it() {
        Load();
        Assert.Equal(new Color(.560f, .564f, .564f, 1), Part(Player0, "body").GetColor("_Color"));
        // Colour input is rejected until the picker panel is open.
        Assert.Equal("the colour picker is not shown", Do("color 1 0 0"));
        Do("click ButtonPaint", "click ButtonHead", "color 1 0 0", "wait 0.1");
        // The Head button targets the material of the child named "hair".
        Assert.Equal(new Color(1, 0, 0, 1), Part(Player0, "hair").GetColor("_Color"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("player0hair_r"));
        Do("click ButtonBody", "color 0.5 0 1", "click ButtonSetColor", "wait 0.1");
        Assert.Equal(new Color(0.5f, 0, 1, 1), Part(Player0, "body").GetColor("_Color"));
        Do("click ButtonPaint");
        Assert.False(Shown("PanelColorChanger"));
        // Overwriting the material directly lets the shop round trip below prove that the colour
        // is reloaded from the saved prefs.
        Part(Player0, "hair").SetColor("_Color", new Color(0, 0, 0, 1));
        Do("click ButtonChangeShop", "click ButtonShopBonusesBack");
        Assert.Equal(new Color(1, 0, 0, 1), Part(Player0, "hair").GetColor("_Color"));
        // A saved colour with no red comes back too, and the other parts keep theirs.
        Do("click ButtonPaint", "click ButtonHead", "color 0 1 0", "wait 0.1", "click ButtonPaint");
        Do("click ButtonChangeShop", "click ButtonShopBonusesBack");
        Assert.Equal(new Color(0, 1, 0, 1), Part(Player0, "hair").GetColor("_Color"));
        Assert.Equal(new Color(0.5f, 0, 1, 1), Part(Player0, "body").GetColor("_Color"));
    }

    static Transform Player0 {
        get { return ShopControllerPlayers.instance.list_Players[0].transform; }
    }

    /// <summary>
    /// Searches only direct children by name and returns the SkinnedMeshRenderer's material, or
    /// null when no child matches.
    /// </summary>
    static Material Part(Transform player, string part) {
        foreach (Transform child in player) {
            if (child.name == part) {
                return child.GetComponent<SkinnedMeshRenderer>().material;
            }
        }
        return null;
    }
}
