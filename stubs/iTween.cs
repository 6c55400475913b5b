// Stand-in for the iTween tweening library: a component added to the tweened GameObject that moves, scales,
// rotates it or runs a value from/to, eased, in its Update with Time.deltaTime, and sends onupdate/oncomplete
// by name through SendMessage.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds its own iTween component, so several tweens can run on one object. Update reads
/// the start values on the first frame, eases from start to target and writes only the axes that
/// were given. At the end it loops, ping-pongs or destroys itself. Stop marks all of an object's
/// tweens and destroys them.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInOutSine, easeOutBack }
    public enum LoopType { none, loop, pingPong }

    private enum Kind { Move, MoveBy, Scale, Rotate, Value }

    private Kind _kind;
    private Hashtable _args;
    private float _time, _elapsed;
    private EaseType _ease;
    private LoopType _loop;
    private bool _local, _begun, _stopped, _forward = true;
    private bool[] _axes = new bool[3]; // which axes the tween writes
    private Vector3 _from, _to;         // for Value only x is used

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[(string)args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween._stopped = true;
            Destroy(tween);
        }
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween._kind = kind;
        tween._args = args;
        // Unlike iTween, this stub never reads the delay, speed or oncompleteparams keys, so a
        // tween starts on its next Update and every callback except Value's onupdate gets no
        // argument.
        tween._time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween._local = args.Contains("islocal") && (bool)args["islocal"];
        // Without easetype this stub eases linearly, while iTween's default is easeOutExpo.
        tween._ease = args.Contains("easetype") ? Parse<EaseType>(args["easetype"]) : EaseType.linear;
        tween._loop = args.Contains("looptype") ? Parse<LoopType>(args["looptype"]) : LoopType.none;
    }

    private static T Parse<T>(object value) where T : struct
    {
        return value is string name ? Enum.Parse<T>(name, true) : (T)value;
    }

    // Start values are read when the tween begins (its first Update), as the object is then.
    private void Begin()
    {
        _begun = true;
        if (_kind == Kind.Value)
        {
            _from = new Vector3(Convert.ToSingle(_args["from"]), 0f, 0f);
            _to = new Vector3(Convert.ToSingle(_args["to"]), 0f, 0f);
            return;
        }
        _from = Read();
        string whole = _kind == Kind.Scale ? "scale" : "position";
        if (_args.Contains(whole))
        {
            _to = (Vector3)_args[whole];
            _axes = new[] { true, true, true };
        }
        else
        {
            _to = _kind == Kind.MoveBy ? _from : Vector3.zero;
            string[] names = { "x", "y", "z" };
            for (int i = 0; i < 3; i++)
            {
                _axes[i] = _args.Contains(names[i]);
                float given = _axes[i] ? Convert.ToSingle(_args[names[i]]) : 0f;
                _to[i] = _kind == Kind.MoveBy ? _from[i] + given : _axes[i] ? given : _from[i];
            }
        }
        if (_kind == Kind.Rotate)
            for (int i = 0; i < 3; i++)
            {
                // turn the short way round
                float turn = (_to[i] - _from[i]) % 360f;
                _to[i] = _from[i] + (turn > 180f ? turn - 360f : turn < -180f ? turn + 360f : turn);
            }
    }

    private Vector3 Read()
    {
        switch (_kind)
        {
            case Kind.Scale: return transform.localScale;
            case Kind.Rotate: return _local ? transform.localEulerAngles : transform.eulerAngles;
            default: return _local ? transform.localPosition : transform.position;
        }
    }

    private void Write(Vector3 value)
    {
        Vector3 now = Read();
        for (int i = 0; i < 3; i++)
            if (_axes[i]) now[i] = value[i];
        switch (_kind)
        {
            case Kind.Scale: transform.localScale = now; break;
            case Kind.Rotate:
                if (_local) transform.localRotation = Quaternion.Euler(now);
                else transform.rotation = Quaternion.Euler(now);
                break;
            default:
                if (_local) transform.localPosition = now;
                else transform.position = now;
                break;
        }
    }

    private void Update()
    {
        if (_stopped) return;
        _elapsed += Time.deltaTime;
        if (!_begun) Begin();

        float p = _time > 0f ? Math.Min(_elapsed / _time, 1f) : 1f;
        if (!_forward) p = 1f - p;
        Vector3 value = p >= 1f ? _to : p <= 0f ? _from : _from + (_to - _from) * Ease(_ease, p);
        if (_kind == Kind.Value)
            Send("onupdate", value.x);
        else
        {
            Write(value);
            Send("onupdate", null);
        }

        if (_elapsed < _time) return;
        Send("oncomplete", null);
        if (_stopped) return;
        if (_loop == LoopType.none)
        {
            _stopped = true;
            Destroy(this);
            return;
        }
        _elapsed -= _time;
        if (_loop == LoopType.pingPong) _forward = !_forward;
    }

    private void Send(string key, object param)
    {
        if (!_args.Contains(key)) return;
        GameObject target = _args[key + "target"] as GameObject ?? gameObject;
        if (param == null) target.SendMessage((string)_args[key], SendMessageOptions.DontRequireReceiver);
        else target.SendMessage((string)_args[key], param, SendMessageOptions.DontRequireReceiver);
    }

    private static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return t * (2f - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeInOutSine: return (1f - (float)Math.Cos(Math.PI * t)) / 2f;
            case EaseType.easeOutBack:
                const float s = 1.70158f;
                float u = t - 1f;
                return 1f + u * u * ((s + 1f) * u + s);
            default: return t;
        }
    }
}
