// The start: does what Unity does for a player — registers the scenes, loads the first one, steps frames —
// and reads typed commands from standard input (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Play
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "MainMenu");
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
                Command(line);
            if (!Engine.QuitRequested) Application.Quit();
        }

        static StandInServer server;

        /// <summary>Points the game's two web services at the stand-in server, which it starts unless the setting
        /// GAME_SERVER_URL names another; registers the scene table and loads the first scene (tests start the same way).</summary>
        public static void Start(string scene)
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (url == null) url = (server ?? (server = StandInServer.Start())).BaseUrl;
            ServerTime.Url = url + "/plugin/servertime.php";
            SpecificFunction.Url = url + "/opbcontrol/pmcontrol";
            Scenes.Register();
            Application.LoadLevel(scene);
            Engine.Step();
        }

        public static void Command(string line)
        {
            string[] t = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (t.Length == 0) return;
            try
            {
                switch (t[0])
                {
                    case "click": Click(t); break;
                    case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), t[1])); break;
                    case "axis": Input.SetAxis(Name(t), float.Parse(t[t.Length - 1], CultureInfo.InvariantCulture)); break;
                    case "button": Input.SetButton(Name(t), t[t.Length - 1] == "1"); break;
                    case "wait": Engine.Run(float.Parse(t[1], CultureInfo.InvariantCulture)); return;
                    case "labels": Labels(); return;
                    case "scene": SceneInfo(); return;
                    case "quit": Application.Quit(); return;
                    default: Console.WriteLine("unknown command: " + t[0]); return;
                }
            }
            catch (Exception e) { Engine.Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
            Engine.Step();
        }

        /// <summary>An axis or button name may have spaces ("Change Weapon"): all words between the command and the value.</summary>
        static string Name(string[] t) { return string.Join(" ", t, 1, t.Length - 2); }

        /// <summary>click Component method [args]: runs the handler as a wired NGUI button does;
        /// click path/to/object: the NGUI click on that object (its OnClick message).</summary>
        static void Click(string[] t)
        {
            if (t.Length == 2)
            {
                GameObject go = Find(t[1]);
                if (go == null) { Console.WriteLine("no object " + t[1]); return; }
                go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                return;
            }
            Type type = Engine.FindType(t[1]);
            // a wired button reaches its target even when the target's panel is hidden; a shown one comes first
            MonoBehaviour target = type == null ? null : Engine.LiveObjects().OrderBy(go => !go.activeInHierarchy)
                .SelectMany(go => go.GetComponents<MonoBehaviour>()).FirstOrDefault(type.IsInstanceOfType);
            if (target == null) { Console.WriteLine("no live " + t[1]); return; }
            MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == t[2] && x.GetParameters().Length == t.Length - 3);
            if (m == null) { Console.WriteLine(t[1] + " has no method " + t[2] + " taking " + (t.Length - 3) + " arguments"); return; }
            EventDelegate del = new EventDelegate(target, t[2]);
            ParameterInfo[] ps = m.GetParameters();
            del.parameters = ps.Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, t[3 + i])
                : Convert.ChangeType(t[3 + i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            del.Execute();
        }

        /// <summary>An active object by its path from a scene root (nothing is made up on the way).</summary>
        static GameObject Find(string path)
        {
            return Engine.LiveObjects().FirstOrDefault(go => go.activeInHierarchy && Path(go.transform) == path);
        }

        static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

        static void Labels()
        {
            foreach (UILabel l in Object.FindObjectsOfType(typeof(UILabel)))
                if (!string.IsNullOrEmpty(l.text)) Console.WriteLine(Path(l.transform) + ": " + l.text);
        }

        static void SceneInfo()
        {
            Console.WriteLine("scene " + Application.loadedLevelName);
            foreach (GameObject go in Engine.LiveObjects())
                if (go.transform.parent == null && go.activeInHierarchy)
                    Console.WriteLine("  " + go.name + ": " + string.Join(", ", go.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name)));
        }
    }
}
