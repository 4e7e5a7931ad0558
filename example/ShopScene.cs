// The host's part: builds the objects that the game's scene would hold, wires them as the scene
// would, and runs frames with the typed commands. Art is blank placeholder sprites with names.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using EngineStandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Build creates every object once and wires the references between them. The static Command,
/// Frames and helper methods then drive the engine one frame at a time. The instance fields only
/// keep the main components so that the caller of Build can reach them.
/// </summary>
public class ShopScene
{
    /// <summary>
    /// Printed once at start, and again for an unknown command or for one whose arguments are
    /// missing or are not numbers.
    /// </summary>
    public const string CommandList = "commands: wait S | click X Y | down X Y | move X Y | up | axis H V | shift on|off | press NAME | show | where PREFIX";

    public GameManager gameManager;
    public CustomerData data;
    public Dialogue dialogue;
    public DataAutoGenerator generator;
    public CharacterStageManager stage;
    public HumanSequenceManager humans;
    public MaskSelector maskSelector;
    public SlideController slides;
    public SnakeTunnelGenerator maze;
    public PenController pen;
    public CarveQualitySystem quality;
    public FocusVignette vignette;
    public MaskPainter painter;
    public GameFlow shooting;
    public SatisfactionSystem satisfaction;
    public ResultPageUI results;
    public SoundController sound;

    /// <summary>Empties the engine and builds the shop scene on a 1600 x 1000 screen.</summary>
    public static ShopScene Build()
    {
        // Reset runs before anything is created, so objects from an earlier Build do not stay live
        // beside the new ones.
        Host.Reset();
        // The UI coordinates below are screen pixels on this screen, so (800, 500) is its centre.
        // The camera's aspect becomes 1600 / 1000 = 1.6.
        Host.SetScreen(1600, 1000);
        ShopScene s = new ShopScene();
        // The file is read from the executable's folder. A missing file throws from
        // File.ReadAllText and ends Build.
        s.data = LoadCustomers(Path.Combine(AppContext.BaseDirectory, "CustomerDatabase.json"));
        GameObject managerObject = Make("GameManager");
        GameManager gm = s.gameManager = managerObject.AddComponent<GameManager>();

        GameObject cameraObject = Make("Main Camera");
        // Camera.main looks for an active camera with this tag; without the tag it returns null.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera cam = cameraObject.AddComponent<Camera>();
        cam.orthographic = true;
        // WorldToViewportPoint divides by a view 10 units high and 16 wide at aspect 1.6. A world
        // point (8, 0) therefore maps to viewport x 8 / 16 + 0.5 = 1, the right edge.
        cam.orthographicSize = 5f;
        CameraFOVPunch punch = cameraObject.AddComponent<CameraFOVPunch>();
        punch.cam = cam;
        Sprite("Background", null, "background").gameObject.AddComponent<BackgroundAutoFit>();
        Sprite("Backdrop", null, "backdrop").gameObject.AddComponent<SpriteAutoFit>();

        GameObject canvas = Ui("Canvas", null, 800, 500, 1600, 1000);
        GameObject blurObject = Ui("SpeedBlur", canvas, 800, 500, 1600, 1000);
        SpeedBlurUI blur = blurObject.AddComponent<SpeedBlurUI>();
        blur.blurImage = blurObject.AddComponent<Image>();
        // Alpha 0 keeps the blur invisible until something raises it.
        blur.blurImage.color = new Color(1, 1, 1, 0);

        // The seven stages side by side; the root slides one view width a stage.
        GameObject stages = Make("Stages");
        s.slides = stages.AddComponent<SlideController>();
        s.slides.speedBlur = blur;
        s.slides.fovPunch = punch;
        // Index 0 is the shop, and the customer is parented under panels[0] below; the order of
        // these names is the order of the stages.
        Transform[] panels = new[] { "Shop", "EyeStage", "CarvingStage", "PatternStage", "PaintingStage", "CosmeticStage", "ShootingStage" }
            .Select(n => Make(n, stages).transform).ToArray();
        // Wire reaches fields that are not public, as here with panels.
        Wire(stages.AddComponent<PanelAutoPositioner>(), "panels", panels);

        // Sound
        GameObject soundObject = Make("Sound");
        SoundController sound = s.sound = soundObject.AddComponent<SoundController>();
        sound.musicSource = Audio("Music", soundObject, "shop-music");
        sound.npcTalkSource = Audio("NPCTalk", soundObject, "npc-talk");
        sound.effectsSource = Audio("Effects", soundObject, null);
        sound.chaChingClip = new AudioClip("cha-ching");
        sound.yayClip = new AudioClip("yay");
        // Play sets isPlaying and prints a line, so the music shows as playing from the first
        // show.
        sound.musicSource.Play(); // plays on awake in the scene

        // The mask choice, shown on the mask that the customer wears at the farewell
        MaskSelector selector = s.maskSelector = Make("MaskSelector").AddComponent<MaskSelector>();
        // Six variants per part match the six buttons per panel, indices 0 to 5. Index 6, nothing
        // chosen, has no sprite and is never passed by a button.
        selector.eyeSprites = Blanks("mask-eye", 6);
        selector.patternSprites = Blanks("mask-pattern", 6);
        selector.cosmeticSprites = Blanks("mask-cosmetic", 6);

        // The customer
        GameObject human = Make("Human", panels[0].gameObject);
        GameObject customer = Make("Customer", human);
        s.stage = customer.AddComponent<CharacterStageManager>();
        s.humans = customer.AddComponent<HumanSequenceManager>();
        GameObject body = Make("BodyGFX", customer);
        // Both managers move the same body transform.
        s.stage.bodyGFX = s.humans.bodyGFX = body.transform;
        // Each feature needs two fields built from its name, for example eyeRenderer and
        // eyeSprites. A misspelt name throws in Wire.
        foreach (string feature in new[] { "eye", "nose", "mouth", "beard", "cloak", "hair", "head" })
        {
            Wire(s.humans, feature + "Renderer", Sprite(feature, body, null));
            Wire(s.humans, feature + "Sprites", Blanks(feature, 3));
        }
        GameObject maskForNPC = Make("MaskForNPC", customer);
        // The three layers are children of MaskForNPC, so they move, show and hide with that
        // object.
        selector.eyeLayer = Sprite("MaskEyeLayer", maskForNPC, null);
        selector.patternLayer = Sprite("MaskPatternLayer", maskForNPC, null);
        selector.cosmeticLayer = Sprite("MaskCosmeticLayer", maskForNPC, null);
        Wire(s.humans, "maskForNPC", maskForNPC);
        Wire(s.humans, "maskSelector", selector);

        // The dialogue, the request and the order button
        GameObject dialoguePanel = Ui("DialoguePanel", canvas, 800, 150, 1400, 250);
        GameObject dialogueObject = Ui("Dialogue", dialoguePanel, 800, 150, 1400, 250);
        Dialogue dialogue = s.dialogue = dialogueObject.AddComponent<Dialogue>();
        s.generator = Make("RequestGenerator").AddComponent<DataAutoGenerator>();
        // The generator and the dialogue share one CustomerData instance.
        s.generator.data = dialogue.database = s.data;
        dialogue.generator = s.generator;
        dialogue.dialogueSpeakerNameTextComponent = Text("SpeakerName", dialogueObject, 300, 240);
        dialogue.dialogueTextContentComponent = Text("Line", dialogueObject, 800, 150);
        // At 60 frames a second, 0.05 seconds spans three frames.
        dialogue.textShowsUpDelayTime = 0.05f;
        dialogue.soundController = sound;
        Wire(dialogue, "maskForNPC", maskForNPC);
        GetOrderButtonController order = dialogue.getOrderButtonController = Make("OrderButtonController").AddComponent<GetOrderButtonController>();
        // The button's click calls gm.orderToNext directly, through the UnityAction listener.
        order.orderButton = Button("Order", dialoguePanel, 1400, 60, gm.orderToNext).gameObject;
        s.stage.dialogueSystem = dialogue;

        // The three selection panels
        GameObject eyes = Selection<ChangeSelectedMaskEyeText>(canvas, "Eye", selector, selector.SelectEye, gm.mask1ToNext);
        GameObject patterns = Selection<ChangeSelectedMaskPatternText>(canvas, "Pattern", selector, selector.SelectPattern, gm.mask2ToNext);
        GameObject cosmetics = Selection<ChangeSelectedMaskCosmeticText>(canvas, "Cosmetic", selector, selector.SelectCosmetic, gm.mask3ToNext);

        // The carving stage, in world units from the origin
        GameObject carving = Make("CarvingMinigame");
        CarvingMinigameManager carvingManager = carving.AddComponent<CarvingMinigameManager>();
        GameObject mazeObject = Make("Maze", carving);
        SnakeTunnelGenerator maze = s.maze = mazeObject.AddComponent<SnakeTunnelGenerator>();
        mazeObject.AddComponent<CarvingWinAnimation>();
        // The bounds and the half-unit cells, edges at ±7.5 and ±4.5, fit inside the camera's 16
        // by 10 world view centred on the origin.
        maze.minBounds = new Vector2Int(-7, -4);
        maze.maxBounds = new Vector2Int(7, 4);
        maze.startX = -7;
        maze.endX = 7;
        maze.startYRange = maze.endYRange = new Vector2Int(-3, 3);
        GameObject prefabs = Make("Prefabs");
        // The physics step skips colliders whose object is not active in the hierarchy. Keeping
        // the template under an inactive holder stops its trigger and walls from touching the pen.
        prefabs.SetActive(false);
        maze.cellPrefab = Cell(prefabs);

        s.quality = Make("CarveQuality", carving).AddComponent<CarveQualitySystem>();
        s.quality.qualityScoreForCarving = Text("QualityText", canvas, 800, 960);

        GameObject penObject = Make("Pen", carving);
        penObject.AddComponent<Rigidbody2D>();
        // The physics step only moves and pushes a body that has a BoxCollider2D on the same
        // object. With half size 0.15 against a wall's half width 0.05, the reach is 0.2. A pen
        // 0.15 left of a wall centre overlaps by 0.05 and is pushed 0.05 back to the left.
        penObject.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        penObject.AddComponent<AudioSource>();
        PenController pen = s.pen = penObject.AddComponent<PenController>();
        pen.qualitySystem = s.quality;
        pen.scrapeSound = new AudioClip("scrape");
        Wire(pen, "penSprite", Sprite("PenTip", penObject, "pen"));
        maze.pen = penObject;
        carvingManager.mazeGenerator = maze;
        carvingManager.pen = pen;

        GameObject vignetteObject = Make("FocusVignette", carving);
        FocusVignette vignette = s.vignette = vignetteObject.AddComponent<FocusVignette>();
        vignette.postProcessVolume = vignetteObject.AddComponent<Volume>();
        vignette.postProcessVolume.profile = ScriptableObject.CreateInstance<VolumeProfile>();
        // The profile holds a Vignette override from the start.
        vignette.postProcessVolume.profile.Add<Vignette>();
        vignette.penTransform = penObject.transform;
        vignette.penController = pen;
        vignette.mainCamera = cam;

        // The painting UI
        GameObject painting = Ui("PaintingUI", canvas, 800, 500, 1600, 1000);
        MaskPainter painter = s.painter = painting.AddComponent<MaskPainter>();
        // The 512-pixel draw image and the 128-pixel detection area share the screen centre.
        painter.drawImage = Ui("DrawImage", painting, 800, 500, 512, 512).AddComponent<RawImage>();
        painter.detectionArea = (RectTransform)Ui("DetectionArea", painting, 800, 500, 128, 128).transform;
        painter.percentageText = Text("PaintPercentage", painting, 800, 820);
        painter.energySlider = Ui("PaintEnergy", painting, 800, 180, 400, 20).AddComponent<Slider>();
        painter.paintAudio = Audio("PaintBrush", painting, "paint-brush");
        painter.submitbtn = Button("Submit", painting, 1300, 150, gm.paintingToNext);
        painter.submitbtnimg = painter.submitbtn.gameObject.AddComponent<Image>();
        // Painting and shooting start hidden and are shown when their stage comes up.
        painting.SetActive(false);

        // The shooting UI
        GameObject shootingUI = Ui("ShootingUI", canvas, 800, 500, 1600, 1000);
        GameFlow flow = s.shooting = shootingUI.AddComponent<GameFlow>();
        flow.playArea = (RectTransform)Ui("PlayArea", shootingUI, 800, 500, 1200, 700).transform;
        // The target is 80 pixels wide, so GameFlow's default hitRadius of 40 accepts clicks
        // within half its width of the centre.
        flow.target = (RectTransform)Ui("Target", shootingUI, 800, 500, 80, 80).transform;
        flow.hitsText = Text("HitsText", shootingUI, 800, 940);
        shootingUI.SetActive(false);

        // Results and satisfaction
        SatisfactionSystem satisfaction = s.satisfaction = Make("Satisfaction").AddComponent<SatisfactionSystem>();
        satisfaction.generator = s.generator;
        satisfaction.maskSelector = selector;
        satisfaction.carveQualitySystem = s.quality;
        satisfaction.maskPainter = painter;
        ResultPageUI results = s.results = Make("ResultPage").AddComponent<ResultPageUI>();
        results.resultPanel = Ui("ResultPanel", canvas, 800, 500, 800, 500);
        results.resultText = Text("ResultText", results.resultPanel, 800, 560);
        results.satisfactionSystem = satisfaction;
        // The button is a child of the result panel, so it hides and shows with it.
        Button("Next Customer", results.resultPanel, 800, 340, gm.ResetToStart);
        results.resultPanel.SetActive(false);

        // These fields are set by name, so each string must match a field declared on
        // CarvingMinigameManager.
        Wire(carvingManager, "satisfactionSystem", satisfaction);
        Wire(carvingManager, "shootingGameManager", shootingUI);
        Wire(carvingManager, "slideController", s.slides);
        Wire(carvingManager, "shootingGameUI", shootingUI);
        Wire(carvingManager, "gameManager", gm);

        // Names and values alternate: even entries are field names and odd entries their values.
        // An odd count would read past the end.
        object[] fields =
        {
            "parentHumanObject", human, "dialoguePanel", dialoguePanel, "mask1Selection", eyes, "mask2Selection", patterns,
            "mask3Selection", cosmetics, "maskManager", selector, "carvingMinigame", carving, "carvingMinigameManager", carvingManager,
            "focusVignette", vignette, "getOrderButtonController", order, "slideController", s.slides, "shooterGameManager", flow,
            "shootingGameUI", shootingUI, "paintingGameUI", painting, "resultPageUI", results, "satisfactionSystem", satisfaction,
            "dialogue", dialogue, "humanSequenceManager", s.humans, "soundController", sound, "carveQualitySystem", s.quality,
        };
        // Steps two at a time, pairing each name with the value after it.
        for (int i = 0; i < fields.Length; i += 2) Wire(gm, (string)fields[i], fields[i + 1]);
        return s;
    }

    /// <summary>Loads the customer data file as the engine loads the asset.</summary>
    public static CustomerData LoadCustomers(string path)
    {
        // IncludeFields lets the serializer fill public fields as well as properties.
        CustomerData data = JsonSerializer.Deserialize<CustomerData>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
        data.name = "CustomerDatabase";
        return data;
    }

    /// <summary>Runs one typed command; frames run at 60 a second.</summary>
    public static void Command(string line)
    {
        // RemoveEmptyEntries keeps repeated spaces from making empty words. A line starting with #
        // is skipped.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                // Seconds become whole frames at 60 a second; wait 0.5 runs round(30) = 30 frames.
                case "wait": Frames((int)Math.Round(Number(w[1]) * 60)); break;
                // A press frame, then a release frame, so scripts see the button go down and come
                // up at the same point.
                case "click": Mouse(w, true); Mouse(w, false); break;
                case "down": Mouse(w, true); break;
                // Moving keeps the button in whatever state the last frame had.
                case "move": Mouse(w, Input.GetMouseButton(0)); break;
                // Releases at the current pointer position.
                case "up": Host.SetMouse(Input.mousePosition, false); Frames(1); break;
                // If V is missing, H has already been set before the index error prints the
                // command list.
                case "axis": Host.SetAxis("Horizontal", Number(w[1])); Host.SetAxis("Vertical", Number(w[2])); break;
                // Any word other than on releases the key.
                case "shift": Host.SetKey(KeyCode.LeftShift, w[1] == "on"); break;
                // The remaining words are joined back with spaces, so names like Next Customer or
                // Eye 3 work.
                case "press": Press(string.Join(" ", w.Skip(1))); break;
                case "show": Show(); break;
                case "where": Where(w[1]); break;
                default: Console.WriteLine(CommandList); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine(CommandList);
        }
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Frame();
    }

    /// <summary>
    /// The invariant culture makes 0.5 parse the same under every locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Mouse(string[] w, bool held)
    {
        // With no coordinates the pointer stays where it is and only the button state changes.
        Host.SetMouse(w.Length > 2 ? new Vector2(Number(w[1]), Number(w[2])) : (Vector2)Input.mousePosition, held);
        Frames(1);
    }

    static void Press(string name)
    {
        // Takes the first object from Host.Live with this exact name that has a Button. Same-named
        // objects without one are passed over.
        Button button = Host.Live().Where(g => g.name == name).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null) Console.WriteLine("no active button " + name);
        else if (!button.interactable) Console.WriteLine(name + " is not interactable");
        else button.onClick.Invoke();
    }

    static void Show()
    {
        foreach (GameObject g in Host.Live())
        {
            TMP_Text text = g.GetComponent<TMP_Text>();
            Button button = g.GetComponent<Button>();
            SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
            AudioSource audio = g.GetComponent<AudioSource>();
            // Newlines become bars so each text prints on one line.
            if (text != null) Console.WriteLine($"text {g.name}: {text.text.Replace("\n", " | ")}");
            if (button != null) Console.WriteLine($"button {g.name}{(button.interactable ? "" : " (not interactable)")}");
            // Renderers that are disabled or have no sprite are left out; alpha prints with up to
            // two decimals.
            if (sprite != null && sprite.enabled && sprite.sprite != null) Console.WriteLine($"sprite {g.name}: {sprite.sprite.name} alpha {sprite.color.a:0.##}");
            if (audio != null) Console.WriteLine($"audio {g.name}: {(audio.clip ? audio.clip.name : "-")} {(audio.isPlaying ? "playing" : "stopped")} pitch {audio.pitch:0.##}");
        }
    }

    static void Where(string prefix)
    {
        // Prints the world position of each live object whose name begins with the prefix.
        foreach (GameObject g in Host.Live().Where(g => g.name.StartsWith(prefix))) Console.WriteLine($"{g.name} {g.transform.position}");
    }

    // Sets a field as the scene loader does, private [SerializeField] fields included.
    public static void Wire(object target, string field, object value)
    {
        // GetField returns null for a name it cannot find, and SetValue on null throws
        // NullReferenceException. Private fields are found only when declared on the target's own
        // type, not on a base class.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        // worldPositionStays is false, so the new object keeps its local placement. A null parent
        // leaves it at the root.
        g.transform.SetParent(parent?.transform, false);
        return g;
    }

    static GameObject Ui(string name, GameObject parent, float x, float y, float width, float height)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent?.transform, false);
        // The position is set after parenting, so each element lands at these absolute screen
        // pixels whatever its parent's position.
        g.transform.position = new Vector3(x, y);
        ((RectTransform)g.transform).sizeDelta = new Vector2(width, height);
        return g;
    }

    /// <summary>
    /// Every text box is 600 by 60 pixels.
    /// </summary>
    static TextMeshProUGUI Text(string name, GameObject parent, float x, float y) => Ui(name, parent, x, y, 600, 60).AddComponent<TextMeshProUGUI>();

    static Button Button(string name, GameObject parent, float x, float y, UnityAction click)
    {
        // Every button is 160 by 60 pixels.
        Button button = Ui(name, parent, x, y, 160, 60).AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    static SpriteRenderer Sprite(string name, GameObject parent, string spriteName)
    {
        SpriteRenderer renderer = Make(name, parent).AddComponent<SpriteRenderer>();
        // A null name leaves the renderer without a sprite, and Show skips it until one is set.
        if (spriteName != null) renderer.sprite = new Sprite(spriteName);
        return renderer;
    }

    /// <summary>
    /// Names run from name-0 upward, for example eye-0, eye-1, eye-2.
    /// </summary>
    static Sprite[] Blanks(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite(name + "-" + i)).ToArray();

    static AudioSource Audio(string name, GameObject parent, string clip)
    {
        AudioSource source = Make(name, parent).AddComponent<AudioSource>();
        if (clip != null) source.clip = new AudioClip(clip);
        return source;
    }

    static GameObject Selection<T>(GameObject canvas, string part, MaskSelector selector, Action<int> select, UnityAction next) where T : MonoBehaviour
    {
        GameObject panel = Ui(part + "Selection", canvas, 800, 500, 1000, 600);
        panel.AddComponent<BounceEffect>();
        T label = panel.AddComponent<T>();
        // The field name is built from part, for example maskSelctedTextEye. T must declare that
        // exact field or Wire throws.
        Wire(label, "maskSelctedText" + part, Text(part + "Label", panel, 800, 700));
        Wire(label, "maskSelector", selector);
        for (int i = 0; i < 6; i++)
        {
            // The copy gives each lambda its own index. All lambdas would share the loop variable
            // i and see 6 once the loop ends.
            int index = i;
            // Buttons are named Eye 0 to Eye 5 and sit at x 400, 560 and on up to 1200.
            Button(part + " " + i, panel, 400 + i * 160, 500, () => select(index));
        }
        Button(part + " Next", panel, 800, 300, next);
        return panel;
    }

    // The maze cell prefab: a 1 x 1 trigger with four thin solid walls tagged "Wall".
    static GameObject Cell(GameObject holder)
    {
        GameObject cell = Make("Cell", holder);
        MazeCell mazeCell = cell.AddComponent<MazeCell>();
        mazeCell.cellBackground = cell.AddComponent<SpriteRenderer>();
        mazeCell.cellBackground.sprite = new Sprite("cell");
        mazeCell.cellBackground.color = Color.gray;
        // As a trigger the cell only sends OnTriggerEnter2D to the pen and never pushes it; the
        // walls do the blocking.
        cell.AddComponent<BoxCollider2D>().isTrigger = true;
        // Each wall lies on one edge of the 1 by 1 cell, 0.5 from its centre, and is 0.1 thick.
        mazeCell.leftWall = Wall("LeftWall", cell, -0.5f, 0, 0.1f, 1);
        mazeCell.rightWall = Wall("RightWall", cell, 0.5f, 0, 0.1f, 1);
        mazeCell.topWall = Wall("TopWall", cell, 0, 0.5f, 1, 0.1f);
        mazeCell.bottomWall = Wall("BottomWall", cell, 0, -0.5f, 1, 0.1f);
        return cell;
    }

    static GameObject Wall(string name, GameObject cell, float x, float y, float width, float height)
    {
        GameObject wall = Make(name, cell);
        // The Wall tag lets scripts tell a wall from any other collider they touch.
        wall.tag = "Wall";
        // The local position places the wall relative to its cell, so it moves with every copy of
        // the cell.
        wall.transform.localPosition = new Vector3(x, y);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return wall;
    }
}
