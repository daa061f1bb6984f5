/*
 * Drives the scenes frame by frame through Engine.Frame and checks the game's rules by what they
 * leave behind: object fields, ScoreManager's static counts, the scene name, and the sound and
 * error lines printed to the console. Engine, Time, Application and ScoreManager keep their state
 * in statics, so the constructor resets them before each test and parallel runs are turned off for
 * the assembly. Most tests begin by loading a scene, which clears the object, invoke and coroutine
 * lists left by the test before.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly StringWriter output = new();

    /// <summary>
    /// xUnit makes a new instance for each test, so these resets run before every test; hydrogen
    /// starts at 100, the base of the counts asserted below.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
        Time.time = 0;
        ScoreManager.HydrogenCount = 100;
        ScoreManager.SavedCats = 0;
        Application.hasQuit = false;
        // Captures every Console line, including those from AudioSource.Play and Debug.LogError,
        // for Played and the error check.
        Console.SetOut(output);
    }

    static void Run(int frames, params KeyCode[] keys)
    {
        for (; frames > 0; frames--) Engine.Frame(keys);
    }

    static GameObject Find(string name) => Engine.objects.First(o => o.name == name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static GameObject Player => Find("Player");
    static Rigidbody2D Body => Get<Rigidbody2D>("Player");

    bool Played(string sound) => output.ToString().Contains("sound: " + sound + "\n");

    /// <summary>
    /// Physics skips inactive objects, so without the terrain the player can fall without touching
    /// it and ending the run.
    /// </summary>
    static void Level1WithoutGround()
    {
        Engine.Load("Level1");
        Find("Terrain").SetActive(false);
    }

    [Fact]
    public void AnyKeyOnTheStartScreenLoadsLevel1()
    {
        Engine.Load("Start");
        Run(5);
        Assert.Equal("Start", Engine.scene);
        // Space is held in this frame but not in the last, so it counts as a fresh press.
        Run(1, KeyCode.Space);
        Assert.Equal("Level1", Engine.scene);
    }

    [Fact]
    public void QQuitsFromTheStartAndEndingScreens()
    {
        Engine.Load("Start");
        Run(1, KeyCode.Q);
        Assert.True(Application.hasQuit);

        Application.hasQuit = false;
        Engine.Load("Ending");
        Run(1, KeyCode.Q);
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void SpaceTurnsOnTheTip()
    {
        Engine.Load("Level1");
        Run(2);
        Assert.False(Find("Tip").activeSelf);
        Run(1, KeyCode.Space);
        Assert.True(Find("Tip").activeSelf);
    }

    [Fact]
    public void ThePlayerRunsRightEverFasterUpToMaxMoveSpeed()
    {
        Level1WithoutGround();
        Run(1);
        // The expected speeds fit a rise of 0.002 per frame from 1: 1.002 after one frame, 1 + 500
        // × 0.002 = 2.0 after 500, and the cap of 5 well before 2500 frames.
        Assert.Equal(1.002, Body.velocity.x, 3);
        Run(499);
        Assert.Equal(2.0, Body.velocity.x, 2);
        Run(2000);
        Assert.Equal(5f, Body.velocity.x);
    }

    [Fact]
    public void FlyingCostsHydrogenAndLastsWhileSpaceIsHeldUpToMaxFlyDuration()
    {
        Level1WithoutGround();
        Run(10);
        // A fresh Space press is expected to cost 5 hydrogen, switch gravity off and push the
        // player upward.
        Run(1, KeyCode.Space);
        Assert.Equal(95, ScoreManager.HydrogenCount);
        Assert.True(Played("Fly"));
        Assert.Equal(0, Body.gravityScale);
        Assert.True(Body.velocity.y > 0);
        Run(20, KeyCode.Space);
        // Letting Space go is expected to bring gravityScale back to 2, and pressing again at once
        // neither flies nor costs hydrogen.
        Run(1);
        Assert.Equal(2, Body.gravityScale);
        Run(1, KeyCode.Space);
        Assert.Equal(95, ScoreManager.HydrogenCount);

        Run(20);
        // Held for 60 frames, a flight costs 5 only once and gravity is back to 2 before Space is
        // released; with 4 hydrogen, below that cost, Space does nothing.
        Run(60, KeyCode.Space);
        Assert.Equal(90, ScoreManager.HydrogenCount);
        Assert.Equal(2, Body.gravityScale);
        Assert.True(Body.velocity.y < 7);

        Run(40);
        ScoreManager.HydrogenCount = 4;
        Run(1, KeyCode.Space);
        Assert.Equal(4, ScoreManager.HydrogenCount);
        Assert.True(Body.velocity.y < 0);
    }

    [Fact]
    public void DashCostsHydrogenAndWaitsForItsCooldown()
    {
        Level1WithoutGround();
        var bar = Get<Image>("Dash");
        Run(1);
        Run(1, KeyCode.RightArrow);
        Assert.Equal(90, ScoreManager.HydrogenCount);
        Assert.True(Played("Dash"));
        // A dash costs 10 and sets x velocity to 30; the bar then refills by 0.02 per frame, 0.02
        // after one frame and 0.52 after 26, so it is full after 50, when a held RightArrow dashes
        // again.
        Assert.Equal(30f, Body.velocity.x);
        Run(1);
        Assert.Equal(0.02, bar.fillAmount, 3);
        Run(25, KeyCode.RightArrow);
        Assert.Equal(0.52, bar.fillAmount, 3);
        Assert.Equal(90, ScoreManager.HydrogenCount);
        Run(25, KeyCode.RightArrow);
        Assert.Equal(80, ScoreManager.HydrogenCount);

        ScoreManager.HydrogenCount = 9;
        Run(60, KeyCode.RightArrow);
        Assert.Equal(9, ScoreManager.HydrogenCount);
    }

    [Fact]
    public void ABottleGivesThePlayerHydrogenAndGoesTwoSecondsLater()
    {
        Level1WithoutGround();
        ScoreManager.HydrogenCount = 90;
        var bottle = Scenes.Bottle(0, 0).gameObject;
        // The crate has a Rigidbody2D, so Physics does test it against the second bottle; that
        // bottle staying whole shows that only the player takes a bottle.
        Scenes.Place("Crate", 50, 0).AddComponent<Rigidbody2D>();
        var left = Scenes.Bottle(50, 0).gameObject;
        Run(2);
        Assert.Equal(100, ScoreManager.HydrogenCount);
        Assert.True(Played("Bottle"));
        Assert.False(bottle.GetComponent<SpriteRenderer>().enabled || bottle.GetComponent<Collider2D>().enabled);
        Assert.True(left.GetComponent<SpriteRenderer>().enabled && left.GetComponent<Collider2D>().enabled);
        // At 0.02 s a frame, a bottle taken in frame 1 goes two seconds later, near frame 101, so
        // it is still there after 92 frames and gone after 102.
        Run(90);
        Assert.Contains(bottle, Engine.objects);
        Run(10);
        Assert.DoesNotContain(bottle, Engine.objects);
    }

    [Fact]
    public void ACatTouchedIsCountedAndGoes()
    {
        Level1WithoutGround();
        var cat = Scenes.Cat(0, 0).gameObject;
        Run(2);
        Assert.Equal("Cats Saved:1", Get<TMP_Text>("Cats").text);
        Assert.True(Played("Cat"));
        Assert.False(cat.GetComponent<SpriteRenderer>().enabled || cat.GetComponent<Collider2D>().enabled);
        Run(100);
        Assert.DoesNotContain(cat, Engine.objects);
    }

    [Fact]
    public void ABuildingKnocksThePlayerBackUnlessDashing()
    {
        Level1WithoutGround();
        var building = Find("Building");
        var sprite = Player.GetComponent<SpriteRenderer>();
        var colour = sprite.material.color;
        // Moving the building onto the player makes the pair overlap in the next Physics pass; the
        // knock is expected to cost 20 hydrogen and send the player back at -15.
        building.transform.position = Player.transform.position;
        Run(1);
        Assert.Equal(-15f, Body.velocity.x);
        Assert.Equal(80, ScoreManager.HydrogenCount);
        Assert.True(Played("Hit"));
        Assert.False(sprite.enabled);
        Assert.Equal(Color.red, sprite.material.color);
        Run(15);
        // The player has moved off the building, so this is a fresh enter; no charge shows a guard
        // time after a hit.
        building.transform.position = Player.transform.position;
        Run(1);
        Assert.Equal(80, ScoreManager.HydrogenCount);
        Run(45);
        Assert.True(sprite.enabled);
        Assert.Equal(colour, sprite.material.color);

        building.transform.position = Player.transform.position;
        // Hitting the building while dashing costs only the dash's 10 and keeps the dash speed.
        Run(1, KeyCode.RightArrow);
        Assert.Equal(70, ScoreManager.HydrogenCount);
        Assert.Equal(30f, Body.velocity.x);
    }

    [Fact]
    public void TheRunEndsOnTheTerrainOrPastX650WithTheCatsSaved()
    {
        Engine.Load("Level1");
        ScoreManager.SavedCats = 2;
        // With the terrain active, the 1×1 player overlaps it once y drops below -4.5, and that
        // ends the run within these 40 frames.
        Run(40);
        Assert.Equal("Ending", Engine.scene);
        // The Ending scene is built at the end of the frame, and its score script needs one more
        // frame to fill in the text.
        Run(1);
        Assert.Equal("Cats Saved:2\n Well Done!", Get<TMP_Text>("Cats").text);
        Assert.True(Played("Ending music"));

        Level1WithoutGround();
        Player.transform.position = new Vector3(651, 0, 0);
        Run(1);
        Assert.Equal("Ending", Engine.scene);
    }

    [Fact]
    public void TheHudShowsHydrogenHeldAt100AndTheCatsSaved()
    {
        Engine.Load("Level1");
        ScoreManager.HydrogenCount = 150;
        ScoreManager.SavedCats = 3;
        Run(1);
        Assert.Equal(100, ScoreManager.HydrogenCount);
        Assert.Equal("Cats Saved:3", Get<TMP_Text>("Cats").text);
        ScoreManager.HydrogenCount = 40;
        Run(1);
        Assert.Equal(0.4, Get<Image>("Hydrogen").fillAmount, 3);
    }

    [Fact]
    public void TheCameraFollowsThePlayerXOrStaysWithoutAPlayer()
    {
        Engine.Load("Level1");
        var camera = Find("Main Camera").transform;
        Run(30);
        float x = Player.transform.position.x;
        // Any camera method Engine calls runs before Physics moves the player, so after one frame
        // the camera holds the x the player had before it.
        Run(1);
        Assert.Equal(x, camera.position.x);
        Assert.Equal((0f, -10f), (camera.position.y, camera.position.z));

        Engine.Load("Start");
        // The Start scene has no Player-tagged object, so the lone camera is expected to log an
        // error and keep its position.
        var alone = new GameObject("Camera").AddComponent<CameraController>().transform;
        alone.position = new Vector3(5, 1, -10);
        Run(5);
        Assert.Contains("error: Player GameObject not found", output.ToString());
        Assert.Equal((5f, 1f), (alone.position.x, alone.position.y));
    }

    [Fact]
    public void EachPlaySoundPlaysItsOwnSource()
    {
        var sounds = new GameObject("Sounds").AddComponent<Sound_Controller>();
        (sounds.audioSource1, sounds.audioSource2, sounds.audioSource3, sounds.audioSource4) =
            (Scenes.Sound("One"), Scenes.Sound("Two"), Scenes.Sound("Three"), Scenes.Sound("Four"));
        // The controller gets no frames; its methods are called directly and must print in call
        // order.
        sounds.PlaySound1();
        sounds.PlaySound2();
        sounds.PlaySound3();
        sounds.PlaySound4();
        Assert.Equal("sound: One\nsound: Two\nsound: Three\nsound: Four\n", output.ToString());
    }
}
