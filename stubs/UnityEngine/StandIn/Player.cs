// Stand-in for the Unity player loop (engine stand-in, outside Unity's names): the driver host and tests use.
//
// Hooks for other stand-ins:
//  - Clicks: Click(go) finds, from go up through its parents, the first object with an enabled IPointerDownHandler /
//    IPointerClickHandler (as Unity's EventSystem does) and calls OnPointerDown, OnPointerUp, OnPointerClick on it with
//    one PointerEventData. UI stand-ins (Button, Toggle, ...) implement IPointerClickHandler like Unity's do.
//    Drag(go, by, seconds) runs frames and delivers the down/begin-drag/drag/up/end-drag calls the same way.
//  - Typing: Type(go, text) calls ITextInput.StandInType(text) on go's components (InputField implements it).
//  - Describe: each component's Component.StandInDescribe() (null = nothing to show) is written after the object's name.
//  - OnFrame / NextFrame(action): run every frame / once next frame, after Update, before coroutines resume
//    (async operations complete there).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

namespace StandIn
{
    /// <summary>Implemented by text-entry stand-ins (InputField): sets the text as typed and fires their events.</summary>
    public interface ITextInput
    {
        void StandInType(string text);
    }

    public static partial class Player
    {
        static bool s_quitSent;

        /// <summary>Set by Application.Quit (or Quit()); the host stops running frames.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Every error, exception and failed assert logged since the last Reset (lock it when reading while other threads log).</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Every Debug.Log* line (type, text).</summary>
        public static event Action<LogType, string> Logged;

        /// <summary>Runs every frame after Update, before coroutines resume.</summary>
        public static event Action OnFrame;

        static readonly List<Action> s_nextFrame = new List<Action>();
        /// <summary>Runs the action once in the next frame, after Update, before coroutines resume (async operations finish there).</summary>
        public static void NextFrame(Action action) { s_nextFrame.Add(action); }

        internal static void OnLog(LogType type, string text)
        {
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) lock (Errors) Errors.Add(text);
            Logged?.Invoke(type, text);
        }

        /// <summary>One frame: time advances by dt; Start, Update, invokes, coroutines, LateUpdate, end-of-frame
        /// coroutines, then the destroys due. Returns false once quit was asked.</summary>
        public static bool Frame(float dt)
        {
            if (s_quitSent) return false;
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Time.realtimeSinceStartup += dt;
            Lifecycle.RunStarts();
            Lifecycle.Broadcast("Update");
            Action[] next = s_nextFrame.ToArray();
            s_nextFrame.Clear();
            foreach (Action a in next) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
            OnFrame?.Invoke();
            Scheduler.RunInvokes();
            Scheduler.Run(false);
            Lifecycle.Broadcast("LateUpdate");
            Scheduler.Run(true);
            SceneRegistry.RunDestroys();
            if (QuitRequested) Quit();
            return !s_quitSent;
        }

        /// <summary>Runs frames of dt until the condition holds or maxSeconds of game time pass; true if it held.</summary>
        public static bool RunUntil(Func<bool> condition, float dt = 0.05f, float maxSeconds = 30f)
        {
            for (float t = 0f; t <= maxSeconds; t += dt)
            {
                if (condition()) return true;
                if (!Frame(dt)) return condition();
            }
            return condition();
        }

        /// <summary>Sends OnApplicationQuit to every behaviour once and marks the player stopped.</summary>
        public static void Quit()
        {
            QuitRequested = true;
            if (s_quitSent) return;
            s_quitSent = true;
            Lifecycle.BroadcastAll("OnApplicationQuit");
        }

        /// <summary>Pointer down, up and click on go (bubbling to parents like Unity), the pointer at go's screen point
        /// plus offset. False if nothing handled it.</summary>
        public static bool Click(GameObject go, Vector2 offset = default(Vector2))
        {
            if (go == null || !go.activeInHierarchy) { Debug.LogWarning("StandIn: cannot click " + (go == null ? "null" : go.name + " (inactive)")); return false; }
            PointerEventData data = Pointer(go, offset);
            GameObject down = Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            GameObject clickTarget = Handler<IPointerClickHandler>(go);
            GameObject press = down ?? clickTarget;
            data.pointerPress = press;
            if (press == null) return false;
            if (press.activeInHierarchy) Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data), false);
            if (clickTarget != null && clickTarget == press && press.activeInHierarchy) Execute<IPointerClickHandler>(press, h => h.OnPointerClick(data), false);
            return true;
        }

        /// <summary>Pointer down on go, begin-drag, then frames (of the last frame's length) over seconds, each followed by a
        /// drag event moving the pointer its share of by (screen pixels); pointer up, end-drag (as Unity's EventSystem:
        /// handlers found from go up, no click). False if nothing handled it.</summary>
        public static bool Drag(GameObject go, Vector2 by, float seconds = 0.5f)
        {
            if (go == null || !go.activeInHierarchy) { Debug.LogWarning("StandIn: cannot drag " + (go == null ? "null" : go.name + " (inactive)")); return false; }
            PointerEventData data = Pointer(go, Vector2.zero);
            data.pointerPress = Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            data.pointerDrag = Handler<IDragHandler>(go);
            bool dragging = data.pointerDrag != null;
            data.eligibleForClick = false;
            if (dragging) Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data), false);
            float dt = Time.unscaledDeltaTime > 0f ? Time.unscaledDeltaTime : 1f / 30;
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / dt));
            for (int i = 0; i < frames && Frame(dt); i++)
            {
                data.delta = by * (1f / frames);
                data.position += data.delta;
                if (dragging && data.pointerDrag.activeInHierarchy) Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data), false);
            }
            if (data.pointerPress != null) Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data), false);
            if (dragging) Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data), false);
            return data.pointerPress != null || dragging;
        }

        // A left-button pointer on go at its screen point (the UI's world (0,0) is the screen's centre, as in
        // RectTransformUtility) plus offset.
        static PointerEventData Pointer(GameObject go, Vector2 offset)
        {
            Vector3 at = go.transform.position;
            var data = new PointerEventData(EventSystem.current)
            {
                pointerId = -1, button = PointerEventData.InputButton.Left, clickCount = 1, eligibleForClick = true,
                position = new Vector2(at.x + Screen.width / 2f, at.y + Screen.height / 2f) + offset, pointerEnter = go, rawPointerPress = go, clickTime = Time.unscaledTime
            };
            data.pressPosition = data.position;
            return data;
        }

        /// <summary>Types text into the ITextInput component (InputField) on go. False if there is none.</summary>
        public static bool Type(GameObject go, string text)
        {
            if (go == null || !go.activeInHierarchy) { Debug.LogWarning("StandIn: cannot type into " + (go == null ? "null" : go.name + " (inactive)")); return false; }
            foreach (Component c in go.GetComponents<Component>())
                if (c is ITextInput input && (!(c is Behaviour b) || b.isActiveAndEnabled)) { input.StandInType(text); return true; }
            return false;
        }

        /// <summary>The active hierarchy under root (every root object if null) as indented text, one object a line,
        /// each followed by its components' descriptions in brackets.</summary>
        public static string Describe(GameObject root = null) { return Describe(root, false); }

        /// <summary>As Describe; with positions, each object moved from its parent's origin also shows its local x,y as @(x,y).</summary>
        public static string Describe(GameObject root, bool positions)
        {
            var sb = new StringBuilder();
            if (root != null) Describe(root, 0, sb, positions);
            else foreach (GameObject r in SceneRegistry.Roots) Describe(r, 0, sb, positions);
            return sb.ToString();
        }

        static void Describe(GameObject go, int depth, StringBuilder sb, bool positions)
        {
            if (go == null || !go.activeSelf) return;
            sb.Append(' ', depth * 2).Append(go.name);
            Vector3 lp = go.transform.localPosition;
            if (positions && (lp.x != 0f || lp.y != 0f))
                sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, " @({0:0.#},{1:0.#})", lp.x, lp.y));
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Behaviour b && !b.enabled) continue;
                string d = null;
                try { d = c.StandInDescribe(); } catch (Exception e) { d = "!" + e.GetType().Name; }
                if (!string.IsNullOrEmpty(d)) sb.Append(" [").Append(d).Append(']');
            }
            sb.Append('\n');
            foreach (Transform t in go.transform) Describe(t.gameObject, depth + 1, sb, positions);
        }

        /// <summary>An object by path from a root ("Canvas/LoginPanel/Ok"), active ones first; a bare name as GameObject.Find.
        /// A step NAME#N is the N-th (from 1) of the children named NAME.</summary>
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Trim('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            GameObject fallback = null;
            foreach (GameObject r in SceneRegistry.Roots)
            {
                if (r.name != first) continue;
                Transform t = r.transform;
                foreach (string step in slash < 0 ? new string[0] : path.Substring(slash + 1).Split('/')) if (t != null) t = Child(t, step);
                if (t == null) continue;
                if (t.gameObject.activeInHierarchy) return t.gameObject;
                fallback = fallback ?? t.gameObject;
            }
            return fallback ?? GameObject.Find(path);
        }

        static Transform Child(Transform parent, string step)
        {
            int hash = step.LastIndexOf('#'), n;
            if (hash < 0 || !int.TryParse(step.Substring(hash + 1), out n)) return parent.Find(step);
            foreach (Transform c in parent) if (c.name == step.Substring(0, hash) && --n == 0) return c;
            return null;
        }

        /// <summary>Forgets every object, coroutine, invoke, error and the time (a fresh run, for tests).</summary>
        public static void Reset()
        {
            SceneRegistry.Reset();
            Errors.Clear(); s_nextFrame.Clear();
            QuitRequested = false; s_quitSent = false;
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0; Time.timeScale = 1f;
        }

        // The first object from go up (go itself only if !bubble) with an enabled handler of T; the handlers on it run.
        static GameObject Execute<T>(GameObject go, Action<T> call, bool bubble = true) where T : class
        {
            GameObject target = bubble ? Handler<T>(go) : (HasHandler<T>(go) ? go : null);
            if (target == null) return null;
            foreach (Component c in target.GetComponents<Component>())
                if (c is T h && Enabled(c))
                {
                    try { call(h); } catch (Exception e) { Debug.LogException(e); }
                }
            return target;
        }

        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (HasHandler<T>(t.gameObject)) return t.gameObject;
            return null;
        }

        static bool HasHandler<T>(GameObject go) where T : class
        {
            foreach (Component c in go.GetComponents<Component>()) if (c is T && Enabled(c)) return true;
            return false;
        }

        static bool Enabled(Component c) { return !(c is Behaviour b) || b.isActiveAndEnabled; }
    }
}
