/*
 * Tests the laptop level, scene 3, entered through the post-jam job's page. Right-clicking the
 * laptop switches to LaptopCamera and frees the cursor, then shows a quiz that starts at 10
 * errors. A right answer takes one error off and a wrong one adds two. Answering down to zero, or
 * touching both error patches with the white-out applicator, ends the level and loads the results.
 * The last test plays all three jobs in a row.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LaptopTests
{
    static Game Level()
    {
        return Game.InLevel("Help me fix my jam game", 3);
    }

    static string Answer(Game game, bool correct)
    {
        // The question is drawn by the game, so its own answer texts are read back to click the
        // right or wrong one.
        Laptop.CompilerQuestion question = Game.Get<Laptop>("Laptop").currentQuestion;
        return game.Run("click " + (correct ? question.correctAnswer : question.wrongAnswer));
    }

    /// <summary>Pulls the applicator off the bottle and touches both error patches with it.</summary>
    static void WhiteOut(Game game)
    {
        // Right-clicking the bottle puts the applicator in hand, and the two points are where
        // touching shows Error1 and Error2.
        game.Run("look Bottle", "mouse 1", "move Applicator -0.3 1.45 2.4", "move Applicator 0.3 1.45 2.4");
    }

    [Fact]
    public void UsingTheLaptopShowsTheQuizAndAnswersCount()
    {
        Game game = Level();
        game.Run("look Laptop");
        Assert.Contains("box: LMB - pickup Laptop\n  box: RMB - use Laptop", game.Screen);
        game.Run("mouse 1");
        Assert.Contains("camera: LaptopCamera", game.Screen);
        Assert.DoesNotContain("camera: Main Camera", game.Screen);
        Assert.False(Screen.lockCursor);
        Laptop.CompilerQuestion question = Game.Get<Laptop>("Laptop").currentQuestion;
        // The doubled backslash checks for a literal backslash and n in the label text, not a line
        // break.
        Assert.Contains("label: Compile failed at stage 2 with 10 errors!\\n\n  label: To fix the current error, please answer:\n  label: " + question.query, game.Screen);
        // Both answers appear as buttons, in either order.
        Assert.Matches("button: (" + question.correctAnswer + "|" + question.wrongAnswer + ")\n  button: (" + question.correctAnswer + "|" + question.wrongAnswer + ")\n", game.Screen);

        // Counts traced: 10, then a right answer gives 9, a wrong one 11, a right one 10, and
        // another right one 9. The four questions asked must all differ.
        var asked = new List<string> { question.query };
        Answer(game, true);
        Assert.Contains("with 9 errors!", game.Screen);
        asked.Add(Game.Get<Laptop>("Laptop").currentQuestion.query);
        Answer(game, false);
        Assert.Contains("with 11 errors!", game.Screen);
        asked.Add(Game.Get<Laptop>("Laptop").currentQuestion.query);
        Answer(game, true);
        asked.Add(Game.Get<Laptop>("Laptop").currentQuestion.query);
        Assert.Equal(4, new HashSet<string>(asked).Count);
        Answer(game, true);
        Assert.Contains("with 9 errors!", game.Screen);
        Assert.Contains("label: " + Game.Get<Laptop>("Laptop").currentQuestion.query, game.Screen);

        // Escape leaves the laptop without leaving the level: the main camera is back, the quiz is
        // gone, and the cursor is locked again.
        game.Run("key Escape");
        Assert.Contains("camera: Main Camera", game.Screen);
        Assert.DoesNotContain("errors!", game.Screen);
        Assert.True(Screen.lockCursor);
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void WinningTheQuizEndsTheLevel()
    {
        Game game = Level();
        // Time is read before the 20 s wait so that the recorded job time can be compared with all
        // the game time that passed.
        float start = Time.time;
        game.Run("wait 20", "look Laptop", "mouse 1");
        // Ten right answers take the count from 10 to 0.
        for (int i = 0; i < 10; i++)
            Answer(game, true);
        Assert.DoesNotContain("errors!", game.Screen);
        Assert.Contains("text: I don't see any errors.\n  text: I don't see any errors.", game.Screen);
        Assert.Contains("camera: Main Camera", game.Screen);
        Assert.Contains("renderer on texture NoErrors", game.Run("show Screen"));
        // The recorded time is about three quarters of the time that passed. For example, about 20
        // s played is recorded as 15, which the results page shows below.
        Assert.InRange(Menu.levelThreeInfo.timeTaken / (Time.time - start), 0.745f, 0.75f);

        // Back on the laptop the quiz stays hidden at zero errors.
        game.Run("look Laptop", "mouse 1");
        Assert.Contains("camera: LaptopCamera", game.Screen);
        Assert.DoesNotContain("errors!", game.Screen);

        // The menu loads between 7.2 and 7.4 s after the last answer.
        Assert.DoesNotContain("scene: 0", game.Run("wait 7.2"));
        Assert.Contains("scene: 0", game.Run("wait 0.2"));
        Assert.Contains("label: Fixing a jam-game:\n  label: You finished the job in 15.", game.Screen);
        Assert.Contains("You didn't employ a ten-second solution.", game.Screen);
    }

    [Fact]
    public void WhiteOutOverEveryErrorIsTheTenSecondSolution()
    {
        Game game = Level();
        game.Run("look Bottle");
        Assert.Contains("box: RMB - use white-out", game.Screen);
        game.Run("mouse 1");
        // Right-clicking the bottle selects the applicator, not the bottle.
        Assert.Equal(Game.Get<Thing>("Applicator"), Game.Get<Player>("Player").currentlySelectedThing);
        Assert.Contains("parent Main Camera", game.Run("show Applicator"));
        // The first patch is hidden by the white-out, but the no-errors text waits until both are
        // touched.
        Assert.Contains("renderer on", game.Run("move Applicator -0.3 1.45 2.4", "show Error1"));
        Assert.DoesNotContain("text: I don't", game.Screen);
        Assert.Contains("renderer on", game.Run("move Applicator 0.3 1.45 2.4", "show Error2"));
        Assert.Contains("text: I don't see any errors.", game.Screen);
        // Touching both patches is what sets the ten-second flag.
        Assert.True(Menu.levelThreeInfo.tenSecondSolutionFound);

        // After 5.8 s the screen text gains the ten-second line. The scene then loads between 9.8
        // and 10 s after the second patch.
        game.Run("wait 5.8");
        Assert.Contains("text: I don't see any errors.\\n\\nTEN-SECOND\\nSOLUTION DISCOVERED!", game.Screen);
        Assert.DoesNotContain("scene: 0", game.Run("wait 4"));
        Assert.Contains("scene: 0", game.Run("wait 0.2"));
        Assert.Contains("You employed a ten-second solution.", game.Screen);
    }

    [Fact]
    public void TheApplicatorSnapsBackIntoTheBottle()
    {
        Game game = Level();
        game.Run("look Bottle", "mouse 1", "move Applicator 0 1.5 1");
        // Carried away, the applicator leaves the bottle unlooked-at at scale 1.
        Assert.Contains("Bottle: position (1.50, 1.00, 2.00) scale (1.00, 1.00, 1.00)", game.Run("show Bottle"));
        // Carried back over the bottle, the applicator makes the bottle grow to 1.5. Dropping it
        // there makes it the bottle's child at that spot, with Tip hidden.
        game.Run("move Applicator 1.5 1.45 2");
        Assert.Contains("scale (1.50, 1.50, 1.50)", game.Run("show Bottle"));
        game.Run("mouse 0");
        Assert.Contains("Applicator: position (1.50, 1.45, 2.00) scale (1.50, 1.50, 1.50) parent Bottle", game.Run("show Applicator"));
        Assert.Contains("renderer off", game.Run("show Tip"));

        // Held with the bottle, the applicator is pushed out of place; letting go snaps it back.
        game.Run("look Bottle", "mouse 0", "move Applicator 1 2 2", "mouse 0");
        Assert.Contains("parent Bottle", game.Run("show Applicator"));
        Assert.True(GameObject.Find("Applicator").transform.localPosition == new Vector3(0, 0.3f, 0));
    }

    [Fact]
    public void ThreeJobsInARowEndOnOneResultsPage()
    {
        var game = new Game();
        Assert.Contains("scene: 1", game.Play("Three odd-jobs in a row"));
        // These are the same brush moves that paint the wall in the jam level, here in scene 1.
        game.Run("look Brush", "mouse 0", "move Brush 3 0.5 3", "move Brush -2 1.5 4.6", "move Brush 0 1.5 4.6", "move Brush 2 1.5 4.6");
        Assert.Contains("scene: 2", game.Run("wait 6"));
        // Placing the player at the mower seat and driving forward for 3 s cuts the lawn, and 8 s
        // later scene 3 loads.
        game.Run("move Player 0 1 -21.6", "axis Vertical 1", "wait 3", "axis Vertical 0");
        Assert.Contains("scene: 3", game.Run("wait 8"));
        WhiteOut(game);
        Assert.Contains("scene: 0", game.Run("wait 10"));
        string screen = game.Screen;
        Assert.Contains("label: Painting a room:\n  label: You finished the job in ", screen);
        Assert.Contains("label: Mowing a lawn:\n  label: You finished the job in ", screen);
        Assert.Contains("label: Fixing a jam-game:\n  label: You finished the job in ", screen);
        // Only the third job, done with white-out, reports a ten-second solution.
        Assert.Matches("didn't employ(.|\\n)*didn't employ(.|\\n)*You employed", screen);
        Assert.True(Menu.levelOneInfo.timeTaken > 0 && Menu.levelTwoInfo.timeTaken > 0 && Menu.levelThreeInfo.timeTaken > 0);
        // Replay starts the chain again at scene 1.
        Assert.Contains("scene: 1", game.Run("click replay"));
    }
}
