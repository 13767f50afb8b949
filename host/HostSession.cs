// The host's driver: loads a scene, runs the frame loop and plays the typed commands as the player's
// screen, finger and keys. Program.cs reads the commands from stdin; tests call Execute directly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// A session is one start of the app: it owns the log buffer and the frame settings, and each
    /// Execute parses a command, runs it with its frames, then returns its result text followed by
    /// whatever was logged meanwhile. Only the most recently built session receives log messages.
    /// </summary>
    public class HostSession
    {
        /// <summary>Simulated time of one frame.</summary>
        public float FrameTime = 1f / 30f;

        /// <summary>Frames run after a tap, a key or a drag, so its effects show.</summary>
        public int SettleFrames = 3;

        /// <summary>Also report the game's plain Debug.Log lines (errors and exceptions are always reported).</summary>
        public bool Verbose;

        /// <summary>
        /// Built in the constructor from poemFolder and passed to Scenes.RegisterAll before any
        /// scene can be loaded.
        /// </summary>
        public PoemLibrary Poems { get; private set; }

        /// <summary>True once the game (or the quit command) called Application.Quit.</summary>
        public bool HasQuit { get { return Application.isQuitting; } }

        /// <summary>
        /// Filled by OnLog and by Resolve's notes between two reports; Report merges duplicate
        /// lines and then empties it.
        /// </summary>
        readonly List<string> log = new List<string>();

        /// <summary>Starts a fresh engine. Paths left null come from the environment variables or their
        /// defaults under the working folder (see Application).</summary>
        public HostSession(string persistentDataPath = null, string dataPath = null, string streamingAssetsPath = null, string poemFolder = null)
        {
            // The engine loop and the static fields are reset first, so nothing left by an earlier
            // session in the same process is seen by this one's setup.
            EngineLoop.Reset();
            FreshStatics();
            // null: the environment variable's folder or its default under the working folder.
            Application.SetPaths(persistentDataPath, dataPath,
                streamingAssetsPath ?? (dataPath != null ? System.IO.Path.Combine(dataPath, "StreamingAssets") : null));
            // Output goes no further than the logMessageReceived handler attached below, which
            // decides what is reported.
            Debug.unityLogger.logEnabled = false;
            // The previous session's handler is removed before this one is added, so a test that
            // builds several sessions gets each message only in the newest one.
            if (s_Current != null) Application.logMessageReceived -= s_Current.OnLog;
            s_Current = this;
            Application.logMessageReceived += OnLog;
            Poems = new PoemLibrary(poemFolder);
            Scenes.RegisterAll(Poems);
        }

        static HostSession s_Current;
        /// <summary>
        /// Holds the value of every writable static field as read by the first FreshStatics call in
        /// the process; later calls write these values back.
        /// </summary>
        static Dictionary<System.Reflection.FieldInfo, object> s_InitialStatics;

        /// <summary>A new session is a new start of the app: the static fields of the game's scripts (and of the
        /// plug-ins) get back the values they had at the first start in this process (singletons, touch lock...).</summary>
        static void FreshStatics()
        {
            // On second and later sessions the snapshot is written back as it is: a field that
            // held a reference gets that same object back.
            if (s_InitialStatics != null)
            {
                foreach (var kv in s_InitialStatics) kv.Key.SetValue(null, kv.Value);
                return;
            }
            s_InitialStatics = new Dictionary<System.Reflection.FieldInfo, object>();
            // Static fields of any visibility, taken from the type that declares them.
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
            foreach (var assembly in new[] { typeof(GameManagerZaldetor).Assembly, typeof(iTween).Assembly })
                foreach (Type type in assembly.GetTypes())
                {
                    // Static fields of an open generic type cannot be read, so such types are
                    // skipped; their statics are neither captured nor restored.
                    if (type.ContainsGenericParameters) continue;
                    foreach (var field in type.GetFields(flags))
                    {
                        // Constants and readonly fields are left out of the snapshot and so are
                        // never restored.
                        if (field.IsLiteral || field.IsInitOnly) continue;
                        // A field whose read throws is left out of the snapshot and keeps whatever
                        // value later code gives it.
                        try { s_InitialStatics[field] = field.GetValue(null); } catch (Exception) { }
                    }
                }
        }

        void OnLog(string message, string stackTrace, LogType type)
        {
            // Plain logs are dropped unless Verbose is set. Warnings, errors, assertions and
            // exceptions are always kept; an assertion falls through to the "ERROR: " prefix.
            if (type == LogType.Log && !Verbose) return;
            string prefix = type == LogType.Log ? "log: " : type == LogType.Warning ? "warning: " : type == LogType.Exception ? "EXCEPTION: " : "ERROR: ";
            string line = prefix + message;
            if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace))
            {
                // Only the first four non-empty lines of an exception's stack trace are kept, each
                // indented under the message.
                var frames = stackTrace.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).Take(4);
                line += "\n    " + string.Join("\n    ", frames);
            }
            log.Add(line);
        }

        // ---------------------------------------------------------------- frames

        /// <summary>Loads a scene at once (Unity's player loading its first scene) and runs a few frames.</summary>
        public string Load(string scene)
        {
            // An unknown name returns the list of scene names without loading, running frames or
            // calling Report, so buffered log lines wait for the next report.
            if (!Scenes.Names.Contains(scene))
                return "no scene named " + scene + " (scenes: " + string.Join(", ", Scenes.Names) + ")";
            // An exception thrown while loading is logged instead of escaping, and the settle
            // frames still run.
            Guard(() => SceneManager.LoadSceneNow(scene));
            Frames(SettleFrames);
            return Report("loaded scene " + SceneManager.GetActiveScene().name);
        }

        public void Frame()
        {
            // Each frame advances by FrameTime; an exception inside a frame is logged and later
            // frames still run.
            Guard(() => EngineLoop.Frame(FrameTime));
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>Frames until the simulated time has passed.</summary>
        public void Run(float seconds)
        {
            // The ceiling of seconds / FrameTime, less a small tolerance so float rounding does
            // not add a frame: a quotient of 15.0000005 gives 15 frames, not 16. Zero or negative
            // seconds still run one frame.
            int n = Mathf.Max(1, Mathf.CeilToInt(seconds / FrameTime - 1e-4f));
            Frames(n);
        }

        void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // A reflection call wraps the script's exception in a TargetInvocationException,
                // so the inner one is logged. A wrapper without an inner exception is logged as it
                // is.
                var inner = e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                OnLog(inner.GetType().FullName + ": " + inner.Message, inner.StackTrace, LogType.Exception);
            }
        }

        string Report(string text)
        {
            // The same message logged every frame is reported once, with its count.
            var sb = new StringBuilder(text);
            // GroupBy keeps the order of first appearance and merges identical lines even when
            // they are not consecutive: the same error from three frames becomes one line followed
            // by "(3 times)".
            foreach (var group in log.GroupBy(l => l))
                sb.Append('\n').Append(group.Key).Append(group.Count() > 1 ? "\n    (" + group.Count() + " times)" : "");
            log.Clear();
            return sb.ToString();
        }

        // ---------------------------------------------------------------- commands

        public static readonly string Help =
            "commands: show | show NAME | tap NAME | tap X Y | hold NAME SECONDS | drag NAME TARGET | drag NAME X Y | key KEYCODE | type NAME TEXT | " +
            "wait SECONDS | screen W H | pinch FACTOR | background | foreground | quit   (NAME: object name or path; quote names with spaces)";

        /// <summary>Runs one command line and returns what it did (or why it could not), followed by the
        /// errors and exceptions the game logged meanwhile.</summary>
        public string Execute(string commandLine)
        {
            List<string> args = Tokenize(commandLine);
            // A blank line returns "" without a report, so buffered log lines stay for the next
            // command.
            if (args.Count == 0) return "";
            // Only the command word is lowered; names and text in the arguments keep their case.
            string command = args[0].ToLowerInvariant();
            args.RemoveAt(0);
            string result;
            try
            {
                result = Dispatch(command, args);
            }
            catch (Exception e)
            {
                // Only exceptions from the host code itself land here. Most exceptions thrown
                // inside the game are caught by Guard and reported as log lines instead.
                result = "host error: " + e.GetType().Name + ": " + e.Message;
            }
            return Report(result);
        }

        string Dispatch(string command, List<string> args)
        {
            switch (command)
            {
                // Any arguments after the first name are ignored by show.
                case "show": return args.Count == 0 ? Show() : ShowObject(args[0]);
                case "tap": return Tap(args);
                case "hold": return Hold(args);
                case "drag": return Drag(args);
                case "key": return Key(args);
                case "wait": return Wait(args);
                case "screen": return ScreenSize(args);
                case "pinch": return Pinch(args);
                case "background": return AppPause(args, true);
                case "foreground": return AppPause(args, false);
                case "type": return TypeText(args);
                case "quit": return Quit();
                case "help": return Help;
                default: return "unknown command '" + command + "'; " + Help;
            }
        }

        string Wait(List<string> args)
        {
            // A negative time is refused. "wait 0" still runs one frame, because Run never runs
            // fewer than one.
            if (args.Count != 1 || !TryFloat(args[0], out float seconds) || seconds < 0) return "usage: wait SECONDS";
            Run(seconds);
            // Invariant culture keeps '.' as the decimal point in the reply, whatever the
            // machine's locale.
            return string.Format(CultureInfo.InvariantCulture, "waited {0:0.###} s (time {1:0.###})", seconds, Time.time);
        }

        string Key(List<string> args)
        {
            if (args.Count != 1) return "usage: key KEYCODE";
            // Enum.TryParse also accepts any integer string, even one that is no defined key, so
            // plain numbers are refused and only key names, in any case, get through.
            if (!Enum.TryParse(args[0], true, out KeyCode key) || int.TryParse(args[0], out _)) return "no key code named " + args[0];
            Input.PressKey(key);
            // The key gets one frame of its own and then the settle frames, SettleFrames + 1
            // frames in all.
            Frame();
            Frames(SettleFrames);
            return "pressed " + key;
        }

        string ScreenSize(List<string> args)
        {
            if (args.Count != 2 || !int.TryParse(args[0], out int w) || !int.TryParse(args[1], out int h) || w <= 0 || h <= 0)
                return "usage: screen W H";
            // One frame is run so scripts see the new size; the reply reads the size back from
            // Screen.
            Screen.SetSize(w, h);
            Frame();
            return "screen " + Screen.width + " x " + Screen.height;
        }

        /// <summary>The keyboard: the input field gets the text, then the end of the edit.</summary>
        string TypeText(List<string> args)
        {
            if (args.Count != 2) return "usage: type NAME TEXT";
            GameObject go = Resolve(args[0], out string reason);
            if (go == null) return reason;
            // GetComponentInChildren checks the object itself first, so either the input field or
            // an ancestor of it may be named.
            var input = go.GetComponentInChildren<InputField>();
            if (input == null) return PathOf(go) + " has no input field";
            // Setting the text and ending the edit are guarded separately, so onEndEdit is still
            // invoked with the field's current text when the first step throws.
            Guard(() => input.text = args[1]);
            Guard(() => input.onEndEdit.Invoke(input.text));
            Frames(SettleFrames);
            return "typed \"" + args[1] + "\" into " + PathOf(input.gameObject);
        }

        /// <summary>The device sends the app to the background or brings it back: OnApplicationPause on every script.</summary>
        string AppPause(List<string> args, bool paused)
        {
            if (args.Count != 0) return "usage: background | foreground";
            Guard(() => EngineLoop.Pause(paused));
            Frames(SettleFrames);
            return paused ? "the app went to the background" : "the app came back to the foreground";
        }

        string Quit()
        {
            // No frames run after quitting.
            Guard(Application.Quit);
            return "quit";
        }

        // ---------------------------------------------------------------- the finger

        string Tap(List<string> args)
        {
            // An OnGUI button is clicked only for a one-word tap, only when it was drawn as
            // "button: NAME", and only when no scene object has that name; a scene object with the
            // same name takes precedence.
            if (args.Count == 1 && GUILayout.Drawn.Contains("button: " + args[0]) && Find(args[0]) == null)
            {
                GUILayout.Click(args[0]);
                Frames(SettleFrames);
                return "clicked the OnGUI button " + args[0];
            }
            // The target must use every argument, so "tap 10 20 30" is refused. When Target failed
            // with a reason, that reason is returned instead of the usage.
            if (!Target(args, out GameObject go, out Vector2 pos, out string what, out int used) || used != args.Count)
                return what ?? "usage: tap NAME | tap X Y";
            // A control that is not interactable is still pressed; the note only tells the caller,
            // so the game's reaction to a disabled control can be seen.
            string state = NotInteractable(go);
            // The finger goes down, stays for exactly one frame, then lifts at the same point.
            Guard(() => PointerInput.Down(go, pos));
            Frame();
            Guard(() => PointerInput.Up(pos));
            Frames(SettleFrames);
            return "tapped " + what + state;
        }

        string Hold(List<string> args)
        {
            // The seconds come right after the target: "hold NAME 2" or "hold X Y 2". A negative
            // time is accepted and holds for one frame.
            if (!Target(args, out GameObject go, out Vector2 pos, out string what, out int used) ||
                args.Count != used + 1 || !TryFloat(args[used], out float seconds))
                return what ?? "usage: hold NAME SECONDS";
            string state = NotInteractable(go);
            Guard(() => PointerInput.Down(go, pos));
            Run(seconds);
            Guard(() => PointerInput.Up(pos));
            Frames(SettleFrames);
            return string.Format(CultureInfo.InvariantCulture, "held {0} for {1:0.###} s", what, seconds) + state;
        }

        string Drag(List<string> args)
        {
            // Both ends go through Target, so the source and the target may each be a name or a
            // pair of numbers.
            if (!Target(args, out GameObject go, out Vector2 from, out string what, out int used))
                return what ?? "usage: drag NAME TARGET";
            var rest = args.Skip(used).ToList();
            if (!Target(rest, out GameObject targetGo, out Vector2 to, out string targetWhat, out int used2) || used2 != rest.Count)
                return targetWhat ?? "usage: drag NAME TARGET | drag NAME X Y";
            // Like a finger: a first small move just past the drag threshold (the drag begins where the finger
            // pressed), then even steps to the target.
            const int steps = 12;
            Guard(() => PointerInput.Down(go, from));
            Frame();
            // The first move goes DragThreshold + 2 pixels toward the target, capped at the whole
            // distance so a short drag does not overshoot. With a threshold of 10, a drag from
            // (100, 100) to (300, 100) first moves to (112, 100).
            Vector2 start = from + (to - from).normalized * Mathf.Min((to - from).magnitude, PointerInput.DragThreshold + 2);
            Guard(() => PointerInput.Move(start));
            Frame();
            for (int i = 1; i <= steps; i++)
            {
                // i starts at 1 so the start point is not repeated, and the last step lands
                // exactly on the target; a drag runs 14 frames plus the settle frames.
                Vector2 p = Vector2.Lerp(start, to, i / (float)steps);
                Guard(() => PointerInput.Move(p));
                Frame();
            }
            // The finger lifts at the target point whatever lies there; targetGo is only used for
            // the description.
            Guard(() => PointerInput.Up(to));
            Frames(SettleFrames);
            return "dragged " + what + " to " + targetWhat;
        }

        string Pinch(List<string> args)
        {
            // A factor above 1 spreads the two fingers and one below 1 brings them together. On an
            // 800 x 600 screen the gap starts at 150 pixels; with factor 2 the fingers go from
            // (325, 300) and (475, 300) to (250, 300) and (550, 300).
            if (args.Count != 1 || !TryFloat(args[0], out float factor) || factor <= 0) return "usage: pinch FACTOR";
            const int steps = 10;
            var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            float d0 = Mathf.Min(Screen.width, Screen.height) * 0.25f;
            float d1 = d0 * factor;
            Vector2 prev0 = centre, prev1 = centre;
            // steps + 2 frames: Began at the starting gap, steps Moved frames to the final gap,
            // then Ended at the final gap, so the Ended touches have zero delta.
            for (int i = 0; i <= steps + 1; i++)
            {
                float d = i > steps ? d1 : Mathf.Lerp(d0, d1, i / (float)steps);
                Vector2 p0 = centre - new Vector2(d / 2, 0), p1 = centre + new Vector2(d / 2, 0);
                TouchPhase phase = i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved;
                // Finger ids 10 and 11 are kept for the whole gesture. The delta is the move since
                // the previous frame and is zero on Began.
                Input.SetTouches(MakeTouch(10, p0, i == 0 ? Vector2.zero : p0 - prev0, phase),
                                 MakeTouch(11, p1, i == 0 ? Vector2.zero : p1 - prev1, phase));
                prev0 = p0;
                prev1 = p1;
                Frame();
            }
            // The touches are cleared, so the settle frames see no fingers.
            Input.SetTouches();
            Frames(SettleFrames);
            return string.Format(CultureInfo.InvariantCulture, "pinched by {0:0.###} around ({1:0}, {2:0})", factor, centre.x, centre.y);
        }

        static Touch MakeTouch(int id, Vector2 position, Vector2 delta, TouchPhase phase)
        {
            var t = new Touch();
            t.fingerId = id;
            t.position = position;
            t.deltaPosition = delta;
            t.phase = phase;
            return t;
        }

        static string NotInteractable(GameObject go)
        {
            // A point that hits nothing gives a null object, and no note.
            if (go == null) return "";
            // GetComponentInParent finds the control's Selectable even when the hit is a child of
            // it, such as a button's label.
            var selectable = go.GetComponentInParent<Selectable>();
            return selectable != null && !selectable.interactable ? " (not interactable)" : "";
        }

        /// <summary>Reads a NAME (one token) or a screen point (two numbers) from args.</summary>
        bool Target(List<string> args, out GameObject go, out Vector2 pos, out string what, out int used)
        {
            go = null;
            pos = Vector2.zero;
            what = null;
            used = 0;
            if (args.Count == 0) return false;
            // Two numbers are read as a point first. A single numeric token is taken as a name,
            // and so is a numeric name that is not followed by another number.
            if (args.Count >= 2 && TryFloat(args[0], out float x) && TryFloat(args[1], out float y))
            {
                pos = new Vector2(x, y);
                // For a point, the object is whatever the raycast hits there, or null.
                go = PointerInput.Raycast(pos);
                what = string.Format(CultureInfo.InvariantCulture, "({0:0}, {1:0})", x, y) + (go != null ? " on " + PathOf(go) : "");
                used = 2;
                return true;
            }
            // When Resolve fails, what receives its reason, and callers return that reason.
            GameObject named = Resolve(args[0], out what);
            if (named == null) return false;
            pos = VisiblePoint(named);
            go = PointerInput.Raycast(pos);
            what = PathOf(named) + string.Format(CultureInfo.InvariantCulture, " at ({0:0}, {1:0})", pos.x, pos.y);
            // The reply says so when something else covers the chosen point, or when nothing is
            // hit there.
            if (!IsOrUnder(go, named)) what += go != null ? ", reaching " + PathOf(go) + " on top there" : ", reaching nothing there";
            used = 1;
            return true;
        }

        static bool IsOrUnder(GameObject hit, GameObject named)
        {
            // True when the hit is the named object or one of its descendants; a null hit gives
            // false.
            for (Transform t = hit == null ? null : hit.transform; t != null; t = t.parent)
                if (t == named.transform) return true;
            return false;
        }

        /// <summary>Where a finger would touch the object: its centre, else the first point of a grid over its rect
        /// where it (or a child) lies on top; the centre when it is covered everywhere.</summary>
        static Vector2 VisiblePoint(GameObject go)
        {
            Vector2 centre = Centre(go);
            // A non-UI object always uses its centre. A UI object uses its centre when the raycast
            // there reaches it or one of its children.
            if (!(go.transform is RectTransform rt) || IsOrUnder(PointerInput.Raycast(centre), go)) return centre;
            var c = new Vector3[4];
            rt.GetWorldCorners(c);
            // A 7 x 7 grid at eighths of the rect, edges excluded, scanned column by column from
            // the lower-left corner; the first point that reaches the object wins.
            for (int i = 1; i < 8; i++)
                for (int j = 1; j < 8; j++)
                {
                    var p = new Vector2(Mathf.Lerp(c[0].x, c[2].x, i / 8f), Mathf.Lerp(c[0].y, c[2].y, j / 8f));
                    if (IsOrUnder(PointerInput.Raycast(p), go)) return p;
                }
            return centre;
        }

        // ---------------------------------------------------------------- objects by name

        /// <summary>The active scene object with this name or path (a path may be partial: its last names).
        /// null and a reason when there is none.</summary>
        public GameObject Resolve(string name, out string reason)
        {
            reason = null;
            // Slashes at either end are ignored. "Canvas/Button" matches any object named Button
            // whose parent is named Canvas, at any depth.
            string[] parts = name.Trim('/').Split('/');
            var all = AllObjects().Where(go => Matches(go, parts, StringComparison.Ordinal)).ToList();
            // Case is ignored only when nothing matches exactly, so an exact-case match wins.
            if (all.Count == 0) all = AllObjects().Where(go => Matches(go, parts, StringComparison.OrdinalIgnoreCase)).ToList();
            var active = all.Where(go => go.activeInHierarchy).ToList();
            // With several active matches, the first in walk order wins: scene roots in order,
            // each walked depth-first, parent before children. A note naming the choice goes into
            // the next report.
            if (active.Count > 1) log.Add("note: " + active.Count + " active objects match " + name + "; using " + PathOf(active[0]));
            if (active.Count > 0) return active[0];
            // When every match is inactive, the reason names the first of them.
            reason = all.Count > 0 ? "no active object named " + name + " (" + PathOf(all[0]) + " is inactive)" : "no active object named " + name;
            return null;
        }

        public GameObject Find(string name)
        {
            return Resolve(name, out _);
        }

        static bool Matches(GameObject go, string[] parts, StringComparison comparison)
        {
            Transform t = go.transform;
            // Names are compared from the last part upward. Running out of parents before the
            // parts end means the path is deeper than the hierarchy, so there is no match; the top
            // part need not be a root.
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || !string.Equals(t.name, parts[i], comparison)) return false;
                t = t.parent;
            }
            return true;
        }

        static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in EngineLoop.SceneRoots)
                foreach (GameObject go in Walk(root.transform))
                    yield return go;
        }

        static IEnumerable<GameObject> Walk(Transform t)
        {
            // A pre-order walk that includes inactive objects; callers filter for activity
            // themselves.
            yield return t.gameObject;
            for (int i = 0; i < t.childCount; i++)
                foreach (GameObject go in Walk(t.GetChild(i)))
                    yield return go;
        }

        public static string PathOf(GameObject go)
        {
            var names = new List<string>();
            // Built from the object up to its root, then reversed, so the path reads root-first
            // and can be given back to Resolve.
            for (Transform t = go.transform; t != null; t = t.parent) names.Add(t.name);
            names.Reverse();
            return string.Join("/", names);
        }

        /// <summary>Screen point of an object's centre: a UI rect's centre (screen pixels on the overlay canvas),
        /// else its position.</summary>
        public static Vector2 Centre(GameObject go)
        {
            // Corner 0 is the bottom-left and corner 2 the top-right, so their midpoint is the
            // rect's centre.
            if (go.transform is RectTransform rt)
            {
                var corners = new Vector3[4];
                rt.GetWorldCorners(corners);
                return new Vector2((corners[0].x + corners[2].x) / 2f, (corners[0].y + corners[2].y) / 2f);
            }
            // For a non-UI object, the x and y of its world position; z is dropped.
            return go.transform.position;
        }

        // ---------------------------------------------------------------- the screen

        /// <summary>Every active object with a Text (path: "text"), the buttons and input fields with their state,
        /// and images that show a sprite.</summary>
        public string Show()
        {
            var sb = new StringBuilder();
            sb.Append("scene ").Append(SceneManager.GetActiveScene().name)
              .Append(string.Format(CultureInfo.InvariantCulture, ", screen {0} x {1}, time {2:0.###}", Screen.width, Screen.height, Time.time));
            foreach (GameObject root in EngineLoop.SceneRoots) ShowTree(root.transform, root.name, sb);
            // OnGUI entries come after the tree, with newlines escaped so each entry stays on one
            // line.
            foreach (string drawn in GUILayout.Drawn) sb.Append("\nOnGUI ").Append(drawn.Replace("\n", "\\n"));
            return sb.ToString();
        }

        /// <summary>One object in detail: where it is on the screen and its transform.</summary>
        string ShowObject(string name)
        {
            GameObject go = Resolve(name, out string reason);
            if (go == null) return reason;
            Transform t = go.transform;
            var sb = new StringBuilder(PathOf(go));
            // Rect sizes and the pivot are shown only for UI objects.
            if (t is RectTransform rt)
            {
                var c = new Vector3[4];
                rt.GetWorldCorners(c);
                sb.Append(string.Format(CultureInfo.InvariantCulture, "\n  screen rect ({0:0.#}, {1:0.#}) .. ({2:0.#}, {3:0.#}), size {4:0.#} x {5:0.#}",
                    c[0].x, c[0].y, c[2].x, c[2].y, c[2].x - c[0].x, c[2].y - c[0].y));
                sb.Append(string.Format(CultureInfo.InvariantCulture, "\n  rect {0:0.#} x {1:0.#}, pivot ({2:0.##}, {3:0.##})", rt.rect.width, rt.rect.height, rt.pivot.x, rt.pivot.y));
            }
            Vector3 p = t.position, r = t.eulerAngles, s = t.localScale;
            sb.Append(string.Format(CultureInfo.InvariantCulture, "\n  position ({0:0.##}, {1:0.##}, {2:0.##}), rotation ({3:0.#}, {4:0.#}, {5:0.#}), scale ({6:0.###}, {7:0.###}, {8:0.###})",
                p.x, p.y, p.z, r.x, r.y, r.z, s.x, s.y, s.z));
            sb.Append("\n  components: ").Append(string.Join(", ", go.GetComponents<Component>().Select(c => c.GetType().Name)));
            sb.Append("\n  children: ").Append(t.childCount);
            return sb.ToString();
        }

        static void ShowTree(Transform t, string path, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            // The walk starts at the roots and stops at any inactive object, so the objects shown
            // are exactly those active in the hierarchy.
            if (!go.activeSelf) return;
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                sb.Append('\n').Append(path).Append(": \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
                // Text whose alpha is below 0.05 is still listed, marked as transparent.
                if (text.color.a < 0.05f) sb.Append(" (transparent)");
            }
            var selectable = go.GetComponent<Selectable>();
            if (selectable != null && selectable.enabled)
            {
                string kind = selectable is InputField ? "input" : selectable is Button ? "button" : "control";
                sb.Append('\n').Append(path).Append(" [").Append(kind);
                if (selectable is InputField input) sb.Append(" \"").Append(input.text).Append('"');
                sb.Append(selectable.interactable ? "" : ", not interactable").Append(']');
            }
            var image = go.GetComponent<Image>();
            // An image is listed only when it has a sprite with a non-empty name.
            if (image != null && image.enabled && image.sprite != null && !string.IsNullOrEmpty(image.sprite.name))
                sb.Append('\n').Append(path).Append(" [image ").Append(image.sprite.name).Append(image.color.a < 0.05f ? ", transparent" : "").Append(']');
            var mesh = go.GetComponent<MeshRenderer>();
            if (mesh != null && mesh.enabled)
            {
                Vector3 p = t.position, r = t.eulerAngles;
                sb.Append('\n').Append(path).Append(string.Format(CultureInfo.InvariantCulture, " [mesh at ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
                if (r != Vector3.zero) sb.Append(string.Format(CultureInfo.InvariantCulture, " rotation ({0:0.#}, {1:0.#}, {2:0.#})", r.x, r.y, r.z));
                Material m = mesh.sharedMaterial;
                // Alpha is taken from the shared material and shown only when it is below 0.999.
                if (m != null && m.color.a < 0.999f) sb.Append(string.Format(CultureInfo.InvariantCulture, " alpha {0:0.##}", m.color.a));
                sb.Append(']');
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                // Child paths are built like PathOf, so any path printed here can be used in tap,
                // drag or show.
                ShowTree(child, path + "/" + child.name, sb);
            }
        }

        // ---------------------------------------------------------------- parsing

        public static List<string> Tokenize(string line)
        {
            var tokens = new List<string>();
            if (line == null) return tokens;
            var current = new StringBuilder();
            bool inToken = false;
            char quote = '\0';
            // A double quote groups text that contains spaces; "" gives an empty token. Quotes
            // inside a word join with it: a"b c"d gives the single token ab cd. An unclosed quote
            // runs to the end of the line, and there is no escape for the quote itself.
            foreach (char c in line.Trim())
            {
                if (quote != '\0')
                {
                    if (c == quote) quote = '\0';
                    else current.Append(c);
                }
                else if (c == '"')
                {
                    quote = c;
                    inToken = true;
                }
                else if (char.IsWhiteSpace(c))
                {
                    if (inToken) tokens.Add(current.ToString());
                    current.Clear();
                    inToken = false;
                }
                else
                {
                    current.Append(c);
                    inToken = true;
                }
            }
            if (inToken) tokens.Add(current.ToString());
            return tokens;
        }

        static bool TryFloat(string s, out float value)
        {
            // Only '.' works as the decimal point here: "0.5" parses, while "0,5" is refused.
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }
}
