/*
 * Builds each puzzle mechanism as live components under an inactive level object and fills their
 * serialized fields the way a loaded prefab would. It then activates the level and drives it
 * through the static Player harness, pressing, releasing and dragging the mouse one frame at a
 * time. The constructor resets Player, makes any exception or warning line throw, points
 * persistent data at a new temporary folder and adds the controllers the mechanisms rely on;
 * Dispose undoes the output and folder changes. Each test wires senders to receivers through their
 * receive arrays, calls Go once, then asserts on active objects, shown digits and the level box's
 * solved state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each mechanism built from the real scripts under a level root, and used through the player's mouse.
public class MechanismTests : IDisposable
{
    /// <summary>
    /// Captured before the constructor runs so Dispose can put the shared static path back after
    /// this test.
    /// </summary>
    readonly string oldDataPath = Player.PersistentDataPath;
    /// <summary>
    /// Objects placed under the inactive prefabs object are kept inactive and serve as templates;
    /// everything a test builds goes under root.
    /// </summary>
    readonly GameObject root, prefabs;
    readonly GameController game;
    /// <summary>
    /// Set only by LevelBox, so Solved may be called only in tests that built a level box.
    /// </summary>
    Animator lockAnimator;

    /// <summary>
    /// xUnit creates a new instance for each test, so every test starts with a reset Player, a new
    /// level and its own data folder.
    /// </summary>
    public MechanismTests()
    {
        Player.Reset();
        // A script's exception or a warning (a missing sound, a missing singleton) fails the test.
        Player.Output = line => { if (line.Contains("Exception") || line.StartsWith("Warning")) throw new Xunit.Sdk.XunitException(line); };
        // A unique folder for each test keeps the save file written by a completed level from
        // reaching another test.
        Player.PersistentDataPath = Path.Combine(Path.GetTempPath(), "mechanisms-" + Guid.NewGuid().ToString("N"));
        prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        root = new GameObject("level");
        // The level stays inactive until Go, so every field a test sets is in place before the
        // scripts start.
        root.SetActive(false);
        game = Fill(root.AddComponent<GameController>());
        game.enabled = false;
        // Mechanisms react to the mouse only in the Game state; the ButtonPress test switches to
        // Menu and sees a press ignored.
        game.GameState = GameStates.Game;
        Fill(root.AddComponent<OptionsController>()).CurrentOptions = new OptionsData();
        root.AddComponent<SoundsController>();
        // One config for each sound id the mechanisms in these tests play.
        Fill(root.AddComponent<SoundsManager>()).Configs = new[] { "switch", "3dButton1", "shift", "placing", "mini_game", "error", "noise", "level_complete" }
            .Select(id => new SoundConfig("test") { id = id }).ToList();
        root.AddComponent<InputController>();
    }

    /// <summary>
    /// Runs after each test: output goes back to the console, and the temporary folder is deleted
    /// recursively only if something created it.
    /// </summary>
    public void Dispose()
    {
        Player.Output = Console.WriteLine;
        if (Directory.Exists(Player.PersistentDataPath)) Directory.Delete(Player.PersistentDataPath, true);
        Player.PersistentDataPath = oldDataPath;
    }

    // ---- the world ----

    // As Unity's serializer leaves a prefab: arrays never null, visuals and assets in place.
    static T Fill<T>(T c) where T : Component
    {
        // Walks from the component's own type up through its base types and stops at the first
        // type from UnityEngine's assembly, so only fields declared in game scripts are filled.
        for (var t = c.GetType(); t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Only public or SerializeField fields that are still null are touched; a value
                // left by a field initializer is kept.
                if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
                var type = f.FieldType;
                // GameObject fields get a child named after the field with a SpriteRenderer,
                // Renderer fields get a child with that renderer type, arrays get an Assets array,
                // and any other field stays null.
                if (type == typeof(GameObject)) f.SetValue(c, Child(c, f.Name, typeof(SpriteRenderer)));
                else if (typeof(Renderer).IsAssignableFrom(type)) f.SetValue(c, Child(c, f.Name, type).GetComponent(type));
                else if (type.IsArray) f.SetValue(c, Assets(type.GetElementType()));
            }
        return c;
    }

    /// <summary>
    /// Makes ten elements for Sprite, Material or Color element types and an empty array for any
    /// other, so no array field is left null.
    /// </summary>
    static Array Assets(Type type)
    {
        // Colours differ only in red, rising by 0.1 per index: index 0 gives 0 and index 9 gives
        // 0.9.
        object Make(int i) => type == typeof(Sprite) ? Sprite.Create(null, new Rect(), Vector2.zero)
            : type == typeof(Material) ? new Material() : type == typeof(Color) ? new Color(i / 10f, 0, 0) : null;
        // Make(0) serves as a probe: a null result means the element type is none of the three, so
        // the length is 0.
        var array = Array.CreateInstance(type, Make(0) == null ? 0 : 10);
        for (int i = 0; i < array.Length; i++) array.SetValue(Make(i), i);
        return array;
    }

    /// <summary>
    /// The types given are added to the new object as components.
    /// </summary>
    static GameObject Child(Component parent, string name, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// The new object is named after the component type and goes under the given parent, or under
    /// root when none is given.
    /// </summary>
    T Add<T>(GameObject parent = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.SetParent((parent ?? root).transform);
        return Fill(go.AddComponent<T>());
    }

    /// <summary>
    /// Lets a receive array be written inline as R(a, b).
    /// </summary>
    static ReceiverElement[] R(params ReceiverElement[] receivers) => receivers;

    /// <summary>
    /// Sets the value the element sends and the receivers of its x value; voltage and y receivers
    /// are set by the caller.
    /// </summary>
    T Sender<T>(int value, params ReceiverElement[] x) where T : InteractiveElement
    {
        var element = Add<T>();
        element.value = value;
        element.xValueReceive = x;
        return element;
    }

    /// <summary>
    /// The Circle test passes 3 and sees the lamp lit only while the dial is on step 3.
    /// </summary>
    LampSimple Lamp(int target = -1)
    {
        var lamp = Add<LampSimple>();
        lamp.targetValue = target;
        return lamp;
    }

    LampSimple[] Lamps(int n) => Enumerable.Range(0, n).Select(_ => Lamp()).ToArray();

    /// <summary>
    /// Both objects must agree, so a lamp showing both or neither counts as not lit.
    /// </summary>
    static bool Lit(LampSimple lamp) => lamp.onObject.activeSelf && !lamp.offObject.activeSelf;

    T Screen<T>() where T : ScreenNumeral
    {
        var screen = Add<T>();
        screen.first = Add<Numeral>();
        screen.second = Add<Numeral>();
        return screen;
    }

    /// <summary>
    /// second is the tens digit and first the units, so a first numeral showing sprite 7 and a
    /// second showing sprite 4 read as 47.
    /// </summary>
    static int Shown(ScreenNumeral s) => 10 * Digit(s.second) + Digit(s.first);
    /// <summary>
    /// The index of the current sprite in the numeral's own sprite array, or -1 when the sprite is
    /// not one of them.
    /// </summary>
    static int Digit(Numeral n) => Array.IndexOf(n.numerals, n.spriteRenderer.sprite);

    /// <summary>
    /// Each int array becomes one row of tiles, in the order given.
    /// </summary>
    Map MapOf(params int[][] rows)
    {
        var map = Add<Map>();
        map.tiles = rows.Select(r => new MultiDimensionalInt { intArray = r }).ToArray();
        return map;
    }

    /// <summary>
    /// The Lock goes under the box with its own Animator, which Solved reads to see whether the
    /// lock opened.
    /// </summary>
    T LevelBox<T>() where T : Box
    {
        var box = Add<T>();
        var lk = Add<Lock>(box.gameObject);
        lockAnimator = lk.meAnimator = lk.gameObject.AddComponent<Animator>();
        return box;
    }

    static BoxCondition Condition(MonoBehaviour element, ConditionTypes type, int value) =>
        new BoxCondition { element = element, type = type, value = value };

    /// <summary>
    /// All three signs of completion must agree: the completed flag, the game state and the lock
    /// animator being enabled.
    /// </summary>
    void Solved(bool yes)
    {
        Assert.Equal(yes, game.IsLevelCompleted);
        Assert.Equal(yes ? GameStates.LevelComplete : GameStates.Game, game.GameState);
        Assert.Equal(yes, lockAnimator.enabled);
    }

    void Go()
    {
        // Activating root lets the scripts start, and one frame runs their start-up logic before
        // any input.
        root.SetActive(true);
        Player.Frame();
    }

    // ---- the player's hand ----

    static void Press(Component c)
    {
        // Pointed sets the object under the cursor, then the button goes down for one frame.
        Player.Pointed = c.gameObject;
        Player.SetMouseButton(0, true);
        Player.Frame();
    }

    static void Release()
    {
        Player.SetMouseButton(0, false);
        Player.Frame();
    }

    /// <summary>
    /// Each click takes two frames, one pressed and one released.
    /// </summary>
    static void Click(Component c, int times = 1)
    {
        for (int i = 0; i < times; i++) { Press(c); Release(); }
    }

    /// <summary>
    /// Moves the cursor in five equal steps with one frame each; dx 50 moves it by 10, 20, 30, 40
    /// and 50 from where the press began.
    /// </summary>
    static void Drag(Component c, float dx, float dy = 0)
    {
        Press(c);
        var start = Player.MousePosition;
        for (int i = 1; i <= 5; i++)
        {
            Player.MousePosition = start + new Vector3(dx * i / 5, dy * i / 5, 0);
            Player.Frame();
        }
        Release();
    }

    // ---- switches ----

    [Fact]
    public void Switcher_click_flips_its_look_and_powers_its_lamp()
    {
        var lamp = Lamp();
        var sw = Sender<Switcher>(2);
        sw.voltageReceive = R(lamp);
        Go();
        Assert.False(Lit(lamp));
        // The first click turns the switch on, and its value 2 reaches the lamp as voltage.
        Click(sw);
        Assert.Equal(1, sw.State);
        Assert.True(sw.onObject.activeSelf && !sw.offObject.activeSelf);
        Assert.Equal(2, lamp.Voltage);
        Assert.True(Lit(lamp));
        Click(sw);
        Assert.Equal(0, sw.State);
        Assert.True(sw.offObject.activeSelf);
        Assert.False(Lit(lamp));
    }

    [Fact]
    public void SwitcherBK_flips_its_neighbours_and_ResetButtonBK_restores_the_start()
    {
        var bk = Enumerable.Range(0, 3).Select(_ => Add<SwitcherBK>()).ToArray();
        // Only bk[0] starts on, and only bk[1] has neighbours.
        bk[0].isPressedOnStart = true;
        bk[1].neighbors = new[] { bk[0], bk[2] };
        var reset = Add<ResetButtonBK>();
        reset.switchers = bk;
        Go();
        Click(bk[1]);
        // Clicking bk[1] flips itself and both neighbours: 1,0,0 becomes 0,1,1.
        Assert.Equal(new[] { 0, 1, 1 }, bk.Select(s => s.State).ToArray());
        Click(reset);
        // The reset brings back the start, with only bk[0] on.
        Assert.Equal(new[] { 1, 0, 0 }, bk.Select(s => s.State).ToArray());
        Assert.True(bk[0].onObject.activeSelf && bk[1].offObject.activeSelf);
    }

    [Fact]
    public void SwitcherAR_fills_and_empties_its_TestTube_and_TestTubeAR_sums_the_switchers_on()
    {
        var tube = Add<TestTube>();
        tube.defaultValue = 5;
        var sw = Add<SwitcherAR>();
        var other = Add<Switcher>();
        other.defaultState = 1;
        var tubeAR = Add<TestTubeAR>();
        sw.data = new[] { new SwitcherARData { tube = tube, value = 3 } };
        sw.xValueReceive = R(tubeAR);
        tubeAR.data = new[] { new DataAR { switcher = sw, value = 4 }, new DataAR { switcher = other, value = 2 } };
        Go();
        // The tube starts at its default of 5; switching on adds the switcher's 3, giving 8.
        int before = tube.X;
        Assert.Equal(5, before);
        Click(sw);
        Assert.Equal(before + 3, tube.X);
        // TestTubeAR adds the values of the switchers that are on: 4 for sw plus 2 for other,
        // which starts on, gives 6; with sw off again only 2 remains.
        Assert.Equal(6, tubeAR.X);
        Player.Run(1);
        // After a second, the progress bar's height is X times 0.1, here 8 times 0.1, so 0.8.
        Assert.Equal((before + 3) * 0.1f, tube.progressObject.transform.localScale.y, 3);
        Click(sw);
        Assert.Equal(before, tube.X);
        Assert.Equal(2, tubeAR.X);
    }

    [Fact]
    public void ResetButtonAM_returns_the_lamps_a_toggle_switch_flipped()
    {
        // With value -1 the switch turns the lit lamp off and the dark lamp on, as the asserts
        // after the click show.
        var sw = Sender<Switcher>(-1);
        var on = Lamp();
        on.defaultPower = 1;
        var off = Lamp();
        sw.voltageReceive = R(on, off);
        var reset = Add<ResetButtonAM>();
        reset.lamps = new[] { on, off };
        Go();
        Click(sw);
        Assert.False(Lit(on));
        Assert.True(Lit(off));
        // The reset returns each lamp to its starting power.
        Click(reset);
        Assert.True(Lit(on));
        Assert.False(Lit(off));
    }

    // ---- dials and sliders ----

    [Fact]
    public void Circle_drag_turns_the_dial_by_steps_wrapping_past_zero_and_a_target_lamp_lights_on_its_step()
    {
        var lamp = Lamp(3);
        var dial = Add<Circle>();
        dial.voltageReceive = R(lamp);
        Go();
        // A drag of 50 ends on step 3 at 90 degrees, so each step is 30 degrees and the dial has
        // twelve steps.
        Drag(dial, 50);
        Assert.Equal(3, dial.State);
        Assert.Equal(90f, dial.transform.localRotation.eulerAngles.y, 3);
        Assert.True(Lit(lamp));
        // Four steps back from 3 wrap past zero to 11, which is off the lamp's target.
        Drag(dial, -60);
        Assert.Equal(11, dial.State);
        Assert.False(Lit(lamp));
    }

    [Fact]
    public void Slider3D_drag_moves_the_handle_by_notches_and_SynchronizationPosition_follows_it()
    {
        var screen = Screen<ScreenNumeral>();
        var slider = Sender<Slider3D>(1, screen);
        slider.minPoint = Add<Transform>();
        slider.maxPoint = Add<Transform>();
        // The track runs from z 0 to z 5.
        slider.maxPoint.localPosition = new Vector3(0, 0, 5);
        var follower = Add<SynchronizationPosition>();
        follower.targetTransform = slider.transform;
        Go();
        // Three notches put the handle at z 1.5, so each notch is 0.5 and the track holds notches
        // 0 to 10.
        Drag(slider, 30);
        Assert.Equal(3, slider.State);
        Assert.Equal(3, Shown(screen));
        Assert.Equal(1.5f, slider.transform.localPosition.z, 3);
        Assert.Equal(slider.transform.position, follower.transform.position);
        // A long drag stops at the last notch, 10, at the end of the track.
        Drag(slider, 200);
        Assert.Equal(10, slider.State);
        Assert.Equal(5f, slider.transform.localPosition.z, 3);
    }

    // ---- buttons ----

    [Fact]
    public void ButtonPress_holds_state_while_pressed_sends_its_value_and_ignores_clicks_outside_the_game()
    {
        var screen = Screen<ScreenNumeral>();
        var button = Sender<ButtonPress>(7, screen);
        Go();
        // The state stays 1 only while the button is held, and the value 7 appears on the screen.
        Press(button);
        Assert.Equal(1, button.State);
        Assert.Equal(7, Shown(screen));
        Release();
        Assert.Equal(0, button.State);
        game.GameState = GameStates.Menu;
        Press(button);
        Assert.Equal(0, button.State);
    }

    [Fact]
    public void ButtonBD_rotates_the_screen_values_and_ScreenBD_shows_the_sum()
    {
        // Screens start at 1, 2 and 3; the sum screen adds the first two, so it shows 3.
        var screens = new[] { 1, 2, 3 }.Select(v => { var s = Add<ScreenNumeral>(); s.defaultValue = v; return s; }).ToArray();
        var sum = Add<ScreenBD>();
        sum.screens = screens.Take(2).ToArray();
        var bd = Add<ButtonBD>();
        bd.screens = screens;
        bd.screensSum = new[] { sum };
        Go();
        Assert.Equal(3, sum.X);
        Click(bd);
        // One click moves each value down one screen, wrapping the first to the end: 1,2,3 becomes
        // 2,3,1, and the sum becomes 2 plus 3, so 5.
        Assert.Equal(new[] { 2, 3, 1 }, screens.Select(s => s.X).ToArray());
        Assert.Equal(5, sum.X);
    }

    [Fact]
    public void ButtonBE_lights_a_lamp_a_press_up_to_four_until_its_reset_button()
    {
        var lamps = Lamps(5);
        var count = Add<ButtonBE>();
        var reset = Add<ButtonBE>();
        reset.isReset = true;
        count.lamps = reset.lamps = lamps;
        Go();
        // The reset comes first so counting starts from no lamps lit.
        Click(reset);
        // Five presses light only four of the five lamps.
        Click(count, 5);
        Assert.Equal(4, lamps.Count(Lit));
        Click(reset);
        Assert.Equal(0, lamps.Count(Lit));
        Click(count);
        Assert.True(Lit(lamps[0]));
        Assert.Equal(1, lamps.Count(Lit));
    }

    [Fact]
    public void ButtonPressBP_runs_the_light_until_clicked_and_BoxBP_opens_when_it_stops_on_the_wanted_lamp()
    {
        var lamps = Lamps(3);
        var bp = Add<ButtonPressBP>();
        bp.lamps = lamps;
        var box = LevelBox<BoxBP>();
        box.button = bp;
        box.conditions = new[] { Condition(lamps[1], ConditionTypes.Voltage, 1) };
        Go();
        Assert.True(Lit(lamps[0]));
        // The light moves on by itself; the loop waits at most 30 frames for it to reach the
        // second lamp.
        for (int i = 0; i < 30 && !Lit(lamps[1]); i++) Player.Frame();
        Assert.True(Lit(lamps[1]));
        Assert.False(Lit(lamps[0]));
        Solved(false);
        // A click stops the light where it is, and two seconds later it is still on the wanted
        // lamp, which meets the box's voltage condition.
        Click(bp);
        Player.Run(2);
        Assert.True(bp.IsStop);
        Assert.True(Lit(lamps[1]));
        Solved(true);
    }

    // ---- screens ----

    [Fact]
    public void ScreenNumeral_shows_two_digits_and_ScreenNumeralAL_hides_them_on_its_target()
    {
        var screen = Screen<ScreenNumeral>();
        var al = Screen<ScreenNumeralAL>();
        al.targetValue = 47;
        var b47 = Sender<ButtonPress>(47, screen, al);
        var b5 = Sender<ButtonPress>(5, screen, al);
        Go();
        // On its target of 47 the AL screen hides both digits, while the plain screen shows 47.
        Click(b47);
        Assert.Equal(47, Shown(screen));
        Assert.False(al.first.gameObject.activeSelf || al.second.gameObject.activeSelf);
        Click(b5);
        Assert.Equal(5, Shown(screen));
        Assert.True(al.first.gameObject.activeSelf && al.second.gameObject.activeSelf);
        Assert.Equal(5, Shown(al));
    }

    [Fact]
    public void ScreenBA_adds_until_its_target_locks_it_and_CalculatorBA_adds_one_number_a_lamp()
    {
        var ba = Screen<ScreenBA>();
        var baLamps = Lamps(3);
        ba.lamps = baLamps;
        var calc = Add<CalculatorBA>();
        calc.lamps = Lamps(2);
        calc.screen = Screen<ScreenNumeral>();
        var b30 = Sender<ButtonPress>(30, ba, calc);
        var b6 = Sender<ButtonPress>(6, ba, calc);
        var clear = Sender<ButtonPress>(-1, ba, calc);
        Go();
        Click(b30);
        Assert.Equal(30, Shown(ba));
        Assert.Equal(30, Shown(calc.screen));
        // The calculator lights one lamp for each number it has added.
        Assert.True(Lit(calc.lamps[0]));
        // A value of -1 clears both screens and their lamps.
        Click(clear);
        Assert.Equal(0, Shown(ba));
        Assert.Equal(0, Shown(calc.screen));
        Assert.DoesNotContain(baLamps.Concat(calc.lamps), Lit);
        Click(b30);
        Click(b30);
        Click(b6);
        // 30 plus 30 plus 6 reaches 66 on the BA screen and lights all three of its lamps; from
        // then on a clear leaves it at 66.
        Assert.Equal(66, Shown(ba));
        Assert.All(baLamps, l => Assert.True(Lit(l)));
        // The calculator has two lamps, so it takes only the first two numbers: 30 plus 30 gives
        // 60 and the 6 is not added.
        Assert.Equal(60, Shown(calc.screen));
        Click(clear);
        Assert.Equal(66, Shown(ba));
        Assert.Equal(0, Shown(calc.screen));
    }

    [Fact]
    public void ScreenPictures_steps_through_its_pictures_in_a_cycle_and_hides_without_power()
    {
        var pictures = Add<ScreenPictures>();
        // Cut to three pictures so the cycle wraps after index 2.
        pictures.sprites = pictures.sprites.Take(3).ToArray();
        var next = Sender<ButtonPress>(1, pictures);
        var prev = Sender<ButtonPress>(-1, pictures);
        var power = Sender<Switcher>(1);
        power.defaultState = 1;
        power.voltageReceive = R(pictures);
        Go();
        // Stepping back from the first picture wraps to the last, index 2, and one step forward
        // returns to index 0.
        Click(prev);
        Assert.Same(pictures.sprites[2], pictures.spriteRenderer.sprite);
        Click(next);
        Assert.Same(pictures.sprites[0], pictures.spriteRenderer.sprite);
        Assert.True(pictures.spriteRenderer.gameObject.activeSelf);
        // The power switch starts on, so this click cuts power and hides the picture.
        Click(power);
        Assert.False(pictures.spriteRenderer.gameObject.activeSelf);
    }

    [Fact]
    public void ScreenAD_clears_the_nearest_picture_out_of_the_noise()
    {
        var ad = Add<ScreenAD>();
        PictureInfo Picture(int x, int y) => new PictureInfo { x = x, y = y, spriteRenderer = Add<SpriteRenderer>() };
        // Pictures sit at x 2, y 1 and at x 0, y 3.
        ad.infos = new[] { Picture(2, 1), Picture(0, 3) };
        var right = Sender<ButtonPress>(2, ad);
        var up = Sender<ButtonPress>(1);
        up.yValueReceive = R(ad);
        Go();
        Assert.Equal(0f, ad.infos[0].spriteRenderer.color.a);
        // Moving x to 2 brings the first picture halfway out, with alpha 0.5, leaves the farther
        // one invisible and lowers the noise alpha to 5/6; a further y step of 1 shows it fully.
        Click(right);
        Assert.Equal(0.5f, ad.infos[0].spriteRenderer.color.a, 3);
        Assert.Equal(0f, ad.infos[1].spriteRenderer.color.a);
        Assert.Equal(5f / 6, ad.noiseRenderer.color.a, 3);
        Click(up);
        Assert.Equal(1f, ad.infos[0].spriteRenderer.color.a, 3);
    }

    // ---- code locks ----

    (ButtonPress tap, ButtonPress enter, LampSimple[] lamps) TapCode(params int[] code)
    {
        // The box opens on a series of tap counts entered one group at a time.
        var box = LevelBox<BoxAG>();
        box.code = code;
        var ag = Add<ReceiverAG>();
        ag.box = box;
        ag.lamps = Lamps(3);
        var enter = Sender<ButtonPress>(1);
        enter.yValueReceive = R(ag);
        // tap sends 1 to the receiver as x, and enter sends 1 as y.
        return (Sender<ButtonPress>(1, ag), enter, ag.lamps);
    }

    [Fact]
    public void ReceiverAG_counts_taps_on_its_lamps_drops_them_after_a_pause_and_BoxAG_opens_on_its_code()
    {
        var code = TapCode(2, 1);
        Go();
        // Two taps light two of the three lamps, and a pause of 1.5 seconds clears them.
        Click(code.tap, 2);
        Assert.Equal(2, code.lamps.Count(Lit));
        Player.Run(1.5f);
        Assert.Equal(0, code.lamps.Count(Lit));
        Click(code.tap, 2);
        // Enter takes in the two taps and clears the lamps; one more tap and enter completes the
        // code 2, 1.
        Click(code.enter);
        Assert.Equal(0, code.lamps.Count(Lit));
        Solved(false);
        Click(code.tap);
        Click(code.enter);
        Solved(true);
    }

    [Fact]
    public void BoxAG_wrong_tap_count_starts_the_code_over()
    {
        var code = TapCode(2, 1);
        Go();
        // 2 is right and the second 2 is wrong, so entry starts over, and the following 1 does not
        // match the code's first group.
        foreach (var taps in new[] { 2, 2, 1 }) { Click(code.tap, taps); Click(code.enter); }
        Solved(false);
        // Entered from the start, 2 then 1 opens the box.
        foreach (var taps in new[] { 2, 1 }) { Click(code.tap, taps); Click(code.enter); }
        Solved(true);
    }

    [Fact]
    public void ReceiverAQ_fills_its_tube_step_by_step_and_a_wrong_value_starts_over()
    {
        var tube = Add<TestTube>();
        var aq = Add<ReceiverAQ>();
        aq.nums = new[] { 1, 2 };
        aq.testTube = tube;
        var one = Sender<ButtonPress>(1, aq);
        var two = Sender<ButtonPress>(2, aq);
        Go();
        Click(one);
        Assert.Equal(1, tube.X);
        // A second 1 is not the next number, 2, so the tube empties to 0.
        Click(one);
        Assert.Equal(0, tube.X);
        Click(one);
        Click(two);
        Assert.Equal(2, tube.X);
        // After 1 and 2 fill the tube to 2, a further value leaves it at 2.
        Click(one);
        Assert.Equal(2, tube.X);
    }

    // ---- boards ----

    [Fact]
    public void MiniGame_player_collects_coins_is_stopped_by_empty_tiles_and_BoxMiniGame_opens()
    {
        var mini = Add<MiniGameController>();
        mini.tilePrefab = Add<MiniGameTile>(prefabs).gameObject;
        // Rows are y from 0 up, and each array lists the tiles of that row by x.
        mini.map = MapOf(new[] { 0, 0, 0, 0, 0 }, new[] { 0, 3, 2, 1, 0 }, new[] { 0, 0, 2, 0, 0 }, new[] { 0, 0, 0, 0, 0 });
        var box = LevelBox<BoxMiniGame>();
        box.miniGame = mini;
        var right = Sender<ButtonPress>(1, mini);
        var up = Sender<ButtonPress>(1);
        up.yValueReceive = R(mini);
        Go();
        MiniGameTile Tile(int x, int y) => mini.GetComponentsInChildren<MiniGameTile>().Single(t => t.x == x && t.y == y);
        // The player moves from x 1 to x 2, and the tile it left shows its solid object.
        Click(right);
        Assert.True(Tile(2, 1).playerObject.activeSelf);
        Assert.True(Tile(1, 1).solidObject.activeSelf);
        Solved(false);
        // The next move right is blocked: the player stays on x 2 and the tile at x 3 shows its
        // empty object.
        Click(right);
        Assert.True(Tile(2, 1).playerObject.activeSelf);
        Assert.True(Tile(3, 1).emptyObject.activeSelf);
        // Moving up to x 2, y 2 completes the board and opens the box.
        Click(up);
        Assert.True(Tile(2, 2).playerObject.activeSelf);
        Solved(true);
    }

    [Fact]
    public void Plate_drag_slides_into_a_free_cell_only_and_BoxPlates_opens_on_its_target()
    {
        var plates = Add<PlatesController>();
        plates.platePrefab = Add<Plate>(prefabs).gameObject;
        // Left null so the controller has no base object to use.
        plates.plateBase = null;
        plates.map = MapOf(new[] { 5, 5, 5, 5, 5 }, new[] { 5, 2, 0, 0, 5 }, new[] { 5, 5, 5, 5, 5 });
        var box = LevelBox<BoxPlates>();
        box.plates = plates;
        box.targetMap = MapOf(new[] { 0, 0, 2 });
        Go();
        Plate At(int x, int y) => plates.GetComponentsInChildren<Plate>().Single(p => p.x == x && p.y == y);
        var piece = At(1, 1);
        // Dragging the cell at x 4 and dragging the piece upward both leave the row unchanged at
        // 2,0,0.
        Drag(At(4, 1), -40);
        Drag(piece, 0, 40);
        Assert.Equal(new[] { 2, 0, 0 }, Enumerable.Range(1, 3).Select(x => plates.Get(x, 1)).ToArray());
        // A drag right moves the piece one free cell, to x 2, at a local x of 1.
        Drag(piece, 40);
        Assert.Equal(new[] { 0, 2, 0 }, Enumerable.Range(1, 3).Select(x => plates.Get(x, 1)).ToArray());
        Assert.Equal(1f, piece.transform.localPosition.x, 3);
        Solved(false);
        // One more drag puts the piece at x 3, matching the target row 0,0,2.
        Drag(piece, 40);
        Assert.Equal(2, plates.Get(3, 1));
        Solved(true);
    }

    ChipTilesController Chips(params int[] row)
    {
        var chips = Add<ChipTilesController>();
        chips.prefabTile = Add<ChipTile>(prefabs);
        chips.map = MapOf(row);
        // The board is built at once so tests can set tiles through GetTile before the level
        // starts.
        chips.Build();
        return chips;
    }

    /// <summary>
    /// Sets a tile's voltage and its rotation on row 0.
    /// </summary>
    static ChipTile Chip(ChipTilesController chips, int x, int voltage, ChipTileRotation rotation)
    {
        var tile = chips.GetTile(x, 0);
        tile.voltage = voltage;
        tile.Rotation = rotation;
        return tile;
    }

    [Fact]
    public void Chip_solder_clicked_in_carries_battery_power_through_a_colour_tile_to_its_lamp_and_BoxChip_opens()
    {
        var chips = Chips(5, 2, 6, 2, 7);
        Chip(chips, 0, 1, ChipTileRotation.Right);
        var colour = Chip(chips, 2, 2, ChipTileRotation.Right);
        var lamp = Chip(chips, 4, 2, ChipTileRotation.Left);
        var box = LevelBox<BoxChip>();
        box.chipTiles = chips;
        Go();
        var solder = chips.GetTile(1, 0);
        // Clicking the tile at x 1 puts solder in it, and battery voltage 1 reaches the colour
        // tile at x 2.
        Click(solder);
        Assert.True(solder.solderRoot.activeSelf);
        Assert.Equal(1, colour.VoltageCurrent);
        // A second click removes the solder, returning the tile to Interactive and the colour tile
        // to 0.
        Click(solder);
        Assert.Equal(ChipTileTypes.Interactive, solder.Type);
        Assert.Equal(0, colour.VoltageCurrent);
        // With solder at x 3 only, the path from the battery is still broken at x 1, so the lamp
        // is not correct.
        Click(chips.GetTile(3, 0));
        Assert.False(lamp.IsCorrect);
        Solved(false);
        // Once the path is closed, the lamp uses material 2, matching the colour tile's voltage of
        // 2.
        Click(solder);
        Assert.Same(lamp.lampsMaterial[2], lamp.LampRenderer.sharedMaterial);
        Solved(true);
    }

    [Theory]
    [InlineData(ChipTileRotation.Left, true)]
    [InlineData(ChipTileRotation.Up, false)]
    public void Chip_lamp_lights_only_from_the_side_it_faces(ChipTileRotation facing, bool lit)
    {
        // Battery at x 0 facing right, a solder tile at x 1, and the lamp at x 2.
        var chips = Chips(5, 2, 7);
        Chip(chips, 0, 1, ChipTileRotation.Right);
        var lamp = Chip(chips, 2, 1, facing);
        Go();
        Click(chips.GetTile(1, 0));
        Assert.Equal(lit, lamp.IsCorrect);
    }

    // ---- the level box, the clock ----

    [Fact]
    public void Box_opens_its_lock_and_completes_the_level_only_when_every_condition_holds()
    {
        var lamp = Lamp();
        var sw = Sender<Switcher>(1);
        sw.voltageReceive = R(lamp);
        var screen = Screen<ScreenNumeral>();
        var bx = Sender<ButtonPress>(3, screen);
        var by = Sender<ButtonPress>(4);
        by.yValueReceive = R(screen);
        var box = LevelBox<Box>();
        // All four conditions must hold: lamp voltage 1, switch state 1, screen x 3 and screen y
        // 4.
        box.conditions = new[]
        {
            Condition(lamp, ConditionTypes.Voltage, 1), Condition(sw, ConditionTypes.State, 1),
            Condition(screen, ConditionTypes.X, 3), Condition(screen, ConditionTypes.Y, 4),
        };
        Go();
        Click(sw);
        Click(bx);
        // After the switch and the x button, three conditions hold; the y button completes the
        // fourth.
        Solved(false);
        Click(by);
        Solved(true);
        // Completing level 0 opens level 1 and writes the save file into this test's temporary
        // folder.
        Assert.Contains(0, game.completedLevels);
        Assert.Equal(1, game.MaxOpenedLevel);
        Assert.True(File.Exists(Path.Combine(Player.PersistentDataPath, "save.dat")));
    }

    [Fact]
    public void Clock_shows_the_local_time_and_blinks_its_colon()
    {
        var clock = Add<Clock>();
        clock.numerics = Enumerable.Range(0, 4).Select(_ => Add<SpriteRenderer>()).ToArray();
        // The time is read on both sides of Go, so a minute or second rolling over during the
        // frame still passes.
        var before = DateTime.Now;
        Go();
        var after = DateTime.Now;
        var shown = string.Concat(clock.numerics.Select(r => Array.IndexOf(clock.sprites, r.sprite)));
        Assert.Contains(shown, new[] { before.ToString("HHmm"), after.ToString("HHmm") });
        // The colon is on during even seconds, checked at either of the two instants.
        Assert.Contains(new[] { before, after }, t => (t.Second % 2 == 0) == clock.colonSprite.enabled);
    }
}
