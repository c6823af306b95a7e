// Stand-in for the Unity engine's modules (not the real engine): time, input, screen and cameras,
// a plain 2D physics step, drawing, animation and audio flags, PlayerPrefs, Resources, Application.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
  public static class Time {
    public static float time;
    public static float timeScale = 1;
    /// <summary>
    /// Fixed at 0.02 and read-only in this stub; Unity uses 0.02 by default but lets it be set.
    /// </summary>
    public static float fixedDeltaTime { get { return 0.02f; } }
    /// <summary>
    /// Derived from the fixed step and timeScale, e.g. 0.02 at scale 1, whereas Unity measures the
    /// real time of the last frame.
    /// </summary>
    public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
  }

  public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, LeftControl, Mouse0, Mouse1, Mouse2 }

  /// <summary>The host sets the state; a press counts as "down" in the frame that follows it.</summary>
  public static class Input {
    internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
    public static Vector3 mousePosition;
    public static bool GetKey(KeyCode key) { return held.Contains(key); }
    public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
    public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
    public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
    /// <summary>
    /// Only "Fire1" is known, mapped to mouse button 0 or left Control; any other name gives false
    /// here, while Unity throws for a button not set up in its input settings.
    /// </summary>
    public static bool GetButtonDown(string button) {
      return button == "Fire1" && (GetMouseButtonDown(0) || GetKeyDown(KeyCode.LeftControl));
    }
  }

  public static class Screen {
    /// <summary>
    /// The screen is always 1280 by 720 here, while Unity reports the actual window or display
    /// size.
    /// </summary>
    public static int width { get { return 1280; } }
    public static int height { get { return 720; } }
    public static bool showCursor = true;
  }

  /// <summary>An orthographic camera looking along +z; it sees the layers in its culling mask.</summary>
  public sealed class Camera : Behaviour {
    public float orthographicSize = 5;
    public int cullingMask = -1;
    public float aspect { get { return (float)Screen.width / Screen.height; } }
    public static Camera main {
      get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go == null ? null : go.camera; }
    }
    public Vector3 ScreenToWorldPoint(Vector3 p) {
      Vector3 c = transform.position;
      return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                         c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
    }
    internal bool Sees(Vector3 p, int layer) {
      Vector3 c = transform.position;
      return (cullingMask & (1 << layer)) != 0 && Math.Abs(p.x - c.x) <= orthographicSize * aspect && Math.Abs(p.y - c.y) <= orthographicSize;
    }
  }

  /// <summary>Moved each fixed step by gravity, its forces and drag; mass 1; no collisions.</summary>
  public sealed class Rigidbody2D : Component {
    public Vector2 velocity;
    public float angularVelocity;
    public float gravityScale = 1;
    public float drag;
    public bool isKinematic;
    private Vector2 _force;

    public Vector2 position {
      get { return transform.position; }
      set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
    }

    public void AddForce(Vector2 force) { _force += force; }

    internal void Step(float dt) {
      if (!isKinematic) {
        velocity += (new Vector2(0, -9.81f) * gravityScale + _force) * dt;
        velocity *= 1 / (1 + dt * drag);
        transform.position += (Vector3)(velocity * dt);
      }
      _force = Vector2.zero;
    }
  }

  public class Collider2D : Behaviour {
    public bool isTrigger;
    internal virtual bool Holds(Vector2 p) { return false; }
  }

  public sealed class BoxCollider2D : Collider2D {
    public Vector2 size = new Vector2(1, 1);
    internal override bool Holds(Vector2 p) {
      Vector3 c = transform.position, s = transform.localScale;
      return Math.Abs(p.x - c.x) <= size.x * Math.Abs(s.x) / 2 && Math.Abs(p.y - c.y) <= size.y * Math.Abs(s.y) / 2;
    }
  }

  public sealed class CircleCollider2D : Collider2D {
    public float radius = 0.5f;
    internal override bool Holds(Vector2 p) {
      return (p - (Vector2)transform.position).magnitude <= radius * Math.Abs(transform.localScale.x);
    }
  }

  public struct ContactPoint2D {
    public Collider2D collider;
    public Vector2 point;
  }

  /// <summary>A contact with another object, as the host reports it.</summary>
  public sealed class Collision2D {
    public Collision2D(GameObject other) {
      gameObject = other;
      contacts = new[] { new ContactPoint2D { collider = other.GetComponent<Collider2D>(), point = other.transform.position } };
    }
    public GameObject gameObject { get; private set; }
    public Transform transform { get { return gameObject.transform; } }
    public ContactPoint2D[] contacts { get; private set; }
  }

  public struct RaycastHit2D {
    public Collider2D collider;
  }

  public static class Physics2D {
    /// <summary>A point test: the first enabled collider whose box or circle holds the point.</summary>
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
      return new RaycastHit2D {
        collider = Object.FindObjectsOfType(typeof(Collider2D)).Cast<Collider2D>().FirstOrDefault(c => c.enabled && c.Holds(origin))
      };
    }
  }

  public class Renderer : Component {
    /// <summary>True while the object is active and inside an active camera's view.</summary>
    public bool isVisible {
      get {
        return gameObject.activeInHierarchy && Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>()
                                                     .Any(c => c.enabled && c.Sees(transform.position, gameObject.layer));
      }
    }
  }

  public sealed class SpriteRenderer : Renderer {
    public Sprite sprite;
    public Color color = Color.white;
  }

  public sealed class Sprite : Object {
    public Sprite(string name) { this.name = name; }
  }

  public sealed class TextMesh : Component {
    public string text;
  }

  public struct AnimatorStateInfo {
    /// <summary>No controller states exist in the stand-in.</summary>
    public bool IsName(string name) { return false; }
  }

  public sealed class Animator : Behaviour {
    internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
    public void SetBool(string name, bool value) { bools[name] = value; }
    public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
    /// <summary>The flags set, for the host's screen.</summary>
    public string Flags { get { return string.Join(" ", bools.Where(b => b.Value).Select(b => b.Key)); } }
  }

  public sealed class Animation : Behaviour { }

  public sealed class ParticleSystem : Component {
    public bool isPlaying { get; private set; }
    public void Play() { isPlaying = true; }
    public void Pause() { isPlaying = false; }
    /// <summary>
    /// An empty body: this stub holds no particles, whereas Unity's Clear removes the system's live
    /// particles.
    /// </summary>
    public void Clear() { }
  }

  /// <summary>Makes no sound: it keeps the flags, and stops playing once the clip's length has passed.</summary>
  public sealed class AudioSource : Behaviour {
    public AudioClip clip;
    public float volume = 1;
    public bool mute;
    private bool _playing;
    private float _endsAt;
    public bool isPlaying { get { return _playing && clip != null && Player.realTime < _endsAt; } }
    public void Play() { _playing = true; _endsAt = Player.realTime + (clip == null ? 0 : clip.length); }
    public void Pause() { _playing = false; }
    /// <summary>
    /// Does nothing here, while Unity creates a temporary object at the position that plays the
    /// clip and is removed once it finishes.
    /// </summary>
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
  }

  public sealed class AudioClip : Object {
    public AudioClip(string name, float length) { this.name = name; this.length = length; }
    public float length { get; private set; }
  }

  public static class AudioListener {
    public static float volume = 1;
  }

  public static class Gizmos {
    public static Color color = Color.white;
    /// <summary>What was drawn, for the host to print.</summary>
    public static readonly List<string> Drawn = new List<string>();
    public static void DrawLine(Vector3 from, Vector3 to) { Drawn.Add("line " + from + " " + to + " " + color); }
    public static void DrawRay(Vector3 from, Vector3 direction) { Drawn.Add("ray " + from + " " + direction + " " + color); }
    public static void DrawSphere(Vector3 center, float radius) { Drawn.Add("sphere " + center + " " + radius + " " + color); }
  }

  public static class Debug {
    public static void Log(object message) { Console.WriteLine(message); }
    public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    public static void LogError(object message) { Console.WriteLine("Error: " + message); }
  }

  /// <summary>Kept in memory and in a plain text file: a line a key, "key&lt;TAB&gt;value".</summary>
  public static class PlayerPrefs {
    private static Dictionary<string, string> _values;
    private static string File {
      get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
    }
    private static Dictionary<string, string> Values {
      get {
        if (_values == null) {
          _values = System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();
        }
        return _values;
      }
    }
    public static int GetInt(string key) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0; }
    public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
    public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
    public static void SetString(string key, string value) { Values[key] = value; }
    public static void DeleteAll() { Values.Clear(); }
    public static void Save() { System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value)); }
    /// <summary>Forgets what is in memory, so the file is read again, as after a restart.</summary>
    public static void Reload() { _values = null; }
  }

  public sealed class TextAsset : Object {
    public string text { get; internal set; }
  }

  /// <summary>
  /// Loads from the Resources folder beside the program: *.txt as text assets, *.prefab as prefab
  /// assets, a line an object: its path under the root ("." for the root) and its components.
  /// </summary>
  public static class Resources {
    private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

    public static T Load<T>(string path) where T : Object {
      if (typeof(T) == typeof(TextAsset)) {
        string file = Path.Combine(Root, path + ".txt");
        return System.IO.File.Exists(file) ? (T)(Object)Text(file) : null;
      }
      if (!prefabs.TryGetValue(path, out GameObject prefab) || prefab == null) {
        string file = Path.Combine(Root, path + ".prefab");
        if (!System.IO.File.Exists(file)) return null;
        prefab = prefabs[path] = Prefab(Path.GetFileNameWithoutExtension(file), System.IO.File.ReadAllLines(file));
      }
      // Every type but TextAsset is read as a prefab GameObject and cast to T, so asking for
      // another type such as AudioClip throws InvalidCastException here when the prefab file
      // exists, where Unity returns null.
      return (T)(Object)prefab;
    }

    public static T[] LoadAll<T>(string path) where T : Object {
      string dir = Path.Combine(Root, path);
      if (!Directory.Exists(dir)) return new T[0];
      // Only *.txt files are read, as TextAsset in ordinal name order; Unity loads every asset of
      // type T in the folder.
      return Directory.GetFiles(dir, "*.txt").OrderBy(f => f, StringComparer.Ordinal).Select(f => (T)(Object)Text(f)).ToArray();
    }

    private static TextAsset Text(string file) {
      return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = System.IO.File.ReadAllText(file) };
    }

    private static GameObject Prefab(string name, string[] lines) {
      GameObject root = Player.MakeAsset(new GameObject(name));
      foreach (string[] words in lines.Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length > 0)) {
        GameObject go = root;
        if (words[0] != ".") {
          foreach (string part in words[0].Split('/')) {
            Transform child = go.transform.FindChild(part);
            if (child == null) { child = Player.MakeAsset(new GameObject(part)).transform; child.parent = go.transform; }
            go = child.gameObject;
          }
        }
        foreach (string type in words.Skip(1)) go.AddComponent(type);
      }
      return root;
    }
  }

  public enum SystemLanguage {
    Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
    Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
    Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
    Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
  }

  public static class Application {
    public static int loadedLevel { get; internal set; }
    public static void LoadLevel(int index) { Player.LoadLevel(index); }

    /// <summary>The current culture's language, or Unknown where no member fits.</summary>
    public static SystemLanguage systemLanguage {
      get {
        CultureInfo culture = CultureInfo.CurrentCulture;
        while (!culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture)) culture = culture.Parent;
        return Enum.TryParse(culture.EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;
      }
    }

    /// <summary>Stands in for the web page: the script is printed and recorded.</summary>
    public static void ExternalEval(string script) {
      Console.WriteLine("ExternalEval: " + script);
      Player.Evaluated.Add(script);
    }
  }
}
