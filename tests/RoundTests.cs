/*
 * Checks a play round built by Game1Play or Game1PlayBackup, reading private fields of the fruit
 * halves through Play.Field. Round loads the scene, steps it and returns the Game1Controller. The
 * shared helpers then check the two halves' placement, sprites, masks, colliders and key bindings.
 * Later tests move or tilt a half by hand between frames, then read the printed sounds and scene
 * loads to check walking, jumping, falling, losing and matching.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RoundTests : Play
{
    private static void AssertHalves(Game1Controller game)
    {
        GameObject left = game.leftPlayer, right = game.rightPlayer;
        // This is the world x of the view's right edge at mid height. The right half must stand 2
        // units in from it, and the left half must stand at the mirror of that across x = 0.
        var edge = Camera.main.ViewportToWorldPoint(new Vector3(1, 0.5f)).x;
        Assert.Equal(edge - 2, right.transform.position.x, 3);
        Assert.Equal(-right.transform.position.x, left.transform.position.x, 3);
        Assert.Equal(2, Count("Fruit"));

        var sprite = left.GetComponent<SpriteRenderer>().sprite;
        Assert.Same(sprite, right.GetComponent<SpriteRenderer>().sprite);
        Assert.Contains(sprite.name, new[] { "apple", "pear" });
        var leftMask = Field<SpriteMask>(left.GetComponent<Fruit>(), "spriteMask").sprite.name;
        var rightMask = Field<SpriteMask>(right.GetComponent<Fruit>(), "spriteMask").sprite.name;
        // Mask names come in pairs: if the left one is "pear-left", the right one must be
        // "pear-right".
        Assert.EndsWith("-left", leftMask);
        Assert.Equal(leftMask.Replace("-left", "-right"), rightMask);
        // Each half's collider points stay on its own side of its centre line, with 0.201 of
        // slack.
        Assert.All(left.GetComponent<PolygonCollider2D>().points, point => Assert.True(point.x <= 0.201f));
        Assert.All(right.GetComponent<PolygonCollider2D>().points, point => Assert.True(point.x >= -0.201f));

        var leftMesh = left.GetComponent<PrototypeMesh>();
        var rightMesh = right.GetComponent<PrototypeMesh>();
        // The left half uses A, D and W and faces right, while the right half uses the arrows and
        // faces left.
        Assert.Equal((KeyCode.A, KeyCode.D, KeyCode.W, false), (leftMesh.leftKey, leftMesh.rightKey, leftMesh.jumpKey, leftMesh.facingLeft));
        Assert.Equal((KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, true), (rightMesh.leftKey, rightMesh.rightKey, rightMesh.jumpKey, rightMesh.facingLeft));
    }

    // A round with no Game1Controller still makes its two halves, and they stand on their legs.
    private static void AssertHalvesWithoutController(string scene)
    {
        Load(scene);
        // The controller is destroyed before the first frame runs, so the halves must come from
        // the scene itself. The y > -1 check after 100 frames shows they did not fall through.
        UnityEngine.Object.Destroy(GameObject.Find("Game1Controller"));
        Run(100);
        Assert.Equal(2, Count("Fruit"));
        Assert.All(Engine.Roots, root => Assert.True(root.name != "Fruit" || root.transform.position.y > -1));
    }

    private static string Voice(GameObject half)
    {
        // The voice is the first jump clip's name up to its first dash, so "voice1-jump0" gives
        // "voice1".
        return Field<AudioClip[]>(half.GetComponent<PlayerCustomisationBehaviour>(), "jumpSounds")[0].name.Split('-')[0];
    }

    private static void Hold(GameObject half, float degrees, int frames)
    {
        for (var frame = 0; frame < frames; frame++)
        {
            // The rotation is set again before every frame, so whatever the previous frame did to
            // it is overwritten and the tilt stays held.
            half.transform.rotation = Quaternion.Euler(0, 0, degrees);
            Run(1);
        }
    }

    [Fact]
    public void RoundStartMakesTwoHalvesAndHandsThemToTheController()
    {
        var game = Round();
        // Either "start0" or "start1" passes.
        Assert.Matches("sound start[01]", Printed());
        AssertHalves(game);
        // Game1Play gives the left half voice1 and the right half voice0, whereas the backup
        // spawner below may give either voice to either half.
        Assert.Equal(("voice1", "voice0"), (Voice(game.leftPlayer), Voice(game.rightPlayer)));
        AssertHalvesWithoutController("Game1Play");
    }

    [Fact]
    public void BackupSpawnerMakesTheSameHalvesWithRandomVoices()
    {
        var game = Round("Game1PlayBackup");
        AssertHalves(game);
        Assert.Contains(Voice(game.leftPlayer), new[] { "voice0", "voice1" });
        Assert.Contains(Voice(game.rightPlayer), new[] { "voice0", "voice1" });
        AssertHalvesWithoutController("Game1PlayBackup");
    }

    [Fact]
    public void HalfIsHeldUpStepsInTurnAndLeansToItsKeys()
    {
        var game = Round();
        var half = game.leftPlayer;
        var mesh = half.GetComponent<PrototypeMesh>();
        var steps = new List<string>();
        var highest = float.NegativeInfinity;
        for (var frame = 0; frame < 250; frame++)
        {
            // The foot targets are read before the frame and compared after it. A step is recorded
            // as the feet that moved ("L", "R" or "LR") plus the foot flagged as movingFoot.
            var (left, right) = (Field<Vector2>(mesh, "leftFootPos"), Field<Vector2>(mesh, "rightFootPos"));
            Run(1);
            // The first 100 frames are skipped so the body can settle before its height counts as
            // held up.
            if (frame > 100)
                highest = Math.Max(highest, half.transform.position.y);
            var moved = (Vector3.Distance(Field<Vector2>(mesh, "leftFootPos"), left) > 0 ? "L" : "") + (Vector3.Distance(Field<Vector2>(mesh, "rightFootPos"), right) > 0 ? "R" : "");
            if (moved != "")
                steps.Add(moved + (Field<GameObject>(mesh, "movingFoot") == mesh.leftFoot ? "L" : "R"));
        }
        Assert.True(highest > -1);
        // Only "LL" or "RR" may appear, which means one foot moves at a time and it is always the
        // foot flagged as moving.
        Assert.All(steps, step => Assert.True(step == "LL" || step == "RR"));
        Assert.Contains("LL", steps);
        Assert.Contains("RR", steps);
        Assert.True(Vector3.Distance((Vector2)mesh.leftFoot.transform.position, Field<Vector2>(mesh, "leftFootPos")) < 0.6f);
        Assert.True(mesh.leftFoot.transform.position.x < half.transform.position.x && half.transform.position.x < mesh.rightFoot.transform.position.x);

        var x = half.transform.position.x;
        // Holding D for 10 frames must lean the half clockwise (a negative z in the quaternion)
        // and move it sideways.
        Run(10, KeyCode.D);
        Assert.True(half.transform.rotation.z < 0);
        Assert.NotEqual(x, half.transform.position.x);
    }

    [Fact]
    public void JumpFiresOnLettingGoWithAKickAgainstTheLean()
    {
        // The half is given 100 frames to settle before the jump test starts.
        var game = Round(frames: 100);
        var body = game.leftPlayer.GetComponent<Rigidbody2D>();
        Run(5, KeyCode.W);
        // Holding W alone makes no jump, and the jump sound comes on the frame after the key is
        // let go.
        Assert.DoesNotContain("jump", Printed());

        // With a 5-degree counter-clockwise lean, the kick must go toward -x by more than 0.5 and
        // up by more than 3.
        game.leftPlayer.transform.rotation = Quaternion.Euler(0, 0, 5);
        var before = body.velocity;
        Run(1);
        Assert.Matches("sound voice1-jump[01]", Printed());
        Assert.True(body.velocity.y > before.y + 3);
        Assert.True(body.velocity.x < before.x - 0.5f);
    }

    [Fact]
    public void TiltVoiceFollowsTheSmoothedTilt()
    {
        var half = Round(frames: 100).leftPlayer;
        // The tilt sound changes only after the angle has been held for frames. 60 frames at 30
        // degrees bring stableToExtreme, and 30 frames back at 0 bring extremeToStable.
        Hold(half, 30, 60);
        Assert.Contains("voice1-stableToExtreme", Printed());
        Hold(half, 0, 30);
        Assert.Contains("voice1-extremeToStable", Printed());
    }

    [Fact]
    public void FallenHalfSaysNothingMore()
    {
        var half = Round(frames: 100).leftPlayer;
        // One frame at 60 degrees is enough for the fall sound. After that, 200 frames at 30 and
        // -30 degrees must print nothing for this voice.
        Hold(half, 60, 1);
        Assert.Contains("voice1-fall", Printed());
        Hold(half, 30, 100);
        Hold(half, -30, 100);
        Assert.DoesNotContain("voice1-", Printed());
    }

    [Fact]
    public void BothHalvesFallingEndsTheRound()
    {
        var game = Round(frames: 100);
        // Each half is tipped 60 degrees in the opposite direction. Both fall on one frame, and
        // the end scene arrives within 40 frames.
        game.leftPlayer.transform.rotation = Quaternion.Euler(0, 0, 60);
        game.rightPlayer.transform.rotation = Quaternion.Euler(0, 0, -60);
        Run(1);
        var printed = Printed();
        Assert.Contains("sound voice1-fall", printed);
        Assert.Contains("sound voice0-fall", printed);
        Assert.False(game.leftPlayer.GetComponent<PrototypeMesh>().standing);
        Run(40);
        Assert.Contains("scene Game2End additive", Printed());
    }

    [Fact]
    public void GameOverNeedsBothHalvesAndWaitsThreeQuartersOfASecond()
    {
        var game = Round();
        // Killing an object that is not a half, or only one half, does not end the round, even
        // after 60 frames.
        game.KillPlayer(GameObject.Find("FruitSpawner"));
        game.KillPlayer(game.leftPlayer);
        Run(60);
        Assert.DoesNotContain("Game2End", Printed());
        game.KillPlayer(game.rightPlayer);
        // The end scene is asked for on the 37th or 38th frame after the second half is killed,
        // not on the 36th.
        Run(36);
        Assert.DoesNotContain("Game2End", Printed());
        Run(2);
        Assert.Contains("scene Game2End additive", Printed());
    }

    [Fact]
    public void HalvesOnOneSpotAtOneAngleWin()
    {
        var game = Round(frames: 100);
        GameObject left = game.leftPlayer, right = game.rightPlayer;
        var mesh = left.GetComponent<PrototypeMesh>();
        var hype = left.GetComponentInChildren<HypeBehaviour>();
        // A 0.3 offset and a 5-degree turn still match. Together with the 0.5 and 7.6-degree
        // misses tested below, this puts the distance limit between 0.3 and 0.5 and the angle
        // limit between 5 and 7.6 degrees.
        right.transform.position = left.transform.position + new Vector3(0.3f, 0);
        right.transform.rotation = left.transform.rotation * Quaternion.Euler(0, 0, 5);
        Run(1);
        var printed = Printed();
        Assert.Contains("sound win", printed);
        Assert.Contains("scene Game3Win additive", printed);
        // A match removes the right half and strips the left one of its mask, its feet, its eye
        // and its tilt sounds, and it shows the hype sprite.
        Assert.True(right == null);
        Assert.Equal(SpriteMaskInteraction.None, left.GetComponent<SpriteRenderer>().maskInteraction);
        Assert.True(mesh.leftFoot == null && mesh.rightFoot == null && mesh.eye == null);
        Assert.Null(left.GetComponent<AngleSoundController>());
        Assert.True(hype.GetComponent<SpriteRenderer>().enabled);

        var turned = left.transform.rotation.z;
        Run(100);
        // Over the next 100 frames the joined fruit moves to the origin and keeps turning.
        Assert.Equal(0, Vector3.Distance(left.transform.position, Vector3.zero), 2);
        Assert.NotEqual(turned, left.transform.rotation.z);
    }

    [Fact]
    public void HalvesTooFarApartOrTurnedDoNotMatch()
    {
        var game = Round();
        var left = game.leftPlayer.GetComponent<MatchBehaviour>();
        var right = game.rightPlayer.GetComponent<MatchBehaviour>();
        game.leftPlayer.transform.position = Vector3.zero;
        game.rightPlayer.transform.position = new Vector3(0.5f, 0);
        Assert.False(left.Matches(right));
        game.rightPlayer.transform.position = Vector3.zero;
        game.rightPlayer.transform.rotation = Quaternion.Euler(0, 0, 7.6f);
        Assert.False(left.Matches(right));
    }

    [Fact]
    public void RefreshColliderKeepsPointsInsideTheMaskAndMovesTheOthersOntoItsEdge()
    {
        var fruit = Round().leftPlayer.GetComponent<Fruit>();
        // This mask is a 3 by 3 square whose right edge lies on x = 0.
        fruit.SetMaskSprite(new Sprite("test-left", new Vector2(3, 3), new[] { new Vector2(-1.5f, -1.5f), new Vector2(0, -1.5f), new Vector2(0, 1.5f), new Vector2(-1.5f, 1.5f) }));
        fruit.RefreshCollider();
        var outline = new List<Vector2>();
        fruit.GetComponent<SpriteRenderer>().sprite.GetPhysicsShape(0, outline);
        var points = fruit.GetComponent<PolygonCollider2D>().points;
        Assert.Equal(outline.Count, points.Length);
        for (var index = 0; index < points.Length; index++)
        {
            // Each collider point is the outline point with x capped at 0 and y kept, so (0.4,
            // 0.2) would become (0, 0.2).
            Assert.Equal(Math.Min(outline[index].x, 0), points[index].x, 3);
            Assert.Equal(outline[index].y, points[index].y, 3);
        }
    }
}
