/*
 * Tests the level reached from the menu through "jam" and "Three odd-jobs in a row", which loads
 * scene 4. They check that a looked-at thing grows to 1.5 scale, that a held thing follows the
 * camera and is kept upright, that painting the wall ends the level, and that Escape returns to
 * the menu. Each test builds a new Game, so statics start over.
 */
using UnityEngine;
using Xunit;

public class JamTests
{
    static Game Level()
    {
        var game = new Game();
        // Asserts scene 4 so a wrong menu path fails here rather than in the checks below.
        Assert.Contains("scene: 4", game.Run("click continue", "click jam", "click Three odd-jobs in a row", "click play"));
        return game;
    }

    [Fact]
    public void JamThingsGrowGrabUprightAndDrop()
    {
        Game game = Level();
        Assert.Contains("scale (1.50, 1.50, 1.50) parent none", game.Run("look Brush", "show Brush"));
        Assert.Contains("box: LMB - pickup Brush", game.Screen);
        Assert.Contains("parent Main Camera", game.Run("mouse 0", "show Brush"));
        Assert.Contains("box: LMB - drop Brush", game.Screen);
        Transform brush = GameObject.Find("Brush").transform;
        // The held brush is tilted 40 degrees about z; one 0.02 s frame is enough for it to be set
        // upright again.
        brush.rotation = Quaternion.Euler(new Vector3(0, 0, 40));
        game.Run("wait 0.02");
        Assert.True(brush.up == Vector3.up);
        // With rotateWithPlayer on, the same tilt survives the frame.
        Game.Get<ThingJamVersion>("Brush").rotateWithPlayer = true;
        brush.rotation = Quaternion.Euler(new Vector3(0, 0, 40));
        game.Run("wait 0.02");
        Assert.False(brush.up == Vector3.up);

        Assert.Contains("parent none", game.Run("mouse 0", "show Brush"));
        game.Run("look Laptop");
        Assert.Contains("box: LMB - pickup Laptop\n  box: RMB - Use laptop", game.Screen);
        // The 1.5 scale follows only the thing being looked at: the dropped brush is back to 1,
        // and looking at Wall2 returns the laptop to 1.
        Assert.Contains("scale (1.00, 1.00, 1.00)", game.Run("show Brush"));
        Assert.Contains("scale (1.50, 1.50, 1.50)", game.Run("show Laptop"));
        Assert.Contains("scale (1.00, 1.00, 1.00)", game.Run("look Wall2", "show Laptop"));
    }

    [Fact]
    public void PaintingWithTheJamBrushEndsTheLevel()
    {
        Game game = Level();
        // Moving the held brush to (3, 0.5, 3) dips it in paint, which sets hasPaint and shows
        // BrushPaint.
        game.Run("look Brush", "mouse 0", "move Brush 3 0.5 3");
        Assert.True(Game.Get<PaintBrush>("Brush").hasPaint);
        Assert.Contains("renderer on", game.Run("show BrushPaint"));
        // Two of the three wall points show Wall1 painted but do not finish the level; the third,
        // at x 2, brings up DONE!.
        game.Run("move Brush -2 1.5 4.6", "move Brush 0 1.5 4.6");
        Assert.Contains("renderer on", game.Run("show Wall1"));
        Assert.DoesNotContain("DONE!", game.Screen);
        game.Run("move Brush 2 1.5 4.6");
        Assert.Contains("text: DONE!", game.Screen);
        // Six seconds after DONE! the menu scene loads with the painting result on it.
        Assert.Contains("scene: 0", game.Run("wait 6"));
        Assert.Contains("label: Painting a room:", game.Screen);
    }

    [Fact]
    public void EscapeGoesBackToTheMenu()
    {
        Assert.Contains("scene: 0", Level().Run("key Escape"));
    }
}
