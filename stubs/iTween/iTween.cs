// Stand-in for the iTween plug-in (not the real plug-in): a behaviour added to the target that
// moves its scale, position, rotation or colour over scaled time, after a delay, once, in a loop
// or back and forth. Easing is linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
  public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutElastic, punch }

  private string _kind;
  private Hashtable _args;
  private float _time = 1, _delay, _elapsed;
  private bool _begun, _forward = true;
  private Vector3 _from, _to;
  private Color _fromColor, _toColor;
  private Quaternion _startRotation;

  public static Hashtable Hash(params object[] args) {
    var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
    for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
    return hash;
  }

  public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
  public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "position", args); }
  public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
  public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", args); }

  /// <summary>Sets the given colour at once and tweens back to the colour the target had.</summary>
  public static void ColorFrom(GameObject target, Hashtable args) {
    SpriteRenderer sprite = target.GetComponent<SpriteRenderer>();
    Color original = sprite.color;
    sprite.color = (Color)args["color"];
    args["color"] = original;
    Launch(target, "color", args);
  }

  /// <summary>Shakes the scale by the amount, then settles back to the scale it started from.</summary>
  public static void PunchScale(GameObject target, Vector3 amount, float time) {
    Launch(target, "punch", Hash("amount", amount, "time", time));
  }

  private static void Launch(GameObject target, string kind, Hashtable args) {
    Vector3 start = target.transform.localScale;
    foreach (iTween old in target.GetComponents<iTween>()) {
      if (old._kind != kind) continue;
      if (kind == "punch" && old._begun) start = old._from;
      Destroy(old);
    }
    iTween tween = target.AddComponent<iTween>();
    tween._kind = kind;
    tween._args = args;
    tween._from = start;
    if (args.ContainsKey("time")) tween._time = Convert.ToSingle(args["time"]);
    if (args.ContainsKey("delay")) tween._delay = Convert.ToSingle(args["delay"]);
  }

  /// <summary>
  /// Only time, delay, looptype and the target value are read. easetype, oncomplete and
  /// ignoretimescale, which the iTween plug-in honours, have no effect in this stub.
  /// </summary>
  void Update() {
    _elapsed += Time.deltaTime;
    if (_elapsed < _delay) return;
    if (!_begun) Begin();
    float t = Math.Min(1, (_elapsed - _delay) / _time);
    Apply(_forward ? t : 1 - t);
    if (t < 1) return;
    string loop = _args.ContainsKey("looptype") ? _args["looptype"].ToString().ToLowerInvariant() : "none";
    if (loop == "none") { Destroy(this); return; }
    if (loop == "pingpong") _forward = !_forward;
    _elapsed = _delay;
  }

  private void Begin() {
    _begun = true;
    switch (_kind) {
      case "scale": _from = transform.localScale; _to = (Vector3)_args["scale"]; break;
      case "position": _from = transform.position; _to = (Vector3)_args["position"]; break;
      case "rotate": _startRotation = transform.localRotation; _to = (Vector3)_args["amount"] * 360; break;
      case "punch": _to = (Vector3)_args["amount"]; break;
      case "color": _fromColor = GetComponent<SpriteRenderer>().color; _toColor = (Color)_args["color"]; break;
    }
  }

  private void Apply(float t) {
    switch (_kind) {
      case "scale": transform.localScale = Vector3.Lerp(_from, _to, t); break;
      case "position": transform.position = Vector3.Lerp(_from, _to, t); break;
      case "rotate": transform.localRotation = _startRotation * Quaternion.Euler(_to * t); break;
      case "punch": transform.localScale = _from + _to * (float)(Math.Sin(t * Math.PI * 6) * (1 - t)); break;
      case "color": GetComponent<SpriteRenderer>().color = Color.Lerp(_fromColor, _toColor, t); break;
    }
  }
}
