/*
 * Drives the practice rig with mouse drags and checks its pose, its shot, the shortest draw and
 * what dying does; drags are in pixels from the press at 640, 290, with 72 pixels to a world unit.
 */
using UnityEngine;
using Xunit;

public class PracticeTests
{
    static GameObject[] Arrows => Play.Named("Arrow(Clone)");

    [Fact]
    public void DrawingLeftPosesTheSmallRigAndFires()
    {
        Play.Start("Practice");
        var player = Play.Find<PlayerBowShooting_0>();
        Play.Run("press 640 290", "frames 2", "drag 352 290", "frames 2");
        // A 4-unit draw: the string's middle and the hand go back by a quarter of it.
        Assert.Equal(-0.4 - 1, player.bowstring.GetPosition(1).x, 3);
        Assert.Equal(player.R_arm.InverseTransformPoint(player.bow_point.position).y + 1.607 + 1, player.R_arm_part.localPosition.y, 3);
        // Pulled to 72 degrees, past 60: the rig keeps its pose.
        Play.Run("drag 544 -10", "frames 2");
        // An arm turn of 90 is the level pose left by the first drag, and the string stays at
        // -1.4.
        Assert.Equal(90, Play.Angle(player.R_arm.rotation), 1);
        Assert.Equal(-0.4 - 1, player.bowstring.GetPosition(1).x, 3);
        Play.Run("drag 352 290", "frames 2", "release", "frames 2");
        // Back at a level 4-unit drag, the shot leaves at 142 × 16 × 0.02 / 3 ≈ 15.1, compared in
        // whole units.
        var arrow = Assert.Single(Arrows).GetComponent<Rigidbody2D>();
        // 142 times the draw squared over one step, on the arrow's mass of 3.
        Assert.Equal(142 * 4 * 4 * 0.02 / 3, arrow.velocity.magnitude, 0);
        Assert.False(player.arrow.activeSelf);
    }

    [Fact]
    public void AShortDrawOrOneReleasedRightOfThePressFiresNothing()
    {
        Play.Start("Practice");
        // 144 pixels (2 units) fires nothing, nor does a drag to the right of the press; 160
        // pixels (2.22 units) fires, so the shortest draw lies between 2 and 2.22 units.
        Play.Draw(-144);
        Play.Draw(288);
        Assert.Empty(Arrows);
        Assert.True(Play.Find<PlayerBowShooting_0>().arrow.activeSelf);
        Play.Draw(-160);
        Assert.Single(Arrows);
    }

    [Fact]
    public void KilledPlayerIgnoresTheMouseSwingsTheArmAndDropsArrowAndBow()
    {
        Play.Start("Practice");
        var player = Play.Find<PlayerBowShooting_0>();
        Play.Run("click Player KillPlayer");
        Assert.True(player.is_Dead);
        Assert.False(player.R_arm_part.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(player.R_arm_part.GetComponent<HingeJoint2D>().enabled);
        Assert.Equal(-0.1f, player.bowstring.GetPosition(1).y);
        // A full 4-unit draw after death adds no arrow.
        Play.Draw(-288);
        Assert.Empty(Arrows);
        Play.Run("frames 10");
        Assert.Null(player.bow.parent);
        Assert.Null(player.arrow.transform.parent);
        Assert.False(player.bow.GetComponent<Rigidbody2D>().isKinematic);
    }
}
