// Stand-in for Unity's input module and event system: the console player's click, touch, release and drag commands (input part of ConsolePlayer).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class ConsolePlayer
    {
        static partial void OnInputCommand(string verb, string[] args, TextWriter output, ref bool handled)
        {
            float x, y;
            switch (verb)
            {
                case "click":
                    handled = true;
                    if (args.Length == 0) output.WriteLine("usage: click PATH");
                    else Click(string.Join(" ", args), output);
                    break;
                case "touch":
                    handled = true;
                    if (args.Length != 2 || !Number(args[0], out x) || !Number(args[1], out y)) output.WriteLine("usage: touch X Y");
                    else if (FingerStaysDown()) Input.target = new Vector2(x, y);
                    else
                    {
                        Input.beginPending = true;
                        Input.beginAt = new Vector2(x, y);
                    }
                    break;
                case "release":
                    handled = true;
                    if (FingerStaysDown() || Input.beginPending) Input.releasePending = true;
                    else output.WriteLine("no finger down");
                    break;
                case "drag":
                    handled = true;
                    if (args.Length < 3 || !Number(args[args.Length - 2], out x) || !Number(args[args.Length - 1], out y))
                        output.WriteLine("usage: drag PATH X0 X1");
                    else Drag(string.Join(" ", args, 0, args.Length - 2), x, y, output);
                    break;
            }
        }

        static partial void OnFrameInput() { Input.Advance(); }

        static partial void OnReset()
        {
            Input.Clear();
            AudioListener.pause = false;
            AudioListener.volume = 1;
            AudioSource.lastClipAtPoint = null;
            Facebook.Unity.FB.Reset();
        }

        // Down now and not being released before the next frame.
        static bool FingerStaysDown()
        {
            return Input.down && Input.finger.phase != TouchPhase.Ended && !Input.releasePending;
        }

        static bool Number(string s, out float v)
        {
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
        }

        // A click on the object: its Button (nothing while not clickable), else the nearest IPointerClickHandler up the hierarchy.
        static void Click(string path, TextWriter output)
        {
            GameObject go = Find(path);
            if (go == null) { output.WriteLine("no such object: " + path); return; }
            Button button = go.GetComponent<Button>();
            if (button != null && !button.IsClickable()) { output.WriteLine("not clickable: " + path); return; }
            List<IPointerClickHandler> handlers = Handlers<IPointerClickHandler>(go);
            if (handlers.Count == 0) { output.WriteLine("nothing to click on " + path); return; }
            Camera cam = Camera.main;
            Vector2 at = cam != null ? (Vector2)cam.WorldToScreenPoint(go.transform.position) : new Vector2(Screen.width / 2f, Screen.height / 2f);
            PointerEventData e = new PointerEventData { position = at };
            // Unlike Unity's input module, a click here sends no pointer-down or pointer-up first,
            // only OnPointerClick to each handler.
            foreach (IPointerClickHandler h in handlers) Safely(() => h.OnPointerClick(e));
        }

        // A swipe at mid-screen height from x0 to x1, all at once: pointer down, begin drag, drag, pointer up, end drag.
        static void Drag(string path, float x0, float x1, TextWriter output)
        {
            GameObject go = Find(path);
            if (go == null) { output.WriteLine("no such object: " + path); return; }
            List<IBeginDragHandler> begin = Handlers<IBeginDragHandler>(go);
            List<IDragHandler> drag = Handlers<IDragHandler>(go);
            List<IEndDragHandler> end = Handlers<IEndDragHandler>(go);
            if (begin.Count + drag.Count + end.Count == 0) { output.WriteLine("nothing to drag on " + path); return; }
            Vector2 p0 = new Vector2(x0, Screen.height / 2f), p1 = new Vector2(x1, Screen.height / 2f);
            PointerEventData e = new PointerEventData { position = p0 };
            foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(go)) Safely(() => h.OnPointerDown(e));
            foreach (IBeginDragHandler h in begin) Safely(() => h.OnBeginDrag(e));
            e.position = p1;
            e.delta = p1 - p0;
            // Unity sends OnBeginDrag only once the pointer passes its drag threshold, and OnDrag
            // once per frame while it moves; here one OnDrag carries the whole swipe within a
            // single call, with no frames stepped in between.
            foreach (IDragHandler h in drag) Safely(() => h.OnDrag(e));
            e.delta = Vector2.zero;
            foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(go)) Safely(() => h.OnPointerUp(e));
            foreach (IEndDragHandler h in end) Safely(() => h.OnEndDrag(e));
        }

        // The enabled handlers of T on the nearest object up the hierarchy that has any (as Unity's ExecuteHierarchy).
        static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> found = new List<T>();
            for (Transform t = go.transform; t != null && found.Count == 0; t = t.parent)
                foreach (Component c in t.GetComponents<Component>())
                    if (c is T && (!(c is Behaviour) || ((Behaviour)c).enabled)) found.Add(c as T);
            return found;
        }

        // Like Unity's event system, an exception in a handler is logged and the rest goes on.
        static void Safely(Action call)
        {
            try { call(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
