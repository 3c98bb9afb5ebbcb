// Stand-in for the engine's player loop: runs frames (input, Start, Update, coroutines, tweens,
// animators, agents, triggers, timed destroys) and takes the typed commands of the example and tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        const float MaxDelta = 1 / 60f;
        internal static readonly List<GameObject> world = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float t)> destroys = new List<(Object, float)>();
        public static bool running { get; private set; } = true;

        /// <summary>One frame with Time.deltaTime never above 1/60 s: at a faster timeScale the real step is shorter.</summary>
        public static void Frame()
        {
            // At a timeScale above 1, deltaTime stays at 1/60 s instead of growing with the scale
            // as in Unity, so Wait must run more frames per real second to reach the faster speed.
            Time.deltaTime = Time.timeScale > 1 ? MaxDelta : MaxDelta * Time.timeScale;
            var objects = world.Where(o => o.activeInHierarchy).ToList();
            var scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(m => m.enabled).ToList();
            foreach (var m in scripts.Where(m => !m.started))
            {
                m.started = true;
                m.Call("Start");
            }
            foreach (var m in scripts)
                m.Call("Update");
            foreach (var c in coroutines.ToList())
            {
                if (c.stopped || c.owner == null || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if ((c.wait -= Time.deltaTime) <= 0 && !c.Step())
                    coroutines.Remove(c);
            }
            Tween.running.RemoveAll(t => !t.Step(Time.deltaTime));
            foreach (var c in objects.SelectMany(o => o.components).ToList())
            {
                if (c is Animator a && a.enabled && !a.destroyed) a.Step();
                if (c is NavMeshAgent n && !n.destroyed) n.Step();
            }
            // Trigger messages come after Update, coroutines, tweens and animators in each frame,
            // unlike Unity, where the physics step and its trigger messages run before Update.
            Physics.Step();
            for (int i = destroys.Count - 1; i >= 0; i--)
            {
                var (obj, t) = destroys[i];
                destroys[i] = (obj, t - Time.deltaTime);
                if (t - Time.deltaTime <= 0)
                {
                    destroys.RemoveAt(i);
                    Object.DestroyNow(obj);
                }
            }
            Input.tapped = false;
            Input.key = KeyCode.None;
        }

        /// <summary>Runs frames for the given real seconds.</summary>
        public static void Wait(float seconds)
        {
            for (float real = 0; real < seconds && running; real += Time.timeScale > 1 ? MaxDelta / Time.timeScale : MaxDelta)
                Frame();
        }

        public static void Click(string name)
        {
            var button = Find<Button>(name, b => b.interactable);
            button.onClick.Invoke();
            Frame();
        }

        public static void Tap(float x, float y)
        {
            Input.tapped = true;
            Input.mousePosition = new Vector3(x, y, 0);
            Frame();
        }

        public static void Key(string name)
        {
            Input.key = Enum.Parse<KeyCode>(name);
            Frame();
        }

        public static void Slide(string name, float value)
        {
            Find<Slider>(name, s => true).value = value;
            Frame();
        }

        static T Find<T>(string name, Func<T, bool> usable) where T : Component
        {
            return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name && usable(c))
                ?? throw new InvalidOperationException("no active " + typeof(T).Name + " named " + name);
        }

        /// <summary>Each active text with its object's name, each active button and image.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (var c in world.Where(o => o.activeInHierarchy).SelectMany(o => o.components))
            {
                if (c is Text t) sb.AppendLine(t.name + ": " + t.text);
                else if (c is Button b) sb.AppendLine("[" + b.name + "]" + (b.interactable ? "" : " (off)"));
                else if (c is Image) sb.AppendLine("<" + c.name + ">");
            }
            return sb.ToString();
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            running = false;
        }

        /// <summary>Runs one typed command and returns what it prints.</summary>
        public static string Run(string line)
        {
            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float Num(int i) { return float.Parse(parts[i], CultureInfo.InvariantCulture); }
            switch (parts.FirstOrDefault())
            {
                case "click": Click(parts[1]); break;
                case "tap": Tap(Num(1), Num(2)); break;
                case "key": Key(parts[1]); break;
                case "slide": Slide(parts[1], Num(2)); break;
                case "wait": Wait(Num(1)); break;
                case "show": return Show();
                case "quit": Quit(); break;
                default: return "commands: click NAME, tap X Y, key NAME, slide NAME VALUE, wait SECONDS, show, quit\n";
            }
            return "";
        }

        /// <summary>Empties the world, so that a test starts from nothing.</summary>
        public static void Reset()
        {
            foreach (var o in world.ToList())
                Object.DestroyNow(o);
            world.Clear();
            coroutines.Clear();
            destroys.Clear();
            Tween.running.Clear();
            Physics.Reset();
            Time.timeScale = 1;
            running = true;
        }
    }
}
