/*
 * Plays the room-painting level through the Game harness. It covers picking up and scaling things,
 * carrying paint from the brush to walls, the grenade shortcut, the timed ending and the web-build
 * checks. The show command prints a named object's position, scale, parent and renderer state, and
 * these tests read paint progress from it. They also read the static PaintOnBrush.needsPaintList,
 * which starts with three walls, one fewer after each wall is painted. Once the list empties,
 * LevelOne passes through levelWon and done, then loads scene 0, where the results page reports
 * the time.
 */
using UnityEngine;
using Xunit;

public class PaintingTests
{
    /// <summary>
    /// InLevel is given the job title and the scene that title's play button loads.
    /// </summary>
    static Game Level()
    {
        return Game.InLevel("Paint a room", 1);
    }

    [Fact]
    public void ThingsGrowWhenLookedAtFollowTheCameraAndDrop()
    {
        Game game = Level();
        // A thing being looked at is shown at 1.5 times its size, and the prompt offers to pick it
        // up.
        string shown = game.Run("look Brush", "show Brush");
        Assert.Contains("scale (1.50, 1.50, 1.50) parent none", shown);
        Assert.Contains("box: LMB - pickup Brush", game.Screen);

        // Picking up parents the brush to the camera so it follows the view.
        Assert.Contains("parent Main Camera", game.Run("mouse 0", "show Brush"));
        Assert.Contains("box: LMB - drop Brush", game.Screen);
        Assert.Contains("box: MW - change Brush distance", game.Screen);
        Vector3 before = GameObject.Find("Brush").transform.position;
        // About 0.02 seconds of scroll input pushes the held brush along the camera's forward axis
        // by more than 0.9 units.
        game.Run("axis Mouse ScrollWheel 3", "wait 0.02", "axis Mouse ScrollWheel 0");
        Vector3 moved = GameObject.Find("Brush").transform.position - before;
        Assert.True(Vector3.Angle(moved, Camera.main.transform.forward) < 1f && moved.magnitude > 0.9f);

        Assert.Contains("parent none", game.Run("mouse 0", "show Brush"));
        // Once looked away from, the dropped brush returns to scale 1 and its prompt disappears.
        Assert.Contains("scale (1.00, 1.00, 1.00)", game.Run("look Wall3", "show Brush"));
        Assert.DoesNotContain("Brush", game.Screen);
    }

    [Fact]
    public void PaintingEveryPatchEndsTheLevelOnTheResultsPage()
    {
        Game game = Level();
        game.Run("look Brush", "mouse 0");
        Assert.Contains("renderer off", game.Run("move Brush 0 1.5 4.6", "show Wall2"));
        // Touching the paint at (3, 0.5, 3) switches on the BrushPaint child, which sits 0.45
        // further along z than the brush.
        Assert.Contains("BrushPaint: position (3.00, 0.50, 3.45) scale (1.50, 1.50, 1.50) parent Brush renderer on", game.Run("move Brush 3 0.5 3", "show BrushPaint"));
        // Wall2 is unpainted until the painted brush touches it.
        Assert.Contains("renderer on", game.Run("move Brush 0 1.5 4.6", "show Wall2"));
        Assert.Contains("renderer off light 0.33 RGBA(0.50, 0.50, 0.50, 1.00)", game.Run("show Lamp"));
        game.Run("move Brush -2 1.5 4.6");
        // Two painted walls out of three do not finish the level.
        Assert.DoesNotContain("text: DONE!", game.Screen);

        game.Run("move Brush 2 1.5 4.6");
        Assert.Contains("text: DONE!\n  text: DONE!", game.Screen);
        // Six seconds covers the ending: 1.5 seconds in levelWon, then about 4.2 more before scene
        // 0 loads.
        string results = game.Run("wait 6");
        Assert.Contains("scene: 0", results);
        Assert.Contains("label: Painting a room:\n  label: You finished the job in ", game.Screen);
        Assert.Contains("You didn't employ a ten-second solution.", game.Screen);
        Assert.True(Menu.levelOneInfo.levelBeaten);
    }

    [Fact]
    public void PrimedGrenadeCaughtInThePaintPaintsEverything()
    {
        Game game = Level();
        game.Run("look Grenade", "mouse 0");
        Assert.Contains("box: RMB - pull pin", game.Screen);
        // The primed grenade is dropped slightly off the paint's centre, and the paint captures it
        // and makes its body kinematic.
        game.Run("mouse 1", "move Grenade 3.4 0.5 3");
        Paint paint = Game.Get<Paint>("Paint");
        Assert.True(paint.containsGrenade);
        Assert.True(GameObject.Find("Grenade").GetComponent<Rigidbody>().isKinematic);
        float gap = (GameObject.Find("Grenade").transform.position - paint.transform.position).magnitude;
        game.Run("wait 1");
        // While captured, the grenade is drawn closer to the paint's centre.
        Assert.True((GameObject.Find("Grenade").transform.position - paint.transform.position).magnitude < gap);

        game.Run("wait 3");
        Assert.Null(GameObject.Find("Grenade"));
        // The explosion paints all three walls at once.
        foreach (string wall in new[] { "Wall1", "Wall2", "Wall3" })
            Assert.Contains("renderer on", game.Run("show " + wall));
        game.Run("wait 1.6");
        // The win text gains the ten-second-solution line only on this grenade path.
        Assert.Contains("text: DONE!\\n\\n\\nTEN-SECOND\\nSOLUTION DISCOVERED!", game.Screen);
        Assert.Contains("scene: 0", game.Run("wait 4.2"));
        Assert.Contains("You employed a ten-second solution.", game.Screen);
    }

    [Fact]
    public void GrenadeAwayFromThePaintOrNotPrimedPaintsNothing()
    {
        Game game = Level();
        // A primed grenade away from the paint still goes off after 5 seconds but paints nothing.
        game.Run("look Grenade", "mouse 0", "mouse 1", "wait 5");
        Assert.Null(GameObject.Find("Grenade"));
        Assert.Equal(3, PaintOnBrush.needsPaintList.Count);

        game = Level();
        // An unprimed grenade at the paint spot is not captured, which shows capture also depends
        // on the pin.
        game.Run("look Grenade", "mouse 0", "move Grenade 3 0.5 3", "wait 5");
        Assert.False(Game.Get<Paint>("Paint").containsGrenade);
        Assert.NotNull(GameObject.Find("Grenade"));
        Assert.Equal(3, PaintOnBrush.needsPaintList.Count);
        Assert.False(LevelOne.tenSecondSolution);
    }

    [Fact]
    public void EscapeLeavesAndAClickOnAFreeCursorOnlyLocksIt()
    {
        Game game = Level();
        Screen.lockCursor = false;
        game.Run("look Brush", "mouse 0");
        // With the cursor free, the first click only locks it, and a second click is needed to
        // grab.
        Assert.True(Screen.lockCursor);
        Assert.False(Game.Get<Thing>("Brush").grabbed);
        game.Run("mouse 0");
        Assert.True(Game.Get<Thing>("Brush").grabbed);
        Assert.Contains("scene: 0", game.Run("key Escape"));
    }

    [Fact]
    public void WebBuildChecksStayInForce()
    {
        var game = new Game();
        Application.isWebPlayer = true;
        Application.genuine = true;
        Application.srcValue = "postjam.unity3d";
        // The address is in upper case but passes, so this check is not thrown by that case.
        Application.absoluteURL = "HTTP://JAMSTUDIO.EXAMPLE/jams/ld27/postjam/postjam.unity3d";
        game.Play("Paint a room");
        game.Run("wait 1");
        Assert.DoesNotContain("RIPPED", game.Screen);

        // Each pair gives a source name and page address, and in each pair one of the two differs
        // from the accepted build; either mismatch alone brings up the RIPPED box.
        foreach (string[] served in new[] { new[] { "copy.unity3d", Application.absoluteURL }, new[] { "postjam.unity3d", "http://mirror.example/postjam.unity3d" } })
        {
            Application.srcValue = served[0];
            Application.absoluteURL = served[1];
            game.Run("key Escape", "click play", "wait 1");
            Assert.Contains("box: RIPPED from JamStudio.example    >:(", game.Screen);
        }

        Application.genuine = false;
        game.Run("key Escape");
        // A non-genuine build loads the level and is then sent straight back to scene 0.
        Assert.Matches("scene: 1(.|\n)*scene: 0", game.Run("click play"));
    }

    [Fact]
    public void PaintSpreadsBetweenBrushesBothWaysAndCountsOnce()
    {
        Game game = Level();
        PaintOnBrush wall1 = Game.Get<PaintOnBrush>("Wall1");
        // Painting Wall1 directly takes it off the list, leaving two walls.
        wall1.UpdateNeedsListAndEnable(wall1);
        Assert.Equal(2, PaintOnBrush.needsPaintList.Count);
        game.Run("look Brush", "mouse 0", "move Brush -2 1.5 4.6");
        Assert.Contains("renderer on", game.Run("show BrushPaint"));
        // Touching the painted wall again after leaving it does not take anything more off the
        // list.
        game.Run("move Brush -2 1.5 2", "move Brush -2 1.5 4.6");
        Assert.Equal(2, PaintOnBrush.needsPaintList.Count);
        game.Run("move Brush 0 1.5 4.6");
        // Paint picked up from a painted wall is enough to paint Wall2, so paint spreads both ways
        // between wall and brush.
        Assert.Contains("renderer on", game.Run("show Wall2"));
        Assert.Single(PaintOnBrush.needsPaintList);
    }

    [Fact]
    public void EndingStepsWaitOneAndAHalfThenFourPointTwoSeconds()
    {
        Game game = Level();
        LevelOne level = Game.Get<LevelOne>("LevelOne");
        // The loop runs over a copy because each call removes its wall from the list.
        foreach (PaintOnBrush pob in PaintOnBrush.needsPaintList.ToArray())
            pob.UpdateNeedsListAndEnable(pob);
        game.Run("wait 0.02");
        Assert.Equal(LevelOne.State.levelWon, level.state);
        float timeAtFinish = level.playTime;
        game.Run("wait 1.46");
        Assert.Equal(LevelOne.State.levelWon, level.state);
        // 0.02 + 1.46 seconds is still levelWon and 1.52 is done, so the switch comes 1.5 seconds
        // after the win.
        game.Run("wait 0.06");
        Assert.Equal(LevelOne.State.done, level.state);
        Assert.DoesNotContain("scene: 0", game.Run("wait 4.14"));
        // 0.06 + 4.14 gives 4.20 seconds in done without a scene load, and 0.1 more loads it.
        Assert.Contains("scene: 0", game.Run("wait 0.1"));
        // The recorded time is the play time at the moment of winning, so the ending steps add
        // nothing.
        Assert.Equal(timeAtFinish, Menu.levelOneInfo.timeTaken);
    }

    [Fact]
    public void ScaleParentThingsGrowAndMoveTheirParent()
    {
        Game game = Level();
        var wrapper = new GameObject("Wrapper");
        wrapper.transform.position = new Vector3(2, 1, 2);
        var crate = new GameObject("Crate") { layer = 8 };
        crate.transform.parent = wrapper.transform;
        crate.transform.localPosition = Vector3.zero;
        crate.AddComponent<BoxCollider>();
        // The crate has a collider and layer 8, and its Thing is set to scale its parent.
        crate.AddComponent<Thing>().scaleParent = true;
        game.Run("look Crate");
        // Looking at the crate scales the wrapper, not the crate.
        Assert.Contains("Wrapper: position (2.00, 1.00, 2.00) scale (1.50, 1.50, 1.50) parent none", game.Run("show Wrapper"));
        Assert.Contains("parent Main Camera", game.Run("mouse 0", "show Wrapper"));
        // Grabbing reparents the wrapper to the camera while the crate stays under the wrapper.
        Assert.Contains("parent Wrapper", game.Run("show Crate"));
        Assert.Contains("parent none", game.Run("mouse 0", "show Wrapper"));
    }
}
