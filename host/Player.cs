// What a person does to the running game, as typed commands: wait, click, drag, tap, key, type,
// tree, prefs, scene. The tests use the same calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Player
    {
        /// <summary>Runs one command line and returns what it prints.</summary>
        public static string Run(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "wait": StandInEngine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return "";
                case "click": Click(rest); return "";
                case "drag":
                    {
                        string[] p = rest.Split(' ');
                        Drag(p[0], Num(p[1]), Num(p[2]));
                        return "";
                    }
                case "tap":
                    {
                        string[] p = rest.Split(' ');
                        Tap(Num(p[0]), Num(p[1]));
                        return "";
                    }
                case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); return "";
                case "type":
                    {
                        string[] p = rest.Split(new[] { ' ' }, 2);
                        Type(p[0], p.Length > 1 ? p[1] : "");
                        return "";
                    }
                case "tree": return Tree(rest);
                case "prefs": return string.Concat(PlayerPrefs.All.OrderBy(p => p.Key).Select(p => p.Key + " = " + p.Value + "\n"));
                case "scene": return SceneManager.GetActiveScene().name + "\n";
                default: throw new ArgumentException("unknown command: " + words[0]);
            }
        }

        static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>The shown object at a hierarchy path such as Canvas/Panel/Button, reached through shown objects; a segment Name[N]
        /// names the N-th shown object of that name there (from 1, in the order tree prints).</summary>
        public static GameObject Find(string path)
        {
            var roots = StandInEngine.LiveObjects().Where(g => g.transform.parent == null && g.hideFlags != HideFlags.HideInHierarchy).Select(g => g.transform);
            Transform t = Walk(roots, path.Split('/'), 0);
            if (t == null) throw new ArgumentException("no active object at " + path);
            return t.gameObject;
        }

        static Transform Walk(IEnumerable<Transform> level, string[] names, int i)
        {
            var m = Regex.Match(names[i], @"^(.*)\[(\d+)\]$");
            var found = level.Where(t => t.name == (m.Success ? m.Groups[1].Value : names[i]) && Shown(t));
            if (m.Success) found = found.Skip(int.Parse(m.Groups[2].Value) - 1).Take(1);
            foreach (var t in found)
            {
                Transform hit = i == names.Length - 1 ? t : Walk(t.Cast<Transform>(), names, i + 1);
                if (hit != null) return hit;
            }
            return null;
        }

        /// <summary>Active, and neither it nor a parent scaled to zero on x or y: the screen shows it and the pointer can hit it.</summary>
        static bool Shown(Transform t)
        {
            if (!t.gameObject.activeInHierarchy) return false;
            for (; t != null; t = t.parent)
                if (t.localScale.x == 0f || t.localScale.y == 0f) return false;
            return true;
        }

        static PointerEventData Pointer(GameObject target, Vector2 position)
        {
            return new PointerEventData(EventSystem.current) { position = position, pressPosition = position, pointerPress = target, clickCount = 1 };
        }

        /// <summary>Pointer down, up and click on the object at the path, then one frame.</summary>
        public static void Click(string path)
        {
            GameObject target = Find(path);
            var data = Pointer(target, Vector2.zero);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
            StandInEngine.Step();
        }

        /// <summary>Pointer down, begin drag, drag by (dx, dy) in steps (the mouse moving along, its button held), a frame each step and one more at rest, then end drag and up.</summary>
        public static void Drag(string path, float dx, float dy)
        {
            GameObject target = Find(path);
            const int steps = 5;
            var data = Pointer(target, Vector2.zero);
            Input.mousePosition = data.position;
            Input.Press(KeyCode.Mouse0);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.beginDragHandler);
            for (int i = 0; i < steps; i++)
            {
                data.delta = new Vector2(dx / steps, dy / steps);
                data.position += data.delta;
                Input.mousePosition = data.position;
                ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dragHandler);
                StandInEngine.Step();
            }
            StandInEngine.Step();
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.endDragHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            Input.Release(KeyCode.Mouse0);
            StandInEngine.Step();
        }

        /// <summary>Mouse (touch) down at a screen point for one frame, then up.</summary>
        public static void Tap(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.Press(KeyCode.Mouse0);
            StandInEngine.Step();
            Input.Release(KeyCode.Mouse0);
            StandInEngine.Step();
        }

        /// <summary>A key down for one frame, then up.</summary>
        public static void Key(KeyCode key)
        {
            Input.Press(key);
            StandInEngine.Step();
            Input.Release(key);
            StandInEngine.Step();
        }

        /// <summary>Sets an InputField's text and ends the edit, then one frame.</summary>
        public static void Type(string path, string text)
        {
            Find(path).GetComponent<InputField>().EndEdit(text);
            StandInEngine.Step();
        }

        /// <summary>The shown hierarchy (or the part under a path) with texts, toggles and sprites.</summary>
        public static string Tree(string path = "")
        {
            var sb = new StringBuilder();
            var roots = string.IsNullOrEmpty(path)
                ? StandInEngine.LiveObjects().Where(g => g.transform.parent == null && Shown(g.transform) && g.hideFlags != HideFlags.HideInHierarchy).ToArray()
                : new[] { Find(path) };
            foreach (var root in roots) Print(root.transform, 0, sb);
            return sb.ToString();
        }

        static void Print(Transform t, int depth, StringBuilder sb)
        {
            if (!Shown(t)) return;
            sb.Append(new string(' ', depth * 2)).Append(t.name);
            var text = t.GetComponent<Text>();
            if (text != null && text.enabled) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            var mesh = t.GetComponent<TextMesh>();
            if (mesh != null) sb.Append(" \"").Append(mesh.text.Replace("\n", "\\n")).Append('"');
            var toggle = t.GetComponent<Toggle>();
            if (toggle != null) sb.Append(toggle.isOn ? " [x]" : " [ ]");
            var image = t.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null) sb.Append(" <").Append(image.sprite.name).Append('>');
            var renderer = t.GetComponent<SpriteRenderer>();
            if (renderer != null && renderer.sprite != null) sb.Append(" <").Append(renderer.sprite.name).Append('>');
            var tk2d = t.GetComponent<tk2dSprite>();
            if (tk2d != null && !string.IsNullOrEmpty(tk2d.CurrentSpriteName)) sb.Append(" <").Append(tk2d.CurrentSpriteName).Append('>');
            sb.Append('\n');
            foreach (Transform child in t) Print(child, depth + 1, sb);
        }
    }
}
