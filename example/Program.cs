// The host's part: builds the scene, runs the player loop at 30 frames a second of game time and
// passes the typed input lines on to it (see README for the commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Number of frames a mouse drag is spread over. The move is split evenly across them: a drag
    /// of dx 50 adds 10 to the mouse x on each of the 5 frames.
    /// </summary>
    const int MoveFrames = 5;
    /// <summary>
    /// The UI object that last got a pointer enter from HoverUI. HoverUI keeps it so the next hover
    /// change can send this object its pointer exit first.
    /// </summary>
    static GameObject hoveredUI;
    /// <summary>
    /// Set by Run so that Do and Look write to the same writer as the loop.
    /// </summary>
    static TextWriter output;

    public static void Main()
    {
        // PUZZLEBOX_DATA, when set, replaces the save path. When it is unset, ?? keeps the
        // Player's existing default.
        Player.PersistentDataPath = Environment.GetEnvironmentVariable("PUZZLEBOX_DATA") ?? Player.PersistentDataPath;
        Scene.Build(Path.Combine(AppContext.BaseDirectory, "Languages"));
        Run(Console.In, Console.Out);
    }

    /// <summary>
    /// Plays the built scene: runs the first frame, then one command a line until the input ends or
    /// the game quits. Debug.Log lines and each change of the game state go to writer.
    /// </summary>
    public static void Run(TextReader input, TextWriter writer)
    {
        output = writer;
        hoveredUI = null;
        // Sets game time to 1/30 second per frame, whatever the real time is.
        Player.FrameTime = 1f / 30f;
        Player.Output = writer.WriteLine;
        // The handler writes to the writer passed to Run, not to the output field. Each call of
        // Run adds one more handler to the same GameController.
        GameController.Instance.onGameStateChanged += state => writer.WriteLine("[state] " + state);
        // One frame runs before any line is read, so the first command meets a scene that has
        // already had a frame.
        Player.Frame();
        string line;
        // QuitRequested is tested before each read, so once the game quits no further line is
        // consumed.
        while (!Player.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped and not echoed, so scripts can
            // carry comments.
            if (line == "" || line.StartsWith("#"))
            {
                continue;
            }
            // Each command is echoed with "> " and any failure is printed with "? ", so the
            // transcript pairs every command with its result.
            writer.WriteLine("> " + line);
            string why = Do(line);
            if (why != null)
            {
                writer.WriteLine("? " + why);
            }
        }
        if (Player.QuitRequested)
        {
            writer.WriteLine("[quit]");
        }
    }

    /// <summary>Carries out one command; returns why it could not, or null.</summary>
    static string Do(string line)
    {
        // The command word ends at the first space and the rest is trimmed. "wait" alone leaves
        // rest empty, which fails to parse and gives the usage text.
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        string why;
        GameObject go;
        switch (command)
        {
            case "wait":
                float seconds;
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                    return "usage: wait SECONDS";
                Player.Run(seconds);
                return null;
            case "key":
                KeyCode key;
                // Enum.TryParse ignores case ("key space" works) but also accepts numbers and
                // comma lists. IsDefined turns away values such as "key 12345" that parse but name
                // no single KeyCode.
                if (!Enum.TryParse(rest, true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
                    return "no KeyCode named '" + rest + "'";
                Player.PressKey(key);
                // A frame follows the press so the game reads the key in that frame.
                Player.Frame();
                return null;
            case "click":
                if ((go = Find(rest, out why)) == null) return why;
                var selectable = go.GetComponent<Selectable>();
                // Sliders only change through drag, which moves their value directly.
                if (selectable is Slider) return rest + " is a slider: drag it";
                if (selectable != null)
                    return Player.Click(selectable) ? null : rest + " is not clickable now (" + (selectable.interactable ? "disabled" : "not interactable") + ")";
                // A UI object that is not a Selectable (a Text or an Image) is refused. Only
                // objects with no UIBehaviour get a left-button press and release with no
                // movement.
                if (go.GetComponent<UIBehaviour>() != null) return rest + " is not a button";
                Press(go, 0, 0, 0);
                return null;
            case "drag":
                var parts = rest.Split(' ');
                float dx, dy;
                // DX and DY are the last two words, so a name with spaces works: "drag Level 01
                // Switch 20 0" gives the name "Level 01 Switch".
                if (parts.Length < 3 || !float.TryParse(parts[parts.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                    || !float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
                    return "usage: drag NAME DX DY";
                string name = string.Join(" ", parts.Take(parts.Length - 2));
                if ((go = Find(name, out why)) == null) return why;
                var slider = go.GetComponent<Slider>();
                if (slider != null)
                {
                    if (!slider.isActiveAndEnabled || !slider.interactable) return name + " is not interactable";
                    // One unit of dx moves the value by 0.01, so "drag SoundSlider -50 0" lowers
                    // it by 0.5. The value is printed rounded to at most two decimals.
                    slider.value += dx / 100f;
                    output.WriteLine(name + " = " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
                    return null;
                }
                if (go.GetComponent<UIBehaviour>() != null) return name + " cannot be dragged";
                Press(go, 0, dx, dy);
                return null;
            case "turn":
                float turn;
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out turn)) return "usage: turn DX";
                var box = LevelsController.Instance.CurrentBox;
                // Turning presses button 1 and moves sideways on the current level box. With no
                // box, it uses whatever the pointer last pointed at.
                Press(box != null ? box.gameObject : Player.Pointed, 1, turn, 0);
                return null;
            case "hover":
                // An empty hover sends any UI hover its exit and points at nothing, then runs a
                // frame so the game sees it.
                if (rest == "")
                {
                    HoverUI(null);
                    Player.Pointed = null;
                    Player.Frame();
                    return null;
                }
                if ((go = Find(rest, out why)) == null) return why;
                // UI objects get pointer enter and exit events. Anything else becomes the object
                // under the pointer, after any UI hover is left.
                if (go.GetComponent<UIBehaviour>() != null) HoverUI(go);
                else
                {
                    HoverUI(null);
                    Player.Pointed = go;
                }
                Player.Frame();
                return null;
            case "look":
                Look();
                return null;
            case "bake":
                // Only an active PreviewMaker is found.
                var maker = UnityEngine.Object.FindObjectOfType<PreviewMaker>();
                if (maker == null) return "no active PreviewMaker";
                // GetFullPath resolves the "/../" so the printed folder is the Assets folder
                // beside the data path, joined with the maker's path.
                string dir = Path.GetFullPath(Application.dataPath + "/../Assets/" + maker.path);
                Directory.CreateDirectory(dir);
                output.WriteLine("baking into " + dir);
                // Bake is started as a coroutine of the maker, and nothing here waits for it.
                maker.StartCoroutine(maker.Bake());
                return null;
            default:
                return "unknown command '" + command + "' (wait, key, click, drag, turn, hover, look, bake)";
        }
    }

    /// <summary>Points at go, holds the mouse button, moves the mouse by dx, dy over a few frames, lets go.</summary>
    static void Press(GameObject go, int button, float dx, float dy)
    {
        // Any hovered UI gets its exit before the pointer moves to go.
        HoverUI(null);
        Player.Pointed = go;
        // The button goes down in its own frame before any movement. A drag of 0,0 takes two
        // frames and any other takes seven (down, five moves, up).
        Player.SetMouseButton(button, true);
        Player.Frame();
        if (dx != 0 || dy != 0)
        {
            for (int i = 0; i < MoveFrames; i++)
            {
                Player.MousePosition += new Vector3(dx / MoveFrames, dy / MoveFrames, 0);
                Player.Frame();
            }
        }
        Player.SetMouseButton(button, false);
        Player.Frame();
    }

    /// <summary>
    /// Hovering the same object twice sends no exit but a second enter. Passing null only sends the
    /// exit.
    /// </summary>
    static void HoverUI(GameObject go)
    {
        if (hoveredUI != null && hoveredUI != go) Player.PointerExit(hoveredUI);
        hoveredUI = go;
        if (go != null) Player.PointerEnter(go);
    }

    /// <summary>The active object of that name; NAME#N picks the N-th (1-based) of several.</summary>
    static GameObject Find(string name, out string why)
    {
        int n = 1;
        int hash = name.LastIndexOf('#');
        // int.TryParse leaves n at 0 when it fails, so the else restores 1. "Level1#2" becomes
        // name "Level1" with n 2. "A#x" and "#3" (a # at index 0) stay whole names.
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
        else n = 1;
        var found = ActiveNamed(name);
        // Checks run in order: empty name, no match, then n outside 1..count. So "Tile#0" or
        // "Tile#5" with two matches reports "only 2 active objects".
        why = name == "" ? "a name is needed" : found.Count == 0 ? "no active object named '" + name + "'"
            : n < 1 || n > found.Count ? "only " + found.Count + " active objects named '" + name + "'" : null;
        return why == null ? found[n - 1] : null;
    }

    /// <summary>The name Find takes for go: with #N when several active objects share it.</summary>
    static string Named(GameObject go)
    {
        var same = ActiveNamed(go.name);
        // The index comes from the same ActiveNamed list Find uses, so the printed name goes back
        // to this object as long as the set of active objects is unchanged.
        return same.Count > 1 ? go.name + "#" + (same.IndexOf(go) + 1) : go.name;
    }

    static List<GameObject> ActiveNamed(string name)
    {
        // Order follows Player.Objects, which keeps the #N numbering of Find and Named in step.
        return Player.Objects.Where(o => o.activeInHierarchy && o.name == name).ToList();
    }

    static IEnumerable<T> Active<T>() where T : Component
    {
        // GetComponents also returns disabled components, which is why the callers filter on
        // isActiveAndEnabled.
        return Player.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>());
    }

    static string Quote(string text)
    {
        // Newlines become a literal \n so every text stays on one output line.
        return "\"" + text.Replace("\n", "\\n") + "\"";
    }

    /// <summary>Prints what the screen shows: state, level, texts, GUI labels, buttons and the 3D things to click.</summary>
    static void Look()
    {
        var game = GameController.Instance;
        var cursor = Player.CursorTexture;
        // The cursor shows "hidden" when Cursor.visible is false, else the texture's name, or
        // "default" when no texture is set.
        output.WriteLine("state: " + game.GameState + "   level: " + game.LevelNum
            + "   cursor: " + (!Cursor.visible ? "hidden" : cursor != null ? cursor.name : "default"));
        // Texts whose parent is a Selectable are left out here because the buttons line already
        // shows them as that button's label.
        var texts = Active<Text>().Where(t => t.isActiveAndEnabled && t.text != ""
            && (t.transform.parent == null || t.transform.parent.GetComponent<Selectable>() == null));
        output.WriteLine("texts: " + string.Join("  ", texts.Select(t => t.gameObject.name + " " + Quote(t.text))));
        // The gui line appears only when there are labels.
        if (Player.GuiLabels.Count > 0) output.WriteLine("gui: " + string.Join("  ", Player.GuiLabels.Select(Quote)));
        var buttons = new List<string>();
        var disabled = new List<string>();
        foreach (var s in Active<Selectable>().Where(s => s.isActiveAndEnabled))
        {
            // A button line reads, for example, Level1 "1" [Preview,LockIcon,DoneIcon]: its Find
            // name, toggle state or slider value, its first child text if not empty, then the
            // names of the Images on other objects beneath it.
            string text = Named(s.gameObject);
            var label = s.GetComponentInChildren<Text>();
            if (s is Toggle) text += ((Toggle)s).isOn ? " [on]" : " [off]";
            if (s is Slider) text += " = " + ((Slider)s).value.ToString("0.##", CultureInfo.InvariantCulture);
            if (label != null && label.text != "") text += " " + Quote(label.text);
            var icons = s.GetComponentsInChildren<Image>().Where(i => i.gameObject != s.gameObject).Select(i => i.gameObject.name).ToList();
            if (icons.Count > 0) text += " [" + string.Join(",", icons) + "]";
            (s.interactable ? buttons : disabled).Add(text);
        }
        // The buttons line is always printed, even when empty. The disabled line is printed only
        // when it has entries.
        output.WriteLine("buttons: " + string.Join(" | ", buttons));
        if (disabled.Count > 0) output.WriteLine("disabled: " + string.Join(" | ", disabled));
        var things = new List<string>();
        var box = LevelsController.Instance.CurrentBox;
        if (box != null)
        {
            // The box's local y rotation is printed in whole degrees.
            things.Add("box " + Quote(box.gameObject.name) + " (turned "
                + box.transform.localRotation.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture) + "):");
            // Interactive elements and the interactive, solder and lamp chip tiles are listed. A
            // lamp shows "lit" when its IsCorrect holds and "dark" otherwise.
            foreach (var e in box.GetComponentsInChildren<InteractiveElement>().Where(e => e.isInteractive))
                things.Add(Named(e.gameObject) + " (state " + e.State + ")");
            foreach (var t in box.GetComponentsInChildren<ChipTile>().Where(t => t.Type == ChipTileTypes.Interactive
                || t.Type == ChipTileTypes.Solder || t.Type == ChipTileTypes.Lamp))
                things.Add(Named(t.gameObject) + " (" + t.Type + (t.Type == ChipTileTypes.Lamp ? t.IsCorrect ? ", lit" : ", dark" : "") + ")");
            // "|" separates the box's own parts from the table's 3D buttons listed after it.
            things.Add("|");
        }
        // A 3D button shows "(off)" when its IsActive is false.
        things.AddRange(Active<Button3D>().Select(b => Named(b.gameObject) + (b.IsActive ? "" : " (off)")));
        output.WriteLine("3d: " + string.Join(" ", things));
    }
}
