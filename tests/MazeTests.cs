/*
 * Checks the maze scene by timed key, tilt and message commands, reading physics bodies, HUD
 * sprites and labels, and the saved best scores. Play brings a freshly loaded scene past the help
 * screen and countdown. Mazes returns InGame's children that carry MagicBubbleMazeObjects, in
 * sibling order, where index 0 is the maze on screen. Air reads the oxygen gauge as a fill amount.
 * At any moment the tests expect two mazes: one shown at the origin, and the next one hidden 1024
 * units to the right.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

public class MazeTests
{
    /// <summary>Loads the maze, closes the help and waits for the countdown: play has just begun.</summary>
    private static void Play()
    {
        Load("maze");
        // The help screen is not yet up at 1.9 s (see the first test), so this wait of 2.1 s lets
        // it appear before it is dismissed.
        Do("wait 2.1", "send GameManager helpIsDone", "wait 2.5");
    }

    private static Transform[] Mazes()
    {
        // Only direct children are scanned, so maze objects nested deeper are not counted.
        return Find("InGame").transform.Cast<Transform>().Where(t => t.GetComponent<MagicBubbleMazeObjects>() != null).ToArray();
    }

    private static float Air()
    {
        return Get<UISprite>("HUD/Air").fillAmount;
    }

    [Fact]
    public void SessionStartsWithTwoMazesHelpAndCalibration()
    {
        Load("maze");
        Do("wait 0.1");
        Transform[] mazes = Mazes();
        Assert.Equal(2, mazes.Length);
        Assert.NotEqual(mazes[0].gameObject.name, mazes[1].gameObject.name);
        Assert.True(mazes[0].renderer.enabled);
        Assert.Equal(Vector3.zero, mazes[0].localPosition);
        Assert.False(mazes[1].renderer.enabled);
        Assert.Equal(1024f, mazes[1].localPosition.x);

        Do("wait 1.8");
        // At 1.9 s the help is still hidden; between 2.4 s and 2.9 s its ball moves and the tablet
        // is tilted, which shows the help is animating.
        Assert.False(Find("HUD/Help").activeSelf);
        Do("wait 0.5");
        Vector3 ball = At("HUD/Help/Ball");
        Do("wait 0.5");
        Assert.NotEqual(ball, At("HUD/Help/Ball"));
        Assert.NotEqual(Quaternion.identity, Find("HUD/Help/Tablet").transform.localRotation);

        // The tilt is applied before the help closes, so calibration takes this pose as neutral
        // and outputAngle reads zero afterwards.
        Do("tilt 0.5 0.2 -0.8", "send GameManager helpIsDone", "wait 2.5");
        ControllerAccelerometer accelerometer = Get<ControllerAccelerometer>("InGame/Chloe");
        Assert.Equal(CalibrationStatus.Calibrated, accelerometer.calibrationStatus);
        Assert.Equal(Vector3.zero, accelerometer.outputAngle);
        Assert.True(Get<Collider2D>("InGame/Chloe").enabled);
    }

    [Fact]
    public void KeysAndTiltPushThePlayer()
    {
        Play();
        Rigidbody2D body = Get<Rigidbody2D>("InGame/Chloe");
        Do("hold RightArrow", "wait 1", "release RightArrow", "hold UpArrow", "wait 1", "release UpArrow");
        // Precision 0 compares rounded integers. The x speed of 100 from the right key remains
        // after release, and the up key adds 100 in y.
        Assert.Equal(100f, body.velocity.x, 0);
        Assert.Equal(100f, body.velocity.y, 0);
        Assert.True(At("InGame/Chloe").x > -350f);

        // This tilt reads as 30 degrees and, over one second, moves the velocity from (100, 100)
        // to (190, 10).
        Do("tilt 0.5 0.5 -1", "wait 1");
        Assert.Equal(30f, Get<ControllerAccelerometer>("InGame/Chloe").outputAngle.y, 3);
        Assert.Equal(190f, body.velocity.x, 0);
        Assert.Equal(10f, body.velocity.y, 0);
    }

    [Fact]
    public void OxygenDrainsAndBubblesWallsAndStarsCount()
    {
        Play();
        Do("wait 1");
        // After one second of play the gauge shows 0.98, a drain of 0.02 per second if it started
        // full.
        Assert.Equal(0.98f, Air(), 2);
        // Holding up drives the player into a wall: the hurt trigger and sound fire, and the gauge
        // drops well below what two seconds of drain alone would remove.
        string output = Do("hold UpArrow", "wait 2");
        Assert.Contains("animator Chloe: OnHurt", output);
        Assert.Contains("sound hurt", output);
        Assert.Equal(0.84f, Air(), 2);

        // Play reloads the scene, so stars, air and mazes start over.
        Play();
        Do("wait 35", "hold RightArrow", "wait 1.5", "release RightArrow");
        Assert.Equal("1", Get<UILabel>("HUD/StarCount").text);
        Assert.False(Find("InGame/" + Mazes()[0].gameObject.name + "/Star1").activeSelf);
        float air = Air();
        Assert.Contains("sound bubble", Do("wait 1.5"));
        // The bubble adds 0.66 while the 1.5 s wait drains 0.03, at 0.02 per second.
        Assert.Equal(air + 0.66f - 0.03f, Air(), 2);
    }

    [Fact]
    public void ReachingTheExitSlidesTheNextMazeIn()
    {
        Play();
        Do("hold DownArrow", "wait 1", "release DownArrow", "hold UpArrow", "wait 1", "release UpArrow", "wait 20");
        Transform[] before = Mazes();
        Collider2D collider = Get<Collider2D>("InGame/Chloe");
        Do("hold RightArrow", "wait 2", "release RightArrow");
        float air = Air();
        // The loop polls every 0.02 s until the player's collider is switched off at the exit,
        // with a cap of 1000 polls; air keeps the last reading taken before that.
        for (int i = 0; collider.enabled && i < 1000; i++)
        {
            air = Air();
            Do("wait 0.02");
        }
        Assert.Equal("40", Get<UILabel>("HUD/Distance").text);

        // After 1.1 s the old second maze is the shown one at the origin, a new hidden maze waits
        // at 1024, the player is back at PlayerStart, and the exit has added 0.1 air.
        Do("wait 1.1");
        Transform[] after = Mazes();
        Assert.Equal(before[1], after[0]);
        Assert.True(after[0].renderer.enabled);
        Assert.Equal(Vector3.zero, after[0].localPosition);
        Assert.False(after[1].renderer.enabled);
        Assert.Equal(1024f, after[1].localPosition.x);
        Assert.Equal(At("InGame/PlayerStart").x, At("InGame/Chloe").x);
        Assert.Equal(air + 0.1f, Air(), 2);

        Do("hold RightArrow", "wait 1");
        Assert.Equal("42", Get<UILabel>("HUD/Distance").text);
    }

    [Fact]
    public void PauseStopsThePlayerAndGivesItsSpeedBack()
    {
        Play();
        Rigidbody2D body = Get<Rigidbody2D>("InGame/Chloe");
        Do("hold RightArrow", "wait 1", "release RightArrow");
        Vector2 speed = body.velocity;
        // The first pauseGame zeroes the velocity and holds the position even while a key is down;
        // the second restores the saved velocity exactly.
        Do("send GameManager pauseGame");
        Vector3 at = At("InGame/Chloe");
        Do("hold UpArrow", "wait 1", "release UpArrow");
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.Equal(at, At("InGame/Chloe"));

        Do("send GameManager pauseGame");
        Assert.Equal(speed, body.velocity);
        // With no input after resuming, the finish screen is up within 101 s.
        Do("wait 101");
        Assert.True(Find("HUD/Finish").activeSelf);
    }

    [Fact]
    public void OxygenOutEndsWithTheScoreAndKeepsTheBest()
    {
        // Deleting the save file makes the stored best 0, so the first run counts as a new best.
        File.Delete(ES2.file);
        string[] run = { "hold RightArrow", "wait 2", "release RightArrow", "wait 5", "hold RightArrow", "wait 1", "release RightArrow", "wait 4",
            "hold LeftArrow", "wait 1", "release LeftArrow", "wait 60" };
        Play();
        Assert.Contains("sound end", Do(run));
        Assert.Empty(Mazes());
        Assert.True(Find("HUD/Finish").activeSelf);
        // The first run scores 65 in distance and 4 of 6 stars, which the tests expect to earn one
        // rating star.
        Assert.Equal(new[] { "65", "4", "6", "0" }, new[] { "DistanceCounter", "StarCounter", "StarTotal", "BestDistance" }.Select(n => Get<UILabel>("HUD/Finish/" + n).text));
        Assert.True(Find("HUD/Finish/NewBest").activeSelf);
        Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(i => Find("HUD/Finish/Rating/Star" + i).activeSelf));
        Assert.Equal(new[] { 65, 4, 6 }, new[] { "Distance", "Star", "StarTotal" }.Select(k => ES2.Load<int>("MagicBubbleBest" + k)));

        // init restarts without reloading, so the second run reads the bests saved by the first
        // run, and an equal score does not show NewBest.
        Do("send GameManager init", "wait 4.5");
        Do(run);
        Assert.True(Find("HUD/Finish").activeSelf);
        Assert.Equal(new[] { "65", "4", "6" }, new[] { "BestDistance", "BestStars", "BestStarTotal" }.Select(n => Get<UILabel>("HUD/Finish/" + n).text));
        Assert.False(Find("HUD/Finish/NewBest").activeSelf);
    }

    [Fact]
    public void EachMazeShowsAllItsStarsAndOneOrTwoBubbles()
    {
        Load("maze");
        Do("wait 0.1");
        Assert.All(Mazes(), maze =>
        {
            Assert.Equal(3, maze.GetComponentsInChildren<TriggerStar>().Length);
            Assert.InRange(maze.GetComponentsInChildren<TriggerBubble>().Length, 1, 2);
        });
    }
}
