// The start: does the host's part that Unity's scene and player loop do. It builds the scene,
// then runs frames in real time with the console as the gamepad and as the screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each type here gets its own object in BuildScene before the hands are built, which matters
    /// because the hand loop already reads scene["inkExternalFunctions"].
    /// </summary>
    private static readonly Type[] managers =
    {
        typeof(S_DialogueManager), typeof(S_InkExternalFunctions), typeof(S_MinigameManager),
        typeof(S_TransitionManager), typeof(S_WinManager), typeof(S_SceneChangers),
        typeof(S_HelperTentacle), typeof(S_RumbleManager), typeof(S_Approach),
    };

    /// <summary>
    /// Builds the scene: the managers, the hands, the goals and their points, the cards' buttons
    /// and one dialogue object per story of the folder, then fills every empty serialized
    /// reference by field name. Returns every object by name.
    /// </summary>
    public static Dictionary<string, GameObject> BuildScene(string storyFolder)
    {
        Engine.Reset();
        var scene = new Dictionary<string, GameObject>();
        foreach (Type manager in managers)
        {
            // The name drops the first two characters and lowercases the third: S_WinManager gives
            // "winManager", the key that Main and the hand loop look up.
            Add(scene, char.ToLower(manager.Name[2]) + manager.Name.Substring(3), manager);
        }

        GameObject hands = Add(scene, "hands", typeof(S_Hands));
        // Runs once for the right side, then once for the left, giving each its hand, touch
        // collider, goal and goal points.
        foreach (bool right in new[] { true, false })
        {
            GameObject hand = Add(scene, right ? "rightHand" : "leftHand");
            hand.transform.SetParent(hands.transform);
            // The touch object, e.g. "rightHandTouch", is a child of the hand so it follows the
            // hand's moves, and carries the collider and an S_HandCollision with the matching
            // isRightHand.
            GameObject touch = Add(scene, hand.name + "Touch", typeof(CircleCollider2D), typeof(S_HandCollision));
            touch.tag = "Player";
            touch.transform.SetParent(hand.transform);
            touch.GetComponent<S_HandCollision>().isRightHand = right;
            // Set is needed because the field names handR and handL do not match the objects'
            // names, so Wire's name matching would give these fields blank placeholders instead.
            Set(scene["inkExternalFunctions"].GetComponent<S_InkExternalFunctions>(), right ? "handR" : "handL", hand.transform);

            GameObject goal = Add(scene, right ? "goalR" : "goalL", typeof(CircleCollider2D), typeof(S_GoalBehaviour));
            goal.GetComponent<CircleCollider2D>().isTrigger = true;
            goal.GetComponent<CircleCollider2D>().radius = 1;
            // The goals are trigger circles of radius 1 at x = 4.75 (right) or -4.75 (left), y =
            // 1.5.
            goal.transform.position = new Vector3(right ? 4.75f : -4.75f, 1.5f);
            GameObject sprite = Add(scene, goal.name + "Sprite", typeof(SpriteRenderer));
            sprite.transform.SetParent(goal.transform);
            var behaviour = goal.GetComponent<S_GoalBehaviour>();
            behaviour.isRightGoal = right;
            // Set directly for the same reason: the sprite object is named goalRSprite or
            // goalLSprite, not after these fields.
            Set(behaviour, "visualTransform", sprite.transform);
            Set(behaviour, "spriteGoal", sprite.GetComponent<SpriteRenderer>());
            string side = right ? "R" : "L";
            float x = right ? 4.75f : -4.75f;
            // The points share the goal's x and sit at y 3, -2 and 2; Wire gives each to any
            // serialized field bearing its name, such as h1GoalRTop.
            Add(scene, "h1Goal" + side + "Top").transform.position = new Vector3(x, 3);
            Add(scene, "h1Goal" + side + "Bottom").transform.position = new Vector3(x, -2);
            Add(scene, "h3Goal" + side + "Top").transform.position = new Vector3(x, 2);
        }

        var transitions = scene["transitionManager"].GetComponent<S_TransitionManager>();
        // Each card gets a hidden button whose click calls the given transition method; Enter
        // presses it through PressButton once it can be seen.
        AddButton(scene, "bossWin", transitions.BossHugOver);
        AddButton(scene, "assistantWin", transitions.AssistantHugOver);
        AddButton(scene, "endingScreen", transitions.StartSecretLevel);
        // Wire fills only GameObject, component, array and sound fields, so a float like this one
        // must be set here.
        Set(transitions, "whiteScreenTime", 1.5f);

        // Files are sorted so objects are built in the same order on every run; each story becomes
        // an object named after its file without the .ink extension.
        foreach (string file in Directory.GetFiles(storyFolder, "*.ink").OrderBy(f => f))
        {
            GameObject dialogue = Add(scene, Path.GetFileNameWithoutExtension(file), typeof(S_DialogueTrigger));
            Set(dialogue.GetComponent<S_DialogueTrigger>(), "inkFile", new TextAsset(File.ReadAllText(file)));
            // Only dialogueIntro starts active; as S_DialogueTrigger enters its story in Start,
            // the others start theirs only when something activates them.
            dialogue.SetActive(dialogue.name == "dialogueIntro");
        }

        // Wire runs last so every object built above already exists by name; wiring earlier would
        // make blank placeholders that a later Add would replace in the dictionary, leaving fields
        // pointing at the blank object.
        Wire(scene);
        return scene;
    }

    /// <summary>
    /// Fills each empty serialized reference of the game's components with the object of the
    /// field's name, creating a blank placeholder (sprite and animator, no art) the first time.
    /// Empty arrays stay empty; a sound with no path gets the field's name as its path.
    /// </summary>
    public static void Wire(Dictionary<string, GameObject> scene)
    {
        Assembly game = typeof(S_Hands).Assembly;
        // The ToList copy is needed because Placeholder adds to scene while the loop runs, and
        // adding to a Dictionary while enumerating its Values throws. Only components from the
        // game's own assembly are wired.
        foreach (MonoBehaviour component in scene.Values.ToList().SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>()).Where(c => c.GetType().Assembly == game))
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type type = field.FieldType;
                object value = field.GetValue(component);
                // Same rule as Unity's serializer: only public fields or those marked
                // SerializeField are filled.
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                {
                    continue;
                }
                if (type == typeof(GameObject) && value == null)
                {
                    field.SetValue(component, Placeholder(scene, field.Name));
                }
                else if (type.IsSubclassOf(typeof(Component)) && type.Assembly != game && value == null)
                {
                    GameObject target = Placeholder(scene, field.Name);
                    field.SetValue(component, target.GetComponent(type) ?? target.AddComponent(type));
                }
                else if (type.IsArray && value == null)
                {
                    // An unset array becomes an empty one of its element type, so code looping
                    // over it does nothing rather than failing on null.
                    field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type == typeof(EventReference) && ((EventReference)value).Path == null)
                {
                    // Each unset sound gets a non-null path naming its field.
                    field.SetValue(component, new EventReference { Path = field.Name });
                }
            }
        }
    }

    /// <summary>Sets a serialized field, as the inspector does.</summary>
    public static void Set(object target, string field, object value)
    {
        // GetField returns null for a name the type does not declare, so a misspelt field ends in
        // a NullReferenceException here.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static GameObject Add(Dictionary<string, GameObject> scene, string name, params Type[] components)
    {
        var gameObject = new GameObject(name);
        foreach (Type component in components)
        {
            gameObject.AddComponent(component);
        }
        // The indexer overwrites: adding a second object of the same name leaves only the newer
        // one reachable by name.
        scene[name] = gameObject;
        return gameObject;
    }

    /// <summary>
    /// Reuses the object of that name if one exists; otherwise makes a blank one with a
    /// SpriteRenderer and an Animator, so fields of either type find one there.
    /// </summary>
    private static GameObject Placeholder(Dictionary<string, GameObject> scene, string name) =>
        scene.TryGetValue(name, out GameObject found) ? found : Add(scene, name, typeof(SpriteRenderer), typeof(Animator));

    /// <summary>A card's button, a child of its card so that it hides with the card.</summary>
    private static void AddButton(Dictionary<string, GameObject> scene, string card, Action onClick)
    {
        GameObject button = Add(scene, card + "Button", typeof(Button));
        // The card comes from Placeholder, so it is made here and Wire later reuses it; as the
        // button is also deactivated, it can be pressed only once both it and its card are active.
        button.transform.SetParent(Placeholder(scene, card).transform);
        button.GetComponent<Button>().onClick.AddListener(onClick);
        button.SetActive(false);
    }

    /// <summary>Presses the first button that can be seen, as Enter does.</summary>
    public static void PressButton(Dictionary<string, GameObject> scene)
    {
        // Does nothing when no active object with a Button exists.
        scene.Values.FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<Button>() != null)?.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// Arrow keys: right stick; W/A/S/D: left stick (a press holds the stick for a moment); E and
    /// Q: close or open the right and left hand; Space: continue; Enter: the card's button; Esc:
    /// quit.
    /// </summary>
    public static void Main(string[] args)
    {
        Dictionary<string, GameObject> scene = BuildScene(args.Length > 0 ? args[0] : "example/stories");
        Console.WriteLine("Arrows: right hand, WASD: left hand, E/Q: close or open a hand, Space: continue, Enter: card button, Esc: quit");
        var keys = new BlockingCollection<ConsoleKey>();
        // Keys are read on a separate thread so a blocking read never stalls the frame loop; as a
        // background thread it does not keep the process alive after Main returns.
        new Thread(() => ReadKeys(keys)) { IsBackground = true }.Start();

        Gamepad pad = Gamepad.current;
        TMP_Text text = scene["dialogueText"].GetComponent<TextMeshProUGUI>();
        TMP_Text speaker = scene["nameText"].GetComponent<TextMeshProUGUI>();
        var dialogue = scene["dialogueManager"].GetComponent<S_DialogueManager>();
        // isWriting is private, so it is read by reflection each frame to wait until the dialogue
        // has finished typing its line.
        FieldInfo isWriting = typeof(S_DialogueManager).GetField("isWriting", BindingFlags.Instance | BindingFlags.NonPublic);
        string shown = "";
        int rightHeld = 0, leftHeld = 0;

        while (true)
        {
            while (keys.TryTake(out ConsoleKey key))
            {
                switch (key)
                {
                    case ConsoleKey.Escape: return;
                    // A stick press holds the stick for 15 frames, a quarter of a second at 60
                    // frames per second; another press restarts the count.
                    case ConsoleKey.UpArrow: pad.rightStick.value = new Vector2(0, 1); rightHeld = 15; break;
                    case ConsoleKey.DownArrow: pad.rightStick.value = new Vector2(0, -1); rightHeld = 15; break;
                    case ConsoleKey.LeftArrow: pad.rightStick.value = new Vector2(-1, 0); rightHeld = 15; break;
                    case ConsoleKey.RightArrow: pad.rightStick.value = new Vector2(1, 0); rightHeld = 15; break;
                    case ConsoleKey.W: pad.leftStick.value = new Vector2(0, 1); leftHeld = 15; break;
                    case ConsoleKey.S: pad.leftStick.value = new Vector2(0, -1); leftHeld = 15; break;
                    case ConsoleKey.A: pad.leftStick.value = new Vector2(-1, 0); leftHeld = 15; break;
                    case ConsoleKey.D: pad.leftStick.value = new Vector2(1, 0); leftHeld = 15; break;
                    // A terminal reports no key release, so E and Q toggle the trigger between 0
                    // and 1: one press closes the hand, the next opens it.
                    case ConsoleKey.E: pad.rightTrigger.value = 1 - pad.rightTrigger.value; break;
                    case ConsoleKey.Q: pad.leftTrigger.value = 1 - pad.leftTrigger.value; break;
                    // Continue is held for one step only: it is cleared right after Engine.Step.
                    case ConsoleKey.Spacebar: pad.buttonWest.value = 1; break;
                    case ConsoleKey.Enter: PressButton(scene); break;
                }
            }
            try
            {
                // Each step advances a fixed 1/60 s; an exception is printed rather than ending
                // the loop, so one failing frame does not stop the program.
                Engine.Step(1 / 60f);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            pad.buttonWest.value = 0;
            // The counter hits 0 exactly 15 steps after a press and the stick is centred; it then
            // keeps going negative, so the start value 0 gives -1 on the first step and nothing is
            // reset.
            if (--rightHeld == 0)
            {
                pad.rightStick.value = new Vector2(0, 0);
            }
            if (--leftHeld == 0)
            {
                pad.leftStick.value = new Vector2(0, 0);
            }
            // A line is printed once typing is finished, the text is not empty and differs from
            // the last printed one, with the speaker's name in front when there is one.
            if (!(bool)isWriting.GetValue(dialogue) && text.text != "" && text.text != shown)
            {
                shown = text.text;
                Console.WriteLine((speaker.text == "" ? "" : speaker.text + ": ") + shown.Trim());
            }
            // Only the piped reader completes adding, so with piped input the program ends once
            // every key has been handled; a terminal session ends only with Esc.
            if (keys.IsAddingCompleted && keys.Count == 0)
            {
                return;
            }
            // Sleeping about one frame's length keeps the loop close to real time.
            Thread.Sleep(16);
        }
    }

    /// <summary>Reads keys from the terminal, or characters (arrows as ANSI escapes) from a pipe.</summary>
    private static void ReadKeys(BlockingCollection<ConsoleKey> keys)
    {
        if (!Console.IsInputRedirected)
        {
            while (true)
            {
                // Keys are read without echo, forever; the thread ends with the process.
                keys.Add(Console.ReadKey(true).Key);
            }
        }
        // Piped input is read one character at a time until Read returns -1 at the end of the
        // stream.
        for (int c = Console.In.Read(); c >= 0; c = Console.In.Read())
        {
            // An arrow arrives as the three characters ESC, '[' and a letter: A up, B down, C
            // right, D left; any other letter is taken as left.
            if (c == 27 && Console.In.Peek() == '[')
            {
                Console.In.Read();
                keys.Add("ABCD".IndexOf((char)Console.In.Read()) switch
                {
                    0 => ConsoleKey.UpArrow, 1 => ConsoleKey.DownArrow, 2 => ConsoleKey.RightArrow, _ => ConsoleKey.LeftArrow,
                });
            }
            else
            {
                // A lone ESC is Escape and '\n' is mapped to Enter because its code 10 is not
                // ConsoleKey.Enter (13); other characters are uppercased and cast, since
                // ConsoleKey's letter values equal the uppercase character codes: 'w' gives 87,
                // ConsoleKey.W.
                keys.Add(c == 27 ? ConsoleKey.Escape : c == ' ' ? ConsoleKey.Spacebar : c == '\n' ? ConsoleKey.Enter : (ConsoleKey)char.ToUpper((char)c));
            }
        }
        // Tells Main the input has ended, so it returns once the queue is empty.
        keys.CompleteAdding();
    }
}
