/*
 * Drives whole matches in the single, two-player and online scenes through the shared GameManger
 * instance and its MapManager and InputManager components. Input goes in as console touch
 * commands, and time moves forward in frames or seconds between them. Each test enters a scene
 * with Enter and usually replaces the difficulty table with Table. It then waits with BlueTurn or
 * Play.Until for control to come back before checking block positions, hit points, score and UI
 * text. BlueAt turns board coordinates into screen pixels, and Put and RedBlock place pooled
 * prefabs directly, so a test can build an exact position on the board.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The matches: turn cycle, shots, blocks, props and the online mirror, through the match builders and scripts.</summary>
public class GameplayTests
{
    /// <summary>
    /// Reads the singleton on every use, so after each scene load it returns the manager of the
    /// scene now running.
    /// </summary>
    static GameManger GM { get { return GameManger.instance; } }
    /// <summary>
    /// MapManager and InputManager are looked up on the same GameObject as the GameManger.
    /// </summary>
    static MapManager Map { get { return GM.GetComponent<MapManager>(); } }
    static InputManager IM { get { return GM.GetComponent<InputManager>(); } }

    /// <summary>Boots without a server, plays offline and opens the match scene as the select screens would.</summary>
    static void Enter(string scene, int netMode = 0, bool host = true)
    {
        Menu(false);
        // These statics are set before the load so the scene starts with them; firstCamp Blue
        // makes blue the side that BlueTurn waits on first.
        GlobleData.netMode = netMode;
        GlobleData.isHost = host;
        GlobleData.firstCamp = Camp.Blue;
        GlobleData.isDevelopeMode = false;
        // SceneManager.LoadScene completes only on a later frame; Play.ToScene follows the game
        // into the named scene before the caller goes on.
        SceneManager.LoadScene(scene);
        Play.ToScene(scene);
    }

    /// <summary>Holds a finger at screen (x, y) until the cannon has turned, then lifts it.</summary>
    static void Shoot(float x, float y)
    {
        // Coordinates are cut to whole pixels for the command text, e.g. Shoot(590.7f, 860f) sends
        // "touch 590 860".
        Exec("touch " + (int)x + " " + (int)y);
        ConsolePlayer.Frames(90);
        // The two frames after the release let the shot clear the input flag before the caller
        // checks it.
        Exec("release");
        ConsolePlayer.Frames(2);
    }

    /// <summary>Blue aims at a board point (world units; 100 px a unit around the camera at 0,0).</summary>
    static void BlueAt(float x, float y)
    {
        // Screen pixel = 540 + 100·x and 960 + 100·y, e.g. BlueAt(0, -1) touches (540, 860) and
        // BlueAt(5, -4) touches (1040, 560).
        Shoot(540 + x * 100, 960 + y * 100);
    }

    static void BlueTurn()
    {
        // The isOver check lets loops end once the match is over, rather than waiting for a turn
        // that never comes.
        Play.Until(() => IM.blueInput || GM.isOver);
    }

    /// <summary>Ends blue's turn unshot, as the turn clock does online (offline no clock runs).</summary>
    static void Skip()
    {
        // The coroutine is started on the cannon itself, so it runs as long as that cannon's
        // MonoBehaviour does.
        IM.blueCannon.StartCoroutine(IM.blueCannon.CloseCannon());
    }

    static List<Block> Blocks(Camp camp)
    {
        // Map.Items yields every item of the camp; items without a Block component, such as props,
        // are dropped, so counts cover blocks only.
        return Map.Items(camp).Select(o => o.GetComponent<Block>()).Where(b => b != null).ToList();
    }

    static string Hp(Block b)
    {
        // Reads the label in the child "Text", so callers compare the shown string ("4"), not the
        // hp field.
        return b.transform.Find("Text").GetComponent<Text>().text;
    }

    /// <summary>A difficulty step with certain outcomes: blocks a row, power, rebounds, extra rows.</summary>
    static DataList.MyData Certain(int round, int blocks, int power, int times, int extra = 0)
    {
        // Exactly one probability in each group is 1, the one matching the count asked for.
        // Certain(1, 4, 4, 2) therefore always gives a row of four blocks of power 4 and two
        // rebounds for each camp. A count outside 1 to 4 leaves its whole group at zero.
        DataList.MyData d = new DataList.MyData();
        d.round = round;
        d.extraRound = extra;
        d.singleProbability = blocks == 1 ? 1 : 0;
        d.doubleProbability = blocks == 2 ? 1 : 0;
        d.tribleProbability = blocks == 3 ? 1 : 0;
        d.quadraProbability = blocks == 4 ? 1 : 0;
        d.singlePowerProbability = power == 1 ? 1 : 0;
        d.doublePowerProbability = power == 2 ? 1 : 0;
        d.triblePowerProbability = power == 3 ? 1 : 0;
        d.quadraPowerProbability = power == 4 ? 1 : 0;
        d.maxPowerOfRound = 4;
        d.blue_Times = times;
        d.red_Times = times;
        return d;
    }

    static void Table(params DataList.MyData[] steps)
    {
        // Replaces the whole table, so only these steps are in force; Map.Data then chooses among
        // them by round, as the row-step test checks.
        Map.datas.Clear();
        Map.datas.AddRange(steps);
    }

    static GameObject Put(string prefab, float x, float y)
    {
        // Loads the prefab from Resources under "Gameplay/" and takes an instance from the pool at
        // (x, y, 0).
        return PoolManager.instance.Take(Resources.Load<GameObject>("Gameplay/" + prefab), new Vector3(x, y, 0));
    }

    static Block RedBlock(float x, float y, int hp)
    {
        Block b = Put("Block", x, y).GetComponent<Block>();
        b.SetUp(Camp.Red, hp);
        return b;
    }

    [Fact]
    public void Single_match_is_played_from_the_first_row_to_a_loss()
    {
        Enter("MainSingle");
        // Four blocks a row with power 4 and two rebounds, so the first row is fully predictable.
        Table(Certain(1, 4, 4, 2));
        BlueTurn();
        Assert.Equal(GameManger.GameState.BlueBullet, GM.state);
        List<Block> first = Blocks(Camp.Red);
        Assert.Equal(4, first.Count);
        Assert.All(first, b => Assert.Equal(4f, b.transform.position.y));
        Assert.All(first, b => Assert.Equal("4", Hp(b)));

        // Each turn aims at the lowest red block; the ten-shot bound turns a match that never ends
        // into a failure instead of a hang.
        for (int shots = 0; !GM.isOver; shots++)
        {
            Assert.True(shots < 10, "no loss after 10 shots");
            Block low = Blocks(Camp.Red).OrderBy(b => b.transform.position.y).First();
            BlueAt(low.transform.position.x, low.transform.position.y);
            Assert.False(IM.blueInput);
            BlueTurn();
        }
        Assert.True(GM.socre > 0);
        Assert.Equal(GM.socre.ToString(), GM.scoreText.text);
        // The loss is a red block standing at y -4, the row of blue's base.
        Assert.Contains(Blocks(Camp.Red), b => b.transform.position.y == -4);
        Play.Until(() => Play.Find("Reborn") != null);
        // GlobleData.score is checked only once the Reborn button has appeared, since that is when
        // the game over has taken the score.
        Assert.Equal(GM.socre, GlobleData.score);
    }

    [Fact]
    public void Two_player_match_goes_through_all_four_steps_to_a_win()
    {
        Enter("MainDouble");
        Table(Certain(1, 1, 4, 1));
        List<string> steps = new List<string>();
        GM.BlueBlockEvent += () => steps.Add("BlueBlock");
        GM.RedBulletEvent += () => steps.Add("RedBullet");
        GM.RedBlockEvent += () => steps.Add("RedBlock");
        GM.BlueBulletEvent += () => steps.Add("BlueBullet");
        // Both players shoot near the screen centre: red at board y -0.6 and blue at +0.4, using
        // BlueAt's pixel mapping.
        for (int turns = 0; !GM.isOver; turns++)
        {
            Assert.True(turns < 12, "no win after 12 turns");
            Play.Until(() => IM.blueInput || IM.redInput || GM.isOver);
            if (IM.redInput)
            {
                Shoot(540, 900);
                Assert.False(IM.redInput);
            }
            else if (IM.blueInput)
            {
                Shoot(540, 1000);
            }
        }
        // A turn runs block step then bullet step for one side, then for the other, starting with
        // blue's block step.
        Assert.Equal(new[] { "BlueBlock", "RedBullet", "RedBlock", "BlueBullet" }, steps.Take(4));
        Assert.Equal(13, steps.Count);
        Assert.Equal("4", GM.roundText.text);
        Assert.Contains(Blocks(Camp.Blue), b => b.transform.position.y == 4);
        // winCamp holds the camp whose base was reached, not the winner: here blue's block stands
        // at y 4 on red's side, and winCamp is Red.
        Assert.All(Blocks(Camp.Red), b => Assert.True(b.transform.position.y > -4));
        Play.ToScene("GameOver", 600);
        Assert.Equal(Camp.Red, GlobleData.winCamp);
    }

    /// <summary>Whether this camp's speaker shows the bubble named, with the other mood bubble hidden.</summary>
    static bool Says(Camp camp, string bubble, string hidden)
    {
        // Bubbles live under "<Camp>Speak/<Character>"; the shown bubble sits exactly 100 units
        // left of the hidden one.
        Character who = camp == Camp.Blue ? GlobleData.blueCharacter : GlobleData.redCharacter;
        Transform talk = Play.Find(camp + "Speak/" + who).transform;
        return talk.Find(bubble).localPosition.x + 100 == talk.Find(hidden).localPosition.x;
    }

    [Fact]
    public void A_block_in_the_danger_band_shows_danger_on_that_side_and_success_on_the_other()
    {
        // Both sides use Natural so Says finds the speakers under BlueSpeak/Natural and
        // RedSpeak/Natural.
        GlobleData.blueCharacter = GlobleData.redCharacter = Character.Natural;
        Enter("MainSingle");
        Table(Certain(1, 1, 4, 1));
        // A red block at y -3 with 9 hp sits one row above blue's base and survives this check.
        RedBlock(0, -3, 9);
        ConsolePlayer.Seconds(1.5f);
        Assert.True(Says(Camp.Blue, "Text1_direnyajing", "Text1_zijiyajing"));
        Assert.Same(GlobleData.face_0_dangerous, Play.Find("BlueEmotion").GetComponent<SpriteRenderer>().sprite);
        // Red's bubble and face are checked 1.2 s after blue's, so the two sides are observed one
        // after the other.
        ConsolePlayer.Seconds(1.2f);
        Assert.True(Says(Camp.Red, "Text1_zijiyajing", "Text1_direnyajing"));
        Assert.Same(GlobleData.face_0_success, Play.Find("RedEmotion").GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void Pause_holds_the_match_until_resume_and_back_returns_to_the_menu()
    {
        Enter("MainSingle");
        BlueTurn();
        Play.Click("pause");
        // Pause stops time with timeScale 0; resume sets it back to 1 and removes the panel.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(IM.isPause);
        Assert.NotNull(Play.Find("pausePanel"));
        Play.Click("resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Play.Find("pausePanel"));
        // isPause clears some frames after resume, so the second pause waits for it.
        Play.Until(() => !IM.isPause, 60);
        Play.Click("pause");
        Play.Click("back");
        Play.ToScene("Menu", 60);
    }

    [Fact]
    public void A_ball_damages_the_block_it_hits_and_at_zero_the_block_fades_back_to_the_pool()
    {
        Enter("MainSingle");
        Table(Certain(1, 1, 1, 1));
        BlueTurn();
        Block b = Blocks(Camp.Red)[0];
        // The first block is moved to the board centre with 2 hp, so one hit leaves 1 and the next
        // leaves 0.
        b.transform.position = new Vector3(0, 0, 0);
        b.SetUp(Camp.Red, 2);
        BlueAt(0, 0);
        BlueTurn();
        Assert.Equal(1, b.hp);
        Assert.Equal("1", Hp(b));
        Assert.Equal(1, GM.socre);
        // The block step after the shot moves every row down one, 0 → -1, so the next shot aims at
        // (0, -1).
        Assert.Equal(-1f, b.transform.position.y);

        BlueAt(0, -1);
        Play.Until(() => b.hp == 0);
        // At 0 hp the collider is off at once while the block fades; it leaves the board within 30
        // frames.
        Assert.False(b.GetComponent<BoxCollider2D>().enabled);
        Assert.True(b.gameObject.activeSelf);
        Play.Until(() => !b.gameObject.activeSelf, 30);
        Assert.Equal("0", Hp(b));
        Assert.Equal(2, GM.socre);
        BlueTurn();
        Skip();
        // The pooled block comes back as part of the next row at y 4, its label showing the new hp
        // and its collider on again.
        Play.Until(() => b.gameObject.activeSelf, 120);
        Assert.Equal(4f, b.transform.position.y);
        Assert.Equal(b.hp.ToString(), Hp(b));
        Assert.True(b.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void A_block_step_spawns_rows_by_the_data_step_in_force_which_changes_with_the_round()
    {
        Enter("MainSingle");
        // Step one has one extra row, so the match opens with two rows, at y 3 and 4; step two is
        // in force from round 2.
        DataList.MyData one = Certain(1, 1, 1, 1, 1), two = Certain(2, 4, 2, 1);
        Table(one, two);
        BlueTurn();
        Assert.Same(one, Map.Data());
        List<Block> start = Blocks(Camp.Red);
        Assert.Equal(new[] { 3f, 4f }, start.Select(b => b.transform.position.y).OrderBy(y => y));
        Assert.All(start, b => Assert.Equal(1, b.hp));

        Skip();
        Play.Until(() => GM.round == 2);
        BlueTurn();
        Assert.Same(two, Map.Data());
        // The opening blocks moved down one row, 3, 4 → 2, 3, while the new row of four fills y 4
        // at four different x.
        Assert.Equal(new[] { 2f, 3f }, start.Select(b => b.transform.position.y).OrderBy(y => y));
        List<Block> row = Blocks(Camp.Red).Where(b => b.transform.position.y == 4).ToList();
        Assert.Equal(4, row.Count);
        Assert.All(row, b => Assert.Equal("4", Hp(b)));
        Assert.Equal(4, row.Select(b => b.transform.position.x).Distinct().Count());
    }

    [Fact]
    public void A_ball_is_done_after_the_camps_rebounds_or_on_leaving_the_field()
    {
        Enter("MainSingle");
        Table(Certain(1, 1, 1, 3));
        BlueTurn();
        // Clearing red's blocks and waiting 20 frames leaves nothing for the ball to hit but the
        // walls.
        Map.DestroyAll(Camp.Red);
        ConsolePlayer.Frames(20);
        Bullet ball = null;
        BlueAt(5, -4);
        Play.Until(() => (ball = Play.Find("Ball")?.GetComponent<Bullet>()) != null);
        // The ball's times is the step's blue_Times (3), and it stops inside the field after
        // exactly that many rebounds.
        Assert.Equal(3, ball.times);
        Play.Until(() => !ball.gameObject.activeSelf);
        Assert.Equal(3, ball.rebounds);
        Assert.True(Math.Abs(ball.transform.position.y) < Bullet.Exit);
        BlueTurn();
        Map.DestroyAll(Camp.Red);
        ConsolePlayer.Frames(20);
        // With 50 rebounds allowed, the ball leaves through the top before using them, so it ends
        // with 4 to 49 rebounds above y 4.9.
        Map.datas[0].blue_Times = 50;
        BlueAt(5, -4);
        Play.Until(() => (ball = Play.Find("Ball")?.GetComponent<Bullet>()) != null);
        Play.Until(() => !ball.gameObject.activeSelf);
        Assert.InRange(ball.rebounds, 4, 49);
        Assert.True(ball.transform.position.y > 4.9f);
    }

    [Fact]
    public void Each_prop_takes_effect_when_a_ball_touches_it()
    {
        Enter("MainSingle");
        Table(Certain(1, 1, 1, 5));
        BlueTurn();
        Map.DestroyAll(Camp.Red);
        ConsolePlayer.Frames(20);
        int gold = PlayerPrefs.GetInt("Gold");
        Cannon cannon = IM.blueCannon;
        // The props stand in a column at x 0 from y -3 to 2, on the path of a shot straight at (0,
        // 0).
        GameObject[] props = { Put("AddBall", 0, -3), Put("TempBall", 0, -2), Put("Gold", 0, -1), Put("LaserH", 0, 0),
            Put("LaserV", 0, 1), Put("SpringItem", 0, 2) };
        // The horizontal laser's row holds the block at (3, 0), the vertical laser's column the
        // block at (0, 4); the block at (-3, 2) is in neither.
        Block row = RedBlock(3, 0, 1), column = RedBlock(0, 4, 1), other = RedBlock(-3, 2, 1);
        HashSet<Bullet> balls = new HashSet<Bullet>();
        bool rowGone = false, columnGone = false, sprung = false;
        BlueAt(0, 0);
        Play.Until(() =>
        {
            // FindObjectsOfType returns only active objects, so balls are collected into the set
            // while they fly and are still counted after they go inactive.
            foreach (Bullet b in UnityEngine.Object.FindObjectsOfType<Bullet>())
            {
                balls.Add(b);
            }
            rowGone |= !row.gameObject.activeSelf;
            columnGone |= !column.gameObject.activeSelf;
            GameObject spring = Play.Find("Spring(Clone)");
            // The spring is checked at (0, 3), one cell past the SpringItem at (0, 2).
            sprung |= spring != null && spring.transform.position == new Vector3(0, 3, 0);
            return balls.Count > 0 && balls.All(b => !b.gameObject.activeSelf);
        });
        Assert.All(props, p => Assert.False(p.activeSelf));
        // After the shot the cannon holds 2 balls, and two balls were seen in flight.
        Assert.Equal(2, cannon.balls);
        Assert.Equal(2, balls.Count);
        Assert.Equal(gold + 1, PlayerPrefs.GetInt("Gold"));
        Assert.Equal((gold + 1).ToString(), GM.gold.text);
        Assert.True(rowGone, "the horizontal laser cleared its row");
        Assert.True(columnGone, "the vertical laser cleared its column");
        Assert.Equal(1, other.hp);
        Assert.True(sprung, "a spring stood one cell ahead of the ball");
    }

    [Fact]
    public void A_block_reaching_the_base_ends_the_match_and_the_revive_clears_its_row()
    {
        Enter("MainSingle");
        Table(Certain(1, 1, 1, 1));
        BlueTurn();
        Block b = Blocks(Camp.Red)[0];
        // A red block at y -3 moves to -4 at the next block step, the row of blue's base, which
        // ends the match.
        b.transform.position = new Vector3(b.transform.position.x, -3, 0);
        Skip();
        Play.Until(() => GM.isOver);
        Assert.Equal(-4f, b.transform.position.y);
        Assert.Equal(Camp.Blue, GlobleData.winCamp);
        Play.Until(() => Play.Find("Reborn") != null);
        // The block on the base is the only red block left when the Reborn button shows.
        Assert.Single(Blocks(Camp.Red));

        Play.Click("Reborn");
        // Reborn removes that block, and play resumes with blue to shoot.
        Play.Until(() => !b.gameObject.activeSelf);
        BlueTurn();
        Assert.False(GM.isOver);
        Assert.Equal(GameManger.GameState.BlueBullet, GM.state);
    }

    [Fact]
    public void A_combo_counter_shows_from_the_sixth_hit_and_hides_after_its_fade_out()
    {
        Enter("MainSingle");
        BlueTurn();
        // Five hits keep the counter hidden; the sixth shows it with "6".
        for (int hits = 0; hits < 5; hits++)
        {
            GM.AddScore();
        }
        Assert.False(Active("bluecombos"));
        GM.AddScore();
        Assert.Equal("6", Text("bluecombos/cbNb/Text"));
        ConsolePlayer.Seconds(2.1f);
        // 2.1 s after the sixth hit the counter plays its fade-out state while still active; 0.5 s
        // later it is hidden.
        Assert.True(Get<Animator>("bluecombos").GetCurrentAnimatorStateInfo(0).IsName("END_ziti_xiaoshi_001"));
        Assert.True(Active("bluecombos"));
        ConsolePlayer.Seconds(0.5f);
        Assert.False(Active("bluecombos"));
    }

    [Fact]
    public void Online_an_unshot_turn_shows_the_hurry_at_10_s_and_passes_at_15_s()
    {
        Enter("Network_double", NetGameMode.Net, true);
        // Red (the other player) moves first; its clock runs here too.
        Play.Until(() => IM.redInput);
        // The hurry sign is still hidden at 9.9 s and shows by 10.1 s; red still holds the turn at
        // 14.9 s.
        ConsolePlayer.Seconds(9.9f);
        Assert.False(Active("hurry"));
        ConsolePlayer.Seconds(0.2f);
        Assert.True(Active("hurry"));
        ConsolePlayer.Seconds(4.8f);
        Assert.True(IM.redInput);
        BlueTurn();
        // A release aimed sideways fires nothing and leaves the clock running.
        Shoot(900, 470);
        // The sideways release leaves blue's turn clock running, so blue loses the turn 15 s after
        // it began, not 15 s after the release.
        ConsolePlayer.Seconds(13.3f);
        Assert.True(IM.blueInput);
        ConsolePlayer.Seconds(0.2f);
        Assert.False(IM.blueInput);
    }

    [Fact]
    public void After_a_shot_a_release_aimed_sideways_fires_nothing()
    {
        Enter("MainSingle");
        Table(Certain(1, 1, 1, 1));
        BlueTurn();
        BlueAt(0, 0);
        BlueTurn();
        // Screen (900, 470) is board (3.6, -4.9); the release leaves blue still holding the turn,
        // and no ball is made.
        Shoot(900, 470);
        Assert.True(IM.blueInput);
        Assert.Null(Play.Find("Ball"));
    }
}
