// Stand-in for the Unity engine (not the real engine): objects, components, the transform
// hierarchy and the life-cycle messages that the game's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public class Object {
    private string _name;
    internal bool destroyed;

    public string name {
      get { return this is Component c ? c.gameObject.name : _name; }
      set { if (this is Component c) c.gameObject.name = value; else _name = value; }
    }

    private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
    public static bool operator ==(Object a, Object b) {
      return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public static implicit operator bool(Object o) { return !IsNull(o); }
    public override string ToString() { return name; }

    public static Object Instantiate(Object original) {
      GameObject source = original is Component c ? c.gameObject : (GameObject)original;
      var map = new Dictionary<object, object>();
      GameObject copy = Clone(source, null, map);
      copy.name = source.name + "(Clone)";
      foreach (var pair in map) {
        if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
      }
      if (copy.activeSelf) Player.Activate(copy);
      return (Object)map[original];
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
      Object copy = Instantiate(original);
      Transform t = copy is Component c ? c.transform : ((GameObject)copy).transform;
      t.position = position;
      t.rotation = rotation;
      return copy;
    }

    private static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map) {
      var go = new GameObject(source.name);
      map[source] = go;
      map[source.transform] = go.transform;
      go.tag = source.tag;
      go.layer = source.layer;
      go.active = source.activeSelf;
      go.transform.SetParentRaw(parent);
      go.transform.localPosition = source.transform.localPosition;
      go.transform.localRotation = source.transform.localRotation;
      go.transform.localScale = source.transform.localScale;
      foreach (Component c in source.components.Where(c => !(c is Transform))) {
        map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
      }
      foreach (Transform child in source.transform.children) Clone(child.gameObject, go.transform, map);
      return go;
    }

    /// <summary>
    /// Copies every instance field, private and unserialized ones too, and shares any other
    /// reference such as a list. Unity's Instantiate copies only serialized fields and leaves the
    /// rest at their initial values.
    /// </summary>
    private static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
      for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
          object v = f.GetValue(from);
          if (v is Array a && !(v is string)) {
            var arr = (Array)a.Clone();
            for (int i = 0; i < arr.Length; i++) {
              object e = arr.GetValue(i);
              if (e != null && map.ContainsKey(e)) arr.SetValue(map[e], i);
            }
            v = arr;
          } else if (v is Dictionary<string, bool> d) {
            v = new Dictionary<string, bool>(d);
          } else if (v != null && map.ContainsKey(v)) {
            v = map[v];
          }
          f.SetValue(to, v);
        }
      }
    }

    public static void Destroy(Object obj) { Destroy(obj, 0); }

    public static void Destroy(Object obj, float t) {
      if (obj == null) return;
      if (t > 0) { Player.DestroyLater(obj, t); return; }
      // Destruction here is immediate, so the object reads as null at once; Unity waits until the
      // end of the current frame. A destroyed enabled behaviour also gets no OnDisable here, which
      // Unity calls before OnDestroy.
      if (obj is GameObject go) Player.DestroyTree(go);
      else if (obj is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; if (c.awoken) Player.Call(c, "OnDestroy"); }
      else obj.destroyed = true;
    }

    public static Object[] FindObjectsOfType(Type type) {
      var found = Player.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                              .Where(c => type.IsInstanceOfType(c)).ToArray();
      Array result = Array.CreateInstance(type, found.Length);
      Array.Copy(found, result, found.Length);
      return (Object[])result;
    }
  }

  public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true;
    internal bool asset;
    public string tag = "Untagged";
    public int layer;

    public GameObject(string name) {
      this.name = name;
      Attach(new Transform());
      Player.scene.Add(this);
    }

    internal Component Attach(Component c) {
      c.gameObject = this;
      components.Add(c);
      return c;
    }

    public Transform transform { get { return (Transform)components[0]; } }
    public bool activeSelf { get { return active; } }
    public bool activeInHierarchy {
      get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    public void SetActive(bool value) {
      if (active == value) return;
      List<GameObject> tree = transform.Descendants().Select(t => t.gameObject).ToList();
      List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
      active = value;
      for (int i = 0; i < tree.Count; i++) {
        if (before[i] == tree[i].activeInHierarchy || asset || Player.loading) continue;
        if (value) Player.Activate(tree[i], false);
        else Player.Deactivate(tree[i]);
      }
    }

    public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
    public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }

    public T GetComponentInChildren<T>() where T : class {
      foreach (Transform t in transform.Descendants()) {
        T found = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : null;
        if (found != null) return found;
      }
      return null;
    }

    public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

    public Component AddComponent(string className) { return AddComponent(Player.FindType(className)); }

    private Component AddComponent(Type type) {
      Component c = Attach((Component)Activator.CreateInstance(type, true));
      if (activeInHierarchy && !asset && !Player.loading) Player.Activate(c);
      return c;
    }

    /// <summary>
    /// Only an exact name matches in this stub; Unity also accepts a path with slashes, such as
    /// parent/child.
    /// </summary>
    public static GameObject Find(string name) {
      return Player.scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    /// <summary>
    /// An undefined tag just matches nothing here, whereas Unity throws for a tag not defined in
    /// the tag manager.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) {
      return Player.scene.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public static GameObject[] FindGameObjectsWithTag(string tag) {
      return Player.scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    /// <summary>Calls the named method on every script of this object, with the argument where it takes one.</summary>
    public void SendMessage(string methodName, object value = null) {
      // A message that no script receives is ignored here; with Unity's default RequireReceiver
      // option it logs an error.
      foreach (Component c in components.ToList()) {
        MethodInfo m = Player.Method(c.GetType(), methodName);
        if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
      }
    }

    public Camera camera { get { return GetComponent<Camera>(); } }
    public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
    public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    public Renderer renderer { get { return GetComponent<Renderer>(); } }
    public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
  }

  public class Component : Object {
    internal bool awoken, started;
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
    public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
    public Camera camera { get { return gameObject.camera; } }
    public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
    public AudioSource audio { get { return gameObject.audio; } }
    public Renderer renderer { get { return gameObject.renderer; } }
    public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
  }

  public class Behaviour : Component {
    private bool _enabled = true;
    public bool enabled {
      get { return _enabled; }
      set {
        if (_enabled == value) return;
        _enabled = value;
        if (awoken && gameObject.activeInHierarchy) Player.Call(this, value ? "OnEnable" : "OnDisable");
      }
    }
  }

  public class MonoBehaviour : Behaviour {
    public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }

    public Coroutine StartCoroutine(string methodName) {
      return StartCoroutine((IEnumerator)Player.Method(GetType(), methodName).Invoke(this, null));
    }
  }

  public class YieldInstruction { }

  public sealed class Coroutine : YieldInstruction {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float resumeAt;
  }

  public sealed class WaitForSeconds : YieldInstruction {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  /// <summary>World position is the parent's world position plus the local one; rotation and scale are not inherited.</summary>
  public sealed class Transform : Component {
    internal readonly List<Transform> children = new List<Transform>();
    private Transform _parent;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Transform parent {
      get { return _parent; }
      set { Vector3 world = position; SetParentRaw(value); position = world; }
    }

    internal void SetParentRaw(Transform value) {
      if (_parent != null) _parent.children.Remove(this);
      _parent = value;
      if (value != null) value.children.Add(this);
    }

    public Vector3 position {
      get { return _parent == null ? localPosition : _parent.position + localPosition; }
      set { localPosition = _parent == null ? value : value - _parent.position; }
    }

    public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
    public int childCount { get { return children.Count; } }
    public Transform GetChild(int index) { return children[index]; }
    public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }

    internal IEnumerable<Transform> Descendants() {
      yield return this;
      foreach (Transform child in children.ToList())
        foreach (Transform t in child.Descendants()) yield return t;
    }
  }
}
