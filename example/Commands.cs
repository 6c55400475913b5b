// Plays typed commands as a touch screen and keyboard would (tap [NAME], press NAME, release NAME,
// swipe DX, key A|S|Escape, wait SECONDS, show, answer N) and prints the screen for `show`.
using System;
using System.Globalization;
using UnityEngine;

public static class Commands
{
    /// <summary>
    /// Invariant culture, so numbers in commands parse with a dot and `show` prints them with a dot
    /// whatever the machine's locale is.
    /// </summary>
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Screen point currently held down, or null when nothing is pressed. Pointer keeps it in step
    /// with what Engine was last sent, and `release` reads it to skip a needless move.
    /// </summary>
    private static Vector2? _pointer;

    /// <summary>
    /// Cleared when Scene.Build runs, so a press from the previous scene is not treated as still
    /// held.
    /// </summary>
    internal static void Reset() => _pointer = null;

    public static void Run(string line)
    {
        // Null separators split on any whitespace and empty entries are dropped, so "  tap
        // PlayButton " gives ["tap", "PlayButton"]. Words after the argument are ignored.
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string arg = words.Length > 1 ? words[1] : null;
        float number;
        Vector2? at;
        // Every case that accepts the line returns. A missing or unparsable argument breaks out to
        // the unknown-command message instead.
        switch (words[0])
        {
            case "tap":
                // With no name the tap goes to empty background. It is then a press and a release
                // on the same point, one frame each.
                at = arg == null ? FreeBackground() : Find(arg);
                if (at != null)
                {
                    Pointer(at);
                    Pointer(null);
                }
                return;
            case "press":
                at = Find(arg);
                if (at != null)
                    Pointer(at);
                return;
            case "release":
                // With a name, the pointer first moves onto that object unless it is already held
                // exactly there, so `press X` then `release X` sends one down and one up. With no
                // name it simply lifts wherever it is.
                if (arg != null)
                {
                    at = Find(arg);
                    if (at == null)
                        return;
                    if (_pointer == null || _pointer.Value.x != at.Value.x || _pointer.Value.y != at.Value.y)
                        Pointer(at);
                }
                Pointer(null);
                return;
            case "swipe":
                if (!float.TryParse(arg, NumberStyles.Float, Inv, out number))
                    break;
                // Starts at the screen centre and moves right by DX in five equal steps, one frame
                // each. "swipe 300" sends x offsets 0, 60, 120, 180, 240 and 300, then releases; a
                // negative DX goes left.
                Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
                for (int i = 0; i <= 5; i++)
                    Pointer(start + Vector2.right * (number * i / 5f));
                Pointer(null);
                return;
            case "key":
                KeyCode key;
                // Case-insensitive, so "key escape" matches KeyCode.Escape. The following frame
                // lets the game read the key.
                if (!Enum.TryParse(arg, true, out key))
                    break;
                Engine.Key(key);
                Engine.Frame();
                return;
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, Inv, out number))
                    break;
                Engine.Wait(number);
                return;
            case "show":
                Show();
                return;
            case "answer":
                int button;
                if (!int.TryParse(arg, out button))
                    break;
                // The parsed number is passed on as the button the store review prompt was
                // answered with.
                EasyMobile.StoreReview.Answer(button);
                return;
        }
        // Reached by an unknown verb or by any break above.
        Console.WriteLine("unknown command: " + line.Trim());
    }

    // The pointer held at a screen point (or released), then one frame.
    private static void Pointer(Vector2? at)
    {
        // Recorded before Engine is told, so _pointer always matches the last state that was sent.
        _pointer = at;
        Engine.Pointer(at);
        Engine.Frame();
    }

    // Screen point of the named active object's collider centre; one that lies off the screen
    // cannot be touched.
    private static Vector2? Find(string name)
    {
        // Objects are scanned in Engine order and the first active match that lies on the screen
        // wins. offScreen only decides which message is printed when none qualifies.
        bool offScreen = false;
        foreach (GameObject go in Engine.Objects)
            if (go != null && go.name == name && Active(go))
            {
                Collider2D collider = go.GetComponent<Collider2D>();
                // The collider's centre is preferred because that is what input hits.
                // WorldToScreenPoint gives pixels from the bottom-left corner, and the edges count
                // as on the screen.
                Vector2 point = Camera.main.WorldToScreenPoint(collider != null ? collider.bounds.center : go.transform.position);
                if (point.x >= 0f && point.x <= Screen.width && point.y >= 0f && point.y <= Screen.height)
                    return point;
                offScreen = true;
            }
        Console.WriteLine(offScreen ? name + " is off the screen" : "no active object named " + name);
        return null;
    }

    // A screen point where the topmost UI collider is the background, from the middle outwards.
    private static Vector2? FreeBackground()
    {
        // The probe starts at the middle and works outwards: rows in the outer loop, columns in
        // the inner one, 45 points in all. On a 1080x1920 screen the first probe is (540, 960) and
        // the next is (324, 960).
        float[] xs = { 0.5f, 0.3f, 0.7f, 0.15f, 0.85f };
        float[] ys = { 0.5f, 0.6f, 0.4f, 0.7f, 0.3f, 0.8f, 0.2f, 0.9f, 0.1f };
        foreach (float y in ys)
            foreach (float x in xs)
            {
                Vector2 point = new Vector2(x * Screen.width, y * Screen.height);
                // The mask 1 << 5 keeps only colliders on layer 5, the layer Scene gives UI
                // objects, so gameplay colliders do not count.
                Collider2D hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(point), 1 << 5);
                // A point is free only when the collider found there carries Background. A button
                // over it makes the search move on.
                if (hit != null && hit.GetComponent<Background>() != null)
                    return point;
            }
        Console.WriteLine("no free background to tap");
        return null;
    }

    private static bool Active(GameObject go)
    {
        // Walks up to the root checking activeSelf, so an object under an inactive parent counts
        // as inactive even when its own flag is set.
        for (Transform t = go.transform; t != null; t = t.parent)
            if (!t.gameObject.activeSelf)
                return false;
        return true;
    }

    // Each active object with an enabled renderer: name, position, text or sprite (size, tint), then
    // the labels OnGUI drew in the last frame.
    private static void Show()
    {
        Camera camera = Camera.main;
        // Half extents of the orthographic view in world units: halfH is orthographicSize and
        // halfW scales it by the aspect ratio. Size 9.6 at 1080x1920 gives halfW 5.4.
        float halfH = camera.orthographicSize, halfW = halfH * Screen.width / Screen.height;
        Console.WriteLine("-- screen --");
        Vector3 view = camera.transform.position;
        // The camera line is printed only when the camera has moved off the origin, and positions
        // below stay in world units.
        if (view.x != 0f || view.y != 0f)
            Console.WriteLine(string.Format(Inv, "  camera ({0:0.##}, {1:0.##})", view.x, view.y));
        foreach (GameObject go in Engine.Objects)
        {
            if (go == null || !Active(go))
                continue;
            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer == null || !renderer.enabled)
                continue;
            Vector3 p = go.transform.position;
            TextMesh text = go.GetComponent<TextMesh>();
            SpriteRenderer sprite = renderer as SpriteRenderer;
            string what = "";
            Vector3 size = Vector3.zero;
            // Text is quoted with newlines escaped, so each object stays on one line. size stays
            // zero, so only the position decides whether text is on screen.
            if (text != null)
                what = "\"" + (text.text ?? "").Replace("\n", "\\n") + "\"";
            else if (sprite != null)
            {
                size = sprite.bounds.size;
                Color c = sprite.color;
                what = string.Format(Inv, "{0} {1:0.##}x{2:0.##}", sprite.sprite != null ? sprite.sprite.name : "-", size.x, size.y);
                // The tint is printed only when some channel is below 1, so plain white sprites
                // show no rgba.
                if (c.r < 1f || c.g < 1f || c.b < 1f || c.a < 1f)
                    what += string.Format(Inv, " rgba({0:0.##},{1:0.##},{2:0.##},{3:0.##})", c.r, c.g, c.b, c.a);
            }
            // An object counts as visible when its box overlaps the view. With the camera at 0 and
            // halfW 5.4, a sprite 2 units wide at x 6 gives 6 - 1 = 5 < 5.4, so it is on screen.
            bool onScreen = Mathf.Abs(p.x - view.x) - size.x / 2 < halfW && Mathf.Abs(p.y - view.y) - size.y / 2 < halfH;
            Console.WriteLine(string.Format(Inv, "  {0} ({1:0.##}, {2:0.##}) {3}{4}", go.name, p.x, p.y, what,
                onScreen ? "" : " off-screen"));
        }
        // These are the labels OnGUI drew in the last frame, so they reflect the state before this
        // `show`.
        foreach (string label in Engine.Labels)
            Console.WriteLine("  label \"" + label + "\"");
    }
}
