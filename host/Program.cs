// The start of the game without Unity: builds the scene as the Unity scene holds it, loads the game's data,
// runs its frames on the engine's stand-in (stubs/UnityEngine) and reads one typed command a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using GameJamToolkit;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Runs the game from standard input: the constructor builds and settles the scene, each typed line
/// becomes one command through Follow, and after each command the game settles and the visible
/// state is printed.
/// </summary>
public class Host
{
    /// <summary>
    /// One frame at 60 frames a second; Run(FRAME_DURATION) runs exactly one frame, because time is
    /// 0 on the first check and 1/60 on the second.
    /// </summary>
    public const float FRAME_DURATION = 1f / 60f;
    // Long enough for the fades and walks that a command starts
    public const float SETTLE_DURATION = 3f;
    /// <summary>
    /// Frames of mouse movement in a drag. Each step moves the mouse 2/30 of the way, so with 30
    /// frames the mouse reaches the target at frame 15 and stays there.
    /// </summary>
    private const int DRAG_FRAMES = 30;

    /// <summary>
    /// Every screen made by MakeScreen, in the order built, so PrintScreen can list the active ones
    /// by name.
    /// </summary>
    private readonly List<GameObject> mScreens = new List<GameObject>();

    public static void Main(string[] args)
    {
        // Any argument "--editor" turns on Application.isEditor before the scene is built, so
        // scripts that check it see the right value from their first frame.
        Host host = new Host(args.Contains("--editor"));
        string line;
        // Stops at the end of input or as soon as the game quits, even in the middle of a script
        // of commands.
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            host.Execute(line);
        }
    }

    public Host(bool editor)
    {
        Engine.Reset();
        Application.isEditor = editor;
        // Order matters: Engine.Reset comes before any object is made, and the scene settles for
        // SETTLE_DURATION so the first printout shows the state after the opening fades.
        BuildScene();
        Run(SETTLE_DURATION);
        PrintScreen();
    }

    public void Execute(string line)
    {
        // Words are split on single spaces with empty entries dropped, so repeated spaces are
        // harmless, but an object whose name has a space, such as "Main Camera", cannot be named
        // in a command.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // A command that is not understood prints a line and runs no frames, so the game state
        // does not move on.
        if (!Follow(words))
        {
            Console.WriteLine("cannot follow: " + line);
            return;
        }
        Run(SETTLE_DURATION);
        // No printout once the game has quit, so the last output line is the quit message.
        if (!Application.isQuitting)
        {
            PrintScreen();
        }
    }

    public void Run(float seconds)
    {
        // The float sum decides the count: 3 seconds gives about 180 frames, and a wait of zero or
        // less runs none.
        for (float time = 0f; time < seconds && !Application.isQuitting; time += FRAME_DURATION)
        {
            Engine.RunFrame(FRAME_DURATION);
        }
    }

    private bool Follow(string[] words)
    {
        // Names are looked up before the command is known; a name that is not found gives null and
        // fails the guards below, so "click Nothing" reports that it cannot follow.
        GameObject item = words.Length > 1 ? GameObject.Find(words[1]) : null;
        GameObject target = words.Length > 2 ? GameObject.Find(words[2]) : null;
        switch (words[0])
        {
            case "click" when words.Length == 1:
                // A bare click presses the mouse for one frame without touching any object, which
                // is what a script that polls the mouse button (such as the intro's wait for a
                // click) reads.
                Input.PressMouseButton();
                Run(FRAME_DURATION);
                return true;
            case "click" when words.Length == 2 && item != null:
                Click(item);
                return true;
            case "drag" when words.Length == 3 && item != null && target != null:
                Drag(item, target);
                return true;
            // Key names are matched case-sensitively against KeyCode; Enum.TryParse also accepts a
            // number such as "7", even one that names no key.
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                Input.PressKey(key);
                Run(FRAME_DURATION);
                return true;
            // Parsed with the invariant culture so "0.5" means half a second whatever the
            // machine's locale.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Run(seconds);
                return true;
        }
        return false;
    }

    private void Click(GameObject item)
    {
        Input.PressMouseButton();
        // A UI button runs its onClick listeners directly; any other object gets the mouse-down
        // and mouse-up messages a collider click would send. Either way the mouse is down for the
        // frame that follows.
        Button button = item.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.Invoke();
        }
        else
        {
            item.SendMessage("OnMouseDown");
            item.SendMessage("OnMouseUp");
        }
        Run(FRAME_DURATION);
    }

    // The mouse goes from the item to the target in the first half of the drag, and stays there for the second.
    private void Drag(GameObject item, GameObject target)
    {
        // Both ends are turned into screen points by Camera.main, so the mouse path is in screen
        // units, which is what OnMouseDrag handlers read from Input.mousePosition.
        Vector3 from = Camera.main.WorldToScreenPoint(item.transform.position);
        Vector3 to = Camera.main.WorldToScreenPoint(target.transform.position);
        Input.mousePosition = from;
        Input.PressMouseButton();
        // The object gets OnMouseDown and one frame at the start point before it moves, so it can
        // note where the drag began.
        item.SendMessage("OnMouseDown");
        Run(FRAME_DURATION);
        for (int frame = 1; frame <= DRAG_FRAMES; frame++)
        {
            Input.mousePosition = Vector3.Lerp(from, to, 2f * frame / DRAG_FRAMES);
            item.SendMessage("OnMouseDrag");
            Run(FRAME_DURATION);
        }
        item.SendMessage("OnMouseUp");
        Run(FRAME_DURATION);
    }

    /// <summary>
    /// Prints the active screens, the button names, then each TextMeshPro text on one line with
    /// newlines flattened; text that was never set prints as empty.
    /// </summary>
    private void PrintScreen()
    {
        Console.WriteLine("screens: " + string.Join(" ", mScreens.Where(s => s.activeInHierarchy).Select(s => s.name)));
        Console.WriteLine("buttons: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name)));
        foreach (TextMeshPro text in UnityEngine.Object.FindObjectsOfType<TextMeshPro>())
        {
            Console.WriteLine("  " + text.gameObject.name + ": " + text.text?.Replace("\n", " "));
        }
    }

    // The scene, as the Unity scene holds it: objects in order, their fields set as the Inspector sets them.
    private void BuildScene()
    {
        // Data files are read from a Data folder beside the running program, not from the working
        // directory.
        string dataFolder = Path.Combine(AppContext.BaseDirectory, "Data");
        List<CharacterDescriptionData> characters = Load<List<CharacterDescriptionData>>(Path.Combine(dataFolder, "Characters.json"));
        foreach (CharacterDescriptionData character in characters)
        {
            // The JSON does not carry sprites or curves, so each character gets empty sprites and
            // a straight curve from (0,0) to (1,1).
            character.PassportBaseImage = new Sprite();
            character.ClientBaseImage = new Sprite();
            character.CarriageReachMovementCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        }

        GameObject mainCamera = Make("Main Camera", null, 0f, 0f, -10f);
        WaterFix waterFix = mainCamera.AddComponent<WaterFix>();
        waterFix.MainCam = mainCamera.AddComponent<Camera>();
        // The water camera sits further back than the main camera and follows its transform
        // through EasyFollow.
        GameObject waterCamera = Make("Water Camera", null, 0f, 0f, -20f);
        waterFix.WaterCam = waterCamera.AddComponent<Camera>();
        EasyFollow waterFollow = waterCamera.AddComponent<EasyFollow>();
        waterFollow.mTargetTransform = mainCamera.transform;
        waterFollow.mActAsCustomChild = true;

        GameObject fader = Make("Fader", null);
        Image faderImage = Make("FaderImage", fader).AddComponent<Image>();
        faderImage.color = Color.black;
        fader.AddComponent<Fader>().mFaderImg = faderImage;

        GameObject gameFlowObject = Make("GameFlow", null);
        GameFlow gameFlow = gameFlowObject.AddComponent<GameFlow>();
        gameFlowObject.AddComponent<EasyExitApp>();
        gameFlowObject.AddComponent<EasyScreenshot>();
        gameFlow.mMusicAudioSrc = gameFlowObject.AddComponent<AudioSource>();
        gameFlow.mSFXAudioSrc = gameFlowObject.AddComponent<AudioSource>();
        gameFlow.mSFXAudioSrc1 = gameFlowObject.AddComponent<AudioSource>();
        gameFlow.mUIAudioSrc = gameFlowObject.AddComponent<AudioSource>();
        gameFlow.mVoiceAudioSrc = gameFlowObject.AddComponent<AudioSource>();
        // Each list holds one clip named after its use, so the speakers' output shows which kind
        // of sound played.
        gameFlow.mMusicClips = Clips("music");
        gameFlow.mUIClickClips = Clips("click");
        gameFlow.mUIPageClips = Clips("paper in");
        gameFlow.mUIPageOutClips = Clips("paper out");
        gameFlow.mUIBoardingCarriageClips = Clips("boarding");
        gameFlow.mFootStepsClips = Clips("footsteps");
        gameFlow.AvailableCharacters = characters;

        gameFlow.mMenu = MakeScreen("Menu", null);
        MakeButton("Start", gameFlow.mMenu, gameFlow.StartGame);
        MakeButton("ShowCredits", gameFlow.mMenu, gameFlow.ShowCredits);
        MakeButton("Exit", gameFlow.mMenu, gameFlow.ExitGame);
        gameFlow.mButtonVisitMojo = MakeButton("Mojo", gameFlow.mMenu, null);
        gameFlow.mButtonVisitGGJPage = MakeButton("GGJ", gameFlow.mMenu, null);
        gameFlow.mContainerMainMenuDebug = Make("Debug", gameFlow.mMenu);
        MakeButton("ToFlashback", gameFlow.mContainerMainMenuDebug, gameFlow.DebugGoDirectlyToFlashback);
        MakeButton("ToInspector", gameFlow.mContainerMainMenuDebug, gameFlow.DebugGoDirectlyToInspector);
        // Return starts the game from the menu through the same StartGame listener as the Start
        // button.
        EasyKeyTrigger startKey = gameFlow.mMenu.AddComponent<EasyKeyTrigger>();
        startKey.mKeyTrigger = KeyCode.Return;
        startKey.mEvents = new UnityEvent();
        startKey.mEvents.AddListener(gameFlow.StartGame);

        gameFlow.mIntro = MakeScreen("Intro", "Night train, carriage 13. You check the passengers' passports at the door... and you are a vampire.\nSomebody will be found dead: see that somebody else is blamed. Click to begin.");
        gameFlow.mGameCredits = MakeScreen("Credits", "Made in a weekend for a game jam.");
        gameFlow.mGameOver = MakeScreen("GameOver", "The inspector saw through your lies. Game over.");
        gameFlow.mGameVictory = MakeScreen("Victory", "The inspector believed every word. Nobody suspects the vampire.");
        foreach (GameObject screen in new[] { gameFlow.mGameCredits, gameFlow.mGameOver, gameFlow.mGameVictory })
        {
            // The lambda captures gameFlow, not the loop variable, so every Back button calls the
            // same ShowMainMenu.
            MakeButton("Back", screen, () => gameFlow.ShowMainMenu());
        }

        gameFlow.mInspector = MakeScreen("Inspector", null);
        QuestionsManager questionsManager = gameFlow.mInspector.AddComponent<QuestionsManager>();
        questionsManager.Questions = Load<QuestionDescriptionData>(Path.Combine(dataFolder, "Questions.json"));
        questionsManager.InspectorText = MakeText("InspectorText", gameFlow.mInspector, null);
        questionsManager.AnswerCards = new List<AnswerCard>();
        // Exactly two cards: QuestionsManager.AskQuestion picks card 0 or 1 and gives the other
        // card the wrong answer, so it needs two.
        foreach (string cardName in new[] { "Card1", "Card2" })
        {
            AnswerCard card = Make(cardName, gameFlow.mInspector).AddComponent<AnswerCard>();
            card.Manager = questionsManager;
            card.AnswerText = card.gameObject.AddComponent<TextMeshPro>();
            questionsManager.AnswerCards.Add(card);
        }
        gameFlow.mQuestionManager = questionsManager;

        gameFlow.mFlashBack = MakeScreen("Flashback", null);
        FlashbackManager flashbackManager = gameFlow.mFlashBack.AddComponent<FlashbackManager>();
        flashbackManager.Tuto = MakeText("Tuto", gameFlow.mFlashBack, "Drag the Passport onto the Desk to let its holder board.").gameObject;
        flashbackManager.DocumentParent = Make("Documents", gameFlow.mFlashBack);
        GameObject passport = Make("Passport", flashbackManager.DocumentParent, 0f, -2f);
        SpriteRenderer passportSprite = passport.AddComponent<SpriteRenderer>();
        flashbackManager._Maker = passport.AddComponent<PassportMaker>();
        foreach (string field in new[] { "FirstName", "LastName", "Age", "Sex", "Height", "Nationality", "Job" })
        {
            // PassportMaker keeps these fields private, so they are set by reflection as "_" plus
            // the field name; a misspelt name gives a null FieldInfo and SetValue then throws.
            typeof(PassportMaker).GetField("_" + field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(flashbackManager._Maker, MakeText(field, passport, null));
        }
        DocumentController documentController = passport.AddComponent<DocumentController>();
        documentController.Doc = passportSprite;
        documentController.Manager = flashbackManager;
        passport.AddComponent<Collider2D>();
        // The passport at (0,-2) and the desk at (4,-2) each get a collider, so "drag Passport
        // Desk" crosses 4 units and ends on the desk.
        Make("Desk", gameFlow.mFlashBack, 4f, -2f).AddComponent<Collider2D>();
        flashbackManager._ClientSpawnPoint = Make("ClientSpawnPoint", gameFlow.mFlashBack, -8f, 0f).transform;
        flashbackManager._ClientVampireTarget = Make("VampireTarget", gameFlow.mFlashBack, -2f, 0f).transform;
        flashbackManager._ClientCarriageTarget = Make("CarriageTarget", gameFlow.mFlashBack, -5f, 3f).transform;
        flashbackManager.CarriageAnim = Make("Carriage", gameFlow.mFlashBack, -5f, 4f).AddComponent<EasyEffectTranslate>();
        // The carriage shakes along x only: out to 0.3 at the midpoint and back to 0, over half a
        // second.
        flashbackManager.CarriageAnim.mLocalPosX = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.3f), new Keyframe(1f, 0f));
        flashbackManager.CarriageAnim.mUseCurveY = false;
        flashbackManager.CarriageAnim.mUseCurveZ = false;
        flashbackManager.CarriageAnim.mDuration = 0.5f;
        flashbackManager._ClientSpeed = 1f;
        gameFlow.mFlashbackManager = flashbackManager;

        // A prefab is kept out of the running scene: under an inactive holder, it never wakes
        GameObject prefabs = Make("Prefabs", null);
        prefabs.SetActive(false);
        GameObject client = Make("Client", prefabs);
        client.AddComponent<SpriteRenderer>();
        client.AddComponent<ClientObject>();
        flashbackManager._ClientPrefab = client;
    }

    /// <summary>
    /// The coordinates go to transform.position after the parent is set, and in Unity that property
    /// is world space, so they are world coordinates whatever the parent.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.position = new Vector3(x, y, z);
        return gameObject;
    }

    /// <summary>
    /// A screen is a root object; text is optional, and every screen is registered for PrintScreen.
    /// </summary>
    private GameObject MakeScreen(string name, string text)
    {
        GameObject screen = Make(name, null);
        if (text != null)
        {
            screen.AddComponent<TextMeshPro>().text = text;
        }
        mScreens.Add(screen);
        return screen;
    }

    private static TextMeshPro MakeText(string name, GameObject parent, string text)
    {
        TextMeshPro textMesh = Make(name, parent).AddComponent<TextMeshPro>();
        textMesh.text = text;
        return textMesh;
    }

    private static Button MakeButton(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        if (onClick != null)
        {
            // A null action leaves the button without listeners, so clicking it runs nothing in
            // this file.
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    private static List<AudioClip> Clips(string name)
    {
        return new List<AudioClip> { new AudioClip { name = name } };
    }

    // Reads a data file into new ScriptableObject instances, as Unity loads its assets.
    private static T Load<T>(string path)
    {
        // ScriptableObject subclasses are made with ScriptableObject.CreateInstance instead of a
        // constructor; other types keep the serializer's default creation.
        DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
        resolver.Modifiers.Add(info =>
        {
            if (info.Type.IsSubclassOf(typeof(ScriptableObject)))
            {
                info.CreateObject = () => ScriptableObject.CreateInstance(info.Type);
            }
        });
        // Fields are included because the data classes use public fields; enums may be written by
        // name through the string converter.
        JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = resolver };
        options.Converters.Add(new JsonStringEnumConverter());
        return JsonSerializer.Deserialize<T>(File.ReadAllText(path), options);
    }
}
