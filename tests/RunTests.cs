/*
 * Drives whole runs through the game loop and checks what the player meets on the road: scoring,
 * lane moves, section recycling, speed steps, the world bend, pick-ups, the game-over paths with
 * and without a rewarded video, and the daily crystal task. Each test begins with StartRun, so
 * only magnets fall at random and four sections lie ahead. It then places pick-ups at fixed
 * distances with Drop and moves time forward with wait commands. Moving into the left lane serves
 * as a quick crash that ends the run within a second, and a four-second wait after that brings the
 * menu back.
 */
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using VacuumShaders.CurvedWorld;
using Xunit;

public class RunTests : GameTest {
    [Fact]
    public void Run_scores_moves_on_lanes_and_recycles_sections() {
        StartRun();
        Assert.Equal(GameMenu.game, Game.currentGameMenu);
        Assert.True(Shown("PanelInGame") && !Shown("PanelShopPlayers") && !Shown("ButtonChangeShop"));
        Assert.Equal("Run", StaticParams.player.GetComponent<Animator>().currentState);
        // Right after the start, four sections lie ahead at z 20, 40, 60 and 80, spaced 20 apart.
        Assert.Equal(new[] { 20f, 40f, 60f, 80f }, Game.list_ActiveSections.Select(s => s.transform.position.z).OrderBy(z => z));
        float score = StaticParams.score, z = Player.position.z;
        Do("wait 0.02");
        // Each 0.02 s step adds 0.2 points times the score multiplier, which is 10 points a second
        // at multiplier 1. In the same step the player moves starterSpeed × 0.02 forward.
        Assert.Equal(score + 0.2f * StaticParams.scoreMultiplyer, StaticParams.score, 4);
        Assert.Equal(z + StaticParams.starterSpeed * 0.02f, Player.position.z, 4);
        // The in-game label shows the score cut down to an integer.
        Assert.Equal(((int)StaticParams.score).ToString(), TextOf("TextScore_InGame"));
        Do("key LeftArrow");
        // The first left press moves the player from the centre to x -2.5.
        Assert.Equal(-2.5f, Player.position.x);
        // From -2.5 a further left press has no effect. Three right presses then go to 0, to 2.5,
        // and stay at 2.5, so lanes are held within ±2.5.
        Do("key LeftArrow", "key RightArrow", "key RightArrow", "key RightArrow");
        Assert.Equal(2.5f, Player.position.x);
        // Back in the centre lane, the run lasts three more seconds without a crash.
        Do("key LeftArrow", "wait 3");
        Assert.False(StaticParams.isGameOver);
        // By now sections have been moved on past 80, and none ends (its start plus 20) more than
        // 10 units behind the player.
        Assert.True(Game.list_ActiveSections.Max(s => s.transform.position.z) > 80f);
        Assert.All(Game.list_ActiveSections, s => Assert.True(s.transform.position.z + 20f >= Player.position.z - 10f));
        Assert.True(Money > 0);
    }

    [Fact]
    public void Speed_rises_a_tenth_once_per_hundred_points_up_to_three() {
        StartRun();
        // 99.9 passes 100 within the next 0.1 s of scoring, which raises the multiplier from 1 to
        // 1.1.
        StaticParams.score = 99.9f;
        Do("wait 0.1");
        Assert.Equal(1.1f, StaticParams.speedMultiplyer, 4);
        // Starting from 2.95, the next step still applies and goes past the cap to 3.05. The third
        // crossing, at 300, shows that only steps taken from 3 or above are blocked.
        StaticParams.speedMultiplyer = 2.95f;
        StaticParams.score = 199.9f;
        Do("wait 0.1");
        Assert.Equal(3.05f, StaticParams.speedMultiplyer, 4);
        StaticParams.score = 299.9f;
        Do("wait 0.1");
        Assert.Equal(3.05f, StaticParams.speedMultiplyer, 4);
    }

    [Fact]
    public void World_bend_swings_between_six_and_minus_six() {
        StartRun();
        CurvedWorld_Controller bend = Game.GetComponent<CurvedWorld_Controller>();
        Do("wait 1");
        Assert.True(bend._V_CW_Bend_Y > 0);
        bend._V_CW_Bend_Y = 6;
        // Seven seconds after being set to 6, the bend has turned back down, and from then on it
        // falls by 0.4 each second.
        Do("wait 7");
        Assert.True(bend._V_CW_Bend_Y < 6);
        float y = bend._V_CW_Bend_Y;
        Do("wait 1");
        Assert.Equal(y - 0.4f, bend._V_CW_Bend_Y, 3);

        // A second run has one bend changer: the bend holds at -6 until its first check at 7 s.
        Do("key LeftArrow", "wait 6", "click ButtonPlay_players", "wait 0.1");
        bend._V_CW_Bend_Y = -6;
        Do("wait 6");
        Assert.Equal(-6f, bend._V_CW_Bend_Y);
    }

    [Fact]
    public void Score_and_coin_pick_ups_multiply() {
        StartRun();
        // The coins pick-up lies 2 units ahead and the score pick-up 4 units ahead, and both are
        // reached within half a second.
        Drop("CoinsX2", 2);
        Drop("ScoreX2", 4);
        Do("wait 0.5");
        Assert.Equal(2, StaticParams.coinsMultiplyer);
        Assert.Equal(2, StaticParams.scoreMultiplyer);
        Do("wait 1.5");
        // With coins doubled, each coin adds 2, so the balance stays even.
        Assert.True(Money > 0 && Money % 2 == 0);
        Assert.Equal(8, PlayerPrefs.GetInt("ScoreX2"));
        // Nine seconds after pick-up, both multipliers are back at 1.
        Do("wait 7");
        Assert.Equal(1, StaticParams.coinsMultiplyer);
        Assert.Equal(1, StaticParams.scoreMultiplyer);

        // After they ran out: fresh timers; a second ScoreX2 adds the ScoreX2 time.
        PlayerPrefs.SetInt("ScoreX2", 3);
        // Two score pick-ups in a row raise the score multiplier to 3, while a single coins
        // pick-up gives 2.
        Drop("ScoreX2", 2);
        Drop("ScoreX2", 4);
        Drop("CoinsX2", 6);
        Do("wait 0.5");
        Assert.Equal(3, StaticParams.scoreMultiplyer);
        Assert.Equal(2, StaticParams.coinsMultiplyer);
        // At 5.5 s the tripled score still holds, and by 9.5 s both boosts have ended.
        Do("wait 5");
        Assert.Equal(3, StaticParams.scoreMultiplyer);
        Do("wait 4");
        Assert.Equal(1, StaticParams.scoreMultiplyer);
        Assert.Equal(1, StaticParams.coinsMultiplyer);
    }

    [Fact]
    public void Shield_and_turbo_survive_obstacles() {
        StartRun();
        // The shield turns god mode on and attaches the shield effect as a child of the player.
        Drop("Shield", 2);
        Do("wait 0.3");
        Assert.True(StaticParams.player.GetComponent<PlayerMoveVer3>().god);
        Assert.Contains(Player.Cast<Transform>(), c => c.name == "MagicEffectShield(Clone)");
        // In the left lane the shielded player survives for three seconds. Once 9.8 s have passed
        // since pick-up (0.3 + 3 + 6.5), the shield is gone and the run ends.
        Do("key LeftArrow", "wait 3");
        Assert.False(StaticParams.isGameOver);
        Do("wait 6.5");
        Assert.True(StaticParams.isGameOver);

        // Four seconds after the crash the menu is back, so a new run can start.
        Do("wait 4");
        Do("click ButtonPlay_players", "wait 0.4");
        // With the shield pref set to 1, Turbo is taken first and Shield right after it.
        PlayerPrefs.SetInt("shield", 1);
        Drop("Turbo", 2);
        Drop("Shield", 4);
        Do("wait 1.5");
        Assert.True(StaticParams.player.GetComponent<PlayerMoveVer3>().god);
        // After moving right, the run survives two seconds, while turbo triples the score and
        // pushes forward speed above 30.
        Do("wait 0.3", "key RightArrow", "wait 2");
        Assert.False(StaticParams.isGameOver);
        Assert.Equal(3, StaticParams.scoreMultiplyer);
        Assert.True(StaticParams.player.GetComponent<PlayerMoveVer3>().speedMoveForvard > 30);
    }

    [Fact]
    public void Magnet_pulls_bonuses_in() {
        StartRun();
        Drop("Magnet", 2);
        Do("wait 0.3");
        Assert.True(MagnetController.isMagnetActive);
        // Once the magnet is active, a score pick-up placed 5 units to the side is still collected
        // within a second.
        Drop("ScoreX2", 6, 5);
        Do("wait 1");
        Assert.Equal(2, StaticParams.scoreMultiplyer);
    }

    [Fact]
    public void Bomb_clears_nearby_obstacles() {
        StartRun();
        GameObject bomb = Drop("Bomb", 3);
        Do("wait 0.5");
        // The bomb object no longer exists half a second after being placed in the path.
        Assert.True(bomb == null);
        Do("key LeftArrow", "wait 0.5");
        // The left lane, which otherwise ends a run within a second, has been cleared, and the
        // player passes z 13 alive.
        Assert.True(Player.position.z > 13);
        Assert.False(StaticParams.isGameOver);
    }

    [Fact]
    public void Game_over_offers_the_video_and_continues_the_run() {
        StartRun();
        Do("key LeftArrow", "wait 1");
        Assert.True(StaticParams.isGameOver);
        // A crash while a video is available opens the clock panel offering to save the score, and
        // the player plays the fall animation.
        Assert.StartsWith("Save your score: ", TextOf("TextGameOverClock"));
        Assert.Equal("fall", StaticParams.player.GetComponent<Animator>().currentState);
        // Watching the video revives the player within 2.1 s, with god mode on and an
        // OnPlayerAlive component attached.
        Do("click ButtonWatchVideo", "wait 2.1");
        Assert.False(StaticParams.isGameOver);
        Assert.True(StaticParams.player.GetComponent<PlayerMoveVer3>().god);
        Assert.NotNull(StaticParams.player.GetComponent<OnPlayerAlive>());
        Do("wait 2");
        Assert.Equal(GameMenu.game, Game.currentGameMenu);
        // Obstacles near the revived player are hidden rather than removed, and each Track keeps
        // them in its hidden list.
        Assert.Contains(Game.list_ActiveSections.SelectMany(s => s.GetComponent<Track>().list_hiddenElements), o => o.tag == "Obstacle");
        Do("wait 1.1");
        // 5.2 s after the click, OnPlayerAlive has been taken off the player.
        Assert.Null(StaticParams.player.GetComponent<OnPlayerAlive>());
    }

    [Fact]
    public void Game_over_without_a_press_goes_to_the_menu() {
        StartRun();
        // If nothing is pressed, the clock runs out within four seconds. An interstitial is shown,
        // and the menu returns with the score stored as best.
        Do("key LeftArrow", "wait 1", "wait 4");
        Assert.Equal(GameMenu.shopPlayer, Game.currentGameMenu);
        Assert.True(Shown("PanelShopPlayers") && !Shown("PanelGameOverClock"));
        Assert.Contains("Interstitial shown", log.ToString());
        Assert.Equal((int)StaticParams.score, PlayerPrefs.GetInt("BestScore"));
    }

    [Fact]
    public void Game_over_without_a_video_shows_and_saves_the_best_score() {
        // With noFill set there is no rewarded video, so the crash goes straight to the plain
        // game-over panel. GameTest's Dispose resets the flag.
        Appodeal.noFill = true;
        PlayerPrefs.SetInt("BestScore", 1000);
        StartRun();
        Do("key LeftArrow", "wait 1");
        int score = (int)StaticParams.score;
        Assert.True(Shown("PanelGameOver") && !Shown("PanelGameOverClock"));
        // The run's score is below the stored 1000, so Best still shows 1000.
        Assert.Equal("Score: " + score + "\nBest: 1000", TextOf("TextScoreGameOver"));
        Assert.Contains("Interstitial shown", log.ToString());
        Do("click ButtonRestart");
        Assert.Equal(GameMenu.shopPlayer, Game.currentGameMenu);
        // Lowering the stored best to 1 makes the next run's score the new best.
        PlayerPrefs.SetInt("BestScore", 1);
        Do("click ButtonPlay_players", "wait 0.4", "key LeftArrow", "wait 1");
        Assert.Equal((int)StaticParams.score, PlayerPrefs.GetInt("BestScore"));
        Do("click ButtonMenu");
        Assert.True(Shown("PanelShopPlayers") && !Shown("PanelGameOver"));
    }

    [Fact]
    public void Crystal_completes_the_daily_task() {
        StartRun();
        // The same in-game button opens and closes the task panel.
        Do("click ButtonShowTasks_InGame");
        Assert.Equal("Find a crystal on the road today", TextOf("TextTask"));
        Assert.Equal("Find a crystal during a run.\nOne crystal a day.", TextOf("TextComment"));
        Assert.False(Shown("ImageTaskCompleted"));
        // Within five seconds of the run a crystal has been found, and it is counted once.
        Do("click ButtonShowTasks_InGame", "wait 5");
        Assert.False(Shown("PanelTasks"));
        Assert.Equal(1, PlayerPrefs.GetInt("CountCrystals"));
        Do("click ButtonShowTasks_InGame");
        Assert.Equal("Crystal found today!\nCome back tomorrow for the next one.", TextOf("TextComment"));
        Assert.True(Shown("ImageTaskCompleted"));
        // At the next crash the completion panel appears. After it is confirmed, the following
        // game over no longer shows it.
        Do("click ButtonShowTasks_InGame", "key LeftArrow", "wait 1");
        Assert.Equal("Task completed!\nYou found today's crystal!", TextOf("TextTaskCompleted"));
        Do("click ButtonTaskCompletedOk", "wait 4", "click ButtonPlay_players", "wait 0.4", "key LeftArrow", "wait 1");
        Assert.True(StaticParams.isGameOver);
        Assert.False(Shown("PanelTaskCompleted"));
    }

    [Fact]
    public void Tasks_without_the_time_say_no_internet() {
        StartRun();
        // The task panel gets the date from EZ_Time, and with a default value there it reports no
        // connection.
        EZ_Time.myDateTime = default(System.DateTime);
        Do("click ButtonShowTasks_InGame");
        Assert.Equal("No internet connection.\nThe task needs the date.", TextOf("TextComment"));
    }
}
