using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: a console host doing the engine's part. It builds what each scene holds, runs the
/// frames and takes typed commands as the touch screen.
/// </summary>
public static class Host
{
    public static void Main(string[] args)
    {
        Start(args);
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
    }

    // args: [DATA_FOLDER [SEED]]; registers the scenes and loads the menu
    public static void Start(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.persistentDataPath = args.Length > 0 ? args[0] : ".";
        if (args.Length > 1)
            UnityEngine.Random.InitState(int.Parse(args[1]));

        SceneManager.builders["Menu"] = BuildMenu;
        SceneManager.builders["Assets"] = BuildGame;
        SceneManager.builders["Death"] = () => { };
        SceneManager.LoadScene("Menu");
        Engine.Frame();
    }

    // runs one command and answers the line that follows it
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";

        if (command == "touch" && words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
        {
            Input.mousePosition = new Vector3(x, y);
            Input.mouseButton = true;
        }
        else if (command == "release" && words.Length == 1)
            Input.mouseButton = false;
        else if (command == "wait" && words.Length == 2 && int.TryParse(words[1], out int frames))
        {
            for (int i = 0; i < frames; ++i)
                Engine.Frame();
        }
        else if (!(command == "click" && words.Length == 2 && Click(words[1])))
            return "unknown command";

        return Status();
    }

    // what a button does: the public method of the scene's script that has it
    static bool Click(string method)
    {
        foreach (var script in Engine.Objects().SelectMany(obj => obj.components.OfType<MonoBehaviour>()))
        {
            var onClick = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (onClick != null)
            {
                onClick.Invoke(script, null);
                return true;
            }
        }
        return false;
    }

    // the scene, its shown texts and buttons, and how many balls and obstacles it holds
    static string Status()
    {
        var objects = Engine.Objects().Where(obj => obj.activeSelf).ToList();
        var texts = objects.Select(obj => obj.GetComponent<Text>())
            .Where(text => text != null && text.enabled && text.GetComponent<Canvas>()?.enabled != false)
            .Select(text => text.text);
        var buttons = objects.Where(obj => obj.GetComponent<Button>()?.enabled == true).Select(obj => obj.name);

        return SceneManager.GetActiveScene().name + " | " + string.Join(", ", texts)
            + " | buttons: " + string.Join(", ", buttons)
            + " | balls " + objects.Count(obj => obj.tag == "Player")
            + " | obstacles " + objects.Count(obj => obj.tag == "Obstacle");
    }

    static void BuildMenu()
    {
        var menu = new GameObject("Menu").AddComponent<MenuController>();
        menu.gpgsButton = new GameObject("SignIn");
        menu.gpgsButton.AddComponent<Button>();
    }

    static void BuildGame()
    {
        var input = new GameObject("Input").AddComponent<InputController>();
        var arrow = new GameObject("Arrow").AddComponent<Arrow>();
        arrow.transform.position = new Vector3(0.0f, GameController.PLAYER_POSITION_Y);
        var game = new GameObject("Game").AddComponent<GameController>();
        arrow.gameController = game;
        arrow.inputController = input;
        game.inputController = input;
        game.arrowScript = arrow;
        game.arrow = arrow.gameObject.AddComponent<SpriteRenderer>();

        // prefabs
        game.ball = ObstaclePrefab("Ball", 0.35f);
        game.square = ObstaclePrefab("Square", 0.3f);
        game.player = Prefab("Player", "Player", 0.15f);
        game.player.AddComponent<Player>();
        game.player.AddComponent<Rigidbody2D>();
        game.player.AddComponent<TrailRenderer>();
        game.eatable = Prefab("Eatable", "Untagged", 0.3f);
        game.eatable.AddComponent<Eatable>();
        game.eatable.GetComponent<Collider2D>().isTrigger = true;

        // interface
        game.scoreText = Label("Score", "");
        game.bestScoreText = Label("BestScore", "");
        game.playerMultiplierText = Label("Multiplier", "");
        game.tutorialText = Label("Tutorial", "Touch, aim and release");
        game.tutorialFinger = new GameObject("TutorialFinger");
        game.tutorialFinger.AddComponent<Animation>();
        game.screenClearText = Label("ScreenClear", "Screen clear!");
        game.screenClearText.gameObject.AddComponent<Animation>();
        game.speedText = Label("SpeedText", "Speed up");
        game.speedButton = new GameObject("Speed").AddComponent<Button>();
        game.pausedCanvas = new GameObject("Paused").AddComponent<Canvas>();
        game.pausedText = game.pausedCanvas.gameObject.AddComponent<Text>();
        game.pausedText.text = "Paused";
        game.pausedFade = new GameObject("Fade").AddComponent<SpriteRenderer>();
        game.secondChanceText = Label("SecondChanceText", "Second chance?");
        game.secondChanceImage = new GameObject("Countdown").AddComponent<Image>();
        game.secondChanceButton = new GameObject("SecondChance").AddComponent<Button>();
    }

    static Text Label(string name, string text)
    {
        var label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    // a prefab is out of the scene: a 1-unit sprite at the given scale with a circle collider
    static GameObject Prefab(string name, string tag, float scale)
    {
        var prefab = new GameObject(name);
        Engine.scene.Remove(prefab);
        prefab.tag = tag;
        prefab.transform.localScale = new Vector3(scale, scale, 1.0f);
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Animation>();
        prefab.AddComponent<CircleCollider2D>().radius = scale / 2.0f;
        return prefab;
    }

    static GameObject ObstaclePrefab(string name, float scale)
    {
        var prefab = Prefab(name, "Obstacle", scale);
        prefab.AddComponent<Obstacle>();
        Label("Text", "").transform.SetParent(prefab.transform);
        return prefab;
    }
}
