// The host's part that Unity's scenes hold: "Title Screen" and "Game" built in code, with the scripts'
// components placed and wired, and their fields set as the inspector would. Images are blank placeholders
// and the two music tracks blank placeholder clips.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes in code and gives the host and the tests a way into them. Register maps
/// each scene name to a builder that Engine.Load calls after clearing the old scene. Each builder
/// creates GameObjects, adds components to them and wires their references into one another, then
/// stores the components the host and tests read in the static fields. Click and Screen use
/// Engine.scene to choose which of those fields to read. Images, text, meshes and clips are plain
/// components holding values.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A build overwrites only its own scene's fields, so after a load the other scene's fields
    /// still point at destroyed objects; Click and Screen check Engine.scene before reading them.
    /// </summary>
    public static TitleInput titleInput;
    public static AlternateActive prompts;
    public static Tapping tapping;
    public static Queue queue;
    public static QueueWave queueWave;
    public static PlayerWave playerWave;
    public static BackgroundLineRenderer background;
    public static Scoreboard scoreboard;
    public static SoundPitch soundPitch;
    public static Game game;

    public static void Register()
    {
        // Engine.Load calls scenes[name] directly, so an unregistered name throws
        // KeyNotFoundException; the keys must match the strings given to LoadScene and
        // titleInput.sceneToLoad exactly.
        Engine.scenes["Title Screen"] = BuildTitle;
        Engine.scenes["Game"] = BuildGame;
    }

    public static void BuildTitle()
    {
        // With the camera at z = -10 and the scene's objects at z = 0, WorldToViewportPoint gives
        // them a depth of 10, because it subtracts the camera's z.
        Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
        titleInput = Add<TitleInput>("Title Input");
        titleInput.sceneToLoad = "Game";
        // The title's fade starts opaque (alpha 1) and active, while both of the game's fades
        // start transparent (alpha 0) and inactive.
        titleInput.fade = AddFade("Fade", 1, true);
        titleInput.fade.fadeOnStart = true;
        prompts = Add<AlternateActive>("Prompts");
        // Screen reports the name of the first active image in this array, so these names are what
        // the host prints as the prompt.
        prompts.images = new[] { Add<Image>("Press Space").gameObject, Add<Image>("Or Click").gameObject };
        Add<ExitGame>("Exit Game");
    }

    public static void BuildGame()
    {
        Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
        tapping = Add<Tapping>("Tapping");
        queue = Add<Queue>("Queue");
        queueWave = AddWave<QueueWave>("Queue Wave", LinePlacement.LinePlace.Right, 0.75f);
        queueWave.queue = queue;
        queueWave.reverse = true;
        playerWave = AddWave<PlayerWave>("Player Wave", LinePlacement.LinePlace.Left, 0.25f);
        playerWave.inputController = tapping;

        background = Add<BackgroundLineRenderer>("Background");
        background.lineRendererBackground = background.gameObject.AddComponent<LineRenderer>();
        background.queue = queueWave;
        background.inputController = tapping;

        soundPitch = Add<SoundPitch>("Music");
        soundPitch.audio = soundPitch.gameObject.AddComponent<AudioSource>();
        soundPitch.queue = queueWave;
        soundPitch.inputController = tapping;
        soundPitch.audioTracks = new List<AudioClip> {
            AudioClip.Create("Track 1", 44100 * 30, 2, 44100, false),
            AudioClip.Create("Track 2", 44100 * 45, 2, 44100, false) };

        game = Add<Game>("Game");
        game.backFade = AddFade("Back Fade", 0, false);
        game.splatParent = Add<RectTransform>("Splats");
        // A Rect is zero in width and height until it is set, so the splat parent gets a full 1920
        // by 1080 area here.
        game.splatParent.rect = new Rect { width = 1920, height = 1080 };
        game.splatPrefabs = new[] { AddSplatPrefab("Splat 1"), AddSplatPrefab("Splat 2") };
        game.scoreLabel = Add<ScoreLabel>("Score Label");
        game.scoreLabel.label = game.scoreLabel.gameObject.AddComponent<Text>();
        game.scoreLabel.opacity = game.scoreLabel.gameObject.AddComponent<CanvasGroup>();
        // The label starts invisible three ways: alpha 0, scale 0.1 and inactive. Click and Screen
        // treat it as on show only once its object is active.
        game.scoreLabel.opacity.alpha = 0;
        game.scoreLabel.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        game.scoreLabel.fade = AddFade("Score Fade", 0, false);
        game.scoreLabel.gameObject.SetActive(false);

        scoreboard = Add<Scoreboard>("Scoreboard");
        scoreboard.inputController = tapping;
        scoreboard.queue = queueWave;
        scoreboard.game = game;
        scoreboard.sound = soundPitch.audio;
        scoreboard.saturationList = new List<float>();
        scoreboard.scoreEvent = new ScoreEvent();
        // The event calls its listeners in the order they were added: the player wave, then the
        // queue wave, then the background.
        scoreboard.scoreEvent.AddListener(playerWave.scoreChange);
        scoreboard.scoreEvent.AddListener(queueWave.scoreChange);
        scoreboard.scoreEvent.AddListener(background.scoreChange);

        Add<ExitGame>("Exit Game");
        Add<EnableOnlyOnStandalone>("Enable Only On Standalone").objectToEnable = Add<Image>("Standalone Only").gameObject;
    }

    static T Add<T>(string name) where T : Component, new()
    {
        // The GameObject constructor adds the object to Engine.objects, so every object made here
        // belongs to the current scene and is stepped each frame.
        return new GameObject(name).AddComponent<T>();
    }

    // A fade over the whole screen: a black image at the given alpha.
    static Fade AddFade(string name, float alpha, bool active)
    {
        Fade fade = Add<Fade>(name);
        fade.fadeImage = fade.gameObject.AddComponent<Image>();
        fade.fadeImage.color = new Color(0, 0, 0, alpha);
        fade.gameObject.SetActive(active);
        return fade;
    }

    static T AddWave<T>(string name, LinePlacement.LinePlace place, float height) where T : LineWave, new()
    {
        T wave = Add<T>(name);
        // Line, outline and particles each sit on a separate GameObject, not on the wave's own
        // object; the particles start inactive.
        LinePlacement placement = wave.gameObject.AddComponent<LinePlacement>();
        placement.linePlace = place;
        placement.normalizedScreenHeight = height;
        wave.filter = Add<MeshFilter>(name + " Line");
        wave.outlineFilter = Add<MeshFilter>(name + " Outline");
        wave.particles = Add<ParticleSystem>(name + " Particles");
        wave.particles.gameObject.SetActive(false);
        return wave;
    }

    // A prefab is an asset, not an object of the scene.
    static Splat AddSplatPrefab(string name)
    {
        Splat splat = Add<Splat>(name);
        splat.rectT = splat.gameObject.AddComponent<RectTransform>();
        splat.image = splat.gameObject.AddComponent<Image>();
        // Taking the prefab out of Engine.objects keeps it out of the frame step and out of the
        // Splats count, so the count starts at 0. A clone made by Instantiate builds a new
        // GameObject, which adds itself to the list.
        Engine.objects.Remove(splat.gameObject);
        return splat;
    }

    public static int Splats()
    {
        return Engine.objects.Count(o => o.components.Any(c => c is Splat));
    }

    // Enter clicks the button on show.
    public static void Click()
    {
        // Title first, then the score label if it is showing, otherwise the tap. The game fields
        // are read only when the scene is not the title.
        if (Engine.scene == "Title Screen")
            titleInput.Clicked();
        else if (game.scoreLabel.gameObject.activeInHierarchy)
            game.scoreLabel.Clicked();
        else
            tapping.Clicked();
    }

    // What the screen shows, as one line.
    public static string Screen()
    {
        if (Engine.scene == "Title Screen")
            return $"Title Screen | prompt: {prompts.images.First(i => i.activeInHierarchy).name} | fade {titleInput.fade.fadeImage.color.a:F2}";
        // FirstOrDefault gives a colour of all zeros while the wave has no points yet, which
        // prints as #000000.
        Color c = playerWave.colors.FirstOrDefault();
        // Clamps to 0..1, scales by 255 and truncates. For example 0.5 gives 127.5, then 127, then
        // "7F".
        string Hex(float value) => ((int)(Mathf.Clamp(value, 0, 1) * 255)).ToString("X2");
        string label = game.scoreLabel.gameObject.activeInHierarchy ? " | score label: " + game.scoreLabel.label.text : "";
        return $"Game | interval {tapping.currentInterval:F2} colour #{Hex(c.r)}{Hex(c.g)}{Hex(c.b)}"
            + $" | goal {queueWave.playerGoal:F2} | score {scoreboard.getCurrentScore()} | pitch {soundPitch.audio.pitch:F2} | splats {Splats()}{label}";
    }
}
