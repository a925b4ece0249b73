/*
 * Each test loads the Prototype scene through Play's Load, steps frames with chosen keys held, and
 * then checks positions, velocities, spawned counts and the lines printed for logs and sounds.
 */
using UnityEngine;
using Xunit;

public class PrototypeTests : Play
{
    [Fact]
    public void FireballFliesRightAndHitsTheTarget()
    {
        Load("Prototype");
        Run(1);
        Assert.Equal(-3.9f, GameObject.Find("Fireball").transform.position.x, 3);

        Run(80);
        Assert.Contains("Target was Hit!", Printed());
        Assert.Null(GameObject.Find("Target"));
    }

    [Fact]
    public void TargetIsDestroyedByAnyCollisionButLogsOnlyAFireball()
    {
        Load("Prototype");
        // The retagged fireball still removes the target within the 80 frames, but the log line is
        // expected only for a tagged one.
        GameObject.Find("Fireball").tag = "Untagged";
        Run(80);
        Assert.DoesNotContain("Target was Hit!", Printed());
        Assert.Null(GameObject.Find("Target"));
    }

    [Fact]
    public void EachPressOfSpaceAddsABox()
    {
        Load("Prototype");
        // Space is held for frame 1 and again for the three frames of the third call, with two
        // frames between. Two boxes means a held key adds one box per press, not one per frame.
        Run(1, KeyCode.Space);
        Run(2);
        Run(3, KeyCode.Space);
        Assert.Equal(2, Count("Box"));
    }

    [Fact]
    public void ZukoFollowsTheAxesAndLogsTheHorizontalOne()
    {
        Load("Prototype");
        Run(1, KeyCode.LeftArrow, KeyCode.W);
        var velocity = GameObject.Find("Zuko").GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(-5, velocity.x);
        Assert.Equal(5, velocity.y);
        // Dropping carriage returns lets the check match "-1" followed by a newline, whichever
        // line ending Console uses.
        Assert.Contains("-1\n", Printed().Replace("\r", ""));
    }

    [Fact]
    public void SoundBoardPlaysOneSourceForEachKey()
    {
        Load("Prototype");
        Run(1, KeyCode.Space, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow);
        var printed = Printed();
        foreach (var clip in new[] { "pingas", "pewpew", "airhorn", "quack", "dead" })
            Assert.Contains("sound " + clip, printed);
    }

    [Fact]
    public void ProbeLogsItsSpriteHalfSize()
    {
        Load("Prototype");
        Run(1);
        Assert.Contains("G'day champ: (1.00, 0.50, 0.00)", Printed());
    }
}
