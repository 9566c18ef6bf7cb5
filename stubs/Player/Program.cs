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
        /// over a quarter of a second, then lets go.
        /// </summary>
        private void Drag(float pixels)
        {
            GameObject area = ControlManager.control.gameObject;
            Vector3 start = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
            Input.mousePosition = start;
            PointerInput.Down(area);
            const int frames = 15;
            for (int i = 1; i <= frames; i++)
            {
                Input.mousePosition = start + new Vector3(pixels * i / frames, 0, 0);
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
            screen.AppendLine(string.Format("state: {0}  coins: {1}  level: {2}", StatesManager.currentState, CounterManager.values.currency, CounterManager.values.level));
            return screen.ToString();
        }
    }
}
