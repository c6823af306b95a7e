// Stand-in for the Unity player (not the real engine): it holds the scene, loads the scenes that
// the host registers, and runs frames: Start, FixedUpdate, physics, Update, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public static class Player {
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal static bool loading;
    private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
    private static readonly List<Coroutine> coroutines = new List<Coroutine>();
    private static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
    private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
    private static int? pendingLevel;
    private static bool inFrame;
    internal static float realTime;

    /// <summary>Scripts evaluated on the web page through Application.ExternalEval.</summary>
    public static readonly List<string> Evaluated = new List<string>();

    public static void RegisterScene(int index, Action build) { scenes[index] = build; }

    /// <summary>The active objects of the scene, in the order they were made.</summary>
    public static IEnumerable<GameObject> Objects { get { return scene.Where(g => g.activeInHierarchy).ToList(); } }

    /// <summary>All objects of the scene, active or not, as the editor's hierarchy lists them.</summary>
    public static IEnumerable<GameObject> AllObjects { get { return scene.ToList(); } }

    /// <summary>Takes an object out of the scene as a prefab asset, as the editor keeps prefabs.</summary>
    public static GameObject MakeAsset(GameObject go) {
      foreach (Transform t in go.transform.Descendants()) { scene.Remove(t.gameObject); t.gameObject.asset = true; }
      return go;
    }

    public static void Press(KeyCode key) { Input.held.Add(key); Input.pressed.Add(key); }
    public static void Release(KeyCode key) { Input.held.Remove(key); }
    public static void MoveMouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
    public static void Quit() { PlayerPrefs.Save(); }

    public static void Run(float seconds) {
      for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++) Frame();
    }

    public static void Frame() {
      inFrame = true;
      Time.time += Time.deltaTime;
      realTime += Time.fixedDeltaTime;
      foreach (MonoBehaviour b in Live(false)) {
        if (b.started || !Runs(b)) continue;
        b.started = true;
        Call(b, "Start");
      }
      if (Time.timeScale > 0) {
        // FixedUpdate runs exactly once per frame here, and physics steps by Time.deltaTime. Unity
        // runs FixedUpdate as many times as fixed steps fit in the elapsed time, which can be zero
        // or more.
        foreach (MonoBehaviour b in Live(true)) if (Runs(b)) Call(b, "FixedUpdate");
        foreach (Rigidbody2D body in Object.FindObjectsOfType(typeof(Rigidbody2D))) body.Step(Time.deltaTime);
      }
      // No LateUpdate is sent in this stub; Unity calls it on enabled behaviours after Update each
      // frame.
      foreach (MonoBehaviour b in Live(true)) if (Runs(b)) Call(b, "Update");
      foreach (Coroutine co in coroutines.ToList()) {
        if (coroutines.Contains(co) && co.resumeAt <= Time.time) Resume(co);
      }
      foreach (var pair in doomed.ToList()) {
        if (pair.Value <= Time.time) { doomed.Remove(pair); Object.Destroy(pair.Key); }
      }
      Input.pressed.Clear();
      inFrame = false;
      if (pendingLevel.HasValue) Load(pendingLevel.Value);
    }

    private static List<MonoBehaviour> Live(bool started) {
      return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                  .Where(b => b.enabled && (b.started || !started)).ToList();
    }

    private static bool Runs(Behaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

    internal static void LoadLevel(int index) {
      pendingLevel = index;
      if (!inFrame) Load(index);
    }

    private static void Load(int index) {
      pendingLevel = null;
      foreach (GameObject go in scene.Where(g => g.transform.parent == null).ToList()) DestroyTree(go);
      scene.Clear();
      coroutines.Clear();
      doomed.Clear();
      Application.loadedLevel = index;
      loading = true;
      try { scenes[index](); } finally { loading = false; }
      foreach (GameObject go in scene.ToList()) if (go.activeInHierarchy) Activate(go, false);
    }

    internal static void Activate(GameObject go, bool tree = true) {
      foreach (Transform t in tree ? go.transform.Descendants() : new[] { go.transform }) {
        foreach (Component c in t.gameObject.components.ToList()) {
          if (t.gameObject.activeInHierarchy) Activate(c);
        }
      }
    }

    internal static void Activate(Component c) {
      if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
      if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
    }

    internal static void Deactivate(GameObject go) {
      coroutines.RemoveAll(co => co.owner.gameObject == go);
      foreach (Component c in go.components.ToList()) {
        if (c.awoken && c is Behaviour b && b.enabled) Call(c, "OnDisable");
      }
    }

    internal static void DestroyTree(GameObject root) {
      if (root.activeInHierarchy) foreach (Transform t in root.transform.Descendants()) Deactivate(t.gameObject);
      foreach (Transform t in root.transform.Descendants().ToList()) {
        t.gameObject.destroyed = true;
        foreach (Component c in t.gameObject.components) { c.destroyed = true; if (c.awoken) Call(c, "OnDestroy"); }
        scene.Remove(t.gameObject);
      }
      root.transform.SetParentRaw(null);
    }

    internal static void DestroyLater(Object obj, float delay) {
      doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
      var co = new Coroutine { owner = owner, routine = routine };
      coroutines.Add(co);
      Resume(co);
      return co;
    }

    private static void Resume(Coroutine co) {
      if (!co.routine.MoveNext()) { coroutines.Remove(co); return; }
      // Any yielded value other than WaitForSeconds resumes on the next frame. In Unity a yielded
      // Coroutine makes the caller wait until that coroutine finishes.
      var wait = co.routine.Current as WaitForSeconds;
      co.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
    }

    internal static void Call(Component c, string name) {
      MethodInfo m = Method(c.GetType(), name);
      if (m == null || m.GetParameters().Length != 0) return;
      object result = m.Invoke(c, null);
      if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
    }

    /// <summary>The named method of a script that messages call, private and inherited ones too; the most derived one wins.</summary>
    public static MethodInfo Method(Type type, string name) {
      string key = type.FullName + ":" + name;
      if (!methods.TryGetValue(key, out MethodInfo found)) {
        for (Type t = type; t != null && found == null; t = t.BaseType) {
          found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                   .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
        }
        methods[key] = found;
      }
      return found;
    }

    internal static Type FindType(string name) {
      return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name))
                      .FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
    }
  }
}
