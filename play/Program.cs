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

        /// <summary>click Component method [args]: a tap on a shown and enabled button whose onClick runs that handler
        /// (with those arguments, when given); click path/to/object: a tap on that object. A tap, as NGUI sends it:
        /// pressed for a frame (OnPress), released, clicked (OnClick).</summary>
        static void Click(string[] t)
        {
            GameObject go = t.Length == 2 ? Find(t[1]) : Button(t[1], t[2], t.Skip(3).ToArray());
            if (go == null) { Console.WriteLine("nothing shown to click for " + string.Join(" ", t, 1, t.Length - 1)); return; }
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            Engine.Step();
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }

        static GameObject Button(string component, string method, string[] args)
        {
            Type type = Engine.FindType(component);
            UIButton button = type == null ? null : Object.FindObjectsOfType(typeof(UIButton)).Cast<UIButton>().FirstOrDefault(b => b.isEnabled && b.enabled
                && b.onClick.Any(d => d != null && type.IsInstanceOfType(d.target) && d.methodName == method && (args.Length == 0 || Args(d).SequenceEqual(args))));
            return button == null ? null : button.gameObject;
        }

        /// <summary>A button's arguments as they are typed (an object by its name).</summary>
        static string[] Args(EventDelegate d)
        {
            return (d.parameters ?? new object[0]).Select(p => p is Object o ? o.name : Convert.ToString(p, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>An active object by its path from a scene root (nothing is made up on the way).</summary>
        static GameObject Find(string path)
        {
            return Engine.LiveObjects().FirstOrDefault(go => go.activeInHierarchy && Path(go.transform) == path);
        }

        /// <summary>The path from a scene root; the second and later of same-named siblings carry their place (Item#2).</summary>
        static string Path(Transform t)
        {
            Transform[] siblings = t.parent == null ? Engine.LiveObjects().Where(go => go.transform.parent == null).Select(go => go.transform).ToArray()
                : Enumerable.Range(0, t.parent.childCount).Select(t.parent.GetChild).ToArray();
            int place = siblings.Where(s => s.name == t.name).ToList().IndexOf(t) + 1;
            string name = place > 1 ? t.name + "#" + place : t.name;
            return t.parent == null ? name : Path(t.parent) + "/" + name;
        }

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
                    Console.WriteLine("  " + Path(go.transform) + ": " + string.Join(", ", go.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name)));
        }
    }
}
