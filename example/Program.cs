// The start: does the host's part and no more. It builds the lobby or the play scene as Unity
// loads one from its scene file, then runs frames and passes on typed commands:
//   key <KeyCode> | wait <seconds> | call <object> <method> [args...]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Com.Mod.Io;
using Com.Mod.ThumbRun.Analytics.Application;
using Com.Mod.ThumbRun.CharacterManagement.Application;
using Com.Mod.ThumbRun.Misc.Application;
using Com.Mod.ThumbRun.Race.Application;
using Com.Mod.ThumbRun.UI.Popup;
using Com.Mod.ThumbRun.User.Application;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Each object made by Add(string), keyed by its name, for the call command to find. A second
    /// Add with the same name would replace the entry but leave the older object alive. Objects
    /// built with new GameObject directly, such as the replayer prefab or an item made by Convert,
    /// are not listed.
    /// </summary>
    public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

    public static int Main(string[] args)
    {
        // Lobby takes no further argument. Play needs mode, stage id and entry index, e.g. play
        // SINGLE <stageId> 0 tutorial.
        if (args.Length == 1 && args[0] == "lobby")
        {
            BuildLobby();
        }
        else if (args.Length >= 4 && args[0] == "play")
        {
            // The race settings go into RaceModeInfo's static fields before BuildPlay adds any
            // component. Enum.Parse matches the mode name case-sensitively and throws on a wrong
            // one, as int.Parse does on a non-numeric index, and nothing here catches either.
            RaceModeInfo.raceMode = (RaceMode.mode)Enum.Parse(typeof(RaceMode.mode), args[1]);
            RaceModeInfo.stageId = args[2];
            RaceModeInfo.entryIndex = int.Parse(args[3]);
            // Tutorial mode turns on only when the fifth argument is exactly "tutorial"; other
            // extra arguments are ignored.
            RaceModeInfo.isTutorialMode = args.Length > 4 && args[4] == "tutorial";
            BuildPlay();
        }
        else
        {
            Console.WriteLine("usage: lobby | play <SINGLE|MULTI> <stageId> <entryIndex> [tutorial]");
            return 2;
        }

        // One frame has already run by the time the first command is read.
        RunFrame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Only spaces separate words, and runs of them give no empty words, so a blank line is
            // skipped without an echo.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) { continue; }
            Console.WriteLine("> " + line);
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                // Invoke wraps an exception thrown by the called method in
                // TargetInvocationException, so the inner exception's message is shown when there
                // is one. The loop then goes on with the next line.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        // End of input exits with code 0, while a usage error exits with 2.
        return 0;
    }

    static void Run(string[] words)
    {
        KeyCode key;
        float seconds;
        // Enum.TryParse is case-sensitive and also accepts a number, and a key command runs
        // exactly one frame after the release.
        if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], out key))
        {
            EngineHost.ReleaseKey(key);
            RunFrame();
        }
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out seconds))
        {
            // The frame count is seconds × rate rounded up. For example, wait 0.5 at 60 fps gives
            // 30 frames, each after an integer sleep of 1000/60 = 16 ms. Wait 0.01 still gives one
            // frame, and zero or a negative time gives none. float.TryParse here uses the current
            // culture.
            for (int frame = 0; frame < Math.Ceiling(seconds * FrameRate()); frame++)
            {
                Thread.Sleep((int)(1000 / FrameRate()));
                RunFrame();
            }
        }
        else if (words[0] == "call" && words.Length >= 3)
        {
            Call(words[1], words[2], words.Skip(3).ToArray());
        }
        else
        {
            Console.WriteLine("unknown command: " + string.Join(" ", words));
        }
    }

    static float FrameRate()
    {
        // A targetFrameRate of zero or below, which Unity uses for no set target, falls back to
        // 60.
        return Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
    }

    static void RunFrame()
    {
        // Each frame advances by the fixed step 1/rate, e.g. 1/60 s, whatever real time has
        // passed.
        EngineHost.RunFrame(1f / FrameRate());
    }

    // Calls a public method on the object's component that has it, as a button wired in a scene does.
    static void Call(string objectName, string methodName, string[] args)
    {
        if (!objects.ContainsKey(objectName))
        {
            Console.WriteLine("unknown object: " + objectName + " (objects: " + string.Join(", ", objects.Keys) + ")");
            return;
        }
        // Components are tried in GetComponents order, and the first with a public method of that
        // name and argument count wins. GetMethods also lists inherited and static public methods.
        // Between overloads with equal counts, the pick follows GetMethods' unspecified order.
        foreach (MonoBehaviour component in objects[objectName].GetComponents<MonoBehaviour>())
        {
            MethodInfo method = component.GetType().GetMethods()
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null) { continue; }
            // Each text argument is converted to its parameter's type; a failed conversion throws
            // and reaches the error line in Main.
            object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            object result = method.Invoke(component, values);
            // Only a non-void method's result is printed through its ToString, and a null result
            // prints an empty line.
            if (method.ReturnType != typeof(void)) { Console.WriteLine(result); }
            return;
        }
        // This is reached when no component has a matching method.
        Console.WriteLine("unknown method: " + objectName + " " + methodName + " with " + args.Length + " arguments");
    }

    static object Convert(string text, Type type)
    {
        // A nullable parameter is filled through its underlying type, so "3" for an int? gives 3,
        // and null cannot be passed.
        Type valueType = Nullable.GetUnderlyingType(type) ?? type;
        // Enum members are read by name, case-sensitively, or by number.
        if (valueType.IsEnum) { return Enum.Parse(valueType, text); }
        // For an IItem parameter, the text is a full type name from IItem's assembly, e.g. Bomb or
        // Missile. The item is a new GameObject carrying that component and is not registered in
        // objects.
        if (type == typeof(IItem))
        {
            // A new item on its own object, as an item box makes one.
            Type itemType = typeof(IItem).Assembly.GetType(text);
            return new GameObject(text).AddComponent(itemType);
        }
        // All other types go through ChangeType with the invariant culture, so "1.5" reads as one
        // and a half under any locale.
        return System.Convert.ChangeType(text, valueType, System.Globalization.CultureInfo.InvariantCulture);
    }

    static GameObject Add(string name, string tag = null)
    {
        GameObject gameObject = new GameObject(name);
        if (tag != null) { gameObject.tag = tag; }
        objects[name] = gameObject;
        return gameObject;
    }

    /// <summary>
    /// Fields come as name, value pairs, e.g. "isCloseable", true. They are set only after
    /// AddComponent returns, so anything the component does while being added sees their defaults.
    /// </summary>
    static T Add<T>(GameObject gameObject, params object[] fields) where T : Component
    {
        T component = gameObject.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            EngineHost.SetSerializedField(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    /// <summary>
    /// These services are shared by both scenes; analytics and characters also get tags.
    /// </summary>
    static void BuildServices()
    {
        Add<AnalyticsService>(Add("analytics", "Analytics"));
        Add<CharacterManagementService>(Add("characters", "CharacterManagement"));
        Add<UserService>(Add("user"));
        Add<MissionManager>(Add("missions"));
    }

    static void BuildBgm()
    {
        GameObject bgm = Add("bgm");
        AudioSource audioSource = Add<AudioSource>(bgm);
        // Blank placeholders for the music clips.
        List<AudioClip> clips = new List<AudioClip> { new AudioClip { name = "bgm0" }, new AudioClip { name = "bgm1" } };
        // The manager receives the two placeholder clips and the AudioSource from the same object.
        Add<BgmManager>(bgm, "_bgmList", clips, "_audioSource", audioSource);
    }

    public static void BuildLobby()
    {
        Add<GameManager>(Add("game", "GameManager"));
        BuildServices();
        Add<RaceModeInfo>(Add("raceModeInfo"));
        BuildBgm();
        GameObject exitPopup = Add("exitPopup");
        Add<BasicPopup>(exitPopup, "isCloseable", true);
        // The exit popup starts inactive, and the back-button manager holds its BasicPopup.
        exitPopup.SetActive(false);
        Add<LobbyBackButtonManager>(Add("backButton"), "_exitPopup", exitPopup.GetComponent<BasicPopup>());
        Add<PurchaseManager>(Add("purchase"));
        Add<ProfileFirework>(Add("firework"), "_fireParticleList", new List<GameObject>());
    }

    public static void BuildPlay()
    {
        Add<GameManager>(Add("game", "GameManager"), "isRecordMode", false);
        BuildServices();
        Add<StageDataManager>(Add("stages"));
        BuildBgm();

        GameObject startPoint = Add("startPoint");
        // The check points hold the start point, the terrain holds the check points, and the
        // terrain manager holds the terrain, so these three are built in this order.
        CheckPointManager checkPointManager = Add<CheckPointManager>(Add("checkPoints"), "startPoint", startPoint);
        RaceTerrain terrain = Add<RaceTerrain>(Add("terrain"), "_checkPointManager", checkPointManager);
        TerrainManager terrainManager = Add<TerrainManager>(Add("terrainManager"), "_terrain", terrain);

        // The replayer prefab is a Replayer with a Character child, which Replayer.GetCharacter
        // finds. It is not put in objects, so call cannot reach it.
        GameObject replayerPrefab = new GameObject("Replayer");
        replayerPrefab.AddComponent<Replayer>();
        GameObject character = new GameObject("Character");
        character.transform.parent = replayerPrefab.transform;
        Add<SkinnedMeshRenderer>(character);
        Add<Character>(character, "tex", new Texture { name = "blank" });

        // The matching server address comes from MATCHING_SERVER_URL, with a local default.
        // ServerMessenger appends its query string right after it.
        string serverUrl = Environment.GetEnvironmentVariable("MATCHING_SERVER_URL") ?? "http://127.0.0.1:8080/";
        GameObject participants = Add("participants");
        GameObject player = Add("player");
        PlayerManager playerManager = Add<PlayerManager>(player);
        // objects["user"] exists because BuildServices ran above. The CSV loader shares the
        // participants object with this manager.
        Add<RaceParticipationManager>(participants,
            "_player", playerManager,
            "_characterShader", new Shader(),
            "_csvLoader", Add<CSVLoader>(participants),
            "_replayerPrefab", replayerPrefab,
            "_terrainManager", terrainManager,
            "_serverMessenger", Add<ServerMessenger>(Add("server"), "_serverUrl", serverUrl),
            "_dummyPlayerData", Add<DummyRacePlayDataCreator>(Add("dummyData")),
            "_userService", objects["user"].GetComponent<UserService>());
        // ItemManager sits on the player object beside PlayerManager.
        Add<ItemManager>(player, "_playerManager", playerManager, "_raceParticipationManager", participants.GetComponent<RaceParticipationManager>());

        // The race object carries the RaceManager tag, by which TimeOutService looks up
        // RaceManager in its Awake.
        GameObject race = Add("race", "RaceManager");
        TimeOutService timeOutService = Add<TimeOutService>(race);
        Add<RaceManager>(race, "_raceParticipationManager", participants.GetComponent<RaceParticipationManager>(), "_timeOutService", timeOutService);
        // The back-button manager gets the new PlayScene component through its public field.
        Add<PlaySceneBackButtonManager>(Add("backButton")).playScene = Add<PlayScene>(Add("playScene"));
    }
}
