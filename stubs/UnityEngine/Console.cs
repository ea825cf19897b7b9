// Stand-in for the Unity engine: the console that stands in for screen and touch (Engine.Execute, Engine.Run).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Engine
    {
        public static string Execute(string commandLine)
        {
            if (s_mainThread == null) s_mainThread = Thread.CurrentThread;
            var line = (commandLine ?? "").Trim();
            if (line.Length == 0) return "";
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            switch (cmd)
            {
                case "ui": return Ui(rest);
                case "click": return Pointer(rest, true, true, true);
                case "down": return Pointer(rest, true, false, false);
                case "up": return Pointer(rest, false, true, false);
                case "drag": return Drag(rest);
                case "type": return TypeText(rest);
                case "key": return Key(rest);
                case "axis": return Axis(rest);
                case "touch": return TouchCommand(rest);
                case "wait":
                    if (!int.TryParse(rest, out var n) || n < 0) return "error: wait needs a frame count";
                    RunFrames(n);
                    return "";
                case "quit":
                    RequestQuit();
                    SendQuit();
                    return "";
                default: return "error: unknown command: " + cmd;
            }
        }

        static GameObject FindPath(string path)
        {
            var segs = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (segs.Length == 0) return null;
            GameObject cur = null;
            foreach (var root in Roots())
                if (root.m_name == segs[0] && (cur == null || (!cur.m_activeSelf && root.m_activeSelf))) cur = root;
            for (int i = 1; i < segs.Length && cur != null; i++)
            {
                GameObject next = null;
                foreach (var ch in cur.m_transform.m_children)
                    if (ch.m_go.m_name == segs[i] && (next == null || (!next.m_activeSelf && ch.m_go.m_activeSelf))) next = ch.m_go;
                cur = next;
            }
            return cur;
        }

        static string Ui(string path)
        {
            var sb = new StringBuilder();
            if (path.Length == 0)
            {
                foreach (var root in Roots()) UiWalk(root, sb);
            }
            else
            {
                var go = FindPath(path);
                if (go == null) return "error: no object at " + path;
                if (!go.activeInHierarchy) return "error: inactive: " + path;
                UiWalk(go, sb);
            }
            return sb.ToString().TrimEnd('\n');
        }

        static void UiWalk(GameObject go, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            sb.Append(PathOf(go));
            foreach (var c in go.m_components)
            {
                if (c.m_destroyed) continue;
                if (c is Text t) sb.Append(" text=\"").Append(OneLine(t.text)).Append('"');
                else if (c is InputField f) sb.Append(" input=\"").Append(OneLine(f.text)).Append('"');
                else if (c is Toggle tg) sb.Append(" isOn=").Append(tg.isOn);
                else if (c is Image im && im.sprite) sb.Append(" sprite=").Append(im.sprite.name);
            }
            sb.Append('\n');
            foreach (var ch in go.m_transform.m_children.ToArray()) UiWalk(ch.m_go, sb);
        }

        static string OneLine(string s) { return (s ?? "").Replace("\r", "").Replace("\n", "\\n"); }

        static GameObject Target(string path, out string error)
        {
            error = null;
            var go = FindPath(path);
            if (go == null) error = "error: no object at " + path;
            else if (!go.activeInHierarchy) { error = "error: inactive: " + path; go = null; }
            return go;
        }

        static bool Handles<T>(Component c) where T : class
        {
            return c is T && !c.m_destroyed && (!(c is Behaviour) || c.m_live);
        }

        static GameObject HandlerOf<T>(GameObject go) where T : class
        {
            for (var t = go.m_transform; t != null; t = t.m_parent)
                foreach (var c in t.m_go.m_components)
                    if (Handles<T>(c)) return t.m_go;
            return null;
        }

        static void Send<T>(GameObject go, Action<T> f) where T : class
        {
            if (go == null) return;
            foreach (var c in go.m_components.ToArray())
            {
                if (!Handles<T>(c)) continue;
                try { f(c as T); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static PointerEventData NewPointer(GameObject target)
        {
            var p = target.m_transform.position;
            var pos = new Vector2(p.x, p.y);
            return new PointerEventData(EventSystem.current)
            {
                position = pos, pressPosition = pos, pointerId = -1, clickCount = 1,
                button = PointerEventData.InputButton.Left, pointerEnter = target,
            };
        }

        static string Pointer(string path, bool down, bool up, bool click)
        {
            var target = Target(path, out var error);
            if (target == null) return error;
            var ev = NewPointer(target);
            // Unlike Unity's input module, a press here never changes the EventSystem's selection.
            // The event's position is the target transform's x and y, and no raycast result is
            // set.
            if (down)
            {
                var downGo = HandlerOf<IPointerDownHandler>(target);
                Send<IPointerDownHandler>(downGo, h => h.OnPointerDown(ev));
                ev.pointerPress = downGo ?? HandlerOf<IPointerClickHandler>(target);
            }
            else ev.pointerPress = HandlerOf<IPointerUpHandler>(target);
            if (up) Send<IPointerUpHandler>(ev.pointerPress, h => h.OnPointerUp(ev));
            if (click)
            {
                var clickGo = HandlerOf<IPointerClickHandler>(target);
                if (clickGo != null && clickGo == ev.pointerPress) Send<IPointerClickHandler>(clickGo, h => h.OnPointerClick(ev));
            }
            return "";
        }

        /// <summary>
        /// The whole drag happens in one call with a single DX, DY delta and no frames in between.
        /// It sends no press, release or drop events. Unity spreads a drag over frames, waits for
        /// the drag threshold before OnBeginDrag, and sends IDropHandler before OnEndDrag.
        /// </summary>
        static string Drag(string rest)
        {
            var parts = rest.Split(' ');
            if (parts.Length < 3 || !float.TryParse(parts[parts.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out var dx)
                || !float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out var dy))
                return "error: drag PATH DX DY";
            var path = string.Join(" ", parts, 0, parts.Length - 2);
            var target = Target(path, out var error);
            if (target == null) return error;
            var ev = NewPointer(target);
            // When no IDragHandler is found, Unity leaves pointerDrag null and sends no drag
            // events. Here the target itself is used instead, so any initialize, begin or end drag
            // handlers on it still run.
            ev.pointerDrag = HandlerOf<IDragHandler>(target) ?? target;
            Send<IInitializePotentialDragHandler>(ev.pointerDrag, h => h.OnInitializePotentialDrag(ev));
            ev.delta = new Vector2(dx, dy);
            ev.position = ev.pressPosition + ev.delta;
            Send<IBeginDragHandler>(ev.pointerDrag, h => h.OnBeginDrag(ev));
            ev.dragging = true;
            Send<IDragHandler>(ev.pointerDrag, h => h.OnDrag(ev));
            Send<IEndDragHandler>(ev.pointerDrag, h => h.OnEndDrag(ev));
            ev.dragging = false;
            return "";
        }

        static string TypeText(string rest)
        {
            int sp = rest.IndexOf(' ');
            string path = sp < 0 ? rest : rest.Substring(0, sp);
            string text = sp < 0 ? "" : rest.Substring(sp + 1);
            var target = Target(path, out var error);
            if (target == null) return error;
            var input = target.FindComponent(typeof(InputField)) as InputField;
            if (input == null) return "error: no InputField at " + path;
            try
            {
                // The text is replaced in one step and onEndEdit is called directly, with no focus
                // on the field. Unity's field takes characters one at a time while focused and
                // fires onEndEdit only when editing ends.
                input.text = text;
                input.onEndEdit.Invoke(text);
            }
            catch (Exception e) { Debug.LogException(e); }
            return "";
        }

        static string Key(string rest)
        {
            int sp = rest.LastIndexOf(' ');
            string state = sp < 0 ? "" : rest.Substring(sp + 1);
            if (state != "down" && state != "up") return "error: key NAME down|up";
            string name = rest.Substring(0, sp).Trim();
            if (Enum.TryParse<KeyCode>(name, true, out var key) && !int.TryParse(name, out _)) Input.SetKey(key, state == "down");
            else Input.SetButton(name, state == "down");
            return "";
        }

        static string Axis(string rest)
        {
            int sp = rest.LastIndexOf(' ');
            if (sp < 0 || !float.TryParse(rest.Substring(sp + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out var v))
                return "error: axis NAME VALUE";
            Input.SetAxis(rest.Substring(0, sp).Trim(), v);
            return "";
        }

        static string TouchCommand(string rest)
        {
            var parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 4 || !int.TryParse(parts[0], out var id) || !Enum.TryParse<TouchPhase>(parts[1], true, out var phase)
                || phase == TouchPhase.Canceled || int.TryParse(parts[1], out _)
                || !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                || !float.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
                return "error: touch ID began|moved|stationary|ended X Y";
            // A finger put on the screen lands on no control (controls are clicked by path), so, as Unity's input module
            // does for a press on no selectable, it clears the selection.
            if (phase == TouchPhase.Began) EventSystem.current.SetSelectedGameObject(null);
            Input.SetTouch(id, phase, new Vector2(x, y));
            return "";
        }

        public static int Run(TextReader input, TextWriter output)
        {
            s_mainThread = Thread.CurrentThread;
            var lines = new ConcurrentQueue<string>();
            bool eof = false;
            var reader = new Thread(() =>
            {
                try
                {
                    string l;
                    while ((l = input.ReadLine()) != null) lines.Enqueue(l);
                }
                catch (Exception) { }
                Volatile.Write(ref eof, true);
            }) { IsBackground = true, Name = "console-reader" };
            reader.Start();
            int waitFrames = 0;
            var clock = Stopwatch.StartNew();
            double next = 0;
            while (!s_quitRequested)
            {
                if (waitFrames == 0)
                {
                    if (lines.TryDequeue(out var line))
                    {
                        var cmd = line.Trim();
                        if (cmd.StartsWith("wait ") || cmd == "wait")
                        {
                            if (!int.TryParse(cmd.Substring(4).Trim(), out waitFrames) || waitFrames < 0)
                            {
                                waitFrames = 0;
                                output.WriteLine("error: wait needs a frame count");
                            }
                        }
                        else
                        {
                            var result = Execute(cmd);
                            if (result.Length > 0) output.WriteLine(result);
                        }
                        output.Flush();
                        if (s_quitRequested) break;
                    }
                    else if (Volatile.Read(ref eof) && lines.IsEmpty) break;
                }
                Frame();
                if (waitFrames > 0) waitFrames--;
                next += frameTime * 1000.0;
                double sleep = next - clock.Elapsed.TotalMilliseconds;
                if (sleep > 0) Thread.Sleep((int)sleep);
                else if (sleep < -1000) next = clock.Elapsed.TotalMilliseconds;
            }
            SendQuit();
            output.Flush();
            return 0;
        }
    }
}
