/*
 * Drives the classifieds menu through the scripted Game harness and checks the text it renders.
 * Each test starts a new Game and feeds it commands such as typing, clicking, key presses and
 * waits. It then reads game.Screen, which holds the rendered GUI lines, or the string Run returns,
 * which reports scene loads, opened URLs and quitting. The results tests set static Menu fields
 * directly before a zero wait, so the page is built from Menu state rather than from earlier
 * clicks.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PostingFormTakesTypedTextThenContinuesToTheMainSite()
    {
        var game = new Game();
        // The two type commands fill separate controls: the first goes to the one-line title field
        // and the second to the text area.
        game.Run("type 1 Painter for hire", "type 2 I paint and mow");
        Assert.Contains("textfield: Painter for hire", game.Screen);
        Assert.Contains("textarea: I paint and mow", game.Screen);

        game.Run("click continue");
        // The main page shows the current city twice: as the header box and as a non-clickable
        // label in the nearby list, where the other cities are buttons.
        foreach (string line in new[] { "box: tensecondsville", "box: community", "box: housing", "box: jobs", "button: jam", "button: post-jam", "box: nearby", "label [current]: tensecondsville", "button: minuteburg" })
            Assert.Contains(line, game.Screen);
    }

    [Fact]
    public void CityLinksChangeTheHeaderAndEveryPageAndStayVisited()
    {
        var game = new Game();
        // Clicking a nearby city replaces the header and moves the current-city label to that
        // city.
        game.Run("click continue", "click hourton");
        Assert.Contains("box: hourton", game.Screen);
        Assert.Contains("label [current]: hourton", game.Screen);

        game.Run("click tensecondsville");
        // The city just left is marked visited, so visited state outlives the change of current
        // city.
        Assert.Contains("button [visited]: hourton", game.Screen);
        game.Run("click daybrook", "click jam");
        // Job lines carry the current city in parentheses, so the city choice reaches pages beyond
        // the main page.
        Assert.Contains("label:  - (daybrook, LD)", game.Screen);
        game.Run("click daybrook", "click post-jam", "click post-jam >>>", "click Mow a lawn");
        Assert.Contains("label:    Mow a lawn (daybrook, LD)", game.Screen);
        game.Run("click daybrook");
        // Visited marks add up: both cities left earlier are marked, while minuteburg, never
        // clicked, stays a plain button.
        Assert.Contains("button [visited]: tensecondsville", game.Screen);
        Assert.Contains("button [visited]: hourton", game.Screen);
        Assert.Contains("button: minuteburg", game.Screen);
    }

    [Fact]
    public void SystemStatusAndCreditsWithTheirLinks()
    {
        var game = new Game();
        game.Run("click continue", "click system status");
        Assert.Contains("label: All the classifieds are down", game.Screen);

        game.Run("click ludumlist", "click about ludumlist");
        string screen = game.Screen;
        // A line with no link, one with two and one with one: the tags are gone and each link is a button.
        Assert.Contains("label: Made for a game jam.", screen);
        // A label's text stops where its first link starts, and the link buttons follow on their
        // own lines in the order the links appear.
        Assert.Contains("label: Code by Ana and Ben\n  button: Ana\n  button: Ben", screen);
        Assert.Contains("label: Music by Cy\n  button: Cy", screen);
        Assert.DoesNotContain("<a", screen);

        // Ben is the second button on that line but opens the art address, so the URL comes from
        // each link's own target and not from its place on the line.
        Assert.Contains("open URL: http://art.example/", game.Run("click Ben"));
        Assert.Contains("open URL: http://code.example/", game.Run("click about ludumlist", "click Ana"));
        Assert.Contains("open URL: http://music.example/", game.Run("click about ludumlist", "click Cy"));
    }

    [Fact]
    public void JamJobsPlayLoadsTheJamLevel()
    {
        var game = new Game();
        game.Run("click continue", "click jam");
        Assert.Contains("button: Three odd-jobs in a row", game.Screen);
        game.Run("click Three odd-jobs in a row");
        Assert.Contains("label: Need three odd-jobs done today.", game.Screen);
        // The jam version of this job loads scene 4, unlike the post-jam version, which starts at
        // scene 1.
        Assert.Contains("scene: 4", game.Run("click play"));
    }

    [Fact]
    public void PostJamJobsEachPageBackAndPlay()
    {
        var game = new Game();
        game.Run("click continue", "click post-jam");
        // The post-jam entry opens a disclaimer page first, and its ">>>" button leads on to the
        // job list.
        Assert.Contains("label:  > jobs > post-jam jobs > warning & disclaimer", game.Screen);
        Assert.Contains("label: These jobs were posted after the jam.", game.Screen);
        game.Run("click post-jam >>>");
        foreach (string job in new[] { "Three odd-jobs in a row", "Paint a room", "Mow a lawn", "Help me fix my jam game" })
            Assert.Contains("button: " + job, game.Screen);

        // Each row holds a job title, the start of its description, and the scene its play button
        // loads.
        string[,] pages = { { "Paint a room", "My room needs", "1" }, { "Mow a lawn", "My lawn is too long", "2" }, { "Help me fix my jam game", "My jam game won't compile", "3" } };
        for (int i = 0; i < 3; i++)
        {
            game.Run("click " + pages[i, 0]);
            Assert.Contains("label:    " + pages[i, 0] + " (tensecondsville, LD)", game.Screen);
            Assert.Contains("label: " + pages[i, 1], game.Screen);
            game.Run("click << back");
            // The dated box marks the job list, so "<< back" returns there and not to the main
            // site.
            Assert.Contains("box: Fri Sep 06", game.Screen);
            game.Run("click " + pages[i, 0]);
            Assert.Contains("scene: " + pages[i, 2], game.Run("click play"));
            // A single post-jam job leaves consecutive play off.
            Assert.False(Menu.playLevelsConsecutively);
            // Escape leaves the level, and the breadcrumb then returns to the list for the next
            // row.
            game.Run("key Escape", "click post-jam jobs");
        }

        game.Run("click post-jam jobs", "click Three odd-jobs in a row");
        Assert.Contains("label: Three odd-jobs, one after the other", game.Screen);
        Assert.Contains("scene: 1", game.Run("click play"));
        // Only this combined job turns consecutive play on, so the results page later lists all
        // three levels.
        Assert.True(Menu.playLevelsConsecutively);
    }

    [Fact]
    public void BreadcrumbsLeadBackToTheMainSiteOrTheJobList()
    {
        var game = new Game();
        game.Run("click continue", "click post-jam", "click post-jam >>>", "click Paint a room", "click post-jam jobs");
        Assert.Contains("box: Fri Sep 06", game.Screen);
        // LL in the breadcrumb returns to the main site from the job list.
        game.Run("click LL");
        Assert.Contains("box: nearby", game.Screen);
        game.Run("click post to classifieds");
        Assert.Contains("label: posting title:", game.Screen);
        // The city-named crumbs on the posting form and on the jam page both lead back to the main
        // site.
        game.Run("click tensecondsville ludumlist", "click jam", "click tensecondsville");
        Assert.Contains("box: nearby", game.Screen);
    }

    [Fact]
    public void ResultsPageTimesAndSolutions()
    {
        var game = new Game();
        // The results page takes its content from these statics, so the zero wait only needs to
        // let the menu redraw.
        Menu.levelJustPlayed = 2;
        Menu.levelTwoInfo.timeTaken = 42.5f;
        Menu.levelTwoInfo.tenSecondSolutionFound = true;
        Menu.currentPage = Menu.WebPage.resultsPage;
        game.Run("wait 0");
        // "\\n" is a backslash and an n, not a newline, so both sentences sit in one label.
        Assert.Contains("label: Mowing a lawn:\n  label: You finished the job in 42.50 seconds.\\nYou employed a ten-second solution.", game.Screen);

        Menu.levelTwoInfo.timeTaken = 61f;
        game.Run("wait 0");
        // 61 seconds splits into whole minutes and a remainder shown with two decimals, and one
        // minute uses the singular word.
        Assert.Contains("in 1 minute and 1.00 seconds.", game.Screen);

        Menu.playLevelsConsecutively = true;
        Menu.levelOneInfo.timeTaken = 125.456f;
        Menu.levelThreeInfo.timeTaken = 60f;
        game.Run("wait 0");
        // 125.456 seconds is 2 minutes and 5.456 seconds, shown rounded to 5.46.
        Assert.Contains("label: Painting a room:\n  label: You finished the job in 2 minutes and 5.46 seconds.\\nYou didn't employ", game.Screen);
        // Level two keeps its 61 seconds and ten-second flag from earlier, so the three-level page
        // reads each level's info separately.
        Assert.Contains("label: Mowing a lawn:\n  label: You finished the job in 1 minute and 1.00 seconds.\\nYou employed", game.Screen);
        Assert.Contains("label: Fixing a jam-game:\n  label: You finished the job in 1 minute and 0.00 seconds.", game.Screen);
        // In consecutive mode, replay restarts the run at scene 1 whichever level was played last.
        Assert.Contains("scene: 1", game.Run("click replay"));

        Assert.Contains("scene: 0", game.Run("key Escape"));
        Menu.playLevelsConsecutively = false;
        Menu.levelJustPlayed = 2;
        Menu.currentPage = Menu.WebPage.resultsPage;
        // With consecutive play off, replay reloads the scene numbered by levelJustPlayed.
        Assert.Contains("scene: 2", game.Run("click replay"));
    }

    [Fact]
    public void EscapeOnTheMenuQuits()
    {
        var game = new Game();
        // Escape quits only here on the menu, while in a level it returns to scene 0.
        Assert.Contains("quit", game.Run("key Escape"));
        Assert.True(game.Ended);
    }
}
