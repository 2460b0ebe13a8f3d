// The start: plays the Unity player's part, and no more. It builds the scene objects the game finds by name
// (MainCamera, MainCanvas, the object holding UrlController, GameManager and ItemTest) and the battlefield's walls,
// runs the engine stand-in's player loop frame by frame, and reads the player's input and `show` as typed lines on
// standard input:
//   tap PATH | press X Y | move X Y | release | type PATH TEXT | pick PATH N | wait SECONDS | show | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using jalvoLia;

public static class Program
{
    /// <summary>
    /// Every command that stands for player input advances the loop by one frame of this length,
    /// and `wait` turns its seconds into a count of these frames.
    /// </summary>
    private const float FRAME_TIME = 1f / 60f;
    // The canvas scale that makes UIViewManager.ScreenHalfWidth (the half-width venoms keep to) about 7.
    private const float CANVAS_SCALE = 7f * 2f / 720f;

    /// <summary>
    /// The root for the lookups: ActiveUI walks only below it, and PathOf stops before it, so typed
    /// paths never include MainCanvas itself.
    /// </summary>
    private static Transform _canvas;

    public static void Main(string[] args)
    {
        // Both cultures are set to invariant so float.Parse reads "0.5" with a dot, and Show
        // prints numbers with a dot, whatever the machine's locale is.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.OutputEncoding = Encoding.UTF8;

        var camera = new GameObject("MainCamera").AddComponent<Camera>();
        camera.orthographic = true;
        // Half the screen height in world units, using the same scale as the canvas, so the
        // camera's view and the scaled canvas cover the same area.
        camera.orthographicSize = Screen.height * CANVAS_SCALE / 2f;
        camera.transform.position = new Vector3(0, 0, -10);
        // The walls around the battlefield that venoms and items bounce off, tagged as the code compares them.
        float halfWidth = Screen.width * CANVAS_SCALE / 2f;
        float halfHeight = camera.orthographicSize;
        // Each wall is 1 unit thick and centred 0.5 beyond the screen edge, so its inner face lies
        // on the edge. The extra 2 units of length make the walls overlap at the corners.
        Wall("WallTop", new Vector2(0, halfHeight + 0.5f), new Vector2(halfWidth * 2 + 2, 1));
        Wall("WallButtom", new Vector2(0, -halfHeight - 0.5f), new Vector2(halfWidth * 2 + 2, 1));
        Wall("WallLeft", new Vector2(-halfWidth - 0.5f, 0), new Vector2(1, halfHeight * 2 + 2));
        Wall("WallRight", new Vector2(halfWidth + 0.5f, 0), new Vector2(1, halfHeight * 2 + 2));
        var canvas = new GameObject("MainCanvas").AddComponent<Canvas>();
        _canvas = canvas.transform;
        _canvas.localScale = new Vector3(CANVAS_SCALE, CANVAS_SCALE, 1);

        var gameObject = new GameObject("GameManager");
        // The object stays inactive while its components are added and wired, so they become
        // active only after urlController and isTest are set.
        gameObject.SetActive(false);
        var urlController = gameObject.AddComponent<UrlController>();
        var gameManager = gameObject.AddComponent<GameManager>();
        gameObject.AddComponent<ItemTest>().TestItem = CoinManager.Type.NONE;
        gameManager.urlController = urlController;
        gameManager.isTest = Array.IndexOf(args, "--test") >= 0;
        gameObject.SetActive(true);
        // One frame runs before the first input line is read, so the game's start-up has already
        // happened when the first command arrives.
        PlayerLoop.Step(FRAME_TIME);

        string line;
        // The loop ends at end of input or at `quit`; blank lines and lines starting with # are
        // skipped.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            if (line == "quit")
            {
                break;
            }
            // A failing line prints "!", the line and the message, then reading goes on. A bad
            // path or number does not end the session.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + line + ": " + e.Message);
            }
        }
    }

    private static void Wall(string tag, Vector2 position, Vector2 size)
    {
        var wall = new GameObject(tag);
        wall.tag = tag;
        wall.transform.position = position;
        wall.AddComponent<BoxCollider2D>().size = size;
    }

    private static void Run(string line)
    {
        // The line is split into at most three words, so the TEXT of `type` keeps its spaces. For
        // example, "type Form/Name hello world" gives "type", "Form/Name" and "hello world".
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                // For example, 0.5 s / (1/60) = 30 frames. 0.01 s gives 0.6, which rounds to 1
                // frame, and 0.005 s gives 0.3, which rounds to 0, so nothing runs.
                int frames = Mathf.RoundToInt(float.Parse(words[1]) / FRAME_TIME);
                for (int i = 0; i < frames; i++)
                {
                    PlayerLoop.Step(FRAME_TIME);
                }
                break;
            case "tap":
                // The path is taken from the rest of the line after "tap " (4 characters), not
                // from words[1], so a path with spaces stays whole.
                Tap(Target(line.Substring(4).Trim()));
                PlayerLoop.Step(FRAME_TIME);
                break;
            case "press":
                Input.Press(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0));
                PlayerLoop.Step(FRAME_TIME);
                break;
            case "move":
                Input.Move(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0));
                PlayerLoop.Step(FRAME_TIME);
                break;
            case "release":
                Input.Release();
                PlayerLoop.Step(FRAME_TIME);
                break;
            case "type":
                // With no TEXT the field is cleared. If the target holds no InputField, Own
                // returns null and the assignment throws, which Main reports.
                Own<InputField>(Target(words[1]).transform).text = words.Length > 2 ? words[2] : string.Empty;
                PlayerLoop.Step(FRAME_TIME);
                break;
            case "pick":
                // Sets the dropdown's value directly by index, and the next frame runs with that
                // value.
                Own<Dropdown>(Target(words[1]).transform).value = int.Parse(words[2]);
                PlayerLoop.Step(FRAME_TIME);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("! unknown line: " + line);
                break;
        }
    }

    /// <summary>
    /// An active UI object by its path under MainCanvas, or by a name (or path end) that only one active object has.
    /// </summary>
    private static GameObject Target(string path)
    {
        // "PATH#N" picks the N-th (from 0) of several objects with the same path, e.g. clones of one prefab.
        int pick = path.LastIndexOf('#') > 0 ? int.Parse(path.Substring(path.LastIndexOf('#') + 1)) : -1;
        // "Item#2" gives pick 2 and path "Item". Because LastIndexOf must be greater than 0, a '#'
        // in first place stays part of the name and gives pick -1.
        path = pick >= 0 ? path.Substring(0, path.LastIndexOf('#')) : path;
        var found = new List<Transform>();
        foreach (var tran in ActiveUI())
        {
            string full = PathOf(tran);
            // Matching is on whole segments: "Close" matches "Panel/Close" but not
            // "Panel/BtnClose".
            if (full == path || full.EndsWith("/" + path))
            {
                found.Add(tran);
            }
        }
        if (found.Count == 0)
        {
            throw new Exception("no active object " + path);
        }
        // With three matches, "#1" picks the second in ActiveUI's depth-first order, and "#3"
        // fails here.
        if (pick >= found.Count)
        {
            throw new Exception(path + " names only " + found.Count + " objects");
        }
        // A name with several matches and no #N is refused rather than guessed.
        if (found.Count > 1 && pick < 0)
        {
            throw new Exception(path + " names " + found.Count + " objects, give more of the path or #N");
        }
        return found[pick < 0 ? 0 : pick].gameObject;
    }

    /// <summary>
    /// Down, up and click are sent in that order, only to the target's own components. There is no
    /// raycast and no passing to parents, so a handler on a parent object never sees the tap.
    /// </summary>
    private static void Tap(GameObject target)
    {
        var data = new PointerEventData(null);
        data.position = Input.mousePosition;
        // The event carries Input.mousePosition, not the target's place on screen.
        data.pointerCurrentRaycast = new RaycastResult { screenPosition = Input.mousePosition };
        foreach (var handler in target.GetComponents<IPointerDownHandler>())
        {
            handler.OnPointerDown(data);
        }
        foreach (var handler in target.GetComponents<IPointerUpHandler>())
        {
            handler.OnPointerUp(data);
        }
        foreach (var handler in target.GetComponents<IPointerClickHandler>())
        {
            handler.OnPointerClick(data);
        }
    }

    /// <summary>
    /// The component the object holds, without the placeholder rule that adds a blank one on demand.
    /// </summary>
    private static T Own<T>(Transform tran) where T : class
    {
        // Returns the first match only, or null when the object has none, which the callers test
        // for.
        var found = tran.gameObject.GetComponents<T>();
        return found.Length > 0 ? found[0] : null;
    }

    /// <summary>
    /// Walks depth-first in hierarchy order and lazily, skipping MainCanvas itself. A child that is
    /// not activeSelf is never pushed, so its whole subtree is hidden too.
    /// </summary>
    private static IEnumerable<Transform> ActiveUI()
    {
        var stack = new Stack<Transform>();
        stack.Push(_canvas);
        while (stack.Count > 0)
        {
            var tran = stack.Pop();
            if (tran != _canvas)
            {
                yield return tran;
            }
            // Children are pushed last to first, so the first child is popped first and the output
            // follows hierarchy order.
            for (int i = tran.childCount - 1; i >= 0; i--)
            {
                var child = tran.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    stack.Push(child);
                }
            }
        }
    }

    private static string PathOf(Transform tran)
    {
        string path = tran.name;
        // Builds the path from the object upward, joined with "/" and stopping below MainCanvas.
        // For example, a Button under Panel gives "Panel/Button". For an object outside the
        // canvas, the path runs up to its root.
        for (var parent = tran.parent; parent != null && parent != _canvas; parent = parent.parent)
        {
            path = parent.name + "/" + path;
        }
        return path;
    }

    private static void Show()
    {
        var text = new StringBuilder("--- screen ---\n");
        foreach (var tran in ActiveUI())
        {
            text.Append(PathOf(tran));
            var label = Own<Text>(tran);
            if (label != null)
            {
                text.Append(" \"" + label.text + "\"");
            }
            var image = Own<Image>(tran);
            // A fill is shown only below 1, and a colour only when it is not white, so plain
            // images print nothing extra.
            if (image != null && image.fillAmount < 1)
            {
                text.Append(" fill=" + image.fillAmount.ToString("0.00"));
            }
            if (image != null && image.sprite != null)
            {
                text.Append(" sprite=" + image.sprite.name);
            }
            if (image != null && image.color != Color.white)
            {
                text.Append(" color=" + image.color);
            }
            if (Own<Button>(tran) != null)
            {
                text.Append(" [button]");
            }
            var input = Own<InputField>(tran);
            if (input != null)
            {
                text.Append(" [input \"" + input.text + "\"]");
            }
            var dropdown = Own<Dropdown>(tran);
            if (dropdown != null)
            {
                text.Append(" [dropdown " + dropdown.value + "]");
            }
            text.Append('\n');
        }
        // The object made by AudioManager.Init. Every source on it or its children that is playing
        // a clip gets its own line.
        var audio = GameObject.Find("AudioManager");
        if (audio != null)
        {
            foreach (var source in audio.GetComponentsInChildren<AudioSource>())
            {
                if (source.isPlaying && source.clip != null)
                {
                    text.Append("audio: " + source.clip.name + (source.loop ? " (loop)" : "") + " volume " + source.volume + "\n");
                }
            }
        }
        text.Append("--- end ---");
        Console.WriteLine(text.ToString());
    }
}
