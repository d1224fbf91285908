// The scene and prefabs Unity would load for this game, made in code: the game's own classes, their
// fields set as the inspector would set them, the buttons wired as the scene wires them. Art is blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Builds the scene under an inactive root, then activates it (Awake and OnEnable run). The
    /// prefabs stay under a separate inactive holder. languagesDir holds the *.txt language files.
    /// </summary>
    public static GameObject Build(string languagesDir)
    {
        var root = new GameObject("Scene");
        root.SetActive(false);
        var prefabs = new GameObject("Prefabs");
        // The prefab holder is never activated, so the templates under it stay out of Find and
        // Look.
        prefabs.SetActive(false);

        // Managers.
        var game = Add<GameController>(root, "GameController");
        var options = Add<OptionsController>(root, "OptionsController");
        options.CurrentOptions = new OptionsData();
        var localization = Add<Localization>(root, "Localization");
        // Each language is a TextAsset named by its file name. English maps to "" in the ordinal
        // sort and comes first: French.txt, English.txt, German.txt gives English, French, German.
        localization.languages = Directory.GetFiles(languagesDir, "*.txt")
            .Select(f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) })
            .OrderBy(t => t.name == "English" ? "" : t.name, StringComparer.Ordinal).ToArray();
        // Only env_rain and clock_tick pass true, which makes them both looping and environment
        // sounds.
        Add<SoundsManager>(root, "SoundsManager").Configs = new List<SoundConfig>
        {
            Sound("ui", "ui_button_click"), Sound("ui", "ui_button_hover"), Sound("env", "env_rain", true),
            Sound("game", "level_complete"), Sound("game", "final_level"), Sound("game", "switch"),
            Sound("game", "3dButton1"), Sound("game", "placing"), Sound("game", "mini_game"),
            Sound("game", "error"), Sound("game", "shift"), Sound("game", "noise"), Sound("env", "clock_tick", true),
        };
        Add<SoundsController>(root, "SoundsController");
        Add<InputController>(root, "InputController");
        var cursor = Add<CursorController>(root, "CursorController");
        // Naming the textures lets Look's cursor field show which one is set.
        cursor.normalCursor = new Texture2D(1, 1) { name = "CursorNormal" };
        cursor.hoveredCursor = new Texture2D(1, 1) { name = "CursorHovered" };
        // The tag makes this the camera Camera.main returns.
        Add<Camera>(root, "Main Camera").gameObject.tag = "MainCamera";
        Add<FPSCounter>(root, "FPSCounter");

        // The table: its animation, the level spawn point, the clock and the 3D buttons.
        var table = Make(root, "Table");
        game.tableAnimation = table.AddComponent<TableAnimation>();
        var levels = Add<LevelsController>(table, "LevelsController");
        levels.spawnPoint = Make(levels.gameObject, "SpawnPoint");
        // The spawn point's DebugSphere is the one component listed for high quality only.
        options.onlyForHighQuallity = new MonoBehaviour[] { levels.spawnPoint.AddComponent<DebugSphere>() };
        var clock = Add<Clock>(table, "Clock");
        // Four digit renderers Digit1 to Digit4, and ten blank sprites named "0" to "9".
        clock.numerics = Enumerable.Range(1, 4).Select(i => Add<SpriteRenderer>(clock.gameObject, "Digit" + i)).ToArray();
        clock.sprites = Enumerable.Range(0, 10).Select(i => Blank(i.ToString())).ToArray();
        clock.colonSprite = Add<SpriteRenderer>(clock.gameObject, "Colon");
        // The id must match the looping clock_tick sound configured above.
        clock.gameObject.AddComponent<PlayOnStart>().soundId = "clock_tick";
        Button3<Button3D>(table, "Restart").buttonAction = Button3D.Button3dActions.Restart;
        Button3<Button3D>(table, "Pause").buttonAction = Button3D.Button3dActions.Pause;
        Button3<NextLevelButton>(table, "Next");

        // Editor tools: the preview baker (its camera and light beside it: Bake clears its children).
        var preview = Add<PreviewMaker>(root, "PreviewMaker");
        preview.camera = Add<Camera>(root, "PreviewCamera");
        // The preview camera renders into a 64 by 64 texture with a 24-bit depth buffer.
        preview.camera.targetTexture = new RenderTexture(64, 64, 24);
        preview.camera.backgroundColor = new Color(0.2f, 0.3f, 0.5f, 1f);
        preview.addictionLight = Add<Light>(root, "PreviewLight");
        var probes = Add<ProbesFix>(root, "Probes");
        probes.probes = new[] { Add<ReflectionProbe>(probes.gameObject, "Probe1"), Add<ReflectionProbe>(probes.gameObject, "Probe2") };

        // Prefabs and the 37 level boxes.
        var miniTile = Make(prefabs, "MiniTile").AddComponent<MiniGameTile>();
        // Children has to run before the loop below, which reads the solder arm and root fields it
        // fills.
        Children(miniTile);
        var chipTile = Make(prefabs, "ChipTile").AddComponent<ChipTile>();
        Children(chipTile);
        // The five solder arms are moved under solderRoot, and each gets a SpriteRenderer.
        foreach (var arm in new[] { chipTile.sodlerCenter, chipTile.sodlerUp, chipTile.sodlerDown, chipTile.sodlerLeft, chipTile.sodlerRight })
        {
            arm.transform.SetParent(chipTile.solderRoot.transform);
            arm.AddComponent<SpriteRenderer>();
        }
        chipTile.batteryRenderer = chipTile.batteryRoot.AddComponent<MeshRenderer>();
        chipTile.LampRenderer = chipTile.lampRoot.AddComponent<MeshRenderer>();
        chipTile.colorRenderer = chipTile.colorRoot.AddComponent<MeshRenderer>();
        // Five solder materials, five lamp materials and five solder colours, given by index.
        chipTile.solderMaterials = Enumerable.Range(0, 5).Select(i => new Material { name = "Solder" + i }).ToArray();
        chipTile.lampsMaterial = Enumerable.Range(0, 5).Select(i => new Material { name = "LampLit" + i }).ToArray();
        chipTile.solderColors = new[] { Color.grey, Color.red, Color.green, Color.blue, Color.yellow };
        chipTile.receicers = new ReceiverElement[0];
        chipTile.gameObject.AddComponent<BoxCollider>();
        // The plate template gets empty receiver lists and a collider through Element.
        var plate = Element<Plate>(prefabs, "Plate");
        Children(plate);
        var plateBase = Make(prefabs, "PlateBase");
        var boxes = Add<BoxesController>(root, "BoxesController");
        // 37 boxes, indexes 0 to 36, all built under the inactive prefab holder, so the four
        // layouts repeat in turn.
        boxes.boxes = Enumerable.Range(0, 37).Select(i => MakeBox(prefabs, i, miniTile, chipTile, plate, plateBase)).ToArray();

        BuildUI(root, localization, boxes);
        root.SetActive(true);
        return root;
    }

    static void BuildUI(GameObject root, Localization localization, BoxesController boxes)
    {
        var canvas = Make(root, "Canvas");
        // UIController and ScreenUI sit on the same canvas object.
        var ui = canvas.AddComponent<UIController>();
        var screen = canvas.AddComponent<ScreenUI>();

        // Menu: the menu buttons, level buttons, dialog, options and about.
        ui.menuPanels = Make(canvas, "MenuPanels");
        Btn(ui.menuPanels, "Levels", "Menu.Levels").onClick.AddListener(ui.OnLevelsClick);
        Btn(ui.menuPanels, "Options", "Menu.Options").onClick.AddListener(ui.OnOptionsClick);
        // A lambda is needed because ShwoAbout takes a bool.
        Btn(ui.menuPanels, "About", "Menu.About").onClick.AddListener(() => ui.ShwoAbout(true));
        Btn(ui.menuPanels, "Exit", "Menu.Exit").onClick.AddListener(ui.ShowExitDialog);

        var levelsPanel = ui.levelButtonsPanel = Add<LevelButtonsPanel>(ui.menuPanels, "LevelsPanel");
        // Twelve level buttons carry a label with no key and three images. Their names appear in
        // brackets in Look's buttons line.
        levelsPanel.levelButtons = Enumerable.Range(1, 12).Select(i =>
        {
            var button = Btn(levelsPanel.gameObject, "Level" + i, null);
            Label(button.gameObject, "Level" + i + "Label", "", null);
            button.iconImage = Add<Image>(button.gameObject, "Preview");
            button.iconImage2 = Add<Image>(button.gameObject, "LockIcon");
            button.iconImage3 = Add<Image>(button.gameObject, "DoneIcon");
            return button;
        }).ToArray();
        levelsPanel.prevButton = Btn(levelsPanel.gameObject, "LevelsPrev", null);
        levelsPanel.nextButton = Btn(levelsPanel.gameObject, "LevelsNext", null);
        // One blank preview sprite per box, named like the box, so there are 37.
        levelsPanel.previewSprites = boxes.boxes.Select(b => Blank(b.gameObject.name)).ToArray();

        var dialog = ui.dialogPanel = Add<DialogPanel>(ui.menuPanels, "DialogPanel");
        dialog.dialogText = Label(dialog.gameObject, "DialogText", "", null);
        dialog.yesButton = Btn(dialog.gameObject, "DialogYes", "Dialog.Yes");
        dialog.noButton = Btn(dialog.gameObject, "DialogNo", "Dialog.No");

        var optionsPanel = ui.optionsPanel = Add<OptionsPanel>(ui.menuPanels, "OptionsPanel");
        var o = optionsPanel.gameObject;
        optionsPanel.fullscreenTogle = Add<Toggle>(o, "Fullscreen");
        Label(optionsPanel.fullscreenTogle.gameObject, "FullscreenLabel", "", "Options.Fullscreen");
        optionsPanel.gamepadToggle = Add<Toggle>(o, "Gamepad");
        Label(optionsPanel.gamepadToggle.gameObject, "GamepadLabel", "", "Options.Gamepad");
        optionsPanel.soundSlider = Add<Slider>(o, "SoundSlider");
        optionsPanel.enviromentSldier = Add<Slider>(o, "EnvironmentSlider");
        optionsPanel.brightmessSlider = Add<Slider>(o, "BrightnessSlider");
        // The resolution selector starts with no values. The language values follow the sorted
        // localization order, English first.
        optionsPanel.resolutionSelector = MakeSelector(o, "Resolution", new string[0]);
        optionsPanel.qualitySelector = MakeSelector(o, "Quality", new[] { "Low", "Medium", "High" });
        optionsPanel.languageSelector = MakeSelector(o, "Language", localization.languages.Select(l => l.name).ToArray());
        optionsPanel.applyButton = Btn(o, "Apply", "Options.Apply");
        optionsPanel.resetButton = Btn(o, "Reset", "Options.Reset");

        // The about panel starts inactive.
        ui.aboutPanel = Make(ui.menuPanels, "AboutPanel", false);
        Label(ui.aboutPanel, "AboutText", "", "About.Text");

        ui.previewPanels = Make(canvas, "PreviewPanels");
        Label(ui.previewPanels, "PressAnyKey", "", "Preview.PressAnyKey");

        // Game: ScreenUI's skip, hint and next-level panels and the level number.
        ui.gamePanels = Make(canvas, "GamePanels");
        screen.skipPanel = Make(ui.gamePanels, "SkipPanel");
        screen.skipButton = Btn(screen.skipPanel, "Skip", null);
        // SkipButtonHover carries the hover events of the skip button.
        screen.skipButton.gameObject.AddComponent<SkipButtonHover>();
        screen.fillImage = Add<Image>(screen.skipPanel, "SkipFill");
        screen.skipText = Label(screen.skipPanel, "SkipText", "", "Skip.Text");
        screen.hintPanel = Make(ui.gamePanels, "HintPanel");
        screen.hintCanvasGroup = screen.hintPanel.AddComponent<CanvasGroup>();
        screen.hintText = Label(screen.hintPanel, "HintText", "", null);
        screen.hintButton = Btn(screen.hintPanel, "CloseHint", null);
        // The panel is made with a RectTransform and parented directly rather than through Make.
        screen.nextLevelPanel = new GameObject("NextLevelPanel", typeof(RectTransform));
        screen.nextLevelPanel.transform.SetParent(ui.gamePanels.transform);
        screen.nextLevelButton = Btn(screen.nextLevelPanel, "NextLevel", "NextLevel");
        screen.levelNumText = Label(ui.gamePanels, "LevelNum", "", null);
        screen.logoScreen = Add<LogoScreen>(canvas, "Logo");
        screen.logoScreen.logoImage = Add<Image>(screen.logoScreen.gameObject, "LogoImage");
        // The logo starts inactive.
        screen.logoScreen.gameObject.SetActive(false);
    }

    /// <summary>Level i takes layout i % 4: switch and lamp, mini game, chip board, plates.</summary>
    static Box MakeBox(GameObject prefabs, int level, MiniGameTile miniTile, ChipTile chipTile, Plate plate, GameObject plateBase)
    {
        var kinds = new[] { "Switch", "MiniGame", "Chip", "Plates" };
        // Level index 5 gives "Level 06 MiniGame", since 5 % 4 is 1.
        var go = Make(prefabs, "Level " + (level + 1).ToString("00") + " " + kinds[level % 4]);
        var lockObject = Make(go, "Lock");
        // Each box has a Lock with an Animator beside it.
        lockObject.AddComponent<Lock>().meAnimator = lockObject.AddComponent<Animator>();
        switch (level % 4)
        {
            case 0:
                var lamp = Add<LampSimple>(go, "Lamp");
                Children(lamp);
                var switcher = Element<Switcher>(go, "Switch");
                Children(switcher);
                // The switch feeds the lamp's voltage. The box is solved when the lamp's Voltage
                // equals 1.
                switcher.voltageReceive = new ReceiverElement[] { lamp };
                var box = go.AddComponent<Box>();
                box.conditions = new[] { new BoxCondition { element = lamp, type = ConditionTypes.Voltage, value = 1 } };
                return box;
            case 1:
                var mini = Add<MiniGameController>(go, "MiniGame");
                mini.tilePrefab = miniTile.gameObject;
                // Rows from the bottom: a frame round a 3x3 field, the player (3) bottom left, two coins (2) to its right.
                mini.map = Grid(mini.gameObject, "7 10 10 10 6", "11 3 2 2 9", "11 1 1 1 9", "11 1 1 1 9", "4 8 8 8 5");
                foreach (var (name, x, y) in new[] { ("Left", -1, 0), ("Right", 1, 0), ("Up", 0, 1), ("Down", 0, -1) })
                {
                    var button = Element<ButtonPress>(go, name);
                    // value is x + y, so Left and Down give -1 and Right and Up give 1. Left and
                    // Right feed the mini game's X, and Up and Down feed its Y.
                    button.value = x + y;
                    if (x != 0) button.xValueReceive = new ReceiverElement[] { mini };
                    else button.yValueReceive = new ReceiverElement[] { mini };
                }
                var boxMini = go.AddComponent<BoxMiniGame>();
                boxMini.miniGame = mini;
                return boxMini;
            case 2:
                var chip = Add<ChipTilesController>(go, "Chip");
                chip.prefabTile = chipTile;
                // A battery (5) facing right, two free tiles (2), a lamp (7) facing left, in a border (9).
                chip.map = Grid(chip.gameObject, "9 9 9 9 9", "5 2 2 7 9", "9 9 9 9 9");
                // The loop reads a ChipTile from every child of chip, so it relies on Build having
                // made the children as tiles. Each is renamed "Tile x,y" so Find can reach it.
                chip.Build();
                foreach (Transform t in chip.transform)
                {
                    var tile = t.GetComponent<ChipTile>();
                    t.gameObject.name = "Tile " + tile.x + "," + tile.y;
                    if (tile.Type == ChipTileTypes.Battery || tile.Type == ChipTileTypes.Lamp)
                    {
                        // The battery and the lamp get voltage 1 and face each other across the
                        // two free tiles.
                        tile.voltage = 1;
                        tile.Rotation = tile.Type == ChipTileTypes.Battery ? ChipTileRotation.Right : ChipTileRotation.Left;
                    }
                }
                var boxChip = go.AddComponent<BoxChip>();
                boxChip.chipTiles = chip;
                return boxChip;
            default:
                var plates = Add<PlatesController>(go, "Plates");
                plates.platePrefab = plate.gameObject;
                plates.plateBase = plateBase;
                // A frame (5) round a 3x3 field with one player plate (2) bottom left; it must go one cell right.
                plates.map = Grid(plates.gameObject, "5 5 5 5 5", "5 2 0 0 5", "5 0 0 0 5", "5 0 0 0 5", "5 5 5 5 5");
                var boxPlates = go.AddComponent<BoxPlates>();
                boxPlates.plates = plates;
                // The target marks the plate one cell right of where the plates map starts it.
                boxPlates.targetMap = Grid(Make(go, "Target"), "0 2 0", "0 0 0", "0 0 0");
                return boxPlates;
        }
    }

    static GameObject Make(GameObject parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        // A child made active under an inactive parent still stays inactive in the hierarchy until
        // the parent is activated.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Make(parent, name).AddComponent<T>();
    }

    /// <summary>An interactive element with empty receiver lists, as the serializer gives them.</summary>
    static T Element<T>(GameObject parent, string name) where T : InteractiveElement
    {
        var element = Add<T>(parent, name);
        element.voltageReceive = new ReceiverElement[0];
        element.xValueReceive = new ReceiverElement[0];
        element.yValueReceive = new ReceiverElement[0];
        // The collider is added alongside the empty receiver lists.
        element.gameObject.AddComponent<BoxCollider>();
        return element;
    }

    /// <summary>Gives every unset public GameObject field of the component a blank child named like it.</summary>
    static void Children(MonoBehaviour component)
    {
        foreach (var field in component.GetType().GetFields())
        {
            // Fields that are already set are kept. ChipTile's solderRoot, for example, gets a
            // child named "solderRoot" only if it is unset.
            if (field.FieldType == typeof(GameObject) && field.GetValue(component) == null)
            {
                field.SetValue(component, Make(component.gameObject, field.Name));
            }
        }
    }

    /// <summary>A Map from rows of codes, row 0 first.</summary>
    static Map Grid(GameObject go, params string[] rows)
    {
        var map = go.AddComponent<Map>();
        // Each row is split on single spaces and parsed with int.Parse, so a double space or a
        // non-number throws. "9 9 9 9 9" gives five ints.
        map.tiles = rows.Select(r => new MultiDimensionalInt { intArray = r.Split(' ').Select(int.Parse).ToArray() }).ToArray();
        return map;
    }

    static Text Label(GameObject parent, string name, string text, string key)
    {
        var label = Add<Text>(parent, name);
        label.text = text;
        if (key != null)
        {
            // A TextLocalizer is added only when a key is given. Without one the text stays as
            // passed.
            label.gameObject.AddComponent<TextLocalizer>().key = key;
        }
        return label;
    }

    static ButtonExtended Btn(GameObject parent, string name, string key)
    {
        var button = Add<ButtonExtended>(parent, name);
        if (key != null)
        {
            // The child label, named after the button plus "Label", exists only when a key is
            // given.
            Label(button.gameObject, name + "Label", "", key);
        }
        return button;
    }

    static Selector MakeSelector(GameObject parent, string name, string[] values)
    {
        // A selector named "Quality" gets QualitySelector with QualityPrev, QualityNext and a
        // label named Quality.
        var selector = Add<Selector>(parent, name + "Selector");
        selector.values = values;
        selector.prevButton = Btn(selector.gameObject, name + "Prev", null);
        selector.nextButton = Btn(selector.gameObject, name + "Next", null);
        selector.labelText = Label(selector.gameObject, name, "", null);
        return selector;
    }

    static T Button3<T>(GameObject parent, string name) where T : Button3D
    {
        var go = Make(parent, name);
        go.AddComponent<MeshRenderer>();
        var button = go.AddComponent<T>();
        // The three materials carry the button's name plus On, Hovered or Off.
        button.enableMaterial = new Material { name = name + "On" };
        button.hoveredMaterial = new Material { name = name + "Hovered" };
        button.disableMaterial = new Material { name = name + "Off" };
        return button;
    }

    static Sprite Blank(string name)
    {
        // A 1 by 1 texture with a full rect and a centred pivot.
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    static SoundConfig Sound(string category, string id, bool environmentLoop = false)
    {
        // environmentLoop sets both isLoop and isEnviroment. Each config gets one clip named after
        // its id.
        return new SoundConfig(category)
        {
            id = id,
            isLoop = environmentLoop,
            isEnviroment = environmentLoop,
            clips = new List<AudioClip> { new AudioClip { name = id } },
        };
    }
}

/// <summary>Stands in for the EventTrigger on the skip button: its hover shows the skip text.</summary>
public class SkipButtonHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover on the skip button passes true to ScreenUI, and leaving it passes false.
        ScreenUI.Instance.OnHoverSkipButton(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ScreenUI.Instance.OnHoverSkipButton(false);
    }
}
