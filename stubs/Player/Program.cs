// Stand-in for the Unity player: it does what the player does with the game's one scene, which
// holds the object carrying Telretor.Application.Managers.ApplicationManager, and then runs the frame
// loop at 1/60 s of game time per frame, as fast as it can. It takes commands, one a line, from its
// arguments or else from standard input, and after each prints what the screen shows.
//   wait SECONDS   let the game run
//   click NAME [N] press, release and click the active object of that name (the Nth of them)
//   drag PIXELS    a horizontal drag on the touch area (negative: to the left)
//   pause          the app goes to the background
//   resume         the app comes back
//   show           print the screen again
//   quit           stop
// While a race runs, the screen also shows the track ahead of the pen (see Track).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;
using UnityEngine.EventSystems;

using Telretor.Application.Managers;
using Telretor.Presentations;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Session session = new Session();
            Console.Write(session.Screen());

            IEnumerable<string> commands = args.Length > 0 ? args : Lines();
            foreach (string command in commands)
            {
                if (command.Trim() == "quit")
                {
                    break;
                }
                Console.WriteLine("> " + command);
                Console.Write(session.Execute(command));
            }
            return 0;
        }

        private static IEnumerable<string> Lines()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                yield return line;
            }
        }
    }

    /// <summary>
    /// One run of the game: booted on construction, then driven by Execute.
    /// </summary>
    public class Session
    {
        public Session()
        {
            PlayerLoop.Reset();

            new GameObject("application").AddComponent<ApplicationManager>();

            PlayerLoop.Frame();
        }

        /// <summary>Runs one command and returns the screen after it, or what was wrong with it.</summary>
        public string Execute(string command)
        {
            string[] words = command.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words.Length > 0 ? words[0] : string.Empty)
            {
                case "wait":
                    PlayerLoop.Run(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "click":
                    string[] parts = argument.Split(' ');
                    int number = parts.Length > 1 ? int.Parse(parts[1]) : 1;
                    GameObject target = Active().Where(go => go.name == parts[0]).Skip(number - 1).FirstOrDefault();
                    if (target == null)
                    {
                        return "no active object " + argument + "\n";
                    }
                    Input.mousePosition = target.transform.position;
                    PointerInput.Down(target);
                    PlayerLoop.Frame();
                    PointerInput.Up(target);
                    PointerInput.Click(target);
                    PlayerLoop.Frame();
                    break;
                case "drag":
                    Drag(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "pause":
                    PlayerLoop.Pause(true);
                    PlayerLoop.Frame();
                    break;
                case "resume":
                    PlayerLoop.Pause(false);
                    PlayerLoop.Frame();
                    break;
                case "show":
                    break;
                default:
                    return "unknown command: " + command + "\n";
            }
            return Screen();
        }

        /// <summary>
        /// Presses the middle of the touch area (the Control) and moves the pointer by pixels
        /// over a tenth of a second, holds it there for four frames, then lets go.
        /// </summary>
        private void Drag(float pixels)
        {
            GameObject area = ControlManager.control.gameObject;
            Vector3 start = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
            Input.mousePosition = start;
            PointerInput.Down(area);
            const int frames = 6;
            for (int i = 1; i <= frames + 4; i++)
            {
                Input.mousePosition = start + new Vector3(pixels * System.Math.Min(i, frames) / frames, 0, 0);
                PlayerLoop.Frame();
            }
            PointerInput.Up(area);
            PlayerLoop.Frame();
        }

        /// <summary>Every live object that is active, in hierarchy order.</summary>
        private static IEnumerable<GameObject> Active()
        {
            return PlayerLoop.LiveObjects().Where(go => go.transform.parent == null).SelectMany(go => Tree(go.transform)).Where(go => go.activeInHierarchy);
        }

        private static IEnumerable<GameObject> Tree(Transform transform)
        {
            yield return transform.gameObject;
            foreach (Transform child in transform)
            {
                foreach (GameObject go in Tree(child))
                {
                    yield return go;
                }
            }
        }

        /// <summary>
        /// The active screens and popups, each with the texts and buttons shown in it, then the
        /// counters.
        /// </summary>
        public string Screen()
        {
            StringBuilder screen = new StringBuilder();
            foreach (GameObject go in Active())
            {
                Presentation presentation = go.GetComponent<Presentation>();
                if (presentation == null)
                {
                    continue;
                }
                screen.AppendLine("[" + presentation.GetType().Name + "]");
                foreach (Telretor.Entities.Text text in go.GetComponentsInChildren<Telretor.Entities.Text>())
                {
                    if (text.gameObject.activeInHierarchy && text.GetComponentInParent<Presentation>() == presentation)
                    {
                        screen.AppendLine("  " + text.name + ": " + text.GetText());
                    }
                }
                string[] buttons = go.GetComponentsInChildren<Telretor.Entities.Button>()
                    .Where(button => button.gameObject.activeInHierarchy && button.GetComponentInParent<Presentation>() == presentation)
                    .Select(button => button.name).ToArray();
                if (buttons.Length > 0)
                {
                    screen.AppendLine("  buttons: " + string.Join(", ", buttons));
                }
            }
            Track(screen);
            screen.AppendLine(string.Format("state: {0}  coins: {1}  level: {2}", StatesManager.currentState, CounterManager.values.currency, CounterManager.values.level));
            return screen.ToString();
        }

        /// <summary>How far ahead of the pen the track is shown.</summary>
        private const float Ahead = 30f;

        /// <summary>What the track shows of each layer.</summary>
        private static readonly Dictionary<string, string> Kinds = new Dictionary<string, string> { { "Ground", "ground" }, { "Obstacle", "trap" }, { "Coin", "coin" }, { "Boost", "boost" }, { "Bot", "bot" } };

        /// <summary>
        /// What the camera shows while the pen races: its x, z, place and crown, then each piece of ground,
        /// each trap low enough to hit the pen, each coin, boost and bot up to Ahead in front of it,
        /// with its x span and its z span from the pen.
        /// </summary>
        private static void Track(StringBuilder screen)
        {
            StatesManager.State state = StatesManager.currentState;
            if ((state != StatesManager.State.GAME && state != StatesManager.State.TUTORIAL) || MarkerManager.Instance.marker == null)
            {
                return;
            }
            Vector3 pen = MarkerManager.Instance.joints.transform.position;
            float top = MarkerManager.Instance.marker.GetComponent<Collider>().bounds.max.y;
            screen.AppendLine(Invariant("pen: x {0:F1}  z {1:F1}  place {2}{3}", pen.x, pen.z, BotsManager.playerPosition, MarkerManager.Instance.marker.crown.isActiveAndEnabled ? "  crown" : ""));
            var seen = new List<KeyValuePair<string, Bounds>>();
            foreach (Collider collider in Physics.OverlapBox(pen + new Vector3(0, 0, Ahead / 2), new Vector3(20, 20, Ahead / 2)).OrderBy(c => c.bounds.min.z))
            {
                Bounds bounds = collider.bounds;
                string kind = Kinds.Where(layer => LayerMask.NameToLayer(layer.Key) == collider.gameObject.layer).Select(layer => layer.Value).FirstOrDefault();
                if (kind == null || (kind == "trap" && (collider.isTrigger || bounds.min.y >= top)))
                {
                    continue;
                }
                // Pieces of ground of the same width that meet are shown as one.
                int last = seen.FindLastIndex(item => item.Key == kind);
                if (kind == "ground" && last >= 0 && seen[last].Value.min.x == bounds.min.x && seen[last].Value.max.x == bounds.max.x && seen[last].Value.max.z >= bounds.min.z - 0.01f)
                {
                    bounds.Encapsulate(seen[last].Value);
                    seen[last] = new KeyValuePair<string, Bounds>(kind, bounds);
                }
                else
                {
                    seen.Add(new KeyValuePair<string, Bounds>(kind, bounds));
                }
            }
            foreach (KeyValuePair<string, Bounds> item in seen)
            {
                screen.AppendLine(Invariant("  {0} x {1:F1}..{2:F1}  z {3:F1}..{4:F1}", item.Key, item.Value.min.x, item.Value.max.x, item.Value.min.z - pen.z, item.Value.max.z - pen.z));
            }
        }

        private static string Invariant(string format, params object[] values)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, format, values);
        }
    }
}
