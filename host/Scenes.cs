// The five scenes of the build settings, built in code: just the objects that the scripts look up
// or bind, named for the host's commands, with the Inspector values the scripts need. No art:
// renderers and textures are blank.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Matches the number of cases in Build. Engine.SceneCount is set from it, so
    /// Application.LoadLevel refuses any index from 5 up.
    /// </summary>
    public const int Count = 5;
    /// <summary>
    /// Layer 8 is the one PlayerJamVersion's raycast mask (1 &lt;&lt; 8) hits; objects on any other
    /// layer cannot be highlighted by that raycast.
    /// </summary>
    public const int Grabbable = 8;

    /// <summary>The lawn's terrain asset, made once so that it outlives the scene, as an asset does.</summary>
    static TerrainData lawn;

    /// <summary>
    /// Called from Engine.LoadScene while Awake calls are held back, so every component added here
    /// wakes only after the whole scene exists and can look up its siblings. An index outside 0 to
    /// 4 builds an empty scene.
    /// </summary>
    public static void Build(int scene)
    {
        switch (scene)
        {
            case 0: BuildMenu(); break;
            case 1: BuildPainting(); break;
            case 2: BuildLawn(); break;
            case 3: BuildLaptop(); break;
            case 4: BuildJamPainting(); break;
        }
    }

    static void BuildMenu()
    {
        // View tags only an object named "Main Camera" as MainCamera, which is the camera
        // Camera.main returns.
        View("Main Camera", 0, 1, -10, null);
        Menu menu = Obj("Menu", 0, 0, 0).AddComponent<Menu>();
        foreach (string city in new[] { "tensecondsville", "minuteburg", "hourton", "daybrook" })
            menu.nearbyLinks.Add(new Menu.Link { name = city });
        menu.nearbyLinkVisited.name = "visited";
        menu.nearbyLinkCurrent.name = "current";
        menu.jamGamesDescription = "Need three odd-jobs done today. Paint the room first.";
        menu.postJamGamesDescription = "Three odd-jobs, one after the other: paint, mow, fix.";
        menu.warningTextBeforeStar = "These jobs were posted after the jam.";
        // Each warning extends the one before it, so warningText ends up with all three lines.
        menu.warningTextBeforeJamButton = menu.warningTextBeforeStar + "\nFor the jam version, go back to the jam jobs.";
        menu.warningText = menu.warningTextBeforeJamButton + "\nPlay at your own risk.";
        menu.paintPostJamDescription = "My room needs a new coat of paint. Brush and paint provided.";
        menu.lawnMowingDescription = "My lawn is too long. Use the riding mower.";
        menu.laptopPostJamDescription = "My jam game won't compile. Please fix the errors.";
        menu.creditsText = "Made for a game jam.\nCode by <a href=\"http://code.example/\">Ana</a> and <a href=\"http://art.example/\">Ben</a>\nMusic by <a href=\"http://music.example/\">Cy</a>\nThanks for playing!";
        menu.star = new Texture2D();
    }

    static void BuildPainting()
    {
        // The rig's Main Camera is a child of the player, so Camera.main moves with it.
        PlayerRig(0, 1, 0);
        Obj("LevelOne", 0, 0, 0).AddComponent<LevelOne>().doneText = DoneText("DONE!");
        Box(Obj("Paint", 3, 0.5f, 3), 1, 1, 1, true).gameObject.AddComponent<Paint>();
        GameObject brush = Body("Brush", 0, 1, 2, 0.3f, 0.3f, 0.6f);
        brush.AddComponent<Thing>();
        // Gives the brush a hidden trigger tip, 0.3 in front of the brush, that carries the paint.
        BrushPaint(brush);
        PaintOnBrush[] walls = Walls();
        GameObject lamp = Obj("Lamp", 0, 2.5f, 4.5f);
        lamp.AddComponent<Renderer>();
        lamp.AddComponent<Light>();
        PaintedLight painted = lamp.AddComponent<PaintedLight>();
        // The lamp follows the middle wall: Walls returns Wall1 to Wall3 in order, so index 1 is
        // Wall2 at x 0.
        painted.myPaint = walls[1];
        painted.normalRenderer = lamp.GetComponent<Renderer>();
        GameObject grenade = Body("Grenade", -2, 1, 2, 0.3f, 0.3f, 0.3f);
        grenade.tag = "grenade";
        // The grenade is a Thing flagged as a grenade, so the rig's Player can hold it;
        // Handgrenade primes only while it is the player's selected thing.
        grenade.AddComponent<Thing>().isGrenade = true;
        grenade.AddComponent<Handgrenade>();
    }

    static void BuildLawn()
    {
        // Built on the first load of this scene only, so later loads reuse the same grass grid.
        if (lawn == null)
        {
            lawn = new TerrainData(64, 64, 3);
            // A 64 by 64 grid of detail values, row first: the loops set rows 30 and 31, columns
            // 31 and 32 to 1, four long-grass cells near the centre, on layer 0 only.
            int[,] longGrass = new int[64, 64];
            for (int z = 30; z <= 31; z++)
                for (int x = 31; x <= 32; x++)
                    longGrass[z, x] = 1;
            lawn.SetDetailLayer(0, 0, 0, longGrass);
        }
        // The player stands at z -30, ten units behind the mower at z -20.
        PlayerRig(0, 1, -30);
        GameObject terrain = Obj("Terrain", 0, 0, 0);
        terrain.tag = "terrain";
        terrain.AddComponent<Terrain>().terrainData = lawn;
        terrain.AddComponent<TerrainFixer>();

        GameObject mower = Obj("Mower", 0, 0.5f, -20);
        // With a size y of 0.6 and a center y of 0.3, the box runs from the mower's origin up to
        // 0.6 instead of sinking halfway below it.
        mower.AddComponent<Rigidbody>().mass = 20;
        mower.AddComponent<BoxCollider>().size = new Vector3(1.2f, 0.6f, 2);
        mower.GetComponent<BoxCollider>().center = new Vector3(0, 0.3f, 0);
        RidingLawnmower riding = mower.AddComponent<RidingLawnmower>();
        // The wheels sit at x plus or minus 0.6 and z plus or minus 0.8. Each one gets an empty
        // "Graphics" child through Wheel.
        riding.frontWheel1 = Wheel("WheelFL", -0.6f, 0.8f, mower);
        riding.frontWheel2 = Wheel("WheelFR", 0.6f, 0.8f, mower);
        riding.backWheel1 = Wheel("WheelBL", -0.6f, -0.8f, mower);
        riding.backWheel2 = Wheel("WheelBR", 0.6f, -0.8f, mower);
        riding.steeringWheel = Obj("SteeringWheel", 0, 0.8f, 0.3f, mower.transform).transform;
        riding.maxSteeringWheelAngle = 90;
        riding.playerSeatPos = Obj("Seat", 0, 0.9f, -0.3f, mower.transform).transform;
        // A trigger behind the mower, at local z -1.2, where the player walks up to the seat.
        Box(Obj("SeatTrigger", 0, 1, -1.2f, mower.transform), 1, 1, 0.6f, true).gameObject.AddComponent<RidingMowerTrigger>();
        // Blade1 and Blade2 are children of the deck. Blade3 sits under SisterBlades, a separate
        // child of the mower, so turning the deck does not move it.
        LawnMower deck = Obj("Deck", 0, 0, 0.3f, mower.transform).AddComponent<LawnMower>();
        Obj("Blade1", -1, 0, 0, deck.transform);
        Obj("Blade2", 1, 0, 0, deck.transform);
        deck.sisterBlades = Obj("SisterBlades", 0, 0, 0.3f, mower.transform).transform;
        Obj("Blade3", 0, 0, 0, deck.sisterBlades);

        LevelTwo level = Obj("LevelTwo", 0, 0, 0).AddComponent<LevelTwo>();
        // The level and the deck share one done text, so either of them can show it.
        level.doneText = deck.doneText = DoneText("DONE!");
        level.winCam = View("WinCamera", 0, 10, -10, null).GetComponent<Camera>();
        // Disabled so it is left out of the screen's camera list until it is switched on.
        level.winCam.enabled = false;
        level.winAnim = level.winCam.gameObject.AddComponent<Animation>();
        level.winAnim.clip = new AnimationClip { name = "WinFlyby", length = 12 };
        // Relies on PlayerRig having run above: Camera.main here is the rig's camera, so the
        // player fader hangs in front of the player's view.
        level.playerCameraFader = MakeFader("PlayerFader", Camera.main.transform);
        level.endCameraFader = MakeFader("EndFader", Obj("EndFaderHolder", 0, 10, -9).transform);

        // Each Prefab call builds its tree outside the scene, so prefabs neither run nor show
        // until they are cloned.
        Transform particles = Prefab("FireParticles", g => g.AddComponent<ParticleSystem>());
        // The pool's name must equal the spawner's poolName. The pool registers itself in Awake,
        // which this scene holds back until the build ends.
        Obj("Particles", 0, 0, 0).AddComponent<SpawnPool>().poolName = "Particles";
        Transform fire = Prefab("Fire", g =>
        {
            ReallySimpleParticleSpawner spawner = g.AddComponent<ReallySimpleParticleSpawner>();
            spawner.poolName = "Particles";
            // This points at a component outside the Fire tree. Clone redirects only references
            // into the copied tree, so each cloned Fire still spawns from this one FireParticles
            // prefab.
            spawner.prefab = particles.GetComponent<ParticleSystem>();
        });
        Transform puddle = Prefab("PropanePuddle", g =>
        {
            // The position is stored in the prefab, and Clone places each copy's root at it.
            g.transform.position = new Vector3(6, 0.05f, -1);
            g.AddComponent<PropanePuddle>().firePrefab = fire;
            Box(g, 3, 0.1f, 3, true);
            g.AddComponent<Animation>().clip = new AnimationClip { name = "PuddleGrow", length = 2 };
            GameObject blobs = Obj("PuddleMesh", 0, 0, 0, g.transform);
            // Flattened to 0.07 in y, so the two blobs lie on the ground like a thin spill.
            Obj("Blob1", -0.5f, 0, 0, blobs.transform).transform.localScale = new Vector3(1, 0.07f, 1);
            Obj("Blob2", 0.5f, 0, 0, blobs.transform).transform.localScale = new Vector3(1, 0.07f, 1);
        });
        // At x 6, with the hose 0.6 to its side at x 6.6, both at the tank's height.
        GameObject tank = Body("PropaneTank", 6, 0.8f, 0, 1, 1, 1);
        tank.GetComponent<Rigidbody>().mass = 5;
        PropaneTank propane = tank.AddComponent<PropaneTank>();
        // Both sparks prefabs come from the same Sparks builder and differ only in name.
        propane.sparksOne = Prefab("Sparks1", Sparks);
        propane.sparksTwo = Prefab("Sparks2", Sparks);
        GameObject hose = Body("Hose", 6.6f, 0.8f, 0, 0.5f, 0.2f, 0.2f);
        hose.tag = "hose";
        // The hose is kinematic and held to the tank's body by a joint that can break under a
        // force of 50.
        hose.GetComponent<Rigidbody>().isKinematic = true;
        Joint joint = hose.AddComponent<Joint>();
        joint.connectedBody = tank.GetComponent<Rigidbody>();
        joint.breakForce = 50;
        hose.AddComponent<PropaneHose>().propanePuddlePrefab = puddle;
    }

    static void BuildLaptop()
    {
        PlayerRig(0, 1, 0);
        GameObject laptopObject = Obj("Laptop", 0, 1, 2);
        // Set on layer 8 directly rather than through Body, so the laptop has a solid box but no
        // Rigidbody.
        laptopObject.layer = Grabbable;
        Box(laptopObject, 1, 0.1f, 0.8f);
        laptopObject.AddComponent<Thing>().isLaptop = true;
        // The bag fills itself in its Start, which must come before the laptop's first draw from it.
        laptopObject.AddComponent<ShuffleBag>();
        Laptop laptop = laptopObject.AddComponent<Laptop>();
        // A child of the laptop and disabled, so it is not listed on the screen until it is
        // switched on.
        laptop.laptopCamera = View("LaptopCamera", 0, 0.6f, -0.5f, laptopObject.transform).GetComponent<Camera>();
        laptop.laptopCamera.enabled = false;
        laptop.screen = Obj("Screen", 0, 0.3f, 0.4f, laptopObject.transform).transform;
        laptop.screen.gameObject.AddComponent<Renderer>();
        laptop.winTexture = new Texture2D { name = "NoErrors" };
        laptop.windowsLikeSkin = new GUISkin();
        laptop.doneText = DoneText("I don't see any errors.");
        // Each row holds a query, its correct answer and its wrong answer, in that order.
        string[,] questions =
        {
            { "Which symbol ends a statement?", ";", ":" },
            { "What does a for loop do?", "repeats", "returns" },
            { "Which type holds text?", "string", "bool" },
            { "What is 2 + 2?", "4", "22" },
        };
        for (int i = 0; i < questions.GetLength(0); i++)
            laptop.questionList.Add(new Laptop.CompilerQuestion { query = questions[i, 0], correctAnswer = questions[i, 1], wrongAnswer = questions[i, 2] });
        foreach (float x in new[] { -0.3f, 0.3f })
        {
            // x -0.3 gives Error1 and x 0.3 gives Error2, side by side as children of the screen.
            GameObject error = Obj(x < 0 ? "Error1" : "Error2", x, 0, 0, laptop.screen);
            Box(error, 0.2f, 0.2f, 0.05f, true);
            error.AddComponent<Renderer>().enabled = false;
            // Both errors need paint to win and start with their renderers hidden.
            error.AddComponent<PaintOnBrush>().needsPaintForWin = true;
        }

        GameObject bottle = Body("Bottle", 1.5f, 1, 2, 0.3f, 0.5f, 0.3f);
        bottle.tag = "bottle";
        bottle.AddComponent<Thing>().isWhiteOut = true;
        WhiteOutBottle whiteOut = bottle.AddComponent<WhiteOutBottle>();
        GameObject applicator = Body("Applicator", 0, 0.3f, 0, 0.1f, 0.2f, 0.1f, bottle.transform);
        // Body put the applicator on layer 8; resetting it to 0 keeps the grab raycast from
        // hitting it, so the raycast finds the bottle instead.
        applicator.layer = 0;
        applicator.AddComponent<Thing>();
        GameObject tip = Obj("Tip", 0, -0.1f, 0, applicator.transform);
        tip.AddComponent<Renderer>();
        Box(tip, 0.1f, 0.1f, 0.1f, true);
        tip.AddComponent<PaintOnBrush>();
        whiteOut.applicator = applicator.transform;
        // The bottle and the tip refer to each other: the bottle holds the applicator and its
        // WhiteOutApplicator, and the applicator points back at the bottle.
        whiteOut.whiteOutApplicator = tip.AddComponent<WhiteOutApplicator>();
        whiteOut.whiteOutApplicator.bottle = bottle.transform;
    }

    static void BuildJamPainting()
    {
        // The jam player is a bare object with no Rigidbody, collider, motor or mouse look, only
        // the camera at eye height 0.7.
        GameObject player = Obj("Player", 0, 1, 0);
        player.AddComponent<PlayerJamVersion>();
        View("Main Camera", 0, 0.7f, 0, player.transform);
        Obj("LevelOne", 0, 0, 0).AddComponent<LevelOne>().doneText = DoneText("DONE!");
        Box(Obj("Paint", 3, 0.5f, 3), 1, 1, 1, true).gameObject.AddComponent<Paint>();
        GameObject brush = Body("Brush", 0, 1, 2, 0.3f, 0.3f, 0.6f);
        brush.AddComponent<ThingJamVersion>();
        brush.AddComponent<PaintBrush>();
        BrushPaint(brush);
        // The walls' array is not used, because this scene has no lamp to tie to a wall.
        Walls();
        GameObject laptop = Obj("Laptop", -2, 1, 2);
        laptop.layer = Grabbable;
        Box(laptop, 1, 0.1f, 0.8f);
        laptop.AddComponent<ThingJamVersion>().isLaptop = true;
    }

    static Player PlayerRig(float x, float y, float z)
    {
        GameObject root = Obj("Player", x, y, z);
        // A kinematic body under the player's box, so the rig is moved by setting its position
        // rather than by physics.
        root.AddComponent<Rigidbody>().isKinematic = true;
        Box(root, 0.8f, 1.8f, 0.8f);
        CharacterMotor motor = root.AddComponent<CharacterMotor>();
        // Two MouseLooks: the one on the root is kept as mouseLookX, and the one on the camera as
        // mouseLookY.
        MouseLook lookX = root.AddComponent<MouseLook>();
        Player player = root.AddComponent<Player>();
        player.motor = motor;
        player.mouseLookX = lookX;
        player.mouseLookY = View("Main Camera", 0, 0.7f, 0, root.transform).AddComponent<MouseLook>();
        player.clownNose = Obj("ClownNose", 0, 0.7f, 0.3f, root.transform).transform;
        player.clownNose.gameObject.AddComponent<Renderer>();
        return player;
    }

    static GameObject Obj(string name, float x, float y, float z, Transform parent = null)
    {
        var g = new GameObject(name);
        // The parent is set before localPosition, so the coordinates are relative to the parent; a
        // null parent makes them world coordinates.
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject View(string name, float x, float y, float z, Transform parent)
    {
        GameObject g = Obj(name, x, y, z, parent);
        // Only the name "Main Camera" gets the MainCamera tag; every other view is Untagged.
        g.tag = name == "Main Camera" ? "MainCamera" : "Untagged";
        g.AddComponent<Camera>();
        return g;
    }

    static BoxCollider Box(GameObject g, float sx, float sy, float sz, bool trigger = false)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(sx, sy, sz);
        // Solid by default; callers pass true for boxes that should only detect overlaps.
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A grabbable thing's body: on layer 8, with a Rigidbody and a box collider.</summary>
    static GameObject Body(string name, float x, float y, float z, float sx, float sy, float sz, Transform parent = null)
    {
        GameObject g = Obj(name, x, y, z, parent);
        g.layer = Grabbable;
        g.AddComponent<Rigidbody>();
        Box(g, sx, sy, sz);
        return g;
    }

    static void BrushPaint(GameObject brush)
    {
        GameObject paint = Obj("BrushPaint", 0, 0, 0.3f, brush.transform);
        // The paint starts hidden.
        paint.AddComponent<Renderer>().enabled = false;
        Box(paint, 0.3f, 0.3f, 0.3f, true);
        paint.AddComponent<PaintOnBrush>();
    }

    static PaintOnBrush[] Walls()
    {
        var walls = new List<PaintOnBrush>();
        for (int i = 0; i < 3; i++)
        {
            // Wall x runs -2, 0, 2 for i = 0, 1, 2, all at height 1.5 and z 5, each as a hidden
            // trigger that needs paint to win.
            GameObject wall = Obj("Wall" + (i + 1), -2 + 2 * i, 1.5f, 5);
            wall.AddComponent<Renderer>().enabled = false;
            Box(wall, 1.5f, 1.5f, 0.2f, true);
            PaintOnBrush paint = wall.AddComponent<PaintOnBrush>();
            paint.needsPaintForWin = true;
            walls.Add(paint);
        }
        return walls.ToArray();
    }

    /// <summary>A level's done text, hidden, with its TextBackGround shadow.</summary>
    static GUIText DoneText(string text)
    {
        // Placed at 0.5, 0.5; the shadow uses the same x and y with z -1.
        GUIText done = Obj("DoneText", 0.5f, 0.5f, 0).AddComponent<GUIText>();
        done.text = text;
        done.enabled = false;
        GameObject shadow = Obj("DoneTextShadow", 0.5f, 0.5f, -1);
        shadow.AddComponent<GUIText>().enabled = false;
        shadow.AddComponent<TextBackGround>().foreground = done;
        return done;
    }

    static WheelCollider Wheel(string name, float x, float z, GameObject mower)
    {
        GameObject wheel = Obj(name, x, 0, z, mower.transform);
        // Each wheel gets an empty child named after it, such as "WheelFLGraphics".
        Obj(name + "Graphics", 0, 0, 0, wheel.transform);
        return wheel.AddComponent<WheelCollider>();
    }

    static Fader MakeFader(string name, Transform parent)
    {
        // A quad 0.5 in front of its parent, with a Renderer whose material colour Fader fades.
        GameObject g = Obj(name, 0, 0, 0.5f, parent);
        g.AddComponent<Renderer>();
        return g.AddComponent<Fader>();
    }

    /// <summary>Falling sparks: a small trigger under a Rigidbody, so they set off what they land in.</summary>
    static void Sparks(GameObject g)
    {
        // Starts falling at 4 units per second, as a trigger box that can set off what it lands
        // in.
        g.AddComponent<Rigidbody>().velocity = new Vector3(0, -4, 0);
        Box(g, 0.2f, 0.2f, 0.2f, true);
    }

    static Transform Prefab(string name, System.Action<GameObject> build)
    {
        // Engine.Prefab takes every object made in the lambda out of the scene and returns the
        // root transform as the prefab to clone.
        return Engine.Prefab(() =>
        {
            GameObject g = Obj(name, 0, 0, 0);
            build(g);
            return g.transform;
        });
    }
}
