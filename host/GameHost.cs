using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    /// <summary>
    /// The program that Unity would be: registers the scene and asset builders, loads the first
    /// scene, runs frames, plays an input script and prints what a player sees.
    /// </summary>
    public static class GameHost
    {
        private static bool registered;

        /// <summary>
        /// The developer's debug settings (the --debug option), read when the assets and the level
        /// are built: GameData.isOpenDebug (play GameData.curDungeonID whatever the save says) and
        /// the level's HLDebugController._DebugEnabled (no map, the day clock stopped).
        /// </summary>
        public static bool DebugSettings;

        /// <summary>
        /// Set (from 1) to start prototype0 as a new run of that dungeon (the --dungeon option): the
        /// run's data reset as the game resets it after a quit to the menu (GameDataManager.InitData)
        /// and the saved progress at that dungeon. 0 keeps the saved game as it is.
        /// </summary>
        public static int Dungeon;

        /// <summary>The repository folder, the one that holds Tables/.</summary>
        public static string Root()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                DirectoryInfo dir = new DirectoryInfo(start);
                while (dir != null)
                {
                    if (Directory.Exists(Path.Combine(dir.FullName, "Tables")) && File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
                    {
                        return dir.FullName;
                    }
                    dir = dir.Parent;
                }
            }
            throw new DirectoryNotFoundException("no Tables/ folder above " + Directory.GetCurrentDirectory());
        }

        /// <summary>Registers every builder once; the project's Assets folder sits beside Tables/.</summary>
        public static void Setup()
        {
            EngineHost.DataPath = Path.Combine(Root(), "Assets").Replace('\\', '/');
            if (registered)
            {
                return;
            }
            registered = true;
            Assets.Register();
            Scenes.Register();
        }

        /// <summary>
        /// Resets the engine and loads a scene, running the frame that loads it. A level that starts
        /// from the loading screen's callback (guides 2 and 3, prototype0) is entered as the game
        /// enters it: the managers ready, the saved progress pointing at it, then CutScene, which
        /// loads it behind the loading screen.
        /// </summary>
        public static void Start(string scene)
        {
            Setup();
            EngineHost.Reset();
            int guide = 4;
            if (scene == "prototype0" || (scene.StartsWith("RookieGuide_") && int.TryParse(scene.Substring("RookieGuide_".Length), out guide) && guide > 1))
            {
                new GameObject("GameInit").AddComponent<GameInit>();
                Singleton<GameDataManager>.Instance.CurRookieGuideProgress = guide;
                if (scene == "prototype0" && Dungeon > 0)
                {
                    Singleton<GameDataManager>.Instance.InitData();
                    Singleton<GameDataManager>.Instance.CurPlayerProgress = Dungeon;
                }
                Singleton<CutSceneManager>.Instance.CutScene();
            }
            else
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            }
            EngineHost.Step();
        }

        public static GameObject Find(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                throw new ArgumentException("no active object at " + path);
            }
            return go;
        }

        /// <summary>A finger down on an object: NGUI's press and the UI pointer-down handlers, sent inside a frame.</summary>
        public static void Press(string path)
        {
            GameObject go = Find(path);
            HostInput.Send(() =>
            {
                go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>())
                {
                    h.OnPointerDown(new PointerEventData(EventSystem.current));
                }
            });
        }

        /// <summary>The finger up again: NGUI's release and click, and the UI pointer-up handlers.</summary>
        public static void Release(string path, bool click = false)
        {
            GameObject go = Find(path);
            HostInput.Send(() =>
            {
                go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>())
                {
                    h.OnPointerUp(new PointerEventData(EventSystem.current));
                }
                if (click)
                {
                    go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                }
            });
        }

        /// <summary>A tap on an object: press, one frame, release and click, then one frame more.</summary>
        public static void Click(string path)
        {
            Press(path);
            Release(path, true);
            EngineHost.Step();
        }

        /// <summary>The app sent to the background or brought back, as the device tells every script.</summary>
        public static void Pause(bool paused)
        {
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Select(m => m.gameObject).Distinct().ToList())
            {
                go.SendMessage("OnApplicationFocus", !paused, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnApplicationPause", paused, SendMessageOptions.DontRequireReceiver);
            }
            EngineHost.Step();
        }

        /// <summary>What a player sees of one object.</summary>
        public static string Describe(GameObject go)
        {
            List<string> parts = new List<string>();
            parts.Add(go.activeInHierarchy ? "active" : "inactive");
            parts.Add("at " + go.transform.position);
            UILabel label = go.GetComponent<UILabel>();
            if (label != null)
            {
                parts.Add("label \"" + label.text + "\"");
                if (label.color != Color.white)
                {
                    // A tinted label (the ammo count turns red at 0).
                    parts.Add("colour " + label.color.ToString("0.##"));
                }
            }
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null)
            {
                parts.Add("sprite " + sprite.spriteName + (sprite.enabled ? "" : " (hidden)"));
                if (sprite.fillAmount < 1f)
                {
                    parts.Add("fill " + sprite.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
                }
            }
            UISlider slider = go.GetComponent<UISlider>();
            if (slider != null)
            {
                parts.Add("value " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            }
            UnityEngine.UI.Text text = go.GetComponent<UnityEngine.UI.Text>();
            if (text != null)
            {
                parts.Add("text \"" + text.text + "\"");
            }
            UnityEngine.UI.Image image = go.GetComponent<UnityEngine.UI.Image>();
            if (image != null)
            {
                parts.Add("fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            }
            UIToggle toggle = go.GetComponent<UIToggle>();
            if (toggle != null)
            {
                parts.Add("toggle " + toggle.value);
            }
            HLCreature creature = go.GetComponent<HLCreature>();
            if (creature != null)
            {
                // A hero's or an enemy's life, as the hearts and the damage numbers show it.
                parts.Add("hp " + creature.HP + "/" + creature.MaxHP + (creature.IsDead ? " (dead)" : ""));
            }
            if (go.GetComponent<Camera>() != null)
            {
                // What the camera shows the picture through: its image effects that are on, and
                // the quality level.
                List<string> effects = go.GetComponents<MonoBehaviour>()
                    .Where(m => m.enabled && m.GetType().Namespace == "UnityStandardAssets.ImageEffects")
                    .Select(m => m.GetType().Name)
                    .ToList();
                parts.Add("effects " + (effects.Count > 0 ? string.Join(" ", effects) : "none"));
                parts.Add("quality " + QualitySettings.GetQualityLevel());
            }
            return Kit.PathOf(go.transform) + ": " + string.Join(", ", parts);
        }

        /// <summary>The screen: the scene, then every label a player can read.</summary>
        public static string Screen()
        {
            List<string> lines = new List<string>();
            lines.Add("scene " + EngineHost.CurrentScene + ", time " + Time.time.ToString("0.0", CultureInfo.InvariantCulture));
            foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>().OrderBy(l => Kit.PathOf(l.transform), StringComparer.Ordinal))
            {
                if (label.enabled && !string.IsNullOrEmpty(label.text))
                {
                    lines.Add("  " + Kit.PathOf(label.transform) + ": " + label.text);
                }
            }
            List<string> buttons = UnityEngine.Object.FindObjectsOfType<UIButton>()
                .Where(b => b.isEnabled)
                .Select(b => Kit.PathOf(b.transform))
                .OrderBy(p => p, StringComparer.Ordinal)
                .ToList();
            if (buttons.Count > 0)
            {
                lines.Add("  buttons: " + string.Join(", ", buttons));
            }
            foreach (UnityEngine.UI.Text text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().OrderBy(l => Kit.PathOf(l.transform), StringComparer.Ordinal))
            {
                if (text.enabled && !string.IsNullOrEmpty(text.text))
                {
                    lines.Add("  " + Kit.PathOf(text.transform) + ": " + text.text);
                }
            }
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>Plays an input script, one command a line; prints what show and screen ask for.</summary>
        public static void Play(IEnumerable<string> script, TextWriter output)
        {
            int lineNo = 0;
            foreach (string raw in script)
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] words = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                string arg = words.Length > 1 ? words[1].Trim() : "";
                string[] args = arg.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                output.WriteLine("> " + line);
                switch (words[0])
                {
                    case "wait":
                        EngineHost.Run(Number(arg));
                        break;
                    case "frames":
                        for (int i = 0; i < (int)Number(arg); i++)
                        {
                            EngineHost.Step();
                        }
                        break;
                    case "axis":
                        EngineHost.SetAxis(args[0], Number(args[1]));
                        break;
                    case "button":
                        EngineHost.SetButton(args[0], args[1] == "down");
                        break;
                    case "key":
                        EngineHost.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0]), args[1] == "down");
                        break;
                    case "mouse":
                        EngineHost.SetMouseButton(0, args[0] == "down");
                        break;
                    case "click":
                        Click(arg);
                        break;
                    case "pause":
                        Pause(arg == "on");
                        break;
                    case "press":
                        Press(arg);
                        break;
                    case "release":
                        Release(arg);
                        break;
                    case "select":
                        // An item chosen in a popup list: select PATH ITEM
                        Find(args[0]).GetComponent<UIPopupList>().Select(arg.Substring(args[0].Length).Trim());
                        EngineHost.Step();
                        break;
                    case "slide":
                        Find(arg.Substring(0, arg.LastIndexOf(' ')).Trim()).GetComponent<UISlider>().value = Number(args[args.Length - 1]);
                        EngineHost.Step();
                        break;
                    case "until":
                        // until SCENE|PATH [SECONDS]: runs frames until that scene is loaded or that object is shown
                        float limit = 30f;
                        string awaited = arg;
                        if (args.Length > 1 && float.TryParse(args[args.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float given))
                        {
                            limit = given;
                            awaited = arg.Substring(0, arg.LastIndexOf(' ')).Trim();
                        }
                        EngineHost.RunUntil(() => EngineHost.CurrentScene == awaited || GameObject.Find(awaited) != null, limit);
                        break;
                    case "show":
                        GameObject go = GameObject.Find(arg);
                        output.WriteLine(go == null ? arg + ": not shown" : Describe(go));
                        break;
                    case "screen":
                        output.WriteLine(Screen());
                        break;
                    case "value":
                        // value PATH COMPONENT.MEMBER: a field or property of a script, as the inspector shows it
                        int cut = arg.LastIndexOf(' ');
                        output.WriteLine(Value(arg.Substring(0, cut).Trim(), arg.Substring(cut + 1)));
                        break;
                    default:
                        throw new FormatException("line " + lineNo + ": unknown command " + words[0]);
                }
            }
        }

        /// <summary>A field or property (any visibility) of a component of an active object: "PATH COMPONENT.MEMBER = value".</summary>
        public static string Value(string path, string member)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                return path + ": not shown";
            }
            int dot = member.IndexOf('.');
            Component component = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == member.Substring(0, dot));
            if (component == null)
            {
                throw new ArgumentException("no " + member.Substring(0, dot) + " on " + path);
            }
            string name = member.Substring(dot + 1);
            object value = null;
            bool found = false;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = component.GetType(); type != null && !found; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, flags);
                PropertyInfo property = type.GetProperty(name, flags);
                if (field != null)
                {
                    value = field.GetValue(component);
                    found = true;
                }
                else if (property != null)
                {
                    value = property.GetValue(component);
                    found = true;
                }
            }
            if (!found)
            {
                throw new ArgumentException("no " + member + " on " + path);
            }
            string shown;
            if (value is UnityEngine.Object)
            {
                shown = (UnityEngine.Object)value == null ? "null" : ((UnityEngine.Object)value).name;
            }
            else if (value is float)
            {
                shown = ((float)value).ToString("0.##", CultureInfo.InvariantCulture);
            }
            else
            {
                shown = value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return path + " " + member + " = " + shown;
        }

        private static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
