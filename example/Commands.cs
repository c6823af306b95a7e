using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The typed commands: wait S, down K, up K, mouse X Y, send NAME MESSAGE [ARG], set NAME FIELD VALUE, load N, show.
/// </summary>
public static class Commands {
  private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

  /// <summary>Runs one command line and returns what it prints.</summary>
  public static string Run(string line) {
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) return "";
    switch (w[0]) {
      case "wait": Player.Run(float.Parse(w[1], Invariant)); return "";
      case "down": Player.Press(Key(w[1])); return "";
      case "up": Player.Release(Key(w[1])); return "";
      case "mouse": Player.MoveMouse(float.Parse(w[1], Invariant), float.Parse(w[2], Invariant)); return "";
      case "load": Application.LoadLevel(int.Parse(w[1])); return "";
      case "show": return Show();
      case "send": return Send(w[1], w[2], w.Length > 3 ? w[3] : null);
      case "set": return Set(w[1], w[2], w[3]);
    }
    return "unknown command: " + w[0] + "\n";
  }

  private static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name); }

  /// <summary>Delivers a message as the engine would: a contact's Collision2D or Collider2D, or a converted value.</summary>
  private static string Send(string name, string message, string arg) {
    GameObject target = GameObject.Find(name);
    if (target == null) return "no active object " + name + "\n";
    object value = null;
    if (arg != null) {
      MethodInfo method = target.GetComponents<MonoBehaviour>().Select(b => Player.Method(b.GetType(), message)).FirstOrDefault(m => m != null);
      Type type = method == null ? null : method.GetParameters().Select(p => p.ParameterType).FirstOrDefault();
      GameObject other = GameObject.Find(arg);
      bool named = type == typeof(Collision2D) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
      if (named && other == null) return "no active object " + arg + "\n";
      if (type == typeof(Collision2D)) value = new Collision2D(other);
      else if (type == typeof(Collider2D)) value = other.GetComponent<Collider2D>();
      else if (type == typeof(Transform)) value = other.transform;
      else if (type == typeof(GameObject)) value = other;
      else value = Convert.ChangeType(arg, type ?? typeof(string), Invariant);
    }
    target.SendMessage(message, value);
    return "";
  }

  /// <summary>Does the inspector's part: turns an object of the scene, active or not, on or off, or sets a member of one of its components.</summary>
  private static string Set(string name, string field, string value) {
    GameObject target = Player.AllObjects.FirstOrDefault(g => g.name == name);
    if (target == null) return "no object " + name + "\n";
    if (field == "active") {
      target.SetActive(bool.Parse(value));
      return "";
    }
    string[] parts = field.Split('.');
    Component component = parts.Length < 2 ? null : target.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[0]);
    if (component == null) return "no component " + parts[0] + " on " + name + "\n";
    MemberInfo member = component.GetType().GetMember(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                 .FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
    if (member == null) return "no member " + parts[1] + " on " + parts[0] + "\n";
    if (member is FieldInfo f) f.SetValue(component, Convert.ChangeType(value, f.FieldType, Invariant));
    else ((PropertyInfo)member).SetValue(component, Convert.ChangeType(value, ((PropertyInfo)member).PropertyType, Invariant));
    return "";
  }

  /// <summary>The text screen: each active object with its position, text, sprite and animator flags, then the gizmos.</summary>
  public static string Show() {
    var screen = new StringBuilder();
    foreach (GameObject go in Player.Objects) {
      screen.Append(go.name).Append(' ').Append(go.transform.position);
      TextMesh text = go.GetComponent<TextMesh>();
      SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
      Animator animator = go.GetComponent<Animator>();
      if (text != null) screen.Append(" text=\"").Append(text.text).Append('"');
      if (sprite != null && sprite.sprite != null) screen.Append(" sprite=").Append(sprite.sprite.name);
      if (animator != null && animator.Flags.Length > 0) screen.Append(" animator=[").Append(animator.Flags).Append(']');
      screen.AppendLine();
    }
    foreach (string gizmo in Gizmos.Drawn) screen.Append("gizmo ").AppendLine(gizmo);
    Gizmos.Drawn.Clear();
    return screen.ToString();
  }
}
