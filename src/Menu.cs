/*
 * Draws an in-game classifieds-style website with Unity's immediate-mode GUI. A static currentPage
 * value picks which page OnGUI draws, and buttons on each page set it so the next GUI event draws
 * the new page. Job pages load gameplay scenes by build index. Static fields (page, selected
 * nearby link, run mode, per-level results, levelJustPlayed, goToResultsPage) outlive those scene
 * loads, so when this scene loads again Start can open the results page and OnGUI can report the
 * stored times. Credits lines may hold simple anchor markup: stripNextLink removes it, and OnGUI
 * draws a clickable link button over the measured position of each link name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Menu : MonoBehaviour 
{
    /// <summary>
    /// Result of one level run. It is a struct held in static fields, so the results page reads
    /// whatever was last stored. Assigning to a member such as levelOneInfo.levelBeaten changes the
    /// static copy in place because the static is a field, not a property.
    /// </summary>
    public struct LevelInfo
    {
        /// <summary>
        /// Seconds taken. The results page turns it into text with TimeString, for example 125.5
        /// becomes "2 minutes and 5.50 seconds".
        /// </summary>
        public float timeTaken;
        /// <summary>
        /// Picks between "employed" and "didn't employ" in the results text.
        /// </summary>
        public bool tenSecondSolutionFound;
        /// <summary>
        /// Every play and replay button clears this before loading a level; nothing in this class
        /// sets it to true.
        /// </summary>
        public bool levelBeaten;
    }

    /// <summary>
    /// One entry in the right-hand "nearby" list on the main page. Its name also appears in headers
    /// and breadcrumbs on most pages, and visited selects the visited link style.
    /// </summary>
    [System.Serializable]
    public class Link
    {
        public string name;
        public bool visited;
    }

    /// <summary>
    /// Link parsed out of a credits line by stripNextLink. name stays empty when the line has no
    /// anchor, and OnGUI uses that empty name to decide whether to draw a link button.
    /// </summary>
    [System.Serializable]
    public class InternetLink
    {
        /// <summary>
        /// Character range of the link name inside the stripped text: start is where the anchor tag
        /// began, end is where the closing tag began.
        /// </summary>
        public int stringStartIndex;
        public int stringEndIndex;
        public bool visited;
        public bool displayed;
        /// <summary>
        /// The empty default matters: callers test name.Length &gt; 0 to find out whether an anchor
        /// was found, so this must not start as null.
        /// </summary>
        public string name = string.Empty;
        public string URL = string.Empty;
    }

    /// <summary>
    /// Pairs the text left after one anchor is removed with the link taken from it. stripNextLink
    /// always fills nextLink, even when nothing was found.
    /// </summary>
    public class StripLinkReturnInfo
    {
        public string strippedString;
        public InternetLink nextLink;
    }

    /// <summary>
    /// Each value has its own case in OnGUI's switch; posting is where a fresh run starts. Adding a
    /// page means adding a value here and a case in OnGUI, plus a button somewhere that sets
    /// currentPage to it.
    /// </summary>
    public enum WebPage 
    { 
        posting, mainSite, systemStatus, creditsPage, jamJobs, 
        jamPage, postJamWarning, postJamJobs, postJamAllJobsPage, postJamLawnMowingPage, 
        postJamLaptopPage, postJamPaintingPage, resultsPage 
    }

    /// <summary>
    /// Styles set in the Inspector; each page draws with its own subset of them.
    /// </summary>
    public GUIStyle craigsList;
    public GUIStyle clHeader;
    public GUIStyle clMiniHeader;
    public GUIStyle nearbyHeader;
    public GUIStyle postingHeader;
    public GUIStyle postingHeaderText;
    public GUIStyle postingHeaderLink;
    public GUIStyle jobsHeader;
    public GUIStyle jobPageHeader;
    public GUIStyle clLeftSideBar;
    public GUIStyle clLeftMainLink;
    public GUIStyle clLeftLink;
    public GUIStyle clMiniHeaderLink;
    public GUIStyle nearbyLink;
    public GUIStyle nearbyLinkVisited;
    public GUIStyle nearbyLinkCurrent;
    public GUIStyle jobsListLink;
    public GUIStyle jobsListText;
    public GUIStyle clRightSideBar;
    public GUIStyle postingBigBox;
    public GUIStyle postingGreenText;
    public GUIStyle postingGreenBox;
    public GUIStyle postingGreenBoxLarge;
    public GUIStyle postingTextArea;
    public GUIStyle postingTitleText;
    public GUIStyle jobPageText;
    public GUIStyle jobPageTextNoWrap;
    public GUIStyle jobPageTextBold;
    public GUIStyle creditsTextStyle;
    public GUIStyle creditsTextLink;
    public GUIStyle disclaimerBox;
    public GUIStyle warningPageLink;
    public GUIStyle continueButton;
    /// <summary>
    /// Bound to the posting page's text field and text area. OnGUI writes each event's returned
    /// text back here, so the typed text persists while the page shows.
    /// </summary>
    public string postTitle;
    public string postField;
    public string headerString = "tensecondsville";
    public string nearbyString = "nearby";
    /// <summary>
    /// Must hold at least one entry, because most pages index it with currentNearbyLink. Its
    /// visited flags belong to this instance, so reloading the scene restores their Inspector
    /// values even though currentNearbyLink keeps its index.
    /// </summary>
    public List<Link> nearbyLinks = new List<Link>();

    /// <summary>
    /// Index into nearbyLinks of the selected nearby link. It changes only when a nearby button is
    /// clicked on the main page and survives scene loads because it is static.
    /// </summary>
    public static int currentNearbyLink = 0;
    /// <summary>
    /// Page OnGUI draws. It is static, so returning to this scene reopens the last page shown
    /// unless Start switches to the results page.
    /// </summary>
    public static WebPage currentPage = WebPage.posting;

    /// <summary>
    /// True for the three-in-a-row run and false for single jobs. The results page shows all three
    /// levels when true, and replay restarts from the painting level.
    /// </summary>
    public static bool playLevelsConsecutively = false;
    /// <summary>
    /// Per-level results read by the results page: one is painting, two is lawn mowing, three is
    /// the laptop job.
    /// </summary>
    public static LevelInfo levelOneInfo;
    public static LevelInfo levelTwoInfo;
    public static LevelInfo levelThreeInfo;

    /// <summary>
    /// Read by the results page: 1, 2 and 3 select which LevelInfo to show, and any other value
    /// shows an empty heading with 0.00 seconds. Replay also loads this value as a build index.
    /// </summary>
    public static int levelJustPlayed = 0;
    /// <summary>
    /// Build-scene indices that the play and replay buttons load. Changing the build order means
    /// updating these and the levelJustPlayed values that the levels set.
    /// </summary>
    public int postJamPaintingLevel = 1;
    public int postJamLawnMowerLevel = 2;
    public int postJamLaptopLevel = 3;
    public int jamPaintingLevel = 4;

    /// <summary>
    /// Body texts of the job pages, drawn with the wrapping jobPageText style.
    /// </summary>
    public string jamGamesDescription;
    public string postJamGamesDescription;
    public string warningText;
    /// <summary>
    /// Leading part of warningText. Its wrapped height locates the line on which the star icon is
    /// drawn.
    /// </summary>
    public string warningTextBeforeStar;
    public string warningTextBeforeJamButton;
    public string laptopPostJamDescription;
    public string paintPostJamDescription;
    public string lawnMowingDescription;

    /// <summary>
    /// Icon drawn over the warning text on the post-jam warning page.
    /// </summary>
    public Texture2D star;
    /// <summary>
    /// Size of one no-wrap sample line, measured in Start. Its width gives the star's x position
    /// and its height the height of one text line.
    /// </summary>
    public Vector2 jpTextSize;
    public Vector2 jpBtnTextSize;

    /// <summary>
    /// Last real rect of the disclaimer box, kept for GUI events in which GetLastRect returns only
    /// a placeholder.
    /// </summary>
    public Rect disclaimerBoxBackupRect;

    /// <summary>
    /// Read and cleared by Start; when true, the next load of this scene opens on the results page.
    /// </summary>
    public static bool goToResultsPage;

    //scrolling text
    public Vector2 postingScrollPos = Vector2.zero;
    
    /// <summary>
    /// Credits shown on the about page, one label per newline-separated line. A line may contain
    /// anchor markup of the form &lt;a href="URL"&gt;name&lt;/a&gt;.
    /// </summary>
    public string creditsText;

    void Awake()
    {
            
    }

    /// <summary>
    /// Runs once on every load of this scene, so the page switch below happens each time the menu
    /// returns.
    /// </summary>
    void Start()
    {
        // test string to gather size parameters
        jpTextSize = jobPageTextNoWrap.CalcSize(new GUIContent("    3. will rate the game 1"));

        // Frees the cursor so the menu's buttons can be clicked after returning from a level.
        Screen.lockCursor = false;

        // Setting currentPage here, before the first OnGUI call, means the results page is what is
        // drawn first.
        if(goToResultsPage)
        {
            currentPage = WebPage.resultsPage;
        }

        // Cleared every load so a later return to this scene keeps whatever page was current
        // instead of forcing results again.
        goToResultsPage = false;

    }

    // Update is called once per frame
    void Update()
    {
        // Escape quits from any page; Application.Quit does nothing in the editor, only in a built
        // player.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }    
    }

    /// <summary>
    /// Formats seconds for the results page. Under a minute it gives "12.30 seconds"; from 60 up it
    /// adds a whole-minute prefix and keeps the remainder, so 61 gives "1 minute and 1.00 seconds".
    /// </summary>
    string TimeString(float timeTaken)
    {
        string output = string.Empty;

        // Below 60 the minute prefix is left out altogether rather than printed as zero minutes.
        if(timeTaken >= 60)
        {
            // Any minute count above 1 uses the plural.
            int numOfMinutes = Mathf.FloorToInt(timeTaken/60.0f);

            if (numOfMinutes > 1)
            {
                output = numOfMinutes + " minutes and ";
            }
            else
            {
                output = numOfMinutes + " minute and ";
            }

            // Keeps only the leftover seconds after the whole minutes, for example 125.5 % 60
            // leaves 5.5.
            timeTaken %= 60.0f;
        }

        // Two decimal places for every value, so 5.5 prints as "5.50".
        output += timeTaken.ToString("0.00") + " seconds";

        return output;
    }

    /// <summary>
    /// Unity calls this several times per frame (a layout event, then input and repaint events).
    /// Each call draws only the page chosen by currentPage, and a button that changes currentPage
    /// takes effect on the next call.
    /// </summary>
    void OnGUI()
    {
        // Every WebPage value has a case below; default is reached only by a value outside the
        // enum and draws nothing.
        switch(currentPage)
        {
            // Nothing is drawn, so the screen stays blank until currentPage is set to a listed
            // page.
            default:
                break;

            // Three-column layout: a left sidebar one fifth of the screen wide, a middle column
            // with the header and category columns, and a right sidebar one sixth wide listing the
            // nearby links.
            case WebPage.mainSite:
                // Background box drawn with GUI.Box, outside layout, and then filled by the
                // GUILayout area that follows, which sits 5 pixels further in.
                GUI.Box(new Rect(20, 40, Screen.width/5f+20, Screen.height-80), string.Empty, clLeftSideBar);
                GUILayout.BeginArea(new Rect(25, 40, Screen.width/5f+10, Screen.height-80));
                GUILayout.Space(20);
                GUILayout.Button("ludumlist", clLeftMainLink);
                GUILayout.Space(20);
                if(GUILayout.Button("post to classifieds", clLeftLink))
                {
                    currentPage = WebPage.posting;
                }

                GUILayout.Space(20);
                // Pushes the bottom links of the sidebar down; they are also drawn in their own
                // area anchored 120 pixels above the screen bottom.
                GUILayout.Space(Screen.height * 0.4f);

                GUILayout.EndArea();

                // Separate area pinned near the bottom so these links stay at the foot of the
                // sidebar whatever the screen height.
                GUILayout.BeginArea(new Rect(25, Screen.height - 120, Screen.width/5f+10, 80));
                if(GUILayout.Button("system status", clLeftLink))
                {
                    currentPage = WebPage.systemStatus;
                }

                GUILayout.Space(20);

                if(GUILayout.Button("about ludumlist", clLeftLink))
                {
                    currentPage = WebPage.creditsPage;
                }

                GUILayout.EndArea();


                // The middle column fills the gap between the two sidebars: at 1000 pixels wide it
                // starts at 250 and is 1000 - 166.7 - 10 - 250 = 573.3 wide.
                GUILayout.BeginArea(new Rect(Screen.width / 5f + 50, 40, Screen.width - Screen.width/6f - 10 - (Screen.width / 5f + 50), 60));

                // Header shows the name of the currently selected nearby link.
                GUILayout.Box(nearbyLinks[currentNearbyLink].name, clHeader, GUILayout.ExpandHeight(true));

                GUILayout.EndArea();

                GUILayout.BeginArea(new Rect(Screen.width / 5f + 50, 110, Screen.width - Screen.width / 6f - 10 - (Screen.width / 5f + 50), Screen.height - 50));

                GUILayout.BeginHorizontal();

                // The community column is hidden on screens narrower than 600 pixels so the other
                // columns still fit.
                if (Screen.width >= 600)
                {
                    GUILayout.BeginVertical();
                    GUILayout.Box("community", clMiniHeader);
                    GUILayout.EndVertical();
                }

               // Column gap shrinks to 5 pixels at 620 wide or less, again to save room on narrow
               // screens.
               float spacing = 10;
               if (Screen.width <= 620)
               {
                   spacing = 5;
               }

                GUILayout.Space(spacing);

                GUILayout.BeginVertical();
                GUILayout.Box("housing", clMiniHeader);
                GUILayout.EndVertical();

                GUILayout.Space(spacing);

                GUILayout.BeginVertical();
                GUILayout.Box("jobs", clMiniHeader);

                // The only live links in the middle column: jam goes to the jam job list, while
                // post-jam goes through the warning page first.
                if(GUILayout.Button("jam", clMiniHeaderLink))
                {
                    currentPage = WebPage.jamJobs;
                }

                if(GUILayout.Button("post-jam", clMiniHeaderLink))
                {
                   currentPage = WebPage.postJamWarning;
                }
                GUILayout.EndVertical();

                GUILayout.EndHorizontal();


                GUILayout.EndArea();



                // Right sidebar background spans the last sixth of the screen minus a 10-pixel
                // margin.
                GUI.Box(new Rect(Screen.width - Screen.width/6f, 40, Screen.width/6f-10, Screen.height-80), string.Empty, clRightSideBar);

                GUILayout.BeginArea(new Rect(Screen.width - Screen.width/6f + 10, 40, Screen.width/6f - 30, Screen.height-80));
                GUILayout.Space(20);
                GUILayout.Box(nearbyString, nearbyHeader, GUILayout.ExpandWidth(true));
                GUILayout.Space(10);

                int linkCount = 0;
                // linkCount tracks the position of link so it can be compared with
                // currentNearbyLink and used as the new selection.
                foreach(Link link in nearbyLinks)
                {
                    // The selected link is drawn as a plain label, so it cannot be clicked again.
                    if(linkCount == currentNearbyLink)
                    {
                        GUILayout.Label(nearbyLinks[linkCount].name, nearbyLinkCurrent);
                        linkCount++;
                    }
                    else
                    {
                        // Unselected links use the visited style once they have been picked at
                        // least once.
                        GUIStyle nearbyButtonStyle = nearbyLink;
                        
                        if(nearbyLinks[linkCount].visited)
                        {
                            nearbyButtonStyle = nearbyLinkVisited;
                        }
                        
                        if(GUILayout.Button(nearbyLinks[linkCount].name, nearbyButtonStyle))
                        {
                            currentNearbyLink = linkCount;
                            nearbyLinks[linkCount].visited = true;
                            // The layout area is closed before returning. This skips the
                            // rest of this GUI event after the list-driving index changes, and the
                            // next event draws the new selection in full.
                            GUILayout.EndArea();
                            return;
                        }

                        linkCount++;
                    }
                }

                GUILayout.EndArea();
                
                break;

            // Opening page: a header bar one seventh of the screen tall, then a box with a title
            // field, a description area and a continue button that goes to the main site.
            case WebPage.posting:
                GUI.Box(new Rect(0,0,Screen.width,Screen.height/7f), string.Empty, postingHeader);

                GUILayout.BeginArea(new Rect(Screen.width/5f,10, Screen.width, Screen.height - 10));
                GUILayout.BeginHorizontal();


                // Breadcrumb: the first part is a link back to the main site, the rest is plain
                // text.
                if(GUILayout.Button(nearbyLinks[currentNearbyLink].name + " ludumlist", postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }

                GUILayout.Label(" > jobs > looking for work > create posting", postingHeaderText);

                GUILayout.EndHorizontal();
                GUILayout.EndArea();


                // Box fills the middle 60 percent of the width, starts 20 pixels below the header
                // and stops 40 pixels above the screen bottom.
                Rect postingBoxRect = new Rect(Screen.width*0.2f, Screen.height/7f+20, Screen.width*0.6f, Screen.height-40-Screen.height/7f-20);

                GUI.Box(postingBoxRect, string.Empty, postingBigBox);

                // Copy taken before the insets below so the continue button can be placed relative
                // to the outer box edge.
                Rect continueButtonRect = postingBoxRect;

                // Changing xMin moves the left edge in 15 and also shrinks the width, so the width
                // line trims another 15 off the right. Likewise the top comes in 15 and the bottom
                // 25.
                postingBoxRect.xMin += 15;
                postingBoxRect.width -= 15;
                postingBoxRect.yMin += 15;
                postingBoxRect.height -= 25;

                GUILayout.BeginArea(postingBoxRect);

                // Sets the text cursor colour on the shared skin; this runs each time the page is
                // drawn.
                GUI.skin.settings.cursorColor = Color.black;

                GUILayout.Label("posting title:", postingGreenText);

                GUILayout.Space(5);

                // The returned string is stored back each event; without that assignment typed
                // characters would be lost.
                postTitle = GUILayout.TextField(postTitle, postingGreenBox);

                GUILayout.Space(15);

                GUILayout.Label("posting description:", postingGreenText);

                GUILayout.Space(5);

                // Fixed distance from the top of the inner box to the top of the large green box.
                // It has to match the height taken by the title label, title field and description
                // label drawn above.
                float heightModifier = 80.0f;
                
                // Drawn only as a background; the editable text goes on top of it in a second
                // area.
                GUILayout.Box(string.Empty, postingGreenBoxLarge, GUILayout.ExpandHeight(true));

                GUILayout.EndArea();

                // Second area starts 80 pixels lower so the scroll view and text area sit over the
                // green box instead of over the labels.
                postingBoxRect.yMin += heightModifier;

                GUILayout.BeginArea(postingBoxRect);

                // The scroll position is kept in a field so scrolling persists between GUI events.
                postingScrollPos = GUILayout.BeginScrollView(postingScrollPos, postingTextArea);
                postField = GUILayout.TextArea(postField, postingTextArea, GUILayout.ExpandHeight(true));
                GUILayout.EndScrollView();

                GUILayout.EndArea();

                // Button sits right-aligned 4 pixels in from the box's right edge, 110 wide, in
                // the 35-pixel strip just below the box: yMax moves down 35 and yMin is set 35
                // above the new yMax, which is the old bottom edge.
                continueButtonRect.xMax -= 4;
                continueButtonRect.xMin = continueButtonRect.xMax - 110;
                continueButtonRect.yMax += 35;
                continueButtonRect.yMin = continueButtonRect.yMax - 35;

                if(GUI.Button(continueButtonRect, "continue", continueButton))
                {
                    currentPage = WebPage.mainSite;
                }

                break;


            // List of jam jobs; its only entry opens the jam job page.
            case WebPage.jamJobs:
            
                GUI.Box(new Rect(0,0,Screen.width,Screen.height/7f), string.Empty, postingHeader);
                
                GUILayout.BeginArea(new Rect(Screen.width/7f,10, Screen.width, Screen.height - 10));
                GUILayout.BeginHorizontal();
                
                if(GUILayout.Button("LL", postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }

                GUILayout.Label(" > ", postingHeaderText, GUILayout.ExpandWidth(false));

                if(GUILayout.Button(" " + nearbyLinks[currentNearbyLink].name, postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                GUILayout.Label(" > jobs > jam jobs", postingHeaderText);

                
                GUILayout.EndHorizontal();
                GUILayout.EndArea();

                // Content area leaves a margin of one seventh of the screen width on each side.
                GUILayout.BeginArea(new Rect(Screen.width/7f,Screen.height/7f, Screen.width - 2*Screen.width/7f, Screen.height - Screen.height/7f - 10));
                
                GUILayout.Space(20);
                GUILayout.Box("Mon Aug 19", jobsHeader);
                
                GUILayout.Space(10);
                
                GUILayout.BeginHorizontal();
                GUILayout.Space(5);
                if(GUILayout.Button("Three odd-jobs in a row", jobsListLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.jamPage;
                }
                GUILayout.Label(" - (" + nearbyLinks[currentNearbyLink].name + ", LD)", jobsListText);
                
                GUILayout.EndHorizontal();
                
                GUILayout.EndArea();

                break;

            // Jam job page with its description and a play button that loads the jam painting
            // scene.
            case WebPage.jamPage:

                // Fixed 50-pixel header used by this and the later job pages; it is also used as
                // the left indent of the breadcrumb area.
                float warningHeaderHeight = 50;
                GUI.Box(new Rect(0,0,Screen.width,warningHeaderHeight), string.Empty, postingHeader);

                GUILayout.BeginArea(new Rect(warningHeaderHeight,10, Screen.width, Screen.height - 10));
                GUILayout.BeginHorizontal();

                if(GUILayout.Button("LL", postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }

                GUILayout.Label(" > ", postingHeaderText, GUILayout.ExpandWidth(false));

                if(GUILayout.Button(" " + nearbyLinks[currentNearbyLink].name, postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                GUILayout.Label(" > jobs > jam jobs", postingHeaderText);


                GUILayout.EndHorizontal();
                GUILayout.EndArea();


                GUILayout.BeginArea(new Rect(20, warningHeaderHeight + 10, Screen.width - 40, Screen.height - Screen.height/7f));

                GUILayout.Label("   Three odd-jobs in a row (" + nearbyLinks[currentNearbyLink].name + ", LD)", jobPageHeader);

                GUILayout.Space(20);

                GUILayout.Label(jamGamesDescription, jobPageText);

                GUILayout.BeginHorizontal();
                // Leading space pushes the 100-pixel play button toward the right, with its left
                // edge near three quarters of the screen width.
                GUILayout.Space(Screen.width*0.75f-50);
                if(GUILayout.Button("play", continueButton, GUILayout.Width(100)))
                {
                    // Loads by build index, so jamPaintingLevel must match the build settings.
                    Application.LoadLevel(jamPaintingLevel);
                }
                GUILayout.EndHorizontal();

                GUILayout.EndArea();

                break;

            // Warning page shown before the post-jam list: the warning text, a star icon placed
            // over it, and a disclaimer box with a centred link to the post-jam jobs.
            case WebPage.postJamWarning:
                
                warningHeaderHeight = 50;
                GUI.Box(new Rect(0,0,Screen.width,warningHeaderHeight), string.Empty, postingHeader);
                
                GUILayout.BeginArea(new Rect(warningHeaderHeight,10, Screen.width, Screen.height - 10));
                GUILayout.BeginHorizontal();

                if(GUILayout.Button("ludumlist", postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                GUILayout.Label(" > ", postingHeaderText, GUILayout.ExpandWidth(false));
                if(GUILayout.Button(" " + nearbyLinks[currentNearbyLink].name, postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                GUILayout.Label(" > jobs > post-jam jobs > warning & disclaimer", postingHeaderText);
                GUILayout.EndHorizontal();
                GUILayout.EndArea();
                
                GUILayout.BeginArea(new Rect(20, warningHeaderHeight + 10, Screen.width - 40, Screen.height - Screen.height/7f));
                
                // ExpandWidth(false) keeps the label at its text width, and that width is the wrap
                // width used in the height measurements below.
                GUILayout.Label(warningText, jobPageText, GUILayout.ExpandWidth(false));
                // Rect of the label just drawn, in this area's coordinates. During the layout
                // event it is only a placeholder.
                Rect warningTextRect = GUILayoutUtility.GetLastRect();

                Rect starRect = warningTextRect;

                // Moves the star's top to the last line of warningTextBeforeStar: that text's
                // wrapped height, minus one line height, minus 8 pixels.
                starRect.yMin += jobPageText.CalcHeight(new GUIContent(warningTextBeforeStar), warningTextRect.width) - jpTextSize.y - 8;
                starRect.width = 32;
                // Horizontal offset is the width of the sample line measured in Start, minus 8
                // pixels.
                starRect.x = jpTextSize.x - 8;

                GUI.Label(starRect, new GUIContent(star));

                 
                warningTextRect.y += jobPageText.CalcHeight(new GUIContent(warningTextBeforeJamButton), warningTextRect.width) - jpTextSize.y;
                warningTextRect.height = jpTextSize.y;

                GUILayout.Space(10);
                // Fixed 100-pixel box; the link below is centred inside it.
                GUILayout.Box(string.Empty, disclaimerBox, GUILayout.ExpandWidth(true), GUILayout.Height(100));

                Rect disclaimerBoxRect = GUILayoutUtility.GetLastRect();

                // GetLastRect gives a 1-by-1 placeholder during the layout event, so the rect
                // saved from an earlier event is used then; any real rect replaces the saved one.
                if(disclaimerBoxRect.width == 1)
                {
                    disclaimerBoxRect = disclaimerBoxBackupRect;
                }
                else
                {
                    disclaimerBoxBackupRect = disclaimerBoxRect;
                }


                // Button size is measured up front because centring needs it before the button is
                // drawn.
                Vector2 buttonSize = warningPageLink.CalcSize(new GUIContent("post-jam >>>"));

                // Negative space moves the next row back up into the box: 50 is half the box
                // height and half the button height more centres the button vertically.
                GUILayout.Space(-50-buttonSize.y/2);

                GUILayout.BeginHorizontal();
                // Horizontal centring: half the box width minus half the button width.
                GUILayout.Space(disclaimerBoxRect.width/2-buttonSize.x/2);

                if(GUILayout.Button("post-jam >>>", warningPageLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.postJamJobs;
                }
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                GUILayout.Space(Screen.width-100-Screen.width*0.2f);

                GUILayout.EndHorizontal();

                GUILayout.EndArea();
                
                break;
        
            // List of the four post-jam jobs; each entry opens its own page.
            case WebPage.postJamJobs:
                GUI.Box(new Rect(0,0,Screen.width,Screen.height/7f), string.Empty, postingHeader);
                
                GUILayout.BeginArea(new Rect(Screen.width/7f,10, Screen.width, Screen.height - 10));
                GUILayout.BeginHorizontal();
                
                if(GUILayout.Button("LL", postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                
                GUILayout.Label(" > ", postingHeaderText, GUILayout.ExpandWidth(false));
                
                if(GUILayout.Button(" " + nearbyLinks[currentNearbyLink].name, postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                GUILayout.Label(" > jobs > post-jam jobs", postingHeaderText);
                
                
                GUILayout.EndHorizontal();
                GUILayout.EndArea();
                
                // Same side margins as the jam list, but this area runs the full screen height.
                GUILayout.BeginArea(new Rect(Screen.width/7f,Screen.height/7f, Screen.width - 2*Screen.width/7f, (Screen.height)));
                
                GUILayout.Space(20);
                GUILayout.Box("Fri Sep 06", jobsHeader);
                
                GUILayout.Space(10);
                
                GUILayout.BeginHorizontal();
                GUILayout.Space(5);
                if(GUILayout.Button("Three odd-jobs in a row", jobsListLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.postJamAllJobsPage;
                }
                GUILayout.Label(" - (" + nearbyLinks[currentNearbyLink].name + ", LD)", jobsListText);
                
                GUILayout.EndHorizontal();


                GUILayout.Space(10);
                
                GUILayout.BeginHorizontal();
                GUILayout.Space(5);
                if(GUILayout.Button("Paint a room", jobsListLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.postJamPaintingPage;
                }
                GUILayout.Label(" - (" + nearbyLinks[currentNearbyLink].name + ", LD)", jobsListText);
                
                GUILayout.EndHorizontal();

                GUILayout.Space(10);
                
                GUILayout.BeginHorizontal();
                GUILayout.Space(5);
                if(GUILayout.Button("Mow a lawn", jobsListLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.postJamLawnMowingPage;
                }
                GUILayout.Label(" - (" + nearbyLinks[currentNearbyLink].name + ", LD)", jobsListText);
                
                GUILayout.EndHorizontal();

                GUILayout.Space(10);
                
                GUILayout.BeginHorizontal();
                GUILayout.Space(5);
                if(GUILayout.Button("Help me fix my jam game", jobsListLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.postJamLaptopPage;
                }
                GUILayout.Label(" - (" + nearbyLinks[currentNearbyLink].name + ", LD)", jobsListText);
                
                GUILayout.EndHorizontal();



                GUILayout.EndArea();

                break;

            // Page for the three-in-a-row run, with back and play buttons.
            case WebPage.postJamAllJobsPage:

                warningHeaderHeight = 50;
                GUI.Box(new Rect(0,0,Screen.width,warningHeaderHeight), string.Empty, postingHeader);
                
                GUILayout.BeginArea(new Rect(warningHeaderHeight,10, Screen.width, Screen.height - 10));
                GUILayout.BeginHorizontal();
                
                if(GUILayout.Button("LL", postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                
                GUILayout.Label(" > ", postingHeaderText, GUILayout.ExpandWidth(false));
                
                if(GUILayout.Button(" " + nearbyLinks[currentNearbyLink].name, postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                
                
                GUILayout.Label(" > jobs > ", postingHeaderText, GUILayout.ExpandWidth(false));

                // Breadcrumb link back to the post-jam list, used by every post-jam job page.
                if(GUILayout.Button(" post-jam jobs", postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.postJamJobs;
                }

                GUILayout.Label(" > Three odd-jobs in a row", postingHeaderText);
                GUILayout.EndHorizontal();
                GUILayout.EndArea();
                
                GUILayout.BeginArea(new Rect(20, warningHeaderHeight + 10, Screen.width - 40, Screen.height - Screen.height/7f));
                
                GUILayout.Label("   Three odd-jobs in a row (" + nearbyLinks[currentNearbyLink].name + ", LD)", jobPageHeader);
                
                GUILayout.Space(20);

                GUILayout.Label(postJamGamesDescription, jobPageText);

                GUILayout.Space(20);

                GUILayout.BeginHorizontal();
                // 200 pixels is the two 100-pixel buttons less the 15-pixel gap and a little
                // margin, so the pair ends near three quarters of the screen width.
                GUILayout.Space(Screen.width*0.75f-200);
                if(GUILayout.Button("<< back", continueButton, GUILayout.Width(100)))
                {
                    currentPage = WebPage.postJamJobs;
                }

                GUILayout.Space(15);

                // Sets consecutive mode and clears all three beaten flags before loading the first
                // level, so the results page later lists every level.
                if(GUILayout.Button("play", continueButton, GUILayout.Width(100)))
                {
                    playLevelsConsecutively = true;
                    levelOneInfo.levelBeaten = false;
                    levelTwoInfo.levelBeaten = false;
                    levelThreeInfo.levelBeaten = false;
                    Application.LoadLevel(postJamPaintingLevel);
                }
                GUILayout.EndHorizontal();
                
                GUILayout.EndArea();

                break;

            // Single painting job: play loads the same scene as the run's first level, but in
            // single-level mode.
            case WebPage.postJamPaintingPage:

                warningHeaderHeight = 50;
                GUI.Box(new Rect(0,0,Screen.width,warningHeaderHeight), string.Empty, postingHeader);
                
                GUILayout.BeginArea(new Rect(warningHeaderHeight,10, Screen.width, Screen.height - 10));
                GUILayout.BeginHorizontal();
                
                if(GUILayout.Button("LL", postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                
                GUILayout.Label(" > ", postingHeaderText, GUILayout.ExpandWidth(false));
                
                if(GUILayout.Button(" " + nearbyLinks[currentNearbyLink].name, postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                
                
                GUILayout.Label(" > jobs > ", postingHeaderText, GUILayout.ExpandWidth(false));
                
                if(GUILayout.Button(" post-jam jobs", postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.postJamJobs;
                }
                
                GUILayout.Label(" > Paint a room", postingHeaderText);
                GUILayout.EndHorizontal();
                GUILayout.EndArea();
                
                GUILayout.BeginArea(new Rect(20, warningHeaderHeight + 10, Screen.width - 40, Screen.height - Screen.height/7f));
                
                GUILayout.Label("   Paint a room (" + nearbyLinks[currentNearbyLink].name + ", LD)", jobPageHeader);
                
                GUILayout.Space(20);
                
                GUILayout.Label(paintPostJamDescription, jobPageText);
                
                GUILayout.Space(20);
                
                GUILayout.BeginHorizontal();
                GUILayout.Space(Screen.width*0.75f-200);
                if(GUILayout.Button("<< back", continueButton, GUILayout.Width(100)))
                {
                    currentPage = WebPage.postJamJobs;
                }
                
                GUILayout.Space(15);
                
                // Only this level's beaten flag is cleared; the other results are left as they
                // are.
                if(GUILayout.Button("play", continueButton, GUILayout.Width(100)))
                {
                    // Single-level mode, so the results page shows only the entry chosen by
                    // levelJustPlayed.
                    playLevelsConsecutively = false;
                    levelOneInfo.levelBeaten = false;
                    Application.LoadLevel(postJamPaintingLevel);
                }
                GUILayout.EndHorizontal();
                
                GUILayout.EndArea();
                
                break;

            // Single lawn mowing job.
            case WebPage.postJamLawnMowingPage:

                warningHeaderHeight = 50;
                GUI.Box(new Rect(0,0,Screen.width,warningHeaderHeight), string.Empty, postingHeader);
                
                GUILayout.BeginArea(new Rect(warningHeaderHeight,10, Screen.width, Screen.height - 10));
                GUILayout.BeginHorizontal();
                
                if(GUILayout.Button("LL", postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                
                GUILayout.Label(" > ", postingHeaderText, GUILayout.ExpandWidth(false));
                
                if(GUILayout.Button(" " + nearbyLinks[currentNearbyLink].name, postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                
                
                GUILayout.Label(" > jobs > ", postingHeaderText, GUILayout.ExpandWidth(false));
                
                if(GUILayout.Button(" post-jam jobs", postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.postJamJobs;
                }
                
                GUILayout.Label(" > Mow a lawn", postingHeaderText);
                GUILayout.EndHorizontal();
                GUILayout.EndArea();
                
                GUILayout.BeginArea(new Rect(20, warningHeaderHeight + 10, Screen.width - 40, Screen.height - Screen.height/7f));
                
                GUILayout.Label("   Mow a lawn (" + nearbyLinks[currentNearbyLink].name + ", LD)", jobPageHeader);
                
                GUILayout.Space(20);
                
                GUILayout.Label(lawnMowingDescription, jobPageText);
                
                GUILayout.Space(20);
                
                GUILayout.BeginHorizontal();
                GUILayout.Space(Screen.width*0.75f-200);
                if(GUILayout.Button("<< back", continueButton, GUILayout.Width(100)))
                {
                    currentPage = WebPage.postJamJobs;
                }
                
                GUILayout.Space(15);
                
                if(GUILayout.Button("play", continueButton, GUILayout.Width(100)))
                {
                    playLevelsConsecutively = false;
                    // Clears the lawn level's flag, which lives in levelTwoInfo.
                    levelTwoInfo.levelBeaten = false;
                    Application.LoadLevel(postJamLawnMowerLevel);
                }
                GUILayout.EndHorizontal();
                
                GUILayout.EndArea();
                
                break;

            // Single laptop job.
            case WebPage.postJamLaptopPage:
            
                warningHeaderHeight = 50;
                GUI.Box(new Rect(0,0,Screen.width,warningHeaderHeight), string.Empty, postingHeader);
                
                GUILayout.BeginArea(new Rect(warningHeaderHeight,10, Screen.width, Screen.height - 10));
                GUILayout.BeginHorizontal();
                
                if(GUILayout.Button("LL", postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                
                GUILayout.Label(" > ", postingHeaderText, GUILayout.ExpandWidth(false));
                
                if(GUILayout.Button(" " + nearbyLinks[currentNearbyLink].name, postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                

                GUILayout.Label(" > jobs > ", postingHeaderText, GUILayout.ExpandWidth(false));
                
                if(GUILayout.Button(" post-jam jobs", postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.postJamJobs;
                }
                
                GUILayout.Label(" > Help me fix my jam game", postingHeaderText);
                GUILayout.EndHorizontal();
                GUILayout.EndArea();
                
                GUILayout.BeginArea(new Rect(20, warningHeaderHeight + 10, Screen.width - 40, Screen.height - Screen.height/7f));
                
                GUILayout.Label("   Help me fix my jam game (" + nearbyLinks[currentNearbyLink].name + ", LD)", jobPageHeader);
                
                GUILayout.Space(20);
                
                GUILayout.Label(laptopPostJamDescription, jobPageText);
                
                GUILayout.Space(20);
                
                GUILayout.BeginHorizontal();
                GUILayout.Space(Screen.width*0.75f-200);
                if(GUILayout.Button("<< back", continueButton, GUILayout.Width(100)))
                {
                    currentPage = WebPage.postJamJobs;
                }
                
                GUILayout.Space(15);
                
                if(GUILayout.Button("play", continueButton, GUILayout.Width(100)))
                {
                    playLevelsConsecutively = false;
                    // The laptop level's result is levelThreeInfo.
                    levelThreeInfo.levelBeaten = false;
                    Application.LoadLevel(postJamLaptopLevel);
                }
                GUILayout.EndHorizontal();
                
                GUILayout.EndArea();
                
                break;

            // Results page opened by Start after a level. What it shows depends on
            // playLevelsConsecutively and levelJustPlayed.
            case WebPage.resultsPage:

                warningHeaderHeight = 50;
                GUI.Box(new Rect(0,0,Screen.width,warningHeaderHeight), string.Empty, postingHeader);
                
                GUILayout.BeginArea(new Rect(warningHeaderHeight,10, Screen.width, Screen.height - 10));
                GUILayout.BeginHorizontal();
                
                if(GUILayout.Button("LL", postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                
                GUILayout.Label(" > ", postingHeaderText, GUILayout.ExpandWidth(false));
                
                if(GUILayout.Button(" " + nearbyLinks[currentNearbyLink].name, postingHeaderLink, GUILayout.ExpandWidth(false)))
                {
                    currentPage = WebPage.mainSite;
                }
                
                
                GUILayout.Label(" > rants & raves > Here's how you did", postingHeaderText, GUILayout.ExpandWidth(false));
                GUILayout.EndHorizontal();
                GUILayout.EndArea();
                
                GUILayout.BeginArea(new Rect(20, warningHeaderHeight + 10, Screen.width - 40, Screen.height - Screen.height/7f));
                
                GUILayout.Label("   Here's how you did (" + nearbyLinks[currentNearbyLink].name + ", LD)", jobPageHeader);
                
                GUILayout.Space(20);

                // In consecutive mode all three stored results are listed in run order, whichever
                // level finished last.
                if(playLevelsConsecutively)
                {
                    // Each entry resets the word to "didn't employ" and switches it only when that
                    // level found the ten-second solution.
                    string tenSecondSolutionWord = "didn't employ";
                    if(levelOneInfo.tenSecondSolutionFound) 
                        tenSecondSolutionWord = "employed";
                    GUILayout.Label("Painting a room:", jobPageTextBold);
                    GUILayout.Label("You finished the job in " + TimeString(levelOneInfo.timeTaken) + ".\nYou " + tenSecondSolutionWord + " a ten-second solution.", jobPageText);
                    GUILayout.Space(10);

                    tenSecondSolutionWord = "didn't employ";
                    if(levelTwoInfo.tenSecondSolutionFound) 
                        tenSecondSolutionWord = "employed";
                    GUILayout.Label("Mowing a lawn:", jobPageTextBold);
                    GUILayout.Label("You finished the job in " + TimeString(levelTwoInfo.timeTaken) + ".\nYou " + tenSecondSolutionWord + " a ten-second solution.", jobPageText);
                    GUILayout.Space(10);

                    tenSecondSolutionWord = "didn't employ";
                    if(levelThreeInfo.tenSecondSolutionFound) 
                        tenSecondSolutionWord = "employed";
                    GUILayout.Label("Fixing a jam-game:", jobPageTextBold);
                    GUILayout.Label("You finished the job in " + TimeString(levelThreeInfo.timeTaken) + ".\nYou " + tenSecondSolutionWord + " a ten-second solution.", jobPageText);
                    GUILayout.Space(20);
                }
                else
                {
                    string levelName = string.Empty;
                    float timeTaken = 0;
                    bool tenSecondSolutionFound = false;

                    // Maps the last played level to its heading and stored result.
                    switch(levelJustPlayed)
                    {
                    case 1:
                        levelName = "Painting a room:";
                        timeTaken = levelOneInfo.timeTaken;
                        tenSecondSolutionFound = levelOneInfo.tenSecondSolutionFound;
                        break;

                    case 2:
                        levelName = "Mowing a lawn:";
                        timeTaken = levelTwoInfo.timeTaken;
                        tenSecondSolutionFound = levelTwoInfo.tenSecondSolutionFound;
                        break;

                    case 3:
                        levelName = "Fixing a jam-game:";
                        timeTaken = levelThreeInfo.timeTaken;
                        tenSecondSolutionFound = levelThreeInfo.tenSecondSolutionFound;
                        break;

                    // Any other value leaves the empty heading, zero time and "didn't employ".
                    default:
                        break;
                    }

                    string tenSecondSolutionWord = "didn't employ";
                    if(tenSecondSolutionFound) 
                        tenSecondSolutionWord = "employed";

                    GUILayout.Label(levelName, jobPageTextBold);
                    GUILayout.Label("You finished the job in " + TimeString(timeTaken) + ".\nYou " + tenSecondSolutionWord + " a ten-second solution.\n", jobPageText);

                }
                
                GUILayout.BeginHorizontal();
                GUILayout.Space(Screen.width*0.75f-200);
                // Back returns to the post-jam list in both modes.
                if(GUILayout.Button("<< back", continueButton, GUILayout.Width(100)))
                {
                    currentPage = WebPage.postJamJobs;
                }
                
                GUILayout.Space(15);
                
                // Replay clears all three beaten flags, whichever mode is active.
                if(GUILayout.Button("replay", continueButton, GUILayout.Width(100)))
                {
                    levelOneInfo.levelBeaten = false;
                    levelTwoInfo.levelBeaten = false;
                    levelThreeInfo.levelBeaten = false;

                    if(playLevelsConsecutively)
                    {
                        // The three-in-a-row run starts again from its first level.
                        Application.LoadLevel(postJamPaintingLevel);
                    }
                    else
                    {
                        // Single-level replay loads levelJustPlayed as a build index, so 1, 2 and
                        // 3 must be the scene indices of those levels.
                        Application.LoadLevel(levelJustPlayed);
                    }
                }
                GUILayout.EndHorizontal();
                
                GUILayout.EndArea();

                break;

            // Static notice page with a sidebar link back to the main site.
            case WebPage.systemStatus:

                GUI.Box(new Rect(20, 40, Screen.width/5f+20, Screen.height-80), string.Empty, clLeftSideBar);

                GUILayout.BeginArea(new Rect(25, 40, Screen.width/5f+10, Screen.height-80));
                GUILayout.Space(20);
                if(GUILayout.Button("ludumlist", clLeftMainLink))
                {
                    currentPage = WebPage.mainSite;
                }
                GUILayout.EndArea();

                GUILayout.BeginArea(new Rect(Screen.width/5f+60, 40, Screen.width - Screen.width/5f-65, Screen.height));

                GUILayout.Space(20);
                GUILayout.Label("system status", jobPageHeader);
                GUILayout.Space(20);
                GUILayout.Box("current issues", jobsHeader);
                GUILayout.Space(10);
                GUILayout.Label("All the classifieds are down, with the exceptions of Jam and Post-Jam jobs. The situation is not likely to change in the near future. Sorry for any inconvenience this may cause.", postingTextArea);

                GUILayout.EndArea();
                break;

            // About page: draws creditsText line by line and overlays clickable buttons on link
            // names found in anchor markup.
            case WebPage.creditsPage:
                GUI.Box(new Rect(20, 40, Screen.width/5f+20, Screen.height-80), string.Empty, clLeftSideBar);

                GUILayout.BeginArea(new Rect(25, 40, Screen.width/5f+10, Screen.height-80));
                GUILayout.Space(20);
                if(GUILayout.Button("ludumlist", clLeftMainLink))
                {
                    currentPage = WebPage.mainSite;
                }
                GUILayout.EndArea();

                // Floored so the same whole-pixel width is used both for the area and for
                // measuring text height.
                float creditsWidth = Mathf.Floor(Screen.width-Screen.width/5f-65);

                GUILayout.BeginArea(new Rect(Screen.width/5f+60, 40, creditsWidth, Screen.height));

                GUILayout.Space(20);
                GUILayout.Label("about ludumlist", jobPageHeader);

                GUILayout.Space(20);

                GUILayout.Box("credits", jobsHeader);
                
                GUILayout.Space(10);

                // Height of one line in the credits style, found by measuring a single-line
                // sample; each link button gets this height.
                float textHeight = creditsTextStyle.CalcHeight(new GUIContent("Test`121234@!#$!@%^pQq`_"), creditsWidth);

                // One label per line, so each line's links can be placed relative to that label's
                // rect.
                string[] lines = creditsText.Split(new char[] {'\n'}); 

                foreach(string line in lines)
                {
                    // Strips the first anchor. If none is found, name is empty and the line is
                    // used as it is.
                    StripLinkReturnInfo firstInfo = stripNextLink(line);

                    string strippedString = line;
                        // Take the stripped text only when a link was found.
                        if(firstInfo.nextLink.name.Length > 0)
                        {
                            strippedString = firstInfo.strippedString;
                        }
                        
                        // Second pass on the already stripped text finds a second anchor on the
                        // same line, so up to two links per line become buttons.
                        StripLinkReturnInfo secondInfo = stripNextLink(strippedString);
                        if(secondInfo.nextLink.name.Length > 0)
                        {
                            strippedString = secondInfo.strippedString;
                        }
                        
                        // Label shows the text with the markup removed; the link buttons are drawn
                        // over it.
                        GUILayout.Label(strippedString, creditsTextStyle);
                        
                        // Rect of the label just drawn; it gives the y position for the link
                        // buttons on this line.
                        Rect textRect = GUILayoutUtility.GetLastRect();
                        
                        // Button for the first link, drawn only when that pass found an anchor.
                        if(firstInfo.nextLink.name.Length > 0)
                        {
                            Rect linkRect = textRect;
                            
                            // One line tall, so a label that wraps still gets a button only on its
                            // first line.
                            linkRect.height = textHeight;
                        // Text up to and including the first character of the link name. For "see
                        // site now" with the link "site" this is "see s".
                        string substring = strippedString.Substring(0, strippedString.IndexOf(firstInfo.nextLink.name) + 1);
                            // Width of that text minus the width of the name's first character
                            // gives the width of the text before the name ("see "); the style
                            // padding is in both sizes and cancels out.
                            Vector2 substringSize = (creditsTextStyle.CalcSize(new GUIContent(substring))-creditsTextStyle.CalcSize(new GUIContent(firstInfo.nextLink.name[0].ToString())));

                            // x is that width taken as an offset from the area's left edge.
                            linkRect.x = substringSize.x;

                          // Button exactly as wide as the name in the link style.
                          linkRect.width = creditsTextLink.CalcSize(new GUIContent(firstInfo.nextLink.name)).x;
                            
                            if(GUI.Button(linkRect, firstInfo.nextLink.name, creditsTextLink))
                            {
                                // Opens the URL taken from the anchor's href.
                                Application.OpenURL(firstInfo.nextLink.URL);
                            }
                        }
                        
                        // Second link, placed the same way against the fully stripped line.
                        if(secondInfo.nextLink.name.Length > 0)
                        {
                            Rect linkRect = textRect;
                            
                            linkRect.height = textHeight;

                      string substring = strippedString.Substring(0, strippedString.IndexOf(secondInfo.nextLink.name) + 1);
                           
                            Vector2 substringSize = (creditsTextStyle.CalcSize(new GUIContent(substring))-creditsTextStyle.CalcSize(new GUIContent(secondInfo.nextLink.name[0].ToString())));
                            
                            linkRect.x = substringSize.x;
  linkRect.width = creditsTextLink.CalcSize(new GUIContent(secondInfo.nextLink.name)).x;  
                            
                            if(GUI.Button(linkRect, secondInfo.nextLink.name, creditsTextLink))
                            {
                                Application.OpenURL(secondInfo.nextLink.URL);
                            }
                        }
                }

                GUILayout.EndArea();
                break;
        }
    }

    /// <summary>
    /// Removes the first anchor from input and returns the remaining text with the URL and link
    /// name. For 'see &lt;a href="x"&gt;site&lt;/a&gt; now' it gives "see site now", URL "x" and
    /// name "site". Input without the marker comes back unchanged with an empty name.
    /// </summary>
    StripLinkReturnInfo stripNextLink(string input)
    {
        StripLinkReturnInfo output = new StripLinkReturnInfo();
        output.nextLink = new InternetLink();

        string remaining = input;
        // Only the opening marker is checked; the rest of the markup is found with IndexOf below.
        if(remaining.Contains("<a href="))
        {
            // firstIndex is where the opening tag starts; secondIndex is the first
            // quote-and-bracket after it. In the example these are 4 and 14.
            int firstIndex = remaining.IndexOf("<a href=\"");
            int secondIndex = remaining.IndexOf("\">", firstIndex);

            // The URL starts 9 characters after the tag start, the length of the opening marker
            // with its quote: Substring(13, 14 - 4 - 9) gives "x".
            output.nextLink.URL = remaining.Substring(firstIndex+9, secondIndex - firstIndex - 9);

            // Moves secondIndex to the '>' so the removal below includes it.
            secondIndex++; 
            // Removes the whole opening tag: Remove(4, 15 - 4 + 1) deletes 12 characters, leaving
            // "see site</a> now".
            remaining = remaining.Remove(firstIndex, secondIndex-firstIndex+1);
        
            // The closing tag is searched for after the opening tag is gone, so its index is in
            // the shortened string (8 in the example).
            int indexOfCloseAnchor = remaining.IndexOf("</a>");
            // The name is everything between where the opening tag was and the closing tag:
            // Substring(4, 4) gives "site".
            output.nextLink.name = remaining.Substring(firstIndex, indexOfCloseAnchor - firstIndex);
            output.nextLink.stringStartIndex = firstIndex;
            output.nextLink.stringEndIndex = indexOfCloseAnchor;
            // Removes the 4-character closing tag, leaving "see site now".
            remaining = remaining.Remove(indexOfCloseAnchor, 4);
        }
        // Holds the input unchanged when no anchor was found.
        output.strippedString = remaining;
        return output;
    }
}
