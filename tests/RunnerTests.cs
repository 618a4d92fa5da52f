/*
 * Exercises the runner scene, where blocks and bubbles scroll left toward the player. Speed
 * measures how fast an object moves left over a 0.1 s wait. Positions snapshots the player and
 * three blocks so that a pause can be compared frame against frame. The tests inspect
 * ObjectSpawner's moving and free block lists, the HUD labels, the fade sprite, the end-screen
 * counter and the best distance saved under OlyRunBestDistance.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

public class RunnerTests
{
    private static float Speed(Component moving)
    {
        float x = moving.transform.position.x;
        Do("wait 0.1");
        // This gives a positive value for leftward motion: moving from x 700 to 660 gives (700 -
        // 660) / 0.1 = 400.
        return (x - moving.transform.position.x) / 0.1f;
    }

    private static Vector3[] Positions()
    {
        return new[] { "Player", "Block1", "Block2", "Block3" }.Select(name => At("InGame/" + name)).ToArray();
    }

    [Fact]
    public void SessionStartsAfterTheCountdown()
    {
        Load("runner");
        // The countdown sound plays within 4.1 s. The label reads "3" at 4.1 s and "1" at 5.5 s,
        // and the distance reads "2" at 7.5 s.
        Assert.Contains("sound countdown", Do("wait 4.1"));
        Assert.Equal("3", Get<UILabel>("HUD/Countdown").text);
        Do("wait 1.4");
        Assert.Equal("1", Get<UILabel>("HUD/Countdown").text);
        Do("wait 2");
        Assert.Equal("2", Get<UILabel>("HUD/Distance").text);
        Assert.True(At("InGame/Bubble1").x < 400f);
        Assert.False(Find("HUD/PauseButton").activeSelf);
        // Until play is under way the blocks wait at x 700 with the pause button hidden; by 17.5 s
        // the button is shown and at least one block has left.
        Assert.All(new[] { 1, 2, 3 }, i => Assert.Equal(700f, At("InGame/Block" + i).x));

        Do("wait 10");
        Assert.True(Find("HUD/PauseButton").activeSelf);
        Assert.Contains(new[] { 1, 2, 3 }, i => At("InGame/Block" + i).x < 700f);
    }

    [Fact]
    public void SwipesChangeOneLaneAtATime()
    {
        Load("runner");
        // Two swipes of +200 in y end with the player between 200 and 231.
        Do("wait 6", "swipe 500 300 500 500", "swipe 500 300 500 500", "wait 4");
        Assert.InRange(At("InGame/Player").y, 200f, 231f);

        // Too short, then mostly sideways: no swipe.
        Do("swipe 500 500 500 460", "swipe 500 500 800 380", "wait 4");
        Assert.InRange(At("InGame/Player").y, 200f, 231f);

        // A single swipe of -200 in y brings the player back to about 0.
        Do("swipe 500 500 500 300", "wait 4");
        Assert.InRange(At("InGame/Player").y, -20f, 20f);

        // A swipe sent while paused is dropped rather than queued, so the player stays put after
        // resuming.
        Do("send GameManager pauseGame", "swipe 500 500 500 300", "send GameManager pauseGame", "wait 4");
        Assert.InRange(At("InGame/Player").y, -20f, 20f);
    }

    [Fact]
    public void ObstaclesLeaveThePoolFasterAndComeBack()
    {
        Load("runner");
        ObjectSpawner spawner = Get<ObjectSpawner>("InGame/Spawner");
        Do("wait 17");
        // At 17 s exactly one block is moving; 1.5 s later a second block has joined it.
        Assert.Single(spawner.m_movingBlocks);
        MovingObject first = spawner.m_movingBlocks[0];
        float early = Speed(first);
        Do("wait 1.5");
        Assert.Equal(2, spawner.m_movingBlocks.Count);

        Do("wait 6");
        // Six seconds later the first block is back in the free list and parked at x 700 again.
        Assert.Contains(first, spawner.m_freeBlocks);
        Assert.Equal(700f, first.transform.position.x);

        Do("wait 25");
        // At about 50 s the newest block moves more than 30% faster than the first one did.
        Assert.True(Speed(spawner.m_movingBlocks.Last()) > early * 1.3f);
    }

    [Fact]
    public void HitsShakeThePlayerWithSound()
    {
        Load("runner");
        // Twenty-five seconds with no input is enough for a hit. The player is pushed left of
        // -400, and Body is tweened toward x 15, so it sits right of the player root.
        string output = Do("wait 25");
        Assert.Contains("sound shock", output);
        Assert.Contains("animator Player: OnBlock", output);
        Assert.Contains("sound hurt", output);
        Assert.True(At("InGame/Player").x < -400f);
        Assert.Equal(15f, Get<TweenPosition>("InGame/Player/Body").to.x);
        Assert.True(At("InGame/Player/Body").x > At("InGame/Player").x);
    }

    [Fact]
    public void BubbleBurstsOnThePlayer()
    {
        Load("runner");
        // The bubble reaches the player between 11 s and 12.5 s; its sprite hides and its particle
        // system starts.
        Assert.DoesNotContain("sound bubble", Do("wait 11"));
        Assert.Contains("sound bubble", Do("wait 1.5"));
        Assert.False(Find("InGame/Bubble1/Bubbles").activeSelf);
        Assert.True(Find("InGame/Bubble1/Particles").activeSelf);
        Assert.True(Get<ParticleSystem>("InGame/Bubble1/Particles").isPlaying);
    }

    [Fact]
    public void PauseFreezesTheRunUntilResumed()
    {
        Load("runner");
        // While paused, the distance label and all four positions stay the same over 2 s; within 1
        // s of resuming, both change.
        Do("wait 18", "send GameManager pauseGame");
        string distance = Get<UILabel>("HUD/Distance").text;
        Vector3[] positions = Positions();
        Do("wait 2");
        Assert.Equal(distance, Get<UILabel>("HUD/Distance").text);
        Assert.Equal(positions, Positions());

        Do("send GameManager pauseGame", "wait 1");
        Assert.NotEqual(distance, Get<UILabel>("HUD/Distance").text);
        Assert.NotEqual(positions, Positions());
    }

    [Fact]
    public void LosingShowsTheEndScreenAndKeepsTheBest()
    {
        File.Delete(ES2.file);
        Load("runner");
        UISprite fade = Get<UISprite>("Fade");
        int frames = 0;
        // The test steps in 0.02 s frames until the fade begins, with a cap of 10000 frames, and
        // records the player's position at that moment.
        while (fade.alpha == 0f && frames++ < 10000)
        {
            Do("wait 0.02");
        }
        Vector3 stopped = At("InGame/Player");
        int fadeIn = 0, fadeOut = 0;
        for (; fade.alpha < 1f && fadeIn < 100; fadeIn++)
        {
            Do("wait 0.02");
        }
        for (; fade.alpha > 0f && fadeOut < 100; fadeOut++)
        {
            Do("wait 0.02");
        }
        // Fading in takes 23 to 25 frames (about half a second), and fading out takes 24 to 26.
        Assert.InRange(fadeIn, 23, 25);
        Assert.InRange(fadeOut, 24, 26);

        Do("wait 0.6");
        Assert.Equal(stopped, At("InGame/Player"));
        Assert.True(Find("HUD/Finish").activeSelf);
        Do("wait 0.5");
        // Half a second into the end screen the distance counter is part way up; it settles at 68
        // by 1.1 s.
        Assert.InRange(int.Parse(Get<UILabel>("HUD/Finish/DistanceCounter").text), 20, 50);
        Do("wait 0.6");
        Assert.Equal("68", Get<UILabel>("HUD/Finish/DistanceCounter").text);
        Assert.Equal("0", Get<UILabel>("HUD/Finish/BestDistance").text);
        Assert.True(Find("HUD/Finish/NewBest").activeSelf);
        Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(i => Find("HUD/Finish/Rating/Star" + i).activeSelf));
        Assert.Equal(68, ES2.Load<int>("OlyRunBestDistance"));

        // A full reload with an 80 s wait finishes again and shows the saved best of 68 without
        // NewBest.
        Load("runner");
        Do("wait 80");
        Assert.Equal("68", Get<UILabel>("HUD/Finish/BestDistance").text);
        Assert.False(Find("HUD/Finish/NewBest").activeSelf);
    }

    [Fact]
    public void EndCounterReachesItsTargetAndCallsBackOnce()
    {
        Load("runner");
        Do("wait 1.1");
        // Finish is forced active so that the counter label can run by itself, with no game over.
        Find("HUD/Finish").SetActive(true);
        UILabel label = Get<UILabel>("HUD/Finish/DistanceCounter");
        int calls = 0;
        label.GetComponent<LabelIncrementDisplay>().startIncrement(50, () => calls++);
        Do("wait 0.5");
        // The counter climbs 25 in 0.5 s and reaches 50 by 1.5 s, calling back exactly once at the
        // end.
        Assert.Equal("25", label.text);
        Assert.Equal(0, calls);
        Do("wait 1");
        Assert.Equal("50", label.text);
        Assert.Equal(1, calls);

        // A target of 0 shows "0" and calls back after a single 0.02 s step.
        label.GetComponent<LabelIncrementDisplay>().startIncrement(0, () => calls++);
        Do("wait 0.02");
        Assert.Equal("0", label.text);
        Assert.Equal(2, calls);
    }

    [Fact]
    public void BackgroundScrollsAndFitsAWideScreen()
    {
        Load("runner");
        Do("screen 1366 768", "wait 1");
        // A 1366-wide screen scales the background by 1366/1024, about 1.334. After one second the
        // sky has scrolled twice as far as the halo (0.2 against 0.1 in uv).
        Assert.Equal(1366f / 1024f, Find("Background").transform.localScale.x, 3);
        Assert.Equal(0.2f, Get<UITexture>("Background/Sky").uvRect.x, 3);
        Assert.Equal(0.1f, Get<UITexture>("Background/Halo").uvRect.x, 3);
    }
}
