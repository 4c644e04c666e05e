// The start: the engine's part for the game's scripts, done in code on the engine stand-in
// (stubs/UnityEngine). What the scene holds in Unity (objects, serialized fields, joined events),
// the frames and the input. The tests build the same scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class GameScene
{
    /// <summary>
    /// Main prints this whenever Run returns false, so it should list every command the switch in
    /// Run accepts.
    /// </summary>
    public const string Commands = "commands: play | drag X0 Y0 X1 Y1 | touch X0 Y0 X1 Y1 | wait N | settings | back | reset | link URL";
    /// <summary>
    /// Each Frame advances Time.deltaTime by this much, so "wait 60" is one second of game time.
    /// </summary>
    private const float frameTime = 1f / 60;
    /// <summary>
    /// Drag runs dragFrames + 1 frames: one Began frame, dragFrames - 1 Moved frames and one Ended
    /// frame.
    /// </summary>
    private const int dragFrames = 5;
    public readonly GameManager gameManager;
    public readonly BallController ball;
    public readonly Swipe swipe;
    public readonly RectTransform menu, game;
    public readonly Jiggle decoration;
    /// <summary>
    /// Every platform spawned; the destroyed ones compare equal to null.
    /// </summary>
    public readonly List<Transform> plattforms = new List<Transform>();
    /// <summary>
    /// Hold the last texts that the score counter sent. They stay "0" until its first event.
    /// </summary>
    public string scoreLabel = "0", bestLabel = "0";
    private readonly UIManager uiManager;
    private readonly ScoreCounter scoreCounter;
    private readonly OpenURL openURL;

    public GameScene()
    {
        Engine.Clear();
        // Set before the first Frame, which is where the scripts' Awake and Start run.
        Screen.height = 1920;
        gameManager = Add<GameManager>("GameManager");
        var plattformManager = Add<PlattformManager>("PlattformManager");
        var plattformSpawner = Add<PlattformSpawner>("PlattformSpawner", new Vector3(0, 0, 10));
        // The prefab is kept out of the scene and never gets frames. Spawned platforms are copies
        // that carry its component types.
        var prefab = Engine.Prefab("Plattform");
        prefab.AddComponent<Plattform>();
        SetField(plattformSpawner, "prefab_plattform", prefab);
        ball = Add<BallController>("Ball", new Vector3(0, 0.5f, 10));
        swipe = Add<Swipe>("Input");
        swipe.gameObject.AddComponent<SwipeTest>();
        scoreCounter = Add<ScoreCounter>("ScoreCounter");
        menu = Panel("Menu");
        game = Panel("Game");
        uiManager = Add<UIManager>("UIManager");
        SetField(uiManager, "menu", menu);
        SetField(uiManager, "game", game);
        SetField(uiManager, "settings", Panel("Settings", new Vector3(1080, 0, 0)));
        openURL = Add<OpenURL>("OpenURL");
        decoration = Add<Jiggle>("Decoration");

        // Listeners on one event run in the order they are added here. On round end, the menu
        // appears first, then the high score is updated, the platforms are destroyed, the speed is
        // reset and the ball is put back.
        gameManager.OnRoundStart.AddListener(uiManager.disappear);
        gameManager.OnRoundStart.AddListener(scoreCounter.setToZero);
        ball.OnJumpPerformed.AddListener(scoreCounter.addOne);
        ball.OnLost.AddListener(gameManager.endRound);
        gameManager.OnRoundEnd.AddListener(uiManager.appear);
        gameManager.OnRoundEnd.AddListener(scoreCounter.updateHighscore);
        gameManager.OnRoundEnd.AddListener(plattformManager.destroyAllPlattforms);
        gameManager.OnRoundEnd.AddListener(plattformManager.resetSpeed);
        gameManager.OnRoundEnd.AddListener(ball.resetToOriginalPosition);
        scoreCounter.OnScoreUpdate.AddListener(text => scoreLabel = text);
        scoreCounter.OnHighscoreChange.AddListener(text => bestLabel = text);
        plattformSpawner.OnPlattformSpawn += plattforms.Add;
        // This first frame runs Awake and Start on every behaviour. Until then no script has set
        // itself up.
        Frame();
    }

    /// <summary>
    /// Carries out one typed command; false when it is none. Only drag, touch and wait run frames.
    /// </summary>
    public bool Run(string line)
    {
        // Runs of spaces collapse. An empty line gives no words, so FirstOrDefault yields null and
        // the default case returns false.
        var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "play": gameManager.startRound(); return true;
                case "drag": Drag(words, false); return true;
                case "touch": Drag(words, true); return true;
                // A count of zero or less runs no frame. "wait" alone or "wait x" is caught below
                // and returns false.
                case "wait": for (int i = int.Parse(words[1]); i > 0; i--) { Frame(); } return true;
                case "settings": uiManager.openSettings(); return true;
                case "back": uiManager.closeSettings(); return true;
                case "reset": scoreCounter.resetHighscore(); return true;
                case "link": openURL.openURL(words[1]); return true;
                default: return false;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { return false; }
    }

    /// <summary>
    /// What the screen would show, as text.
    /// </summary>
    public string Show()
    {
        // p != null uses the engine's operator, which also treats destroyed platforms as null.
        var live = plattforms.Where(p => p != null).Select(p => string.Format("({0:F2}, {1:F2})", p.position.x, p.position.z));
        return string.Join(Environment.NewLine,
            "round: " + gameManager.gameState + "  score: " + scoreLabel + "  best: " + bestLabel,
            "ball: " + ball.transform.position,
            "plattforms (x, z): " + string.Join(" ", live),
            "menu: " + menu.localPosition + "  game panel: " + (game.gameObject.activeSelf ? "shown" : "hidden"),
            "decoration: " + decoration.transform.position);
    }

    // Pressed at the first point, held while it moves to the second over a few frames, released.
    private void Drag(string[] words, bool touch)
    {
        var from = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
        var to = new Vector3(float.Parse(words[3]), float.Parse(words[4]), 0);
        for (int step = 0; step <= dragFrames; step++)
        {
            // t is step / 4. For a 300 px drag the offsets are 0, 75, 150, 225 and 300. On the
            // Ended frame t is 1.25, which Lerp clamps to 1, so the offset stays 300.
            var at = Vector3.Lerp(from, to, step / (dragFrames - 1f));
            var phase = step == 0 ? TouchPhase.Began : step < dragFrames ? TouchPhase.Moved : TouchPhase.Ended;
            // The mouse is held on steps 0 to 4 and released on step 5. Input.NextFrame turns that
            // into a press on the first frame and a release on the last.
            if (touch) { Input.touches = new[] { new Touch { position = at, phase = phase } }; }
            else { Input.mousePosition = at; Input.mouseButtonHeld = phase != TouchPhase.Ended; }
            Frame();
        }
        // Without this, the Ended touch would be seen again in every later frame.
        Input.touches = new Touch[0];
    }

    private void Frame() { Engine.Frame(frameTime); }

    private static T Add<T>(string name, Vector3 position = new Vector3()) where T : MonoBehaviour
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = position;
        return gameObject.AddComponent<T>();
    }

    private static RectTransform Panel(string name, Vector3 localPosition = new Vector3())
    {
        var panel = new GameObject(name).AddComponent<RectTransform>();
        panel.localPosition = localPosition;
        return panel;
    }

    // As the engine's scene loading sets a private serialized field.
    private static void SetField(object target, string field, object value)
    {
        // A wrong field name makes GetField return null, and SetValue then throws
        // NullReferenceException. Private fields declared on a base class are not found.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}

public static class Program
{
    public static void Main()
    {
        var scene = new GameScene();
        Console.WriteLine(scene.Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The state is printed after every line, including unknown ones.
            if (!scene.Run(line)) { Console.WriteLine(GameScene.Commands); }
            Console.WriteLine(scene.Show());
        }
    }
}
