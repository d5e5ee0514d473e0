/*
 * Plays the two-player scene with touches: each half of the 1280-pixel-wide screen belongs to one
 * rig, and a finger pulled away from the middle draws it. The tests cover shots from both players
 * at once, credit and loss by each arrow's owner, and the one-minute countdown and its result.
 * They also cover dead or wrong-way drags and check that a turned rig poses its bow as an upright
 * one does.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class TwoPlayerTests
{
    static ArrowControllerD[] Arrows => Object.FindObjectsOfType<ArrowControllerD>();

    /// <summary>A finger on each half, both pulled 3 units away from the middle.</summary>
    static void PressAndPull()
    {
        // Touch 0 presses at 300 on the left half and touch 1 at 980 on the right; each moves 216
        // pixels (3 units) outwards, and both lift together.
        Play.Run("touch 0 began 300 290", "touch 1 began 980 290", "frames 1", "touch 0 moved 84 290", "touch 1 moved 1196 290", "frames 2");
        Play.Run("touch 0 ended 84 290", "touch 1 ended 1196 290", "frames 2");
    }

    /// <summary>One finger pulled 3 units away from the middle on the given half, then what it places on the arrow's way.</summary>
    static void Shoot(bool left, string place)
    {
        int from = left ? 300 : 980, to = left ? 84 : 1196;
        Play.Run($"touch 0 began {from} 290", "frames 1", $"touch 0 moved {to} 290", "frames 2", $"touch 0 ended {to} 290", "frames 1", place, "frames 40");
    }

    [Fact]
    public void TwoFingersAtOnceFireAnArrowForEachPlayerToOppositeSides()
    {
        Play.Start("TwoPlayer");
        Play.Quiet();
        PressAndPull();
        // Player one's shot sounds first, and the arrows fly in opposite directions at 18 units a
        // second each.
        Assert.Equal("sound: bow_shot_one\nsound: bow_shot_two\n", Play.Output);
        Assert.Equal(2, Arrows.Length);
        var one = Assert.Single(Arrows, a => a.GetParent() == "One");
        var two = Assert.Single(Arrows, a => a.GetParent() == "Two");
        Assert.Equal(18, one.bulletRigidbody.velocity.x, 1);
        Assert.Equal(-18, two.bulletRigidbody.velocity.x, 1);
        Assert.Equal(1.5f, Player_Aiming_K.Instance.R_arm_part.localPosition.y, 3);
        Assert.Equal(1.5f, Player_Two_Aiming_K.Instance.R_arm_part.localPosition.y, 3);
    }

    [Fact]
    public void AfterAOnePlayerRoundSlicesScoreForTheArrowsOwnerAndABombByPlayerTwoMakesPlayerOneWin()
    {
        Play.Start("OnePlayer");
        // The two-player scene is entered from the one-player one through GoTo, as from the menu.
        Play.Run("click GoToScene GoTo TwoPlayer", "frames 1");
        Play.Quiet();
        Shoot(true, "place Apple -3 -0.5");
        // A left shot scores for player one only and a right shot for player two. A bomb hit by
        // player two's arrow ends the game, and 50 frames later player one's win panel is shown.
        Assert.Equal("1", Play.Text("Score"));
        Assert.Equal("0", Play.Text("ScoreTwo"));
        Shoot(false, "place Orange 3 -0.5");
        Assert.Equal("1", Play.Text("ScoreTwo"));
        Shoot(false, "place Bomb 3 -0.5");
        Assert.True(GlobalVariables.Instance.GetGameOver());
        Play.Run("frames 50");
        Assert.True(Play.Shown("OnePlayerWin"));
        Assert.False(Play.Shown("TwoPlayerWin"));
        Assert.False(Play.Shown("MainPanel"));
    }

    [Fact]
    public void CreditAndLossGoByTheArrowsOwner()
    {
        Play.Start("TwoPlayer");
        var score = ScoreController.Instance;
        // A score without an owner credits neither player, and a loss by One makes Two the winner.
        score.Score(2, "Two");
        score.Score(1, null);
        Assert.Equal("0", Play.Text("Score"));
        Assert.Equal("2", Play.Text("ScoreTwo"));
        score.GameOver("One");
        Play.Run("frames 51");
        Assert.True(Play.Shown("TwoPlayerWin"));
        Assert.False(Play.Shown("OnePlayerWin"));
    }

    [Fact]
    public void CountdownTicksEachSecondAndStandsStillWhilePaused()
    {
        Play.Start("TwoPlayer");
        Play.Quiet();
        // At 50 frames a second, 50 frames take off one second, 200 paused frames change nothing,
        // and 500 more take off ten.
        Assert.Equal("01:00", Play.Text("Time"));
        Play.Run("frames 50");
        Assert.Equal("00:59", Play.Text("Time"));
        Play.Run("click GoToScene Pause", "frames 200", "click GoToScene Resume");
        Assert.Equal("00:59", Play.Text("Time"));
        Play.Run("frames 500");
        Assert.Equal("00:49", Play.Text("Time"));
    }

    [Theory]
    [InlineData(3, 1, "OnePlayerWin")]
    [InlineData(1, 3, "TwoPlayerWin")]
    [InlineData(2, 2, "DrawPlayer")]
    public void AtZeroTheHigherScoreWinsOrItIsADraw(int one, int two, string panel)
    {
        Play.Start("TwoPlayer");
        Play.Quiet();
        ScoreController.Instance.scoreCount = one;
        ScoreController.Instance.scoreCountTwo = two;
        // 2990 frames are 59.8 seconds, so the round is still on; 20 more pass the minute and end
        // it with exactly one result panel shown.
        Play.Run("frames 2990");
        Assert.False(GlobalVariables.Instance.GetGameOver());
        Play.Run("frames 20");
        Assert.Equal("00:00", Play.Text("Time"));
        Assert.True(GlobalVariables.Instance.GetGameOver());
        Assert.Equal(panel, Assert.Single(new[] { "OnePlayerWin", "TwoPlayerWin", "DrawPlayer" }, Play.Shown));
    }

    [Fact]
    public void ADeadPlayersSideIsIgnoredAndTheDragDirectionPicksTheRig()
    {
        Play.Start("TwoPlayer");
        Play.Quiet();
        // A dead player's side starts no aim, so isAiming stays false.
        Player_Aiming_K.Instance.is_Dead = true;
        Shoot(true, "");
        Assert.False(Player_Aiming_K.Instance.isAiming);

        // Pressed on the left, so player 2 is not armed, and pulled right, so player 2 would be driven.
        Player_Aiming_K.Instance.is_Dead = false;
        // The drag goes from 300 to 516, 216 pixels towards the middle.
        Play.Run("touch 0 began 300 290", "frames 1", "touch 0 moved 516 290", "frames 2", "touch 0 ended 516 290", "frames 1");
        Assert.True(Player_Aiming_K.Instance.isAiming);
        Assert.Empty(Arrows);
        // No shot sound is printed, so neither rig fires.
        Assert.Equal("", Play.Output);
    }
    [Fact]
    public void EachFingerDrivesFromItsOwnPressAndALiftWithoutADragFiresNothing()
    {
        // A tap on player one's side while player two is drawn.
        Play.Start("TwoPlayer");
        Play.Quiet();
        // Touch 0 begins and ends at 300 with no move, which fires nothing; touch 1's later lift
        // still fires player two's arrow.
        Play.Run("touch 1 began 980 290", "frames 1", "touch 1 moved 1196 290", "frames 2", "touch 0 began 300 290", "frames 1", "touch 0 ended 300 290", "frames 2");
        Assert.Empty(Arrows);
        Play.Run("touch 1 ended 1196 290", "frames 1");
        Assert.Equal("Two", Assert.Single(Arrows).GetParent());

        // The first finger lifts; the second, pulled back past its own press, drives player one, who is not armed.
        Play.Start("TwoPlayer");
        Play.Quiet();
        Play.Run("touch 0 began 300 290", "touch 1 began 980 290", "frames 1", "touch 0 moved 84 290", "touch 1 moved 1196 290", "frames 2");
        Play.Run("touch 0 ended 84 290", "frames 1", "touch 1 moved 900 290", "frames 2", "touch 1 ended 900 290", "frames 2");
        // Touch 1 moved from 980 back to 900, left of its press, so its lift drives player one,
        // who has already fired; player two, though drawn, never fires.
        Assert.Equal("sound: bow_shot_one\n", Play.Output);
        Assert.Equal("One", Assert.Single(Arrows).GetParent());
    }

    /// <summary>The same drag, 3 units back and 1 across, poses a rig's bow alike whether the rig stands upright or turned 30° about z.</summary>
    [Theory]
    [InlineData("TwoPlayer", "PlayerTwo", "touch 0 began 980 290", "touch 0 moved 1196 362", "touch 0 ended 1196 362")]
    [InlineData("TwoPlayer", "PlayerOne", "touch 0 began 300 290", "touch 0 moved 84 218", "touch 0 ended 84 218")]
    [InlineData("OnePlayer", "Player", "press 640 290", "drag 424 218", "release")]
    [InlineData("Practice", "Player", "press 640 290", "drag 424 218", "release")]
    public void ATurnedRigPosesItsBowAsAnUprightOne(string scene, string name, string press, string drag, string release)
    {
        Play.Start(scene);
        Play.Quiet();
        var upright = Assert.Single(Play.Named(name));
        // The clone is turned 30° about z and kept inactive, so only the upright rig takes the
        // first drag.
        var turned = Object.Instantiate(upright, upright.transform.position, Quaternion.Euler(0, 0, 30));
        turned.SetActive(false);
        // The rig's class differs by scene, so its bow field is read through dynamic from its
        // first MonoBehaviour.
        double BowAngle(GameObject rig)
        {
            Play.Run(press, "frames 1", drag, "frames 2", release, "frames 1");
            return Play.Angle(((Transform)((dynamic)rig.GetComponent<MonoBehaviour>()).bow).localRotation);
        }
        double expected = BowAngle(upright);
        // A frame is run after the upright rig is destroyed, before the turned one takes the same
        // drag; their local bow angles must agree to 3 decimals.
        Object.Destroy(upright);
        turned.SetActive(true);
        Play.Run("frames 1");
        Assert.Equal(expected, BowAngle(turned), 3);
    }
}
