// Stand-in for the Unity player: starts the game and carries out the typed commands (wait, click,
// type, drag, release, screen) against the stand-in engine. Output is what the screen shows, or an
// error in the command itself.
namespace UnityPlayer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using SoulEngine.UI;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityStandIn;

    public static class Host
    {
        private static bool _pressed;

        /// <summary>
        /// Launches the game as the player does: the start methods, then one frame.
        /// </summary>
        public static void Start()
        {
            Engine.Launch();
            Engine.Step();
        }

        public static string Execute(string line)
        {
            try
            {
                return Run(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                return "cannot read: " + line + "\n";
            }
        }

        private static string Run(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return string.Empty;
            }
            switch (words[0])
            {
                case "wait":
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return string.Empty;
                case "click":
                    return Click(words[1]);
                case "type":
                    return Type(words[1], words.Length > 2 ? words[2] : string.Empty);
                case "drag":
                    return Drag(words);
                case "release":
                    _pressed = false;
                    InputState.SetPointer(false, Centre());
                    Engine.Step();
                    return string.Empty;
                case "screen":
                    return Screen();
                default:
                    return "unknown command: " + words[0] + "\n";
            }
        }

        private static Vector3 Centre()
        {
            return new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
        }

        private static string Drag(string[] words)
        {
            string[] values = string.Join(" ", words.Skip(1)).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (values.Length != 2)
            {
                return "drag needs DX DY\n";
            }
            if (!_pressed)
            {
                _pressed = true;
                InputState.SetPointer(true, Centre());
                Engine.Step();
            }
            Vector3 offset = new Vector3(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture), 0);
            // A Unity player reports a moving pointer frame by frame. Here the press at the screen
            // centre and the jump by the offset each take a single Step.
            InputState.SetPointer(true, Centre() + offset);
            Engine.Step();
            return string.Empty;
        }

        private static string Click(string name)
        {
            // A Unity player delivers a click through the EventSystem, which raycasts at the
            // pointer and presses a Button only when it is interactable. Here the target is picked
            // by name among active objects and its event is fired directly, with only the
            // component's enabled flag checked, so a covered or non-interactable button still
            // responds.
            Selectable target = Find<Selectable>(name, IsPressable);
            if (target == null)
            {
                return "no button " + name + "\n";
            }
            if (!target.enabled)
            {
                return "button " + name + " is disabled\n";
            }
            if (target is Toggle)
            {
                ((Toggle)target).isOn = !((Toggle)target).isOn;
            }
            else
            {
                ((Button)target).onClick.Invoke();
            }
            Engine.Step();
            return string.Empty;
        }

        private static string Type(string name, string text)
        {
            InputField field = Find<InputField>(name, f => true);
            if (field == null)
            {
                return "no input field " + name + "\n";
            }
            // Unity's InputField fills as keys are typed and fires its events. Here the whole text
            // is set at once and then one Step runs.
            field.text = text;
            Engine.Step();
            return string.Empty;
        }

        /// <summary>
        /// The active component of type T whose object is called name; "a/b/name" matches the end of
        /// its path and "name#N" picks the Nth of several.
        /// </summary>
        private static T Find<T>(string name, Func<T, bool> usable) where T : Component
        {
            int pick = 1;
            int hash = name.LastIndexOf('#');
            if (hash > 0)
            {
                pick = int.Parse(name.Substring(hash + 1));
                name = name.Substring(0, hash);
            }
            List<T> found = FindAll(name, usable);
            return pick >= 1 && pick <= found.Count ? found[pick - 1] : null;
        }

        private static List<T> FindAll<T>(string name, Func<T, bool> usable) where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject root in Engine.Roots)
            {
                foreach (T item in root.GetComponentsInChildren<T>())
                {
                    if (item.gameObject.activeInHierarchy && usable(item) && ("/" + PathOf(item.transform)).EndsWith("/" + name))
                    {
                        found.Add(item);
                    }
                }
            }
            return found;
        }

        private static bool IsPressable(Selectable selectable)
        {
            return selectable is Button || selectable is Toggle;
        }

        private static string PathOf(Transform tr)
        {
            return tr.parent == null ? tr.name : PathOf(tr.parent) + "/" + tr.name;
        }

        /// <summary>
        /// Each active panel (and the map picker) with what shows in it: texts, filled images,
        /// toggles and buttons, in tree order; parts of a nested panel are listed under that panel.
        /// </summary>
        private static string Screen()
        {
            _seen.Clear();
            List<KeyValuePair<string, StringBuilder>> panels = new List<KeyValuePair<string, StringBuilder>>();
            foreach (GameObject root in Engine.Roots)
            {
                Walk(root.transform, null, panels);
            }
            StringBuilder world = new StringBuilder();
            foreach (BlackHole.BasePlayer hole in BlackHole.PlayerPool.GetPlayers())
            {
                if (hole != null && hole.gameObject.activeInHierarchy)
                {
                    Vector3 at = hole.transform.position;
                    world.Append(string.Format(CultureInfo.InvariantCulture, "  {0} {1}: level {2}, score {3}, at {4:0},{5:0}, skin {6}{7}{8}\n", hole.name, hole.PlayerName, hole.HoleLevel, hole.Score, at.x, at.z, hole.Skin.SkinId, hole.IsTrail ? ", trail" : string.Empty, hole.IsDead ? ", swallowed" : string.Empty));
                }
            }
            BlackHole.FollowCamera view = UnityEngine.Object.FindObjectOfType<BlackHole.FollowCamera>();
            if (view != null && view.IsGrey)
            {
                world.Append("  the view is grey\n");
            }
            BlackHole.Player player = UnityEngine.Object.FindObjectOfType<BlackHole.Player>();
            Transform food = player == null ? null : player.ChaseBuildings.Where(b => b != null && b.gameObject.activeInHierarchy)
                .OrderBy(b => Vector3.Distance(b.position, player.transform.position)).FirstOrDefault();
            if (food != null)
            {
                world.Append(string.Format(CultureInfo.InvariantCulture, "  nearest that fits the player: {0} {1} at {2:0},{3:0}\n", BlackHole.ConfigMgr.ScoreConfig[food.name.Substring(0, 4)][1], food.name, food.position.x, food.position.z));
            }
            panels.Add(new KeyValuePair<string, StringBuilder>("holes", world));
            StringBuilder actors = new StringBuilder();
            foreach (GameObject root in Engine.Roots)
            {
                foreach (BlackHole.BaseBuilding actor in root.GetComponentsInChildren<BlackHole.BaseBuilding>())
                {
                    BlackHole.PersonActor person = actor.GetComponent<BlackHole.PersonActor>();
                    string doing = person != null ? person.CurrentAnim : actor.GetComponent<BlackHole.CarActor>() != null ? "Drive"
                        : actor.GetComponent<ShipTrigger>() != null ? "Sail" : actor.GetComponent<BlackHole.DinosaurTrigger>() != null ? "Roam" : null;
                    if (doing != null)
                    {
                        Vector3 at = actor.transform.position;
                        actors.Append(string.Format(CultureInfo.InvariantCulture, "  {0} {1}: {2} at {3:0},{4:0}\n", BlackHole.ConfigMgr.ScoreConfig[actor.Key][1], actor.name, doing, at.x, at.z));
                    }
                }
            }
            panels.Add(new KeyValuePair<string, StringBuilder>("moving things", actors));
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, StringBuilder> panel in panels)
            {
                if (panel.Value.Length > 0)
                {
                    sb.Append("== ").Append(panel.Key).Append('\n').Append(panel.Value);
                }
            }
            return sb.ToString();
        }

        private static void Walk(Transform tr, StringBuilder panel, List<KeyValuePair<string, StringBuilder>> panels)
        {
            if (!tr.gameObject.activeInHierarchy)
            {
                return;
            }
            if (tr.GetComponent<UiPanel>() != null || tr.GetComponent<BlackHole.MiniScenesController>() != null)
            {
                panel = new StringBuilder();
                panels.Add(new KeyValuePair<string, StringBuilder>(tr.name, panel));
            }
            if (panel != null)
            {
                Describe(tr, panel);
            }
            for (int i = 0; i < tr.childCount; i++)
            {
                Walk(tr.GetChild(i), panel, panels);
            }
        }

        private static readonly Dictionary<string, int> _seen = new Dictionary<string, int>();

        /// <summary>
        /// A button's name as click takes it: with "#N" when several active buttons share it.
        /// </summary>
        private static string ButtonName(Transform tr)
        {
            if (FindAll<Selectable>(tr.name, IsPressable).Count <= 1)
            {
                return tr.name;
            }
            int seen;
            _seen.TryGetValue(tr.name, out seen);
            _seen[tr.name] = seen + 1;
            return tr.name + "#" + (seen + 1);
        }

        private static void Describe(Transform tr, StringBuilder sb)
        {
            Text text = tr.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            {
                sb.Append("  ").Append(tr.name).Append(": ").Append(text.text.Replace("\n", " ")).Append('\n');
            }
            InputField input = tr.GetComponent<InputField>();
            if (input != null)
            {
                sb.Append("  ").Append(tr.name).Append(": <").Append(input.text).Append(">\n");
            }
            Image image = tr.GetComponent<Image>();
            if (image != null && image.fillAmount < 1f)
            {
                sb.Append("  ").Append(tr.name).Append(": ").Append(Mathf.RoundToInt(image.fillAmount * 100)).Append("%\n");
            }
            if (image != null && image.sprite != null && !string.IsNullOrEmpty(image.sprite.name))
            {
                sb.Append("  ").Append(tr.name).Append(": ").Append(image.sprite.name).Append('\n');
            }
            BlackHole.HoleSkin hole = tr.GetComponent<BlackHole.HoleSkin>();
            if (hole != null)
            {
                sb.Append("  hole: skin ").Append(hole.SkinId).Append('\n');
            }
            Toggle toggle = tr.GetComponent<Toggle>();
            if (toggle != null)
            {
                sb.Append("  [").Append(ButtonName(tr)).Append("] ").Append(toggle.isOn ? "on" : "off").Append('\n');
            }
            Button button = tr.GetComponent<Button>();
            if (button != null)
            {
                sb.Append("  [").Append(ButtonName(tr)).Append(button.enabled ? "]\n" : "] (disabled)\n");
            }
        }
    }
}
