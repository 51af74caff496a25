// Stand-in for the Unity player: boots the game headless (RuntimeInitializeOnLoadMethod hooks, the first scene),
// then reads one command a line from standard input and drives the engine's frames and input:
//   wait S | click PATH | toggle PATH on|off | slide PATH V | type PATH TEXT | tap X Y | drag X1 Y1 X2 Y2 [S] | show | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            string data = null, scene = "00.LoginScene";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--scene") scene = args[i + 1];
            }
            if (data != null) Application.SetPersistentDataPath(data);
            Host.Boot(scene);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                try { Console.Write(Host.Execute(line)); }
                catch (Exception e) { Console.WriteLine("! " + e.Message); }
            }
            if (!Engine.QuitRequested) Engine.Quit();
            return 0;
        }
    }

    /// <summary>The Player's commands, also used by the tests to play the game the same way.</summary>
    public static class Host
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Boot(string scene) => Engine.Boot(scene);

        /// <summary>Runs one command; returns what it prints.</summary>
        public static string Execute(string line)
        {
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return "";
            switch (a[0])
            {
                case "wait": Engine.RunFor(F(a[1])); return "";
                case "click":
                    {
                        Button b = Find(a[1]).GetComponent<Button>() ?? throw new ArgumentException("no Button at " + a[1]);
                        if (!b.IsInteractable()) return "! not interactable: " + a[1] + "\n";
                        EventSystem.PointerOverUI = true;
                        // Unity delivers a click through the EventSystem's pointer events on the
                        // Button; here onClick is invoked directly, with EventSystem.PointerOverUI
                        // set around the call in place of a pointer over the UI, and finally
                        // clears the flag even when a listener throws.
                        try { b.onClick.Invoke(); } finally { EventSystem.PointerOverUI = false; }
                        Engine.Step();
                        return "";
                    }
                case "toggle":
                    {
                        Toggle t = Find(a[1]).GetComponent<Toggle>() ?? throw new ArgumentException("no Toggle at " + a[1]);
                        if (!t.IsInteractable()) return "! not interactable: " + a[1] + "\n";
                        t.isOn = a[2] == "on";
                        Engine.Step();
                        return "";
                    }
                case "slide":
                    (Find(a[1]).GetComponent<Slider>() ?? throw new ArgumentException("no Slider at " + a[1])).value = F(a[2]);
                    Engine.Step();
                    return "";
                case "type":
                    {
                        InputField f = Find(a[1]).GetComponent<InputField>() ?? throw new ArgumentException("no InputField at " + a[1]);
                        f.text = string.Join(" ", a.Skip(2));
                        // Assigning text does not raise onEndEdit in Unity, which raises it only
                        // when editing ends, so it is invoked here by hand with the new text.
                        f.onEndEdit.Invoke(f.text);
                        Engine.Step();
                        return "";
                    }
                case "tap":
                    Drag(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[1]), F(a[2])), 0f);
                    return "";
                case "drag":
                    Drag(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4])), a.Length > 5 ? F(a[5]) : 0.5f);
                    return "";
                case "show": return Show();
                case "quit": Engine.Quit(); return "";
                default: return "! unknown command: " + a[0] + "\n";
            }
        }

        static float F(string s) => float.Parse(s, Inv);

        /// <summary>A finger down at one point, moved over the given seconds, lifted at the other.</summary>
        static void Drag(Vector2 from, Vector2 to, float seconds)
        {
            // Unity's Input offers no way to feed touches from code; SetTouch and ClearTouches
            // exist only in this stub, and each touch phase is held for one Engine.Step.
            Input.SetTouch(from, TouchPhase.Began);
            Engine.Step();
            int frames = Mathf.Max(1, (int)Math.Round(seconds / Engine.FrameSeconds));
            for (int i = 1; i <= frames && seconds > 0f; i++)
            {
                Input.SetTouch(from + (to - from) * ((float)i / frames), TouchPhase.Moved);
                Engine.Step();
            }
            Input.SetTouch(to, TouchPhase.Ended);
            Engine.Step();
            Input.ClearTouches();
        }

        /// <summary>The active object at a path ("Canvas/.../Btn", matched at its end) or with a unique name.</summary>
        public static GameObject Find(string path)
        {
            var all = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.activeInHierarchy).ToList();
            var hits = all.Where(g => PathOf(g) == path || PathOf(g).EndsWith("/" + path)).ToList();
            if (hits.Count == 0) throw new ArgumentException("nothing active at " + path);
            if (hits.Count > 1) throw new ArgumentException("more than one active object at " + path + ": " + string.Join(", ", hits.Select(PathOf)));
            return hits[0];
        }

        static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

        /// <summary>The active UI under each canvas, one object a line, with its Text.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (Canvas c in Object.FindObjectsOfType<Canvas>().Where(c => c.transform.parent == null || c.transform.parent.GetComponentInParent<Canvas>() == null))
                Print(c.transform, 0, sb);
            return sb.ToString();
        }

        static void Print(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy) return;
            Text text = t.GetComponent<Text>();
            sb.Append(' ', depth * 2).Append(t.name);
            if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(": ").Append(text.text.Replace("\n", " "));
            if (t.GetComponent<InputField>() is InputField f && f.text.Length > 0) sb.Append(": ").Append(f.text);
            if (t.GetComponent<Toggle>() is Toggle tg) sb.Append(tg.isOn ? " [on]" : " [off]");
            sb.Append('\n');
            foreach (Transform child in t) Print(child, depth + 1, sb);
        }
    }
}
