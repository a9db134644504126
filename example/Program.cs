// The start: makes the game's scene as scene 0 and plays it from typed commands.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Scene reassigns both on every load of scene 0, so after a restart they point at the new
    /// scene's displays.
    /// </summary>
    public static GameObject startDisplay, overDisplay;

    /// <summary>
    /// Runs before Program is first used, so Scene is in the build list before Load calls
    /// LoadScene(0).
    /// </summary>
    static Program() => Engine.scenes.Add(Scene);

    public static GameObject[] Scene()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        var background = new GameObject("Background");
        background.AddComponent<MeshRenderer>();
        // Set throws if no private instance field has this name, so each name here must match a
        // field of that script.
        Set(background.AddComponent<Parallax>(), "velocityTexture", 0.1f);
        // Tagged Enemy so that landing on it ends the game as a pipe does; its top edge is at
        // -4.5.
        GameObject ground = Box("Ground", "Enemy", 0, -5, 40, 1);
        GameObject player = Box("Player", null, -3, 0, 0.9f, 0.9f);
        Sprite[] sprites = new[] { "up", "mid", "down" }.Select(n => new Sprite { name = n }).ToArray();
        player.AddComponent<SpriteRenderer>().sprite = sprites[0];
        Set(player.AddComponent<Player>(), "spr", sprites);
        // Not among the returned roots: it is the template the spawner copies, so only its copies
        // are pipes in the scene.
        var pipe = new GameObject("Pipe");
        pipe.AddComponent<Pipe>();
        // Top spans 1.5 to 11.5 and Bottom -11.5 to -1.5, which leaves a gap 3 high that the Gap
        // box fills.
        Box("Top", "Enemy", 0, 6.5f, 1, 10).transform.parent = pipe.transform;
        Box("Bottom", "Enemy", 0, -6.5f, 1, 10).transform.parent = pipe.transform;
        Box("Gap", "ScoreCounter", 0, 0, 0.2f, 3).transform.parent = pipe.transform;
        var spawner = new GameObject("Spawner");
        spawner.transform.position = new Vector3(10, 0, 0);
        Set(spawner.AddComponent<Spawner>(), "pipePrefab", pipe);
        var score = new GameObject("Score").AddComponent<TMP_Text>();
        score.text = "0";
        startDisplay = new GameObject("Start");
        overDisplay = new GameObject("Game Over");
        overDisplay.SetActive(false);
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        Set(manager, "scoreText", score);
        Set(manager, "startGameDisplay", startDisplay);
        Set(manager, "gameOverDisplay", overDisplay);
        return new[] { camera.gameObject, background, ground, player, spawner, score.gameObject, startDisplay, overDisplay, manager.gameObject };
    }

    // Sets a serialized field by name, as Unity's serializer does.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static GameObject Box(string name, string tag, float x, float y, float width, float height)
    {
        var box = new GameObject(name) { tag = tag };
        box.transform.localPosition = new Vector3(x, y, 0);
        box.AddComponent<Collider2D>().size = new Vector2(width, height);
        return box;
    }

    public static void Load()
    {
        SceneManager.LoadScene(0);
        // One frame, so every Start has run before the first command.
        Engine.Frame(1 / 60f);
    }

    public static void Run(string command)
    {
        var manager = Object.FindObjectOfType<GameManager>();
        // Ignored unless the start screen is showing.
        if (command == "play") { if (startDisplay.activeSelf) manager.StartGame(); }
        else if (command == "restart") { if (overDisplay.activeSelf) { manager.RestartGame(); Engine.Frame(1 / 60f); } }
        else if (int.TryParse(command, out int frames))
        {
            for (int i = 0; i < frames; i++) Engine.Frame(1 / 60f);
        }
        else if (Enum.TryParse(command, out KeyCode key) && Enum.IsDefined(key)) Engine.Frame(1 / 60f, key);
        else Console.WriteLine($"unknown command: {command}");
    }

    public static void Main()
    {
        Load();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line.Trim());
            // Looked up again after each command, since a restart builds new objects.
            Player player = Object.FindObjectOfType<Player>();
            var pipes = Engine.roots.Where(o => o.GetComponent<Pipe>() != null).Select(o => $"{o.transform.position.x:0.00}");
            Console.WriteLine($"y={player.transform.position.y:0.00} tilt={player.transform.rotation.eulerAngles.z} " +
                $"sprite={player.GetComponent<SpriteRenderer>().sprite.name} score={Object.FindObjectOfType<TMP_Text>().text} " +
                $"pipes=[{string.Join(" ", pipes)}] display={(startDisplay.activeSelf ? "start" : overDisplay.activeSelf ? "over" : "none")} " +
                $"background={Object.FindObjectOfType<MeshRenderer>().material.mainTextureOffset.x:0.00}");
        }
    }
}
