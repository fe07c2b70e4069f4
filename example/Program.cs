/*
 * Reads commands from standard input, one a line, and turns each into simulated mouse or keyboard
 * input, a reflective call on a scene object, or a printed report. Main fixes the culture and
 * starts the game through Scenes.Start. It then loops until Host.QuitRequested turns true or input
 * ends. Run dispatches on the first word, and most input commands end with one or more Host.Frame
 * calls so each press, move and release lands in its own frame. Button invokes a component method
 * by name, while State and Show build text from static game counters and active scene objects. A
 * command that throws prints its message and the loop carries on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// Does the host's part: starts the game, runs the frame loop and feeds the user's commands from
    /// standard input, one a line (see the README). End of input quits.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Both the default for new threads and the current thread use the invariant culture,
            // so "1.5" parses and Vector3 values print with a dot on any machine locale.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // The environment variable overrides the prefs file. When it is unset, the relative
            // name PlayerPrefs.txt resolves against the working directory.
            Scenes.Start(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt");

            string line;
            // QuitRequested is checked before reading, so a command that makes the game quit ends
            // the loop without consuming the next line.
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped without being echoed, so a
                // script file can carry notes.
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Host.Print("> " + line);
                // Any exception is reported here, so the session survives it. That covers a
                // missing word (index out of range), a number or key that fails to parse, or an
                // object that is not found.
                try
                {
                    Run(line);
                }
                catch (Exception e)
                {
                    Host.Print("command failed: " + e.Message);
                }
            }

            // Application.Quit is called only when input ran out and the game had not already
            // asked to quit.
            if (!Host.QuitRequested)
                Application.Quit();
        }

        public static void Run(string line)
        {
            // The line must hold at least one non-space word, which Main ensures by skipping blank
            // lines; an empty line would make words[0] throw.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The rest keeps inner spaces: "tap Main Camera" gives rest "Main Camera". For a
            // one-word line, rest is empty.
            string rest = line.Length > words[0].Length ? line.Substring(words[0].Length + 1) : string.Empty;
            switch (words[0])
            {
                case "wait":
                    Host.Run(Number(words[1]));
                    break;
                case "click":
                    Click(Number(words[1]), Number(words[2]));
                    break;
                case "tap":
                    // The object's world position is projected through Camera.main, the camera
                    // tagged MainCamera, and the resulting screen point is clicked.
                    GameObject target = Find(rest);
                    Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
                    Click(point.x, point.y);
                    break;
                case "swipe":
                    // "swipe x1 y1 x2 y2" presses at the start point, moves to the end still
                    // pressed, then releases there, one frame after each step.
                    Host.SetMouse(Number(words[1]), Number(words[2]), true);
                    Host.Frame();
                    Host.SetMouse(Number(words[3]), Number(words[4]), true);
                    Host.Frame();
                    Host.SetMouse(Number(words[3]), Number(words[4]), false);
                    Host.Frame();
                    break;
                case "type":
                    // The two characters \b in a command become a backspace character, so "type
                    // ab\b" sends a, b and then a backspace.
                    Host.TypeText(rest.Replace("\\b", "\b"));
                    Host.Frame();
                    break;
                case "key":
                    // Enum.Parse matches the KeyCode name case-sensitively and throws on an
                    // unknown name.
                    Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    Host.Frame();
                    break;
                case "button":
                    // Object names are written with underscores for spaces ("button Main_menu ..."
                    // finds "Main menu"). The fourth word, when present, is the single argument.
                    Button(words[1].Replace('_', ' '), words[2], words.Length > 3 ? words[3] : null);
                    Host.Frame();
                    break;
                case "state":
                    Host.Print(State());
                    break;
                case "show":
                    Host.Print(Show(rest));
                    break;
                default:
                    Host.Print("unknown command: " + words[0]);
                    break;
            }
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A click is a press followed by a release at the same point, each followed by one frame.
        /// </summary>
        private static void Click(float x, float y)
        {
            Host.SetMouse(x, y, true);
            Host.Frame();
            Host.SetMouse(x, y, false);
            Host.Frame();
        }

        private static GameObject Find(string name)
        {
            // GameObject.Find sees only active objects, so a hidden panel is reported as missing
            // until it is shown.
            GameObject found = GameObject.Find(name);
            if (found == null)
                throw new ArgumentException("no active object named " + name);
            return found;
        }

        /// <summary>What a UI button's click does: the method, with its argument, on the object's components.</summary>
        public static void Button(string objectName, string method, string argument)
        {
            // Components are tried in the order Host.Components lists them. The first component
            // with a method of that name wins, provided its parameter count is 0 without an
            // argument and 1 with one. Private methods count too, and among overloads of the same
            // count the first listed is taken.
            foreach (Component component in Host.Components(Find(objectName)).ToList())
            {
                MethodInfo info = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1));
                if (info == null)
                    continue;
                // Invoke receives null for a parameterless method; otherwise the single text
                // argument is converted to the parameter's type.
                object[] args = argument == null ? null : new[] { Argument(info.GetParameters()[0].ParameterType, argument) };
                info.Invoke(component, args);
                return;
            }
            throw new ArgumentException(objectName + " has no " + method);
        }

        /// <summary>A number, a text, or an object (or its component) named in the scene.</summary>
        private static object Argument(Type type, string argument)
        {
            // An int parameter is parsed from the text and a string parameter gets it unchanged.
            // Any other parameter names an object through Host.FindAny, with underscores read as
            // spaces. A GameObject parameter receives that object, and other types receive its
            // component of that type.
            if (type == typeof(int))
                return int.Parse(argument);
            if (type == typeof(string))
                return argument;
            GameObject named = Host.FindAny(argument.Replace('_', ' '));
            return type == typeof(GameObject) ? (object)named : named.GetComponent(type);
        }

        /// <summary>Whether the object is on screen, and the texts it and its children show.</summary>
        public static string Show(string name)
        {
            // A missing or inactive object is reported as not shown instead of throwing.
            GameObject shown = GameObject.Find(name);
            if (shown == null)
                return name + ": not shown";
            // TextMesh texts are listed first, then UI Text texts. GetComponentsInChildren
            // includes the object itself and skips inactive children.
            var texts = shown.GetComponentsInChildren<TextMesh>().Select(t => t.name + "=\"" + t.text + "\"")
                .Concat(shown.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.name + "=\"" + t.text + "\""));
            return name + ": shown at " + shown.transform.position + " " + string.Join(" ", texts);
        }

        public static string State()
        {
            string state = string.Format(
                "scene {0} | stage {1} level {2} shooting {3} | round {4} hits {5} shots {6} faults {7} score {8} level coins {9} | time {10} ms, remaining {11}",
                SceneManager.GetActiveScene().name, Progression.PlayerCurrentStage, Progression.PlayerCurrentLevel,
                Progression.PlayerCurrentShooting, Counter.roundCounter, Counter.roundHits, Counter.shots, Counter.faults,
                Counter.score, Counter.levelCoins, Timer.CurrentTime, Timer.GetRemainingTimeString());
            // The player position is added only while an active object tagged Player exists, which
            // in this code is the track scene's player.
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
                state += "\nplayer at " + player.transform.position;
            // Prefs are sorted by key so the output order does not depend on storage order.
            state += "\nprefs: " + string.Join(", ", PlayerPrefs.All.OrderBy(kv => kv.Key).Select(kv => kv.Key + "=" + kv.Value));
            return state;
        }
    }
}
