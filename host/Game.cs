/*
 * Does Unity's part for the console start and the tests: a fresh run (statics cleared, settings
 * applied, the first scene built), the frame loop, and the player's commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Default run settings: Program overwrites fields from its command-line options, and Boot
    /// copies each one into the engine's static state.
    /// </summary>
    public class Settings
    {
        public string Scene = "Intro";
        /// <summary>
        /// Relative to the working directory: Boot resolves it with Path.GetFullPath, so "save"
        /// becomes a folder named save under the current directory.
        /// </summary>
        public string DataFolder = "save";
        /// <summary>
        /// Program's --guest sets this to null, which Boot passes on to PlayerId unchanged.
        /// </summary>
        public string PlayerId = "player-1";
        public string PlayerName = "Player";
        public SystemLanguage Language = SystemLanguage.English;
        /// <summary>
        /// For example, "--screen 720x1280" sets 720 here and 1280 below.
        /// </summary>
        public int ScreenWidth = 1080;
        public int ScreenHeight = 1920;
    }

    public static class Game
    {
        /// <summary>
        /// One frame is 1/30 s, so "wait 1" runs Math.Round(1 / Step) = 30 frames and "wait 0.5"
        /// runs 15.
        /// </summary>
        public const float Step = 1f / 30f;
        /// <summary>
        /// Quit sets it and Boot clears it; Program stops reading commands once it is true.
        /// </summary>
        public static bool Ended { get; private set; }

        /// <summary>Starts a new run, as a new process would: the first frame has run when it returns.</summary>
        public static string Boot(Settings settings)
        {
            // Invariant culture makes float.Parse read "0.5" and Position print "1.50" the same on
            // any machine, even where the decimal separator is a comma.
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            // Clearing comes first, so the values assigned below are what the new run starts with.
            ResetStatics();
            Application.persistentDataPath = Path.GetFullPath(settings.DataFolder);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.systemLanguage = settings.Language;
            Screen.width = settings.ScreenWidth;
            Screen.height = settings.ScreenHeight;
            GooglePlayGames.PlayGamesPlatform.PlayerId = settings.PlayerId;
            GooglePlayGames.PlayGamesPlatform.PlayerName = settings.PlayerName;
            // Cleared so that a second Boot in the same process accepts commands again.
            Ended = false;

            Scenes.Register();
            Engine.LoadScene(settings.Scene);
            // Boot's returned text, for example "scene Intro", is the first line Program prints.
            Engine.Step(Step);
            return "scene " + Engine.SceneName;
        }

        // Clears what a new process would not have: static events and references, and the stand-ins' state.
        static void ResetStatics()
        {
            // A set, because several subclasses can share one constructed base type, and each type
            // should be visited once.
            var types = new HashSet<Type>();
            foreach (Type t in typeof(GameManager).Assembly.GetTypes())
            {
                types.Add(t);
                // GetTypes returns only open generic definitions, and each closed generic type has
                // its own static fields, so a base such as X<Y> has to be added here or its
                // statics are missed.
                if (t.BaseType != null && t.BaseType.IsConstructedGenericType) types.Add(t.BaseType);
            }
            foreach (Type t in types)
            {
                // Reflection cannot set a static field on a type that still has open type
                // parameters.
                if (t.ContainsGenericParameters) continue;
                // DeclaredOnly means each static field is handled once, through the type that
                // declares it, rather than again through every subclass.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Cleared: delegates (the backing fields of static events), interface-typed
                    // fields and class-typed fields from the game's own assembly; strings, value
                    // types and classes from other assemblies keep their values.
                    bool reference = typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType.IsInterface || f.FieldType.IsClass && f.FieldType.Assembly == typeof(GameManager).Assembly;
                    // Constants have no storage, and readonly statics keep the value their
                    // initializer gave them.
                    if (reference && !f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
                }
                // Only a public static Reset with no parameters matches, so an instance Reset
                // method on a MonoBehaviour is not called.
                MethodInfo reset = t.GetMethod("Reset", BindingFlags.Static | BindingFlags.Public, null, Type.EmptyTypes, null);
                if (reset != null) reset.Invoke(null, null);
            }
        }

        /// <summary>Runs one command (a " #" starts a comment) and returns what it printed.</summary>
        public static string Do(string line)
        {
            var o = new StringWriter();
            string scene = Engine.SceneName;
            // The comment marker is " #" with a leading space, so "tap Coin#2 # first row" keeps
            // "Coin#2" and becomes ["tap", "Coin#2"]. A blank line would leave w empty, so callers
            // must not pass one; Program filters them out.
            string[] w = line.Split(" #")[0].Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Engine.RunStarts();
            switch (w[0])
            {
                case "tap": Tap(w[1], o); break;
                case "drag": Drag(w, o); break;
                case "type": Enter(w, o); break;
                // Seconds are converted to whole frames, as traced at Step.
                case "wait": Frames((int)Math.Round(float.Parse(w[1]) / Step)); break;
                case "key": Input.Press(Enum.Parse<KeyCode>(w[1])); Frames(2); break;
                // Pause runs no frames; resume sends false and then lets one frame pass.
                case "pause": Engine.SendToAll("OnApplicationPause", true); break;
                case "resume": Engine.SendToAll("OnApplicationPause", false); Frames(1); break;
                case "net":
                    // Only the word "off" makes the network unreachable; any other word makes it
                    // reachable.
                    Application.internetReachability = w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                    break;
                case "show": Show(w.Length > 1 ? w[1] : null, o); break;
                case "quit": Quit(o); break;
                // Commands missing a required word, such as "tap" with no name, go no further than
                // reading w[1].
                default: o.WriteLine("unknown command: " + w[0]); break;
            }
            // Game code may request a quit during the command. The Ended check makes sure
            // OnApplicationQuit is sent once, even when the command itself was "quit".
            if (Engine.QuitRequested && !Ended) Quit(o);
            // A scene change is reported after the command's own output.
            if (Engine.SceneName != scene) o.WriteLine("scene " + Engine.SceneName);
            return o.ToString();
        }

        public static void Frames(int count)
        {
            // Frames stop early once a quit has been requested, so no frame runs after the game
            // asks to quit.
            for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Step(Step);
        }

        /// <summary>The live object called name, or the k-th of several with "name#k".</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('#');
            // "Coin#3" skips two matches and returns the third active "Coin" in AllObjects order.
            // A bare name uses k = 1.
            int k = parts.Length > 1 ? int.Parse(parts[1]) : 1;
            return Engine.AllObjects().Where(g => g.name == parts[0] && g.activeInHierarchy).Skip(k - 1).FirstOrDefault();
        }

        /// <summary>The first live component of a type, for tests.</summary>
        public static T Get<T>() where T : Component
        {
            // Unlike Find, this has no activeInHierarchy check.
            return Engine.AllObjects().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        static void Tap(string name, StringWriter o)
        {
            GameObject go = Find(name);
            if (go == null)
            {
                o.WriteLine("no " + name);
                return;
            }
            // The mouse is placed at the object's world position before any handler runs, so
            // handlers that read Input.mousePosition see the tap there.
            Input.mousePosition = go.transform.position;
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                // A disabled, non-interactable or locked button only reports it; no listener runs
                // and no frame passes.
                if (!button.enabled || !button.interactable)
                {
                    o.WriteLine(name + " is disabled");
                    return;
                }
                if (Locked(button))
                {
                    o.WriteLine(name + " is locked");
                    return;
                }
                button.onClick.Invoke();
            }
            else
            {
                // Objects without a Button get OnMouseDown and then OnMouseUp, sent to every
                // MonoBehaviour on the object itself but not to its children.
                Mouse(go, "OnMouseDown");
                Mouse(go, "OnMouseUp");
            }
            o.WriteLine("tapped " + name);
            // One frame passes after the tap, so effects that wait a frame are visible to the next
            // command.
            Frames(1);
        }

        /// <summary>Whether a shown lock lies over the button.</summary>
        static bool Locked(Button button)
        {
            // A lock counts only while its own object is active in the hierarchy. Objects without
            // a Cover give null, which never equals a real button.
            return Engine.AllObjects().Any(g => g.activeInHierarchy && g.GetComponent<Cover>()?._button == button);
        }

        /// <summary>
        /// Two forms: "drag Sword#2 Anvil" moves toward another object's position, and "drag Sword
        /// 1.5 -2" moves toward world coordinates with z = 0.
        /// </summary>
        static void Drag(string[] w, StringWriter o)
        {
            GameObject go = Find(w[1]);
            GameObject target = w.Length == 3 ? Find(w[2]) : null;
            if (go == null || w.Length == 3 && target == null)
            {
                // Names whichever word was not found: the dragged object or the target.
                o.WriteLine("no " + (go == null ? w[1] : w[2]));
                return;
            }
            Vector3 to = target != null ? target.transform.position : new Vector3(float.Parse(w[2]), float.Parse(w[3]), 0);
            Input.mousePosition = go.transform.position;
            Mouse(go, "OnMouseDown");
            Input.mousePosition = to;
            // A single OnMouseDrag is sent, with the mouse already at the destination, between the
            // down at the start point and the up.
            Mouse(go, "OnMouseDrag");
            Mouse(go, "OnMouseUp");
            // Position is read after the handlers ran, so it shows where the game left the object,
            // which need not be the requested point.
            o.WriteLine("dragged " + w[1] + " to " + Position(go));
            Frames(1);
        }

        /// <summary>type NAME TEXT: enters TEXT (the rest of the line) in the InputField named NAME.</summary>
        static void Enter(string[] w, StringWriter o)
        {
            GameObject go = Find(w[1]);
            InputField field = go == null ? null : go.GetComponent<InputField>();
            if (field == null)
            {
                o.WriteLine("no " + w[1]);
                return;
            }
            // The words after the name are joined with single spaces, so "type Name Ann   Lee"
            // enters "Ann Lee". Text after " #" has already been cut off.
            field.text = string.Join(" ", w.Skip(2));
            o.WriteLine("typed in " + w[1] + ": " + field.text);
            Frames(1);
        }

        static void Mouse(GameObject go, string message)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) Engine.Send(b, message);
        }

        static string Position(GameObject go)
        {
            Vector3 p = go.transform.position;
            return string.Format("({0:0.00}, {1:0.00})", p.x, p.y);
        }

        /// <summary>The screen: live texts, buttons that take a tap and touchable items (under one object if named).</summary>
        static void Show(string under, StringWriter o)
        {
            GameObject root = under == null ? null : Find(under);
            if (under != null && root == null)
            {
                o.WriteLine("no " + under);
                return;
            }
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy || root != null && !Below(go.transform, root.transform)) continue;
                Text text = go.GetComponent<Text>();
                // Disabled or empty texts are not listed.
                if (text != null && text.enabled && text.text.Length > 0) o.WriteLine("text " + go.name + ": " + text.text);
                Button button = go.GetComponent<Button>();
                // Uses the same tests as Tap, so every listed button is one a tap would press.
                if (button != null && button.enabled && button.interactable && !Locked(button)) o.WriteLine("button " + go.name);
                // Objects with a CircleCollider2D are listed with their position, ready for tap or
                // drag by name.
                if (go.GetComponent<CircleCollider2D>() != null) o.WriteLine("item " + go.name + " " + Position(go));
            }
        }

        /// <summary>
        /// Walks up the parents, so root itself also counts as below root.
        /// </summary>
        static bool Below(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
            {
                if (t == root) return true;
            }
            return false;
        }

        static void Quit(StringWriter o)
        {
            // Quitting sends OnApplicationQuit and marks the run ended. Frames are not stopped
            // here; the loop in Program stops reading.
            Engine.SendToAll("OnApplicationQuit");
            Ended = true;
            o.WriteLine("quit");
        }
    }
}
