/*
 * Checks the title screen, a running round and both end screens. Each test loads a scene, presses
 * a key or sends a button message through Engine.Send, then looks for the printed scene load that
 * should follow.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : Play
{
    [Fact]
    public void TitleStartsARoundOnEnterOrThePlayButton()
    {
        Load("Game0Title");
        Run(1, KeyCode.Return);
        Assert.Contains("scene Game1Play", Printed());

        Load("Game0Title");
        Run(1);
        // A frame is run first so the scene's objects exist to receive the button message, and a
        // second frame lets the requested load print.
        Engine.Send("OnPlayButtonClick");
        Run(1);
        Assert.Contains("scene Game1Play", Printed());
    }

    [Fact]
    public void BackgroundGrowsUntilItCoversTheView()
    {
        Load("Game0Title");
        Run(1);
        var camera = Camera.main;
        // The top-right corner minus the camera centre gives the half width and half height of the
        // visible area.
        var view = camera.ViewportToWorldPoint(new Vector3(1, 1)) - camera.transform.position;
        var background = GameObject.Find("Background");
        var extents = background.GetComponent<SpriteRenderer>().bounds.extents;

        Assert.True(extents.x >= view.x && extents.y >= view.y);
        // The background must cover the view but stay less than 1.21 times the needed width, so it
        // stops growing soon after covering it.
        Assert.True(extents.x / 1.21f < view.x);
    }

    [Fact]
    public void BackspaceOrEscapeLeavesARound()
    {
        foreach (var key in new[] { KeyCode.Backspace, KeyCode.Escape })
        {
            Round();
            Run(1, key);
            Assert.Contains("scene Game0Title", Printed());
        }
    }

    [Fact]
    public void EndScreensRestartOrGoBackToTheTitle()
    {
        // Both end screens are expected to answer Return, Backspace, Escape and the two buttons in
        // the same way.
        foreach (var scene in new[] { "Game2End", "Game3Win" })
        {
            Load(scene);
            Run(1, KeyCode.Return);
            Assert.Contains("scene Game1Play", Printed());

            foreach (var key in new[] { KeyCode.Backspace, KeyCode.Escape })
            {
                Load(scene);
                Run(1, key);
                Assert.Contains("scene Game0Title", Printed());
            }

            Load(scene);
            Engine.Send("OnMenuButtonClick");
            Run(1);
            Assert.Contains("scene Game0Title", Printed());

            Load(scene);
            Engine.Send("OnPlayButtonClick");
            Run(1);
            Assert.Contains("scene Game1Play", Printed());
        }
    }
}
