/*
 * Runs the game as a text console in place of the Unity player. Boot resets the simulation, hooks
 * PrefabData.Apply to the prefabs the simulation reports, creates the GameManager object and runs
 * the simulation for 0.5. Execute takes one command line. That is either a built-in word (wait,
 * key, tilt, item, select) or a Class.Method tap that Tap resolves by reflection. After it,
 * Execute advances one frame unless the command was a wait. Print writes the scene back as lines
 * of text and remembers how many sounds it has listed, so each call adds only new ones. Every
 * lookup goes through Find, which gathers components from Simulation.Objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    // Plays the Unity player's part: boots the first scene (a GameObject carrying GameManager),
    // runs frames, taps what a command names, and shows what the screen would show.
    public class GameHost
    {
        readonly TextWriter m_Out;
        /// <summary>
        /// Count of played-sound entries that Print has already written; the next Print writes only
        /// the entries past it.
        /// </summary>
        int m_SoundsShown;

        public GameHost(TextWriter output) { m_Out = output; }

        // A fresh player with the first scene loaded and its first frames run.
        public static GameHost Boot(TextWriter output, string dataPath = null, Action setup = null)
        {
            Simulation.Reset();
            setup?.Invoke();
            if (dataPath != null) Application.persistentDataPath = dataPath;
            // Attached before the GameManager object exists, so prefabs made while the first scene
            // starts up get their data too.
            Simulation.PrefabMade += PrefabData.Apply;
            new GameObject("GameManager", typeof(GameManager));
            Simulation.Run(0.5f);
            return new GameHost(output);
        }

        public void Execute(string line)
        {
            // Splits into at most two parts, the command word and the rest, e.g. "tilt 0 -1 0"
            // gives "tilt" and "0 -1 0"; a blank line does nothing and runs no frame.
            var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return;
            string arg = parts.Length > 1 ? parts[1].Trim() : null;
            switch (parts[0])
            {
                case "wait":
                    // Returns instead of breaking, so "wait 0.5" runs only Run(0.5) and not the
                    // extra frame that every other command gets.
                    Simulation.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    return;
                case "key":
                    // The argument must be a KeyCode name or number, matched case-sensitively;
                    // anything else throws ArgumentException out of Execute.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                    break;
                case "tilt":
                    // Only the first three numbers are used; with fewer than three the indexing
                    // throws.
                    var v = Numbers(arg);
                    Input.Tilt(new Vector3(v[0], v[1], v[2]));
                    break;
                case "item":
                    Bag.GetItem(GameDataManager.GetBagInfo(arg), true, false);
                    break;
                case "select":
                    // Exact, case-sensitive match on the item name; slots with no info are passed
                    // over, and with duplicates the first slot Find returns is chosen.
                    var slot = Find<BagItem>().FirstOrDefault(b => b.m_Info != null && b.m_Info.m_ItemName == arg);
                    if (slot == null) m_Out.WriteLine("no item " + arg + " in the bag");
                    else slot.Btn_ItemClick();
                    break;
                default:
                    Tap(parts[0], arg);
                    break;
            }
            Simulation.Frame();
        }

        // A tap on a button wired to Class.Method: the message goes to the active object carrying that component.
        public void Tap(string target, string arg)
        {
            var names = target.Split('.');
            if (names.Length != 2) { m_Out.WriteLine("unknown command: " + target); return; }
            // Matches the class name without namespace; if several components share it, the first
            // in Simulation.Objects order wins.
            var component = Find<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == names[0]);
            if (component == null) { m_Out.WriteLine("nothing active carries " + names[0]); return; }
            foreach (var method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == names[1]))
            {
                var parameters = method.GetParameters();
                bool pointer = parameters.Length == 1 && parameters[0].ParameterType == typeof(PointerEventData);
                // A method taking one PointerEventData always fits. Any other is skipped if it
                // needs more arguments than given (one when arg is set, else none) or if an
                // argument would go to a method with no parameters. E.g. with arg "2", Foo(int a,
                // bool b = false) fits and Foo(int a, int b) does not.
                if (!pointer && (parameters.Count(p => !p.IsOptional) > (arg == null ? 0 : 1) || arg != null && parameters.Length == 0)) continue;
                // Every slot starts as Type.Missing, which with OptionalParamBinding gives
                // optional parameters their defaults; only slot 0 is filled below.
                var args = parameters.Select(p => Type.Missing).ToArray();
                if (pointer)
                    args[0] = Pointer(arg);
                else if (arg != null)
                {
                    var type = parameters[0].ParameterType;
                    // Enums parse by name or number, other types through Convert.ChangeType with
                    // invariant culture, e.g. "0.5" to a float; a value that does not convert
                    // moves on to the next overload with this name.
                    try { args[0] = type.IsEnum ? Enum.Parse(type, arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture); }
                    catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException) { continue; }
                }
                // An exception thrown by the method itself is logged and not rethrown, and the tap
                // still counts as handled.
                try { method.Invoke(component, BindingFlags.OptionalParamBinding, null, args, CultureInfo.InvariantCulture); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                return;
            }
            // Reached only when no overload with that name fit the argument.
            m_Out.WriteLine(names[0] + " has no " + names[1] + (arg == null ? "" : " taking " + arg));
        }

        // A pointer event at "X Y", or where the pointer last was.
        static PointerEventData Pointer(string position)
        {
            // Without an argument the event sits at Input.mousePosition; "100 200" gives position
            // (100, 200), and any further numbers are ignored.
            var v = position == null ? new float[] { Input.mousePosition.x, Input.mousePosition.y } : Numbers(position);
            return new PointerEventData(EventSystem.current) { position = new Vector2(v[0], v[1]) };
        }

        static float[] Numbers(string text)
        {
            // Runs of spaces are skipped; invariant culture makes "." the decimal point, and a
            // piece that is not a number throws FormatException.
            return text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// Looked up afresh on each read; Print treats a null result as no bag window.
        /// </summary>
        public static Window_Bag Bag { get { return WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag); } }

        public static IEnumerable<T> Find<T>()
        {
            return Simulation.Objects.SelectMany(go => go.GetComponents<T>());
        }

        // What the screen would show.
        public void Print()
        {
            var windows = Find<WindowBase>().Select(w => w.GetType().Name).ToList();
            var level = LevelManager.Instance.m_LevelNow;
            // The level name is added only when a current level exists and its own object is
            // active.
            m_Out.WriteLine("windows: " + string.Join(", ", windows) + (level != null && level.gameObject.activeSelf ? " | level: " + level.m_LevelName : ""));
            var root = UIRoot.Instance;
            var bag = Bag;
            var overlays = new List<string>();
            if (Time.timeScale == 0) overlays.Add("time stopped");
            // Counts as black only when the loading background is mostly opaque and has almost no
            // red; e.g. color (0, 0, 0, 1) counts and (0, 0, 0, 0.4) does not.
            if (root.m_LoadingBg.color.a > 0.5f && root.m_LoadingBg.color.r < 0.1f) overlays.Add("black");
            if (root.m_LoadingSign.enabled) overlays.Add("loading");
            if (SoundManager.Instance.m_ASBGM.volume == 0) overlays.Add("sound off");
            var tip = WindowManager.Instance.GetWindow<Window_Tip>(WindowName.Window_Tip);
            if (tip != null && tip.gameObject.activeInHierarchy) overlays.Add("tip picture " + tip.m_TipPic.sprite.name);
            if (bag != null && bag.gameObject.activeInHierarchy && bag.m_CSIcon.sprite != null) overlays.Add("big picture " + bag.m_CSIcon.sprite.name);
            // An enabled close trigger is read as pops being open; PrefabData starts it disabled
            // on the UIRoot prefab.
            if (root.m_PopCloseTrigger.enabled) overlays.Add("pops: " + string.Join(", ", Find<PopBase>().Select(p => p.name)));
            if (overlays.Count > 0) m_Out.WriteLine("screen: " + string.Join(", ", overlays));
            // A title written one character a text reads as one text.
            var texts = Find<Text>().Where(t => t.enabled && t.color.a > 0 && !string.IsNullOrEmpty(t.text)).GroupBy(t => t.transform.parent)
                .SelectMany(g => g.All(t => t.text.Length == 1) ? new[] { string.Concat(g.Select(t => t.text)) } : g.Select(t => t.text.Replace("\n", " / ")));
            // E.g. five texts "S", "T", "A", "R", "T" under one parent print as "START", while a
            // group that holds any longer text prints each text on its own.
            m_Out.WriteLine("texts: " + string.Join(" | ", texts));
            // Bag items print in sibling order, the selected one in brackets, e.g. "A, [B], C";
            // items with no info are left out.
            if (bag != null && bag.gameObject.activeInHierarchy)
                m_Out.WriteLine("bag: " + string.Join(", ", Find<BagItem>().Where(b => b.m_Info != null).OrderBy(b => b.transform.GetSiblingIndex())
                    .Select(b => b == bag.m_SelectedItem ? "[" + b.m_Info.m_ItemName + "]" : b.m_Info.m_ItemName)));
            // Every AudioSource on the SoundManager object adds its played clips in order; e.g.
            // with 3 shown before and 5 now, only the last two are written.
            var sounds = SoundManager.Instance.gameObject.GetComponents<AudioSource>().SelectMany(s => s.m_Played).Select(c => c.name).ToList();
            if (sounds.Count > m_SoundsShown)
                m_Out.WriteLine("sounds: " + string.Join(", ", sounds.Skip(m_SoundsShown)));
            m_SoundsShown = sounds.Count;
            if (Simulation.GuiLabels.Count > 0)
                m_Out.WriteLine("gui: " + string.Join(" | ", Simulation.GuiLabels));
            m_Out.WriteLine("progress: LevelNow " + GameDataManager.LevelNow);
        }
    }
}
