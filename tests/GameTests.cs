/*
 * Drives the example's scenes through Engine.Step and checks the game's behaviour from the
 * outside: the title's prompts and fade, tap intervals, the wandering goal, wave meshes,
 * background colours, score, music pitch and the end of a track. Each test loads a scene first,
 * which clears the engine's objects, coroutines and record of Awake and Start calls, but not
 * Time.time. It then advances time with Run in steps of 0.1 s, pressing Space at a set cadence,
 * and reads results through the static fields Scenes keeps. Because Engine, Time and Console are
 * shared statics, parallel test runs are turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game at work, each part through the example's scenes and the stand-in's frame step in steps of 0.1 s.
public class GameTests
{
    public GameTests()
    {
        // xUnit creates a new class instance for each test, so the builders are registered again
        // before every test. This also undoes a test that swapped a builder in Engine.scenes.
        Scenes.Register();
    }

    // Runs the frames of the given seconds, pressing Space every `tapEvery` seconds.
    static void Run(float seconds, float tapEvery = 0)
    {
        // Steps of 0.1 s, with Space pressed just before step i whenever i is a multiple of
        // tapEvery in steps. For example, Run(6, 0.5f) makes 60 steps and taps at steps 5, 10, up
        // to 60, twelve taps in all. A tapEvery under 0.05 rounds to 0, and i % 0 on floats is
        // NaN, so no key is pressed.
        for (int i = 1; i <= MathF.Round(seconds * 10); i++) {
            // Press stores the key for the next Step, which swaps it into Engine.down, so
            // GetKeyDown sees it during that step only.
            if (tapEvery > 0 && i % MathF.Round(tapEvery * 10) == 0)
                Engine.Press(KeyCode.Space);
            Engine.Step(0.1f);
        }
    }

    static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try {
            // The finally restores the console even when the action throws, so a failing assertion
            // inside cannot leave later tests writing into the capture.
            action();
        } finally {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    // The goal held at one value.
    static void HoldGoal(float goal)
    {
        // Setting all three to one value gives the goal's range no width and starts it at that
        // value.
        Scenes.queue.minGoal = Scenes.queue.maxGoal = Scenes.queue.currentGoal = goal;
    }

    /// <summary>
    /// Single throws unless exactly one prompt is active, so every call also checks that the
    /// prompts never show both or neither.
    /// </summary>
    static string Prompt() => Scenes.prompts.images.Single(i => i.activeInHierarchy).name;

    [Fact]
    public void TitleLocksInputThenSpaceFadesIntoTheGameWhileThePromptsAlternate()
    {
        SceneManager.LoadScene("Title Screen");
        // This press lands in the very first frame. With the fade still at alpha 0 at 1.5 s, the
        // test expects that early press to start nothing.
        Engine.Press(KeyCode.Space);
        Run(0.5f);
        string prompt = Prompt();
        Run(1);
        Assert.NotEqual(prompt, Prompt());
        Assert.Equal(0, Scenes.titleInput.fade.fadeImage.color.a);

        Engine.Press(KeyCode.Space);
        Run(0.5f);
        Assert.InRange(Scenes.titleInput.fade.fadeImage.color.a, 0.3f, 0.7f);
        Run(0.7f);
        Assert.Equal("Game", Engine.scene);
    }

    [Fact]
    public void AClickOnTheTitleWhileItFadesNeitherRestartsTheFadeNorLoadsTwice()
    {
        SceneManager.LoadScene("Title Screen");
        Run(1.5f);
        int loads = 0;
        Action build = Engine.scenes["Game"];
        // Wraps the real builder so the test can count how often the game scene is built.
        Engine.scenes["Game"] = () => { loads++; build(); };

        Scenes.titleInput.Clicked();
        Run(0.5f);
        Scenes.titleInput.Clicked();
        Run(0.2f);
        // At 0.7 s after the first click, alpha stands at 0.7, so the second click did not set the
        // fade back.
        Assert.Equal(0.7f, Scenes.titleInput.fade.fadeImage.color.a, 0.01f);
        Run(1);
        Assert.Equal(1, loads);
    }

    [Fact]
    public void TapsHalfASecondApartSetTheIntervalAndASilentSecondSetsItBackToOne()
    {
        SceneManager.LoadScene("Game");
        // 60 steps with a tap every 5 steps; then 40 steps with no tap.
        Run(6, 0.5f);
        Assert.InRange(Scenes.tapping.currentInterval, 0.45f, 0.55f);
        Run(4);
        Assert.InRange(Scenes.tapping.currentInterval, 0.95f, 1);
    }

    [Fact]
    public void TheFirstTapAloneSetsNoInterval()
    {
        SceneManager.LoadScene("Game");
        Engine.Press(KeyCode.Space);
        // One press before the first step, then 0.5 s. The interval must still be 0.4 to 0.5, so
        // the lone tap did not set it.
        Run(0.5f);
        Assert.InRange(Scenes.tapping.currentInterval, 0.4f, 0.5f);
    }

    [Fact]
    public void TheGoalWandersWithinItsRangeAndTheQueueWaveCarriesItsOldestValueAsTheGoal()
    {
        SceneManager.LoadScene("Game");
        Scenes.queue.minGoal = 0.3f;
        Scenes.queue.maxGoal = 0.4f;
        Scenes.queue.minChangeGoalSpeed = Scenes.queue.maxChangeGoalSpeed = 2;
        var goals = new List<float>();
        for (int i = 0; i < 200; i++) {
            Engine.Step(0.1f);
            goals.Add(Scenes.queue.currentGoal);
        }

        // The first 30 steps, 3 s, are left out of both checks.
        Assert.All(goals.Skip(30), goal => Assert.InRange(goal, 0.3f, 0.4f));
        Assert.True(goals.Skip(30).Distinct().Count() > 1);
        // goals[^n] is the value recorded n steps before the end. For example, with 35 intervals
        // it is goals[165] of 200.
        Assert.Equal(goals[^Scenes.queueWave.intervals.Count], Scenes.queueWave.playerGoal);
    }

    [Fact]
    public void WavesBuildColouredMeshesDropPointsOffTheScreenAndPutParticlesAtTheEnd()
    {
        SceneManager.LoadScene("Game");
        HoldGoal(0.3f);
        Run(4.5f);
        PlayerWave wave = Scenes.playerWave;
        int count = wave.pts.Count;

        Assert.InRange(count, 30, 40);
        Assert.Equal(count, wave.colors.Count);
        Assert.Equal(count, wave.intervals.Count);
        // The newest point sits at the right edge, 0.95 to 1 of the viewport's width.
        Assert.InRange(Camera.main.WorldToViewportPoint(wave.transform.position + wave.pts[^1]).x, 0.95f, 1);
        Assert.Equal(2 * count, wave.filter.mesh.vertices.Length);
        Assert.Equal(2 * count, wave.outlineFilter.mesh.vertices.Length);
        // Two vertices per point and two triangles, six indices, per gap between neighbouring
        // points. For example, 35 points give 70 vertices and 6 * 34 = 204 indices.
        Assert.Equal(6 * count - 6, wave.filter.mesh.triangles.Length);
        Assert.Equal(Color.HSVToRGB(1f - wave.intervals[0], Scenes.scoreboard.getCurrentScore() / 100f, 1), wave.filter.mesh.colors[0]);
        Assert.True(wave.particles.gameObject.activeInHierarchy);
        Assert.Equal(wave.transform.position + wave.pts[^1], wave.particles.transform.position);
        Assert.Equal(wave.colors[^1], wave.particles.startColor);

        Mesh line = wave.filter.mesh, outline = wave.outlineFilter.mesh;
        // The camera is 2 * 5 * 16 / 9, about 17.8 units wide, so moving 20 units left takes every
        // point off the screen.
        wave.transform.position -= new Vector3(20, 0, 0);
        Run(0.1f);
        // The implicit bool of Object is false once a mesh is destroyed, so this checks that the
        // old meshes were destroyed and not only replaced.
        Assert.False(line);
        Assert.False(outline);
        Assert.Single(wave.pts);
    }

    [Fact]
    public void TheBackgroundFollowsTheGoalAtTheTopAndThePlayerAtTheBottomSaturatedByTheScore()
    {
        SceneManager.LoadScene("Game");
        HoldGoal(0.3f);
        Run(2.5f, 0.5f);
        GradientColorKey[] keys = Scenes.background.lineRendererBackground.colorGradient.colorKeys;
        float saturation = Scenes.background.saturation;

        Assert.True(saturation < 1);
        // Key 0 carries the goal, 0.3, and key 7 the player's interval, both at the background's
        // saturation.
        Assert.Equal(Color.HSVToRGB(1f - 0.3f, saturation, 1), keys[0].color);
        Assert.Equal(Color.HSVToRGB(1f - Scenes.tapping.currentInterval, saturation, 1), keys[7].color);
    }

    [Fact]
    public void OnTheGoalTheScoreRisesOffItItFallsAndEachChangeReachesTheWavesAndBackground()
    {
        SceneManager.LoadScene("Game");
        HoldGoal(0.8f);
        Run(12, 0.8f);
        float onGoal = Scenes.scoreboard.getCurrentScore();
        // Twelve seconds of taps every 0.8 s on a goal of 0.8 must lift the score above 105, and
        // the background's saturation must be exactly score / 100.
        Assert.True(onGoal > 105);
        Assert.Equal(onGoal / 100, Scenes.background.saturation);

        Run(10, 0.3f);
        float score = Scenes.scoreboard.getCurrentScore();
        // Taps every 0.3 s against the same goal must lower the score by more than 5. All three
        // listeners of the score event must then hold score / 100.
        Assert.True(score < onGoal - 5);
        Assert.Equal(score / 100, Scenes.playerWave.saturation);
        Assert.Equal(score / 100, Scenes.queueWave.saturation);
        Assert.Equal(score / 100, Scenes.background.saturation);
    }

    [Fact]
    public void ARandomTrackPlaysForTheGameAtPitchOneOnTheGoalAndBentOffIt()
    {
        SceneManager.LoadScene("Game");
        HoldGoal(0.5f);
        Run(5, 0.5f);
        AudioSource sound = Scenes.soundPitch.audio;

        Assert.Contains(sound.clip, Scenes.soundPitch.audioTracks);
        Assert.True(sound.isPlaying);
        // The game's length equals the chosen clip's length, 30 s or 45 s as Scenes builds them.
        Assert.Equal(sound.clip.length, Scenes.scoreboard.gameTimeLength);
        Assert.Equal(1, sound.pitch);
        Run(3);
        Assert.InRange(sound.pitch, 0.5f, 0.6f);
        Run(5, 0.1f);
        Assert.InRange(sound.pitch, 1.3f, 1.5f);
    }

    [Fact]
    public void WhenTheTrackIsOverSplatsGrowTheBackFadesInTheScoreShowsAndAClickGoesToTheTitle()
    {
        SceneManager.LoadScene("Game");
        Run(0.1f);
        float length = Scenes.soundPitch.audio.clip.length;
        // The first step starts a track. Stopping 1 s short of its length, for example at 29.1 s
        // for a 30 s clip, must leave no splats yet.
        Run(length - 1);
        Assert.Equal(0, Scenes.Splats());

        string log = Printed(() => Run(3));
        Assert.False(Scenes.soundPitch.audio.isPlaying);
        Assert.InRange(Scenes.Splats(), 15, 25);
        Assert.Contains(Engine.objects.SelectMany(o => o.components).OfType<Splat>(), splat => splat.transform.localScale.x > 1);

        Run(12);
        // Takes the text after "Final score: " up to the line end. The label must show it
        // truncated to an int, for example 87.6 shows "87".
        float finalScore = float.Parse(log.Split("Final score: ")[1].Split('\n')[0]);
        Assert.Equal(100, Scenes.Splats());
        Assert.Equal(1, Scenes.game.backFade.fadeImage.color.a);
        Assert.True(Scenes.game.scoreLabel.gameObject.activeInHierarchy);
        Assert.Equal(((int)finalScore).ToString(), Scenes.game.scoreLabel.label.text);

        Scenes.game.scoreLabel.Clicked();
        Run(1.5f);
        Assert.Equal("Title Screen", Engine.scene);
    }

    [Fact]
    public void AScoreUnderOneEndsTheGameBeforeTheTrackIsOver()
    {
        SceneManager.LoadScene("Game");
        HoldGoal(0.2f);
        // A start score of 3 with no taps must end the game within 5 s; the log is captured only
        // to keep it off the console.
        Scenes.scoreboard.startScore = 3;
        Printed(() => Run(5));
        Assert.False(Scenes.soundPitch.audio.isPlaying);
        Assert.True(Scenes.Splats() > 0);
    }

    [Fact]
    public void EscapeQuits()
    {
        SceneManager.LoadScene("Game");
        Assert.True(Application.isPlaying);
        Engine.Press(KeyCode.Escape);
        Run(0.1f);
        // Application.isPlaying is a static with no reset, so it stays false for any test that
        // runs after this one.
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void LinesArePlacedAtTheLeftOrRightEdgeAtTheirHeight()
    {
        SceneManager.LoadScene("Game");
        Run(0.1f);
        // With the camera at z = -10 and the line at z = 0, the viewport depth is 10; x = 1 and 0
        // are the right and left edges.
        Assert.Equal(new Vector3(1, 0.75f, 10), Camera.main.WorldToViewportPoint(Scenes.queueWave.transform.position));
        Assert.Equal(new Vector3(0, 0.25f, 10), Camera.main.WorldToViewportPoint(Scenes.playerWave.transform.position));
    }

    [Fact]
    public void EnableOnlyOnStandaloneHidesItsObjectOnAwake()
    {
        SceneManager.LoadScene("Game");
        GameObject standaloneOnly = Engine.objects.Single(o => o.name == "Standalone Only");
        Run(0.1f);
        // Only one step is run, so the object is expected to be hidden on the first frame.
        Assert.False(standaloneOnly.activeInHierarchy);
    }

    [Fact]
    public void DebugViewportPosPrintsItsViewportPosition()
    {
        SceneManager.LoadScene("Game");
        new GameObject("Debug").AddComponent<DebugViewportPos>().transform.position = new Vector3(0, 2.5f, 0);
        // (0, 2.5, 0) maps to x = 0.5, y = 2.5 / (2 * 5) + 0.5 = 0.75 and z = 0 - (-10) = 10,
        // printed with two decimals. Trim drops the newline that Console.WriteLine adds.
        Assert.Equal("(0.50, 0.75, 10.00)", Printed(() => Run(0.1f)).Trim());
    }
}
