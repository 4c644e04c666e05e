/*
 * Plays the example scene through GameScene.Run as typed commands and checks its public fields and
 * engine objects. xUnit builds a new GameTests for each test, so each test gets a fresh GameScene
 * whose constructor clears the static scene. Saved preferences stay shared across tests. The
 * helpers build drag commands toward a side, collect fired swipe directions or logged errors, and
 * start a round by waiting until the ball rests on its first platform.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and its input in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scene through its typed commands, as a user does.
/// </summary>
public class GameTests
{
    /// <summary>
    /// A 560 px drag straight down from the screen centre, which the tests use as a swipe toward no
    /// platform.
    /// </summary>
    private const string wrongSwipe = "drag 540 960 540 400";
    private readonly GameScene scene = new GameScene();

    private List<Transform> live { get { return scene.plattforms.Where(p => p != null).ToList(); } }

    // A horizontal drag toward the side of x; a short one fires on its last moved frame.
    private static string toward(float x, float length = 300, float up = 0)
    {
        // Only the sign of x counts: toward(-0.8) gives "drag 540 960 240 960", and an x of 0
        // gives a drag that does not move. With the default length, the moved frames reach 75,
        // 150, 225 and 300 px from the start.
        return string.Format("drag 540 960 {0} {1}", 540 + Math.Sign(x) * length, 960 + up);
    }

    // Starts a round and waits until the ball stands on its first platform; returns the side of the next.
    private float startRound()
    {
        scene.Run("play");
        scene.Run("wait 60");
        // Positive when the next platform lies right of the first, negative when it lies left.
        return live[1].position.x - live[0].position.x;
    }

    private Swipe.Direction[] swipes(params string[] commands)
    {
        var fired = new List<Swipe.Direction>();
        scene.swipe.OnTouchEnd += fired.Add;
        foreach (var command in commands) { scene.Run(command); }
        return fired.ToArray();
    }

    // Runs the commands; returns what the engine logged as errors, such as an exception thrown in a frame.
    private string errors(params string[] commands)
    {
        var console = Console.Error;
        var written = new StringWriter();
        // Engine.Call logs an exception thrown in a script to Console.Error, so an empty result
        // means no frame threw.
        Console.SetError(written);
        foreach (var command in commands) { scene.Run(command); }
        Console.SetError(console);
        return written.ToString();
    }

    // A long swipe, fired on its second frame, toward the platform after the one the ball stands on.
    private string towardNext()
    {
        var plattforms = live;
        // The platform nearest the ball along z counts as the one it stands on. Another live
        // platform must follow it, or the index is out of range.
        var on = plattforms.IndexOf(plattforms.OrderBy(p => Math.Abs(p.position.z - scene.ball.transform.position.z)).First());
        return toward(plattforms[on + 1].position.x - plattforms[on].position.x, 600);
    }

    [Fact]
    public void RoundStartSlidesTheMenuAwayAndShowsTheGame()
    {
        Assert.False(scene.game.gameObject.activeSelf);
        scene.Run("play");
        scene.Run("wait 61");
        Assert.Equal(GameManager.GameState.InGame, scene.gameManager.gameState);
        // After the wait, the menu sits at twice the Screen.height that the scene set.
        Assert.Equal(2 * 1920f, scene.menu.localPosition.y);
        Assert.True(scene.game.gameObject.activeSelf);
    }

    [Fact]
    public void PlattformsSpawnInAZigzagMoveAndFallingBehindEndsTheRound()
    {
        scene.Run("play");
        scene.Run("wait 100");
        var plattforms = live;
        Assert.True(plattforms.Count >= 5);
        // maxOffset 1: every other platform is centred, the rest one lane aside.
        for (int i = 0; i < plattforms.Count; i++)
        {
            // Even indices sit at exactly x 0; odd ones sit off centre.
            Assert.Equal(i % 2 == 0, plattforms[i].position.x == 0);
            Assert.InRange(Math.Abs(plattforms[i].position.x), 0, 1.1);
        }
        var first = plattforms[0];
        var z = first.position.z;
        scene.Run("wait 1");
        Assert.True(first.position.z < z);
        scene.Run("wait 40");
        // Uses the engine's == on purpose: a destroyed platform is still a reference, so
        // Assert.Null would fail.
        Assert.True(first == null);
        Assert.Equal(GameManager.GameState.InMenu, scene.gameManager.gameState);
        Assert.Empty(live);
    }

    [Fact]
    public void MouseAndTouchDragsEachGiveTheirDirectionOnce()
    {
        // A 360 px mouse drag to the right and a 440 px touch drag toward larger y.
        Assert.Equal(new[] { Swipe.Direction.Right, Swipe.Direction.Up }, swipes("drag 540 960 900 960", "touch 540 960 540 1400"));
    }

    [Fact]
    public void DragUnderTheDeadzoneFiresNothing()
    {
        Assert.Empty(swipes("drag 540 960 640 960", "touch 540 960 540 1060"));
    }

    [Fact]
    public void SwipeTowardTheNextPlattformLandsOnItAndScoresOne()
    {
        var swipe = toward(startRound());
        var next = live[1];
        scene.Run(swipe);
        scene.Run("wait 10");
        Assert.Equal("1", scene.scoreLabel);
        // The ball ends exactly on the platform's x and z, so exact float equality holds.
        Assert.Equal(next.position.x, scene.ball.transform.position.x);
        Assert.Equal(next.position.z, scene.ball.transform.position.z);
    }

    [Fact]
    public void SwipesBeforeThePlattformsOrDuringAJumpAreIgnored()
    {
        // A swipe given right after play must log no exception.
        Assert.Empty(errors("play", wrongSwipe));
        scene.Run("wait 60");
        var side = live[1].position.x - live[0].position.x;
        // A 130 px swipe toward the next platform scores. The wrong swipe made during the jump
        // neither ends the round nor throws.
        Assert.Empty(errors(toward(side, 130), wrongSwipe, "wait 10"));
        Assert.Equal(GameManager.GameState.InGame, scene.gameManager.gameState);
        Assert.Equal("1", scene.scoreLabel);
    }

    [Fact]
    public void SwipingAsFastAsThePlattformsComeKeepsTheRoundGoing()
    {
        scene.Run("play");
        scene.Run("wait 25");
        for (int i = 0; i < 6; i++)
        {
            // Each pass runs six drag frames plus four more, about a sixth of a second per jump.
            Assert.Empty(errors(towardNext(), "wait 4"));
        }
        Assert.Equal(GameManager.GameState.InGame, scene.gameManager.gameState);
        Assert.NotEqual("0", scene.scoreLabel);
    }

    [Fact]
    public void DiagonalUpSwipeCountsAsItsSide()
    {
        scene.Run(toward(startRound(), 300, 300));
        scene.Run("wait 10");
        Assert.Equal("1", scene.scoreLabel);
    }

    [Fact]
    public void JumpArcRisesFromAndReturnsToThePlattform()
    {
        var heights = new List<float>();
        scene.swipe.GetComponent<SwipeTest>().eve.AddListener(() => heights.Add(scene.ball.transform.position.y));
        var swipe = toward(startRound());
        heights.Clear();
        scene.Run(swipe);
        scene.Run("wait 10");
        // Drops the heights recorded while the ball still rests at its starting 0.5.
        var jump = heights.SkipWhile(h => h == 0.5f).ToList();
        // Flight time T is half a spawn interval, 0.1 s at the start, so the peak is gravity * T^2 / 8.
        Assert.InRange(jump.Max(), 0.505f, 0.5125f);
        Assert.True(jump[0] < jump.Max());
        Assert.Equal(0.5f, heights.Last());
    }

    [Fact]
    public void WrongSwipeEndsTheRoundAndTheBestIsKeptShownAndReset()
    {
        // Saved preferences live for the whole process, so any best score left by an earlier test
        // is cleared first.
        scene.Run("reset");
        scene.Run(toward(startRound()));
        scene.Run("wait 10");
        scene.Run(wrongSwipe);
        Assert.Equal(GameManager.GameState.InMenu, scene.gameManager.gameState);
        Assert.Equal("1", scene.bestLabel);
        scene.Run("play");
        Assert.Equal("0", scene.scoreLabel);
        Assert.Equal("1", scene.bestLabel);
        // A second scene clears the first from the engine and reads the best score back from the
        // saved preferences.
        var nextStart = new GameScene();
        Assert.Equal("1", nextStart.bestLabel);
        nextStart.Run("reset");
        Assert.Equal("0", nextStart.bestLabel);
    }

    [Fact]
    public void EachRoundAfterALossStartsOnItsFirstPlattform()
    {
        // Lost in the middle of a jump, as the platform it left passes the player, with platforms still queued.
        var side = startRound();
        var first = live[0];
        // Steps one frame at a time until the first platform is at z 0.45 or below.
        while (first.position.z > 0.45f) { scene.Run("wait 1"); }
        scene.Run(toward(side, 600));
        Assert.Equal(GameManager.GameState.InMenu, scene.gameManager.gameState);
        for (int round = 0; round < 2; round++)
        {
            startRound();
            Assert.Equal(GameManager.GameState.InGame, scene.gameManager.gameState);
            Assert.Equal("0", scene.scoreLabel);
            Assert.Equal(live[0].position.x, scene.ball.transform.position.x);
            Assert.Equal(live[0].position.z, scene.ball.transform.position.z);
            scene.Run(wrongSwipe);
        }
    }

    [Fact]
    public void SettingsSlidesTheMenuAndBackReturnsIt()
    {
        scene.Run("wait 60");
        scene.Run("settings");
        scene.Run("wait 61");
        // Minus the 1080 at which GameScene placed the settings panel.
        Assert.Equal(-1080f, scene.menu.localPosition.x);
        scene.Run("back");
        scene.Run("wait 61");
        Assert.Equal(0f, scene.menu.localPosition.x);
        Assert.Equal(0f, scene.menu.localPosition.y);
    }

    [Fact]
    public void LinkButtonHandsItsAddressOn()
    {
        var console = Console.Out;
        var written = new StringWriter();
        Console.SetOut(written);
        scene.Run("link https://example.org/game");
        Console.SetOut(console);
        Assert.Contains("https://example.org/game", written.ToString());
    }

    [Fact]
    public void DecorationWandersWithinItsRadius()
    {
        var before = scene.decoration.transform.position;
        // 600 frames at 1/60 s each make ten seconds.
        scene.Run("wait 600");
        var after = scene.decoration.transform.position;
        Assert.NotEqual(before.x, after.x);
        Assert.NotEqual(before.y, after.y);
        Assert.InRange(after.x, -10, 10);
        Assert.InRange(after.y, -10, 10);
    }
}
