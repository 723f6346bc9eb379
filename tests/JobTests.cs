/*
 * Drives the example as a player would: each test opens the menu or MainGame, sends typed commands
 * through Game.Command and then checks the live objects, the active scene name or the camera. All
 * engine state is static and shared, so each test starts over through Game.Start, either directly
 * or through Play. Every wait is counted in frames of 0.02 seconds, and the expected values below
 * come from that step.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One test a job of the game, driven through the example's scenes and commands.
public class JobTests
{
    static string Scene => SceneManager.GetActiveScene().name;
    static Transform Camera => GameObject.Find("Main Camera").transform;
    static Color Background => Camera.GetComponent<Camera>().backgroundColor;
    static Transform Player => GameObject.Find("Player").transform;
    static GameObject[] Indicators => Engine.live.Where(g => g.name == "Indicator").ToArray();
    static float Opacity(GameObject g) => g.GetComponent<SpriteRenderer>().color.a;
    /// <summary>
    /// Gives the cosine of the angle between two vectors that have zero z; 0.866 is the cosine of
    /// 30 degrees and 0.999 is about 2.6 degrees.
    /// </summary>
    static float Dot(Vector3 a, Vector3 b) => (a.x * b.x + a.y * b.y) / a.magnitude / b.magnitude;

    static void Place(GameObject enemy, float x, float y, float angle)
    {
        enemy.transform.SetPositionAndRotation(new Vector3(x, y, 0), Quaternion.Euler(0, 0, angle));
    }

    // Opens MainGame, lets its scripts start, and parks the enemies far below, walking away.
    static GameObject[] Play(bool afresh = true)
    {
        if (afresh)
        {
            Game.Start();
        }
        // The start command runs one frame, at whose end MainGame is built; the single frame of
        // "wait 0.02" then runs the new scripts' Awake and Start, so the enemies are placed only
        // after their scripts have started.
        Game.Command("start");
        Game.Command("wait 0.02");
        var enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            // The enemies end up at x = -20, -15 and -10 with y = -20, facing down, so they are
            // more than 15 units from a player at the origin.
            Place(enemies[i], 5 * i - 20, -20, 180);
        }
        return enemies;
    }

    [Fact]
    public void MenuFadesInFromBlackAndItsButtonsStartAndExit()
    {
        Game.Start();
        Game.Command("wait 0.5");
        Assert.Equal(0.5f * 0.667f, Background.r, 0.01f);
        Game.Command("wait 1.5");
        Assert.Equal(1f, Background.r, 0.02f);
        Game.Command("exit");
        Assert.True(Application.quit);
        Game.Command("start");
        Assert.Equal("MainGame", Scene);
    }

    [Fact]
    public void PlayerMovesAtItsSpeedFacesTheMouseAndStaysWithin25()
    {
        Play();
        Game.Command("mouse -3 0");
        Game.Command("move 1 0");
        Game.Command("wait 1");
        // The mouse and move commands each run one frame, but move is still zero during the first;
        // 51 frames × 0.02 s × speed 5 = 5.1.
        Assert.Equal(5.1f, Player.position.x, 0.01f);
        Assert.Equal(-1f, Player.up.x, 0.01f);
        Game.Command("move 1 1");
        Game.Command("wait 6");
        // Six more seconds would carry the player well past 25 on both axes, so both coordinates
        // end on the bound.
        Assert.Equal(new Vector3(25, 25, 0), Player.position);
    }

    [Fact]
    public void EnemiesWalkForwardTurnBy30OrTowardThePlayerAndStayWithin25()
    {
        var enemies = Play();
        var enemy = enemies[0].transform;
        Place(enemies[0], 0, 15, 0);
        Place(enemies[1], 24.9f, 0, -90);
        Game.Command("wait 1");
        // The enemy walks straight up for 50 frames: 15 + 50 × 0.02 × 1.5 = 16.5.
        Assert.Equal(16.5f, enemy.position.y, 0.01f);
        // A turn of -90 points up along +x, so from 24.9 the enemy reaches the bound within a
        // frame and stays at 25.
        Assert.Equal(25f, enemies[1].transform.position.x);
        for (int i = 0; i < 400; i++)
        {
            var heading = enemy.up;
            Game.Command("wait 0.02");
            // In each frame the heading either changes by less than 30 degrees or ends up aimed at
            // the player.
            Assert.True(Dot(heading, enemy.up) > 0.866f || Dot(Player.position - enemy.position, enemy.up) > 0.999f);
        }
    }

    [Fact]
    public void EachTurnIsHeardTowardTheEnemyTheBrighterTheNearerAndNotBeyond15()
    {
        var enemies = Play();
        Place(enemies[0], 0, 6, 0);
        // Waits for at most 200 frames, which is 4 seconds, until the first indicator appears.
        for (int i = 0; i < 200 && Indicators.Length == 0; i++)
        {
            Game.Command("wait 0.02");
        }
        var near = enemies[0].transform.position;
        var heard = Indicators.OrderBy(Opacity).ToArray();
        // The other two enemies are about 25 and 22.4 units away, beyond 15, so their indicators
        // have zero opacity.
        Assert.Equal(new[] { 0f, 0f }, heard.Take(2).Select(Opacity));
        // Opacity falls off with distance: an enemy about 6 units away gives 1 - 6/15 = 0.6.
        Assert.Equal(1 - near.magnitude / 15, Opacity(heard[2]), 0.001f);
        Assert.InRange(MathF.Acos(Dot(heard[2].transform.up, near)) * Mathf.Rad2Deg, 0f, 9.5f);
    }

    [Fact]
    public void IndicatorsFadeAndWhitenTheBlindnessWhichDarkensWhenQuiet()
    {
        var enemies = Play();
        var blindness = GameObject.Find("Blindness").GetComponent<SpriteRenderer>();
        Place(enemies[0], 0, 3, 0);
        Game.Command("wait 2.3");
        Assert.Contains(Indicators, g => Opacity(g) > 0);
        Assert.True(blindness.color.r > 0.05f);
        Place(enemies[0], 20, 20, 0);
        Game.Command("wait 5");
        Assert.DoesNotContain(Indicators, g => Opacity(g) > 0);
        Assert.InRange(blindness.color.r, -0.01f, 0.01f);
    }

    [Fact]
    public void CameraFollowsThePlayerInEveryGame()
    {
        Play();
        Game.Command("move 1 0");
        Game.Command("wait 1");
        Assert.InRange(Player.position.x - Camera.position.x, 0f, 1f);
        Game.Command("shoot");
        Assert.True(Camera.position.x > 3);
        // This wait is long enough for the game to end and return to the menu, and Play(false)
        // then starts a second game without a restart.
        Game.Command("wait 8.5");
        Assert.Equal("MainMenu", Scene);
        Play(false);
        Game.Command("wait 1");
        Assert.True(Player.position.x > 4);
        Assert.InRange(Player.position.x - Camera.position.x, 0f, 1f);
    }

    [Fact]
    public void OneShotAimedAtAnEnemyWinsAndAwayLoses()
    {
        var enemies = Play();
        Place(enemies[0], 0, 3, 0);
        Game.Command("mouse 0 5");
        Game.Command("wait 2.2");
        Assert.NotEmpty(Indicators);
        Game.Command("shoot");
        Assert.Empty(Indicators);
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.position);
        var target = enemies[0].transform.position;
        // touching the player after the shot catches nothing
        Place(enemies[1], 0.8f, 0, 0);
        Game.Command("wait 1.3");
        Assert.False(GameObject.Find("Blindness").GetComponent<SpriteRenderer>().enabled);
        Assert.Null(GameObject.Find("Grid"));
        var bullet = GameObject.Find("Bullet");
        Assert.True(bullet.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(50.19f, bullet.transform.position.y, 0.01f);
        Assert.Equal(target, enemies[0].transform.position);
        var settled = Camera.position;
        Game.Command("shoot");
        Assert.Equal(settled, Camera.position);
        Game.Command("wait 0.2");
        Assert.Equal("YouWin", Scene);

        Play();
        Game.Command("mouse 5 0");
        Game.Command("shoot");
        Game.Command("wait 1.6");
        Assert.Equal("YouLose", Scene);
        Assert.InRange(MathF.Max(MathF.Abs(Camera.position.x), MathF.Abs(Camera.position.y)), 0f, 0.125f);
    }

    [Fact]
    public void EnemyTouchingThePlayerEndsInYouDiedWhichShakesHardAndFadesBackToMenu()
    {
        var enemies = Play();
        // The circles touch once the centres are 1 apart, since the radii are 0.5 + 0.5; walking
        // down at 1.5 closes the 0.2 gap in about 7 frames, within the 10 frames of "wait 0.2".
        Place(enemies[0], 0, 1.2f, 180);
        Game.Command("wait 0.2");
        Assert.Equal("YouDied", Scene);
        var red = GameObject.Find("Red Background").GetComponent<SpriteRenderer>();
        Assert.Equal(1f, Background.r);
        float shake = 0;
        for (int i = 0; i < 5; i++)
        {
            Game.Command("wait 0.02");
            shake = MathF.Max(shake, MathF.Abs(Camera.position.x));
        }
        Assert.True(shake > 0.125f);
        Game.Command("wait 4.5");
        Assert.InRange(Background.r, 0.1f, 0.9f);
        // The red sprite's alpha is expected to match the camera background's red while both fade.
        Assert.Equal(Background.r, red.color.a);
        Game.Command("wait 2");
        Assert.Equal("MainMenu", Scene);
    }
}
