// Stand-in for the iTween tweening library (with the project's linear "Liner" variants): the eight static calls src makes.
// Each call adds an iTween component to the target; it moves the value over the frame clock in Update and removes itself
// at the end with the final value exact. A new tween of the same property on the same object replaces the old one.
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, LocalMove, Scale, Rotate, Shake }

    Kind kind;
    /// <summary>The static call that made this tween ("MoveTo", "LinerScaleTo", ...).</summary>
    public string method;
    public bool linear;
    public float time;
    public Vector3 to;
    float elapsed;
    bool begun, stopped;
    Vector3 from, end;
    Quaternion fromRotation;

    public static void MoveTo(GameObject target, Vector3 position, float time) => Launch(target, "MoveTo", Kind.Move, false, position, time);
    public static void LocalMoveTo(GameObject target, Vector3 position, float time) => Launch(target, "LocalMoveTo", Kind.LocalMove, false, position, time);
    public static void LinerMoveTo(GameObject target, Vector3 position, float time) => Launch(target, "LinerMoveTo", Kind.Move, true, position, time);
    public static void LinerLocalMoveTo(GameObject target, Vector3 position, float time) => Launch(target, "LinerLocalMoveTo", Kind.LocalMove, true, position, time);
    public static void ScaleTo(GameObject target, Vector3 scale, float time) => Launch(target, "ScaleTo", Kind.Scale, false, scale, time);
    public static void LinerScaleTo(GameObject target, Vector3 scale, float time) => Launch(target, "LinerScaleTo", Kind.Scale, true, scale, time);
    /// <summary>Turns to these world euler angles, each axis the short way round.</summary>
    public static void RotateTo(GameObject target, Vector3 rotation, float time) => Launch(target, "RotateTo", Kind.Rotate, false, rotation, time);
    /// <summary>Shakes the local rotation by up to amount degrees per axis, dying away, then returns to the start.</summary>
    public static void ShakeRotation(GameObject target, Vector3 amount, float time) => Launch(target, "ShakeRotation", Kind.Shake, true, amount, time);

    static int Property(Kind k) => k == Kind.Move || k == Kind.LocalMove ? 0 : k == Kind.Scale ? 1 : 2;

    static void Launch(GameObject target, string method, Kind kind, bool linear, Vector3 value, float time)
    {
        if (target == null) return;
        foreach (iTween old in target.GetComponents<iTween>())
            if (!old.stopped && Property(old.kind) == Property(kind)) old.Finish(false);
        iTween t = target.AddComponent<iTween>();
        t.method = method;
        t.kind = kind;
        t.linear = linear;
        t.to = value;
        t.time = time;
    }

    void Update()
    {
        if (stopped) return;
        if (!begun) Begin();
        elapsed += Time.deltaTime;
        float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        if (p >= 1f) { Finish(true); return; }
        Apply(linear ? p : 1f - Mathf.Pow(2f, -10f * p));   // ease-out (exponential)
    }

    void Begin()
    {
        begun = true;
        end = to;
        switch (kind)
        {
            case Kind.Move: from = transform.position; break;
            case Kind.LocalMove: from = transform.localPosition; break;
            case Kind.Scale: from = transform.localScale; break;
            case Kind.Rotate:
                from = transform.rotation.eulerAngles;
                end = new Vector3(from.x + Delta(from.x, to.x), from.y + Delta(from.y, to.y), from.z + Delta(from.z, to.z));
                break;
            case Kind.Shake: fromRotation = transform.localRotation; break;
        }
    }

    static float Delta(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    void Apply(float e)
    {
        Vector3 v = kind == Kind.Shake ? Vector3.zero : Vector3.Lerp(from, end, e);
        switch (kind)
        {
            case Kind.Move: transform.position = v; break;
            case Kind.LocalMove: transform.localPosition = v; break;
            case Kind.Scale: transform.localScale = v; break;
            case Kind.Rotate: transform.rotation = Quaternion.Euler(v); break;
            case Kind.Shake:
                float left = 1f - e;
                var shake = new Vector3(to.x * Random.Range(-1f, 1f) * left, to.y * Random.Range(-1f, 1f) * left, to.z * Random.Range(-1f, 1f) * left);
                transform.localRotation = fromRotation * Quaternion.Euler(shake);
                break;
        }
    }

    // Ends the tween: completed ones land exactly on the target (a shake back at its start); replaced ones stay where they are.
    void Finish(bool completed)
    {
        if (completed)
        {
            if (!begun) Begin();
            switch (kind)
            {
                case Kind.Move: transform.position = to; break;
                case Kind.LocalMove: transform.localPosition = to; break;
                case Kind.Scale: transform.localScale = to; break;
                case Kind.Rotate: transform.rotation = Quaternion.Euler(to); break;
                case Kind.Shake: transform.localRotation = fromRotation; break;
            }
        }
        stopped = true;
        Destroy(this);
    }
}
