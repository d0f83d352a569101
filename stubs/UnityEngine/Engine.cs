// Stand-in for the Unity engine's frame loop: the one small driver that the host's part (example/, tests/)
// calls to run frames. Awake and OnEnable when an active object gets a script, Start before its first
// Update, then FixedUpdate, Update and coroutines; inactive objects and disabled scripts get no calls.
// Destroy takes effect at the end of the frame; so do scene loads.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int suspended;
        static int frameCount;

        // Runs frames of the given length for the given seconds of unscaled time.
        public static void Run(float seconds, float frameLength = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frameLength) Frame(frameLength);
        }

        public static void Frame(float frameLength = 0.02f)
        {
            frameCount++;
            Time.deltaTime = frameLength * Time.timeScale;
            Time.smoothDeltaTime = Time.deltaTime;
            foreach (MonoBehaviour s in LiveScripts().Where(s => !s.started).ToArray())
            {
                s.started = true;
                if (s.live) s.Message("Start");
            }
            foreach (MonoBehaviour s in LiveScripts()) if (s.live && s.started) s.Message("FixedUpdate");
            foreach (MonoBehaviour s in LiveScripts()) if (s.live && s.started) s.Message("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (c.frame == frameCount || (c.wait -= Time.deltaTime) > 1e-5f) continue;
                Step(c);
            }
            foreach (Object o in destroyQueue.ToArray()) Remove(o);
            destroyQueue.Clear();
            SceneManager.EndOfFrame();
            Input.Clear();
        }

        // Forgets every object, coroutine and scene; for a fresh start.
        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray()) Remove(o);
            destroyQueue.Clear();
            SceneManager.Reset();
            Time.timeScale = 1;
            Input.Clear();
        }

        static MonoBehaviour[] LiveScripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.live).ToArray();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.frame = frameCount;
            if (!c.routine.MoveNext()) { coroutines.Remove(c); return; }
            c.wait = c.routine.Current is WaitForSeconds w ? w.seconds : 0;
        }

        // Calls Awake, OnEnable and OnDisable on the scripts under root whose live state changed.
        internal static void Refresh(GameObject root)
        {
            if (suspended > 0) return;
            foreach (MonoBehaviour s in root.transform.GetComponentsInTree())
            {
                bool live = !s.destroyed && s.enabled && s.gameObject.activeInHierarchy;
                if (live && !s.awoken) { s.awoken = true; s.Message("Awake"); }
                if (live == s.live) continue;
                s.live = live;
                s.Message(live ? "OnEnable" : "OnDisable");
            }
        }

        static IEnumerable<MonoBehaviour> GetComponentsInTree(this Transform t) =>
            t.gameObject.components.OfType<MonoBehaviour>().Concat(t.children.ToArray().SelectMany(GetComponentsInTree)).ToArray();

        internal static void Remove(Object o)
        {
            GameObject go = o is Component c ? c.gameObject : (GameObject)o;
            if (go.destroyed) return;
            if (o is Component part)
            {
                if (part is MonoBehaviour s && s.live) { s.live = false; s.Message("OnDisable"); }
                part.destroyed = true;
                go.components.Remove(part);
            }
            else
            {
                foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
                foreach (MonoBehaviour s in go.components.OfType<MonoBehaviour>().Where(s => s.live).ToArray()) { s.live = false; s.Message("OnDisable"); }
                go.destroyed = true;
                foreach (Component each in go.components) each.destroyed = true;
                objects.Remove(go);
                if (!ReferenceEquals(go.transform.parent, null)) go.transform.parent.children.Remove(go.transform);
            }
            coroutines.RemoveAll(r => r.owner.destroyed);
        }
    }
}
