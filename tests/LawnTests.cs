/*
 * Tests the lawn level, scene 2. By default Level puts the player at the mower seat, which seats
 * them on the mower. Grass is read from the active terrain's detail layers: layer 0 holds long
 * grass and layer 1 holds cut grass, and cutting moves cells from the first to the second. Two
 * endings are tested. Cutting all the grass leads to the no-fire phases, and driving into the tank
 * sets the grass on fire, which is the ten-second solution. Both run LevelTwo's timed phases until
 * scene 0 loads, and AssertPhases checks those timings frame by frame.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LawnTests
{
    static Game Level(bool ride = true)
    {
        Game game = Game.InLevel("Mow a lawn", 2);
        // A player placed at (0, 1, -21.6) ends up parented to Mower at the seat, as the first
        // test shows.
        if (ride)
            game.Run("move Player 0 1 -21.6");
        return game;
    }

    /// <summary>
    /// Matches whole names, so clones are counted under their "(Clone)" names.
    /// </summary>
    static int Count(string name) { return Engine.SceneObjects().Count(g => g.name == name); }

    static int Grass(int layer)
    {
        TerrainData data = Terrain.activeTerrain.terrainData;
        // Sums every cell of one layer over the full detail size. For example, the long grass at
        // the start sums to 4.
        return data.GetDetailLayer(0, 0, data.detailWidth, data.detailHeight, layer).Cast<int>().Sum();
    }

    /// <summary>Runs frame by frame and checks each phase change, and the scene load as "scene", against its time (a frame or so late).</summary>
    static void AssertPhases(Game game, LevelTwo level, float seconds, string expected)
    {
        var changes = new List<string>();
        // A change is logged at frame * 0.02 s whenever the phase differs from the last frame's or
        // scene 0 loads. Logging stops at the load.
        LevelTwo.endingPhase last = level.phase;
        for (int frame = 1; frame * 0.02f <= seconds; frame++)
        {
            bool loaded = game.Run("wait 0.02").Contains("scene: 0");
            if (loaded || level.phase != last)
                changes.Add((loaded ? "scene" : level.phase.ToString()) + "@" + frame * 0.02f);
            if (loaded)
                break;
            last = level.phase;
        }
        // Both lists start with "start@0", so the first real change is measured from when the
        // helper began.
        string[] want = ("start@0 " + expected).Split(' ');
        changes.Insert(0, "start@0");
        // Phase names must match in order, and the load counts as "scene".
        Assert.Equal(want.Select(w => w.Split('@')[0]), changes.Select(c => c.Split('@')[0]));
        for (int i = 1; i < want.Length; i++)
        {
            // Each gap between changes may run from 0.001 s early to 0.03 s late. For example,
            // with noText expected at 0.5 and seen at 0.52, the gap is off by 0.02, which passes.
            float wanted = float.Parse(want[i].Split('@')[1]) - float.Parse(want[i - 1].Split('@')[1]);
            Assert.InRange(float.Parse(changes[i].Split('@')[1]) - float.Parse(changes[i - 1].Split('@')[1]) - wanted, -0.001f, 0.03f);
        }
    }

    [Fact]
    public void WalkingIntoTheSeatHopsOn()
    {
        Game game = Level();
        // The seat puts the player at (0, 1.4, -20.3) under Mower. Riding also hides ClownNose,
        // limits mouse look, takes control from the motor and sets the riding layer.
        Assert.Contains("Player: position (0.00, 1.40, -20.30) scale (1.00, 1.00, 1.00) parent Mower", game.Run("show Player"));
        Assert.Contains("renderer off", game.Run("show ClownNose"));
        Assert.True(Game.Get<MouseLook>("Player").limitRotationX);
        Assert.False(Game.Get<CharacterMotor>("Player").canControl);
        Assert.Equal(RidingLawnmower.playerOnMowerLayer, GameObject.Find("Player").layer);
    }

    [Fact]
    public void DrivingTurnsTheWheelsAndMovesTheMower()
    {
        Game game = Level();
        // Vertical 1 puts 35 torque on all four wheels. Horizontal 0.5 steers only the front
        // wheels, by 22.5 degrees. The steering wheel turns 45 degrees and the front wheel models
        // 22.5, compared on the rotation's y to 4 places.
        game.Run("axis Vertical 1", "axis Horizontal 0.5", "wait 0.02");
        RidingLawnmower mower = Game.Get<RidingLawnmower>("Mower");
        foreach (WheelCollider wheel in new[] { mower.frontWheel1, mower.frontWheel2, mower.backWheel1, mower.backWheel2 })
            Assert.Equal(35f, wheel.motorTorque);
        Assert.Equal(22.5f, mower.frontWheel1.steerAngle);
        Assert.Equal(22.5f, mower.frontWheel2.steerAngle);
        Assert.Equal(0f, mower.backWheel1.steerAngle);
        Assert.Equal(Quaternion.Euler(new Vector3(0, 45, 0)).y, mower.steeringWheel.localRotation.y, 4);
        Assert.Equal(Quaternion.Euler(new Vector3(0, 22.5f, 0)).y, mower.frontWheelGraphics1.localRotation.y, 4);

        game.Run("wait 1");
        // After 1 s the mower has moved forward from its start and turned to the right.
        Assert.True(mower.transform.position.z > -20f);
        Assert.True(mower.transform.forward.x > 0.1f);
    }

    [Fact]
    public void SpeedIsCappedKeepingItsDirection()
    {
        Game game = Level();
        Rigidbody body = Game.Get<Rigidbody>("Mower");
        game.Run("axis Vertical 1");
        float fastest = 0;
        for (int i = 0; i < 150; i++)
        {
            game.Run("wait 0.02");
            fastest = System.Math.Max(fastest, body.velocity.magnitude);
        }
        // The cap comes in FixedUpdate, before one physics step adds the wheels' push (140 / 20 * 0.02).
        Assert.InRange(fastest, 8f, 8.15f);

        game.Run("axis Vertical 0");
        body.velocity = new Vector3(0, 0, 10);
        game.Run("wait 0.02");
        // With no throttle, 10 m/s set by hand is cut to 8 while staying along z.
        Assert.Equal(8f, body.velocity.magnitude, 3);
        Assert.Equal(1f, body.velocity.normalized.z, 3);
    }

    [Fact]
    public void TippedOverForTwoSecondsItIsSetBackUpright()
    {
        Game game = Level();
        Transform mower = GameObject.Find("Mower").transform;
        Quaternion tipped = Quaternion.Euler(new Vector3(0, 0, 70));
        mower.rotation = tipped;
        // Tipped for 1.5 s, then upright for one frame, then tipped again: at 1.9 s into the
        // second tilt it is still down at y 0.5. So the upright frame restarted the count.
        game.Run("wait 1.5");
        mower.rotation = Quaternion.identity;
        game.Run("wait 0.02");
        mower.rotation = tipped;
        game.Run("wait 1.9");
        Assert.Equal(0.5f, mower.position.y, 3);
        // 2.04 s into the tilt, the mower is lifted to y 3.5 and turned upright.
        game.Run("wait 0.14");
        Assert.Equal(3.5f, mower.position.y, 3);
        Assert.True(mower.up == Vector3.up);
    }

    [Fact]
    public void MowingAllTheLongGrassEndsTheLevel()
    {
        Game game = Level();
        // The terrain shows the cell sums for layers 0, 1 and 2: four long cells and no cut ones.
        Assert.Contains("grass 0: 4 grass 1: 0 grass 2: 0", game.Run("show Terrain"));
        game.Run("axis Vertical 1", "wait 3");
        // Three seconds of driving straight moves all four cells to cut grass.
        Assert.Contains("grass 0: 0 grass 1: 4 grass 2: 0", game.Run("show Terrain"));
        game.Run("axis Vertical 0", "wait 2.1");
        Assert.Contains("text: DONE!", game.Screen);
        Assert.Contains("camera: WinCamera", game.Screen);
        // When DONE! shows, the end fader is still clear.
        Assert.Equal(0f, Game.Get<Renderer>("EndFader").material.color.a);
        Assert.Contains("scene: 0", game.Run("wait 6"));
        Assert.Contains("label: Mowing a lawn:", game.Screen);
        Assert.Contains("You didn't employ a ten-second solution.", game.Screen);
    }

    [Fact]
    public void TheCheatCutsAllTheGrassAndEndsTheLevel()
    {
        Game game = Level(false);
        // The cheat is called on Deck without riding. One frame later all four cells are cut and
        // the no-fire ending has begun.
        Game.Get<LawnMower>("Deck").CutAllGrassCheat();
        game.Run("wait 0.02");
        Assert.Equal(0, Grass(0));
        Assert.Equal(4, Grass(1));
        Assert.Equal(LevelTwo.endingPhase.postActivationNoFire, Game.Get<LevelTwo>("LevelTwo").phase);
        Assert.Contains("scene: 0", game.Run("wait 8.1"));
        Assert.Contains("label: Mowing a lawn:", game.Screen);
    }

    [Fact]
    public void BladesMapToCellsAndTheFarEdgesAreLeftOut()
    {
        Game game = Level(false);
        TerrainData data = Terrain.activeTerrain.terrainData;
        game.Run("key Escape");
        int[,] longGrass = data.GetDetailLayer(0, 0, 64, 64, 0);
        // The detail layer is indexed [y, x], so this adds three long cells, two at the side edges
        // of row 32 and one on the last row, giving 7.
        longGrass[32, 0] = longGrass[32, 63] = longGrass[63, 40] = 1;
        data.SetDetailLayer(0, 0, 0, longGrass);
        // These edits are made on the menu, after leaving has restored the grass, so they carry
        // into the next play.
        game.Run("click play");
        Assert.Equal(7, Grass(0));

        // The blade at x -250 cuts one of the added cells.
        game.Run("move Blade1 -250 0.5 1");
        Assert.Equal(6, Grass(0));
        // None of these three moves cuts a long cell.
        game.Run("move Blade1 250 0.5 1", "move Blade1 250 0.5 -250", "move Blade1 1 0.5 250");
        Assert.Equal(6, Grass(0));
        // The moves to 249.9 cut the other two added cells, and layer 1 counts the three cut
        // cells.
        game.Run("move Blade1 70 0.5 249.9", "move Blade1 249.9 0.5 1");
        Assert.Equal(4, Grass(0));
        Assert.Equal(3, Grass(1));
    }

    [Fact]
    public void DrivingIntoTheTankStartsTheFireEnding()
    {
        Game game = Level();
        Assert.Equal(0, Count("Sparks1(Clone)") + Count("Sparks2(Clone)"));
        // Driving into the tank at (6, 0.5, -6) breaks the hose joint once and spawns a spark
        // where the mower hit.
        string run = game.Run("move Mower 6 0.5 -6", "axis Vertical 1", "wait 1.5", "axis Vertical 0");
        Assert.Single(Regex.Matches(run, "log: Joint broke!"));
        Assert.Null(GameObject.Find("Hose").GetComponent<Joint>());
        GameObject spark = Engine.SceneObjects().First(g => g.name.StartsWith("Sparks"));
        Assert.Equal(6f, spark.transform.position.x, 3);
        // Sending OnJointBreak again by hand leaves one puddle clone.
        GameObject.Find("Hose").SendMessage("OnJointBreak", 100f);
        Assert.Equal(1, Count("PropanePuddle(Clone)"));

        Assert.Single(Regex.Matches(run, "log: Kaboom!"));
        // The explosion is logged once, after the break.
        Assert.Matches("Joint broke!(.|\\n)*Kaboom!", run);
        float height = GameObject.Find("Blob1").transform.localScale.y;
        int particles = Count("FireParticles(Clone)");
        run = game.Run("wait 3");
        Assert.True(GameObject.Find("Blob1").transform.localScale.y > height);
        // Over 3 s the fire blob grows and two or three more fire particle clones appear.
        Assert.InRange(Count("FireParticles(Clone)"), particles + 2, particles + 3);
        Assert.Contains("text: Um....\\n", game.Screen);
        Assert.Contains("camera: WinCamera", game.Screen);

        run += game.Run("wait 9.5");
        // No second explosion comes during the longer wait, while the text runs out to the
        // ten-second line.
        Assert.DoesNotContain("Kaboom!", run);
        Assert.Contains("text: Um....\\nThat will get rid of the tall grass...\\nUh...\\nI should probably leave now.\\n\\n\\n\\nTEN-SECOND SOLUTION DISCOVERED!", game.Screen);
        Assert.Contains("scene: 0", game.Run("wait 6"));
        Assert.Contains("label: Mowing a lawn:", game.Screen);
        Assert.Contains("You employed a ten-second solution.", game.Screen);
    }

    [Fact]
    public void EndingPhasesRunInOrderOnBothPaths()
    {
        Game game = Level(false);
        LevelTwo level = Game.Get<LevelTwo>("LevelTwo");
        level.GrassCaughtFire();
        // On the fire path the phases come 2 s apart from 0.5 s and the load comes at 16.5 s. On
        // the cut path the first pause comes at 1 s, then steps of 2 s lead to the load at 8 s.
        AssertPhases(game, level, 17, "noText@0.5 umText@2.5 noGrassText@4.5 uhText@6.5 iShouldLeaveText@8.5 pause1@10.5 pause2@12.5 loadNext@14.5 scene@16.5");

        game = Level(false);
        level = Game.Get<LevelTwo>("LevelTwo");
        level.AllGrassCut();
        AssertPhases(game, level, 9, "noFirePause1@1 pause1@2 pause2@4 loadNext@6 scene@8");
    }

    [Fact]
    public void WhicheverEndingComesFirstDecides()
    {
        Game game = Level(false);
        LevelTwo level = Game.Get<LevelTwo>("LevelTwo");
        level.AllGrassCut();
        level.GrassCaughtFire();
        // Once cutting has chosen the ending, fire neither changes the phase nor sets the
        // ten-second flag.
        Assert.Equal(LevelTwo.endingPhase.postActivationNoFire, level.phase);
        Assert.False(Menu.levelTwoInfo.tenSecondSolutionFound);

        game = Level(false);
        level = Game.Get<LevelTwo>("LevelTwo");
        level.GrassCaughtFire();
        game.Run("wait 1");
        level.AllGrassCut();
        // The fire ending keeps its phase when all the grass is cut a second later.
        Assert.Equal(LevelTwo.endingPhase.noText, level.phase);
        Assert.True(Menu.levelTwoInfo.tenSecondSolutionFound);
    }

    [Fact]
    public void TheLevelFadesInAndTheGrassComesBackWhenLeftOrQuit()
    {
        Game game = Level(false);
        Fader fader = Game.Get<Fader>("PlayerFader");
        Assert.Equal(Fader.State.fadingIn, fader.state);
        // On the first frame the fader is fading in, almost opaque. Within 1 s it is idle and
        // clear.
        Assert.InRange(fader.renderer.material.color.a, 0.9f, 0.99f);
        game.Run("wait 1");
        Assert.Equal(Fader.State.idle, fader.state);
        Assert.Equal(0f, fader.renderer.material.color.a);

        TerrainData data = Terrain.activeTerrain.terrainData;
        // Clearing the long grass and then leaving with Escape brings the 4 cells back.
        data.SetDetailLayer(0, 0, 0, new int[64, 64]);
        game.Run("key Escape");
        Assert.Equal(4, data.GetDetailLayer(0, 0, 64, 64, 0).Cast<int>().Sum());

        game.Run("click play");
        Game.Get<LawnMower>("Deck").CutAllGrassCheat();
        // Quitting after the cheat also restores the long grass and empties the cut layer.
        Application.Quit();
        Assert.Equal(4, data.GetDetailLayer(0, 0, 64, 64, 0).Cast<int>().Sum());
        Assert.Equal(0, data.GetDetailLayer(0, 0, 64, 64, 1).Cast<int>().Sum());
    }
}
