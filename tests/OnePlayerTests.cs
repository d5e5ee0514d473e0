/*
 * Plays the one-player scene and checks drawing and firing, slicing and score, the bomb and the
 * best score, the spawner, the zones that remove strays, pausing and death. Each test restarts the
 * scene with Play.Start, and most call Play.Quiet so that only what they place is in play. Drags
 * are in pixels from the press at 640, 290, with 72 pixels to a world unit, and a frame is 0.02
 * seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class OnePlayerTests
{
    /// <summary>
    /// Fired arrows are found by the name Instantiate gives a copy of the Arrow prefab.
    /// </summary>
    static GameObject[] Arrows => Play.Named("Arrow(Clone)");

    [Fact]
    public void DrawPosesTheRigAndReleaseFiresWithForceByTheDraw()
    {
        Play.Start("OnePlayer");
        Play.Quiet();
        var player = Play.Find<PlayerAimingD>();
        Play.Run("press 640 290", "frames 2", "drag 424 218", "frames 2");
        // Pulled 3 units left and 1 down: the aim is 18.4 degrees up, the hand and string 1.05 back.
        Assert.Equal(18.43 + 90, Play.Angle(player.R_arm.rotation), 1);
        Assert.Equal(18.43, Play.Angle(player.head.rotation), 1);
        Assert.Equal(player.R_arm.InverseTransformPoint(player.bow_point.position).y + 2 + Math.Sqrt(10) / 3, player.R_arm_part.localPosition.y, 3);
        Assert.Equal(-0.4 - Math.Sqrt(10) / 3, player.bowstring.GetPosition(1).x, 3);

        Play.Run("release", "frames 2");
        var arrow = Assert.Single(Arrows).GetComponent<Rigidbody2D>();
        // A force of 300 times the draw squared over one step, on the arrow's mass of 3.
        Assert.Equal(300 * 10 * 0.02 / 3, arrow.velocity.magnitude, 0);
        // Precision 0 rounds both sides to whole numbers: the speed must round to 300 × 10 × 0.02
        // / 3 = 20, and the direction to 18 degrees.
        Assert.Equal(18.43, Math.Atan2(arrow.velocity.y + 0.2, arrow.velocity.x) * 180 / Math.PI, 0);
        Assert.False(player.arrow.activeSelf);
        Assert.Equal(-0.1f, player.bowstring.GetPosition(1).y);
    }

    [Fact]
    public void ATooShortDrawGameOverOrPauseFireNothing()
    {
        Play.Start("OnePlayer");
        Play.Quiet();
        // 17 pixels (0.236 units) fires nothing and 18 pixels (0.25 units) fires, so the shortest
        // draw lies between them.
        Play.Draw(-17);
        Assert.Empty(Arrows);
        Assert.True(Play.Find<PlayerAimingD>().arrow.activeSelf);
        Play.Draw(-18);
        Assert.Single(Arrows);

        // With the game over, and again with the pause panel open, a full draw adds nothing to the
        // one arrow already fired.
        GlobalVariables.Instance.SetGameOver(true);
        Play.Draw(-216);
        GlobalVariables.Instance.SetGameOver(false);
        Play.Run("click GoToScene Pause");
        Play.Draw(-216);
        Assert.Single(Arrows);
    }

    [Fact]
    public void ArrowTurnsAlongItsFlightAndSlicesFruitWithJuiceAndAFlash()
    {
        Play.Start("OnePlayer");
        Play.Quiet();
        Play.Shoot(("Apple", -3));
        var arrow = Assert.Single(Arrows);
        // 5 frames into the flight the arrow must point along its velocity, to within a degree.
        Play.Run("frames 5");
        var v = arrow.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(Math.Atan2(v.y, v.x) * 180 / Math.PI, Play.Angle(arrow.transform.rotation), 1.0);

        // Until gives false after 500 frames without a slice, so the test fails instead of waiting
        // forever.
        Assert.True(Play.Until(() => Play.Output.Contains("sound: slice")));
        Assert.Equal("sound: impact\nsound: slice\nsound: splatter\n", Play.Output);
        Assert.Equal(2, Play.Named("Apple piece").Length);
        Assert.False(Play.Shown("Apple"));
        Assert.Equal(arrow.transform, Assert.Single(Play.Named("JuiceApple(Clone)")).transform.parent);
        Assert.True(Play.Shown("Flash(Clone)"));
        Play.Run("frames 6");
        Assert.False(Play.Shown("Flash(Clone)"));
    }

    [Fact]
    public void FruitScoresOneAPieceSlicedAgainTwoAndNothingOnceTheGameIsOver()
    {
        Play.Start("OnePlayer");
        Play.Quiet();
        Play.Shoot(("Apple", -3));
        Assert.True(Play.Until(() => Play.Text("Score") == "1"));
        for (int expected = 3; expected <= 5; expected += 2)
        {
            // The last piece already cut at least once gets a 2-unit horizontal line through its
            // centre; each such recut adds 2, so the score goes 1, 3, 5.
            var piece = Object.FindObjectsOfType<DetectObject>().Last(d => d.sliceCount > 0).transform.position;
            SpriteSlicer2D.SliceAllSprites(piece - new Vector3(1, 0), piece + new Vector3(1, 0));
            Assert.Equal(expected.ToString(), Play.Text("Score"));
        }

        // After game over an orange still splits in two, but the score stays 5.
        GlobalVariables.Instance.SetGameOver(true);
        Play.Run("place Orange 0 3");
        SpriteSlicer2D.SliceAllSprites(new Vector3(-1, 3), new Vector3(1, 3));
        Assert.Equal(2, Play.Named("Orange piece").Length);
        Assert.Equal("5", Play.Text("Score"));
    }

    [Fact]
    public void FruitIsCutOnEachExitWithoutCuttingTheNewPiecesOverAndOver()
    {
        Play.Start("OnePlayer");
        Play.Quiet();
        Play.Draw(-216);
        // Six apples 0.6 units apart lie on the arrow's path and each must be cut, so the score is
        // at least 6; a cap of 18 rules out new pieces being cut again and again.
        foreach (var x in new[] { "-4", "-3.4", "-2.8", "-2.2", "-1.6", "-1" })
        {
            Play.Run($"place Apple {x} -0.5");
        }
        Play.Run("frames 60");
        Assert.InRange(int.Parse(Play.Text("Score")), 6, 18);

        // The arrow's tip enters the orange in the step that its tail leaves the apple.
        Play.Start("OnePlayer");
        Play.Quiet();
        Play.Shoot(("Apple", -4));
        // Leaving the apple and entering the orange in one step still cuts the apple only once.
        Play.Run("place Orange -1.56 -0.5", "frames 40");
        Assert.Equal(2, Play.Named("Apple piece").Length);
    }

    [Fact]
    public void BombShakesTheCameraThenShowsScoreAndKeepsOnlyAHigherBest()
    {
        string folder = Play.Start("OnePlayer");
        Play.Quiet();
        PlayerPrefs.SetInt("bestScore", 5);
        // The apple at -4 is hit before the bomb at 0, so the round ends with a score of 1.
        Play.Shoot(("Apple", -4), ("Bomb", 0));
        Assert.True(Play.Until(() => Play.Output.Contains("Explode")));
        Assert.Contains("sound: Explode_07\nsound: Explode_10\nsound: FireHit_01\n", Play.Output);
        Assert.InRange(Play.Named("Bomb piece").Length, 5, 9);
        Assert.True(GlobalVariables.Instance.GetGameOver());
        // 10 frames in, the camera is off the origin and the panel is not up; 150 frames later the
        // camera is back and the panel shows.
        Play.Run("frames 10");
        Assert.NotEqual(new Vector2(0, 0), (Vector2)Camera.main.transform.position);
        Assert.False(Play.Shown("PanelGameOver"));

        Play.Run("frames 150");
        Assert.Equal(new Vector2(0, 0), (Vector2)Camera.main.transform.position);
        Assert.Equal("Score: 1", Play.Text("ScoreGameOver"));
        Assert.Equal("Best Score: 5", Play.Text("BestScore"));
        Assert.False(Play.Shown("Score"));
        Assert.False(Play.Shown("MainPanel"));
        Play.Draw(-216);
        Assert.Empty(Arrows);

        // A second GameOver with 6 raises the best, and main started with the same folder reads 6
        // back from PlayerPrefs.
        ScoreController.Instance.scoreCount = 6;
        ScoreController.Instance.GameOver();
        Assert.Equal("Best Score: 6", Play.Text("BestScore"));
        Assert.Equal(6, ScoreController.Instance.bestScoreCount);
        Play.Start("main", folder);
        Assert.Equal(6, PlayerPrefs.GetInt("bestScore"));
    }

    [Fact]
    public void SpawnerThrowsFruitFromBetweenItsPointsWithABombWithinFiftyUntilGameOver()
    {
        Play.Start("OnePlayer");
        var seen = new HashSet<GameObject>();
        var spawns = new List<(int frame, float x, DetectObject.ObjectType type)>();
        // Each frame logs the targets not yet seen, with their x and type, until the first bomb or
        // 5100 frames.
        for (int frame = 0; frame < 5100 && !spawns.Any(s => s.type == DetectObject.ObjectType.Bomb); frame++)
        {
            foreach (var target in Object.FindObjectsOfType<DetectObject>().Where(d => seen.Add(d.gameObject)))
            {
                spawns.Add((frame, target.transform.position.x, target.typeObject));
            }
            Play.Run("frames 1");
        }
        Assert.All(spawns, s => Assert.InRange(s.x, -5, 5));
        // Every entry before the bomb is fruit, 25 to 50 of them, and the bomb is the only entry
        // after them; the fruit are spaced 25 to 100 frames apart.
        var fruit = spawns.TakeWhile(s => s.type == DetectObject.ObjectType.Fruit).ToList();
        Assert.InRange(fruit.Count, 25, 50);
        Assert.Equal(fruit.Count + 1, spawns.Count);
        Assert.All(fruit.Zip(fruit.Skip(1)), p => Assert.InRange(p.Second.frame - p.First.frame, 25, 100));

        // Targets alive at game over are marked seen; after 110 frames none may be new, so the
        // spawner has stopped.
        GlobalVariables.Instance.SetGameOver(true);
        seen.UnionWith(Object.FindObjectsOfType<DetectObject>().Select(d => d.gameObject));
        Play.Run("frames 110");
        Assert.All(Object.FindObjectsOfType<DetectObject>(), d => Assert.Contains(d.gameObject, seen));
    }

    [Fact]
    public void ZonesDestroyWhatFallsOrFliesIntoThemTwoSecondsLater()
    {
        Play.Start("OnePlayer");
        Play.Quiet();
        // The apple at y -7 and the arrow at x 10.5 last 90 frames but are gone by 110, bracketing
        // the 100 frames (2 seconds) of the delay.
        Play.Run("place Apple 0 -7", "place Arrow 10.5 0", "frames 90");
        Assert.True(Play.Shown("Apple(Clone)"));
        Assert.True(Play.Shown("Arrow(Clone)"));
        Play.Run("frames 20");
        Assert.False(Play.Shown("Apple(Clone)"));
        Assert.False(Play.Shown("Arrow(Clone)"));
    }

    [Fact]
    public void EscapePausesResumeGoesOnAndLostFocusPausesOnlyARunningRound()
    {
        Play.Start("OnePlayer");
        Play.Run("key Escape", "frames 1");
        Assert.Equal(0, Time.timeScale);
        Assert.False(GlobalVariables.Instance.GetAiming());
        Assert.True(Play.Shown("PanelPause"));
        Assert.False(Play.Shown("MainPanel"));
        Play.Run("click GoToScene Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(GlobalVariables.Instance.GetAiming());

        // Losing focus pauses a running round; once the game is over it leaves time at 1.
        Play.Run("focus false");
        Assert.Equal(0, Time.timeScale);
        Play.Run("click GoToScene Resume", "focus true");
        Assert.Equal(1, Time.timeScale);
        GlobalVariables.Instance.SetGameOver(true);
        Play.Run("focus false");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void KilledPlayerSwingsTheArmLooseAndDropsArrowAndBow()
    {
        Play.Start("OnePlayer");
        Play.Quiet();
        var player = Play.Find<PlayerAimingD>();
        Play.Run("click Player KillPlayer");
        Assert.False(player.R_arm_part.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(player.R_arm_part.GetComponent<HingeJoint2D>().enabled);
        Assert.Equal(-0.76f, player.R_arm_part.localPosition.y);
        Assert.Equal(-0.1f, player.bowstring.GetPosition(1).y);
        // The bow stays held 4 frames after death and is dropped by frame 16, when bow and arrow
        // hang loose as dynamic bodies.
        Play.Run("frames 4");
        Assert.NotNull(player.bow.parent);
        Play.Run("frames 12");
        Assert.Null(player.bow.parent);
        Assert.Null(player.arrow.transform.parent);
        Assert.False(player.bow.GetComponent<Rigidbody2D>().isKinematic);
        Assert.False(player.arrow.GetComponent<Rigidbody2D>().isKinematic);
    }
}
