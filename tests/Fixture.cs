// Each test starts the game as a fresh launch: static state of the scripts and stand-ins reset, an empty
// prefs file, the example's scene built; printed lines are captured, and a logged exception fails the test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract unsafe class GameTest : IDisposable
{
    private static readonly TextWriter Console0 = Console.Out;
    private readonly string _prefs = Path.GetTempFileName();
    private readonly Capture _out = new Capture();
    protected bool ErrorsExpected;

    // Captured output; OnLine sees each printed line as it is printed.
    private sealed class Capture : StringWriter
    {
        public Action<string> OnLine;
        public override void WriteLine(string value)
        {
            base.WriteLine(value);
            OnLine?.Invoke(value);
        }
    }

    protected GameTest()
    {
        System.Environment.SetEnvironmentVariable("GAME_PREFS", _prefs);
        Console.SetOut(_out);
        Launch();
    }

    public void Dispose()
    {
        Console.SetOut(Console0);
        File.Delete(_prefs);
        if (!ErrorsExpected)
            Assert.DoesNotMatch(new Regex(@"^\w*Exception: |couldn't be|has no receiver|^no active|^no free|^unknown command| is off the screen$",
                RegexOptions.Multiline), Output);
    }

    // A launch of the app: what a new process would have (static state), the saved prefs kept.
    protected void Launch(Action setup = null)
    {
        foreach (Type type in new[] { typeof(GameController), typeof(Engine) }.SelectMany(t => t.Assembly.GetTypes()))
            ResetStatics(type);
        foreach (Type closed in typeof(GameController).Assembly.GetTypes().Select(t => t.BaseType)
                     .Where(t => t != null && t.IsConstructedGenericType).Distinct())
            ResetStatics(closed);
        setup?.Invoke();
        Scene.Build();
    }

    // Plain statics back to their initial values; static readonly collections emptied (their references may be
    // baked into compiled code, so the initializer is not rerun over them).
    private static void ResetStatics(Type type)
    {
        if (type.ContainsGenericParameters)
            return;
        RuntimeHelpers.RunClassConstructor(type.TypeHandle);
        FieldInfo[] fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
            .Where(f => !f.IsLiteral).ToArray();
        foreach (FieldInfo f in fields.Where(f => !f.IsInitOnly))
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        foreach (FieldInfo f in fields.Where(f => f.IsInitOnly))
            if (f.GetValue(null) is IEnumerable items && !(items is Array) && !(items is string))
                f.FieldType.GetMethod("Clear", Type.EmptyTypes)?.Invoke(items, null);
        // Reflection's Invoke of a type initializer that already ran does nothing: call its code directly.
        if (type.TypeInitializer != null && !fields.Any(f => f.IsInitOnly))
            ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
    }

    protected string Output => _out.ToString();
    protected string[] Lines => Output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
    protected int Count(string line) => Lines.Count(l => l == line);
    protected void ClearOutput() => _out.GetStringBuilder().Clear();
    protected Action<string> OnLine { set => _out.OnLine = value; }

    // Typed commands, one a line, as the example plays them.
    protected static void Play(params string[] lines)
    {
        foreach (string line in lines.SelectMany(l => l.Split('\n')))
            Commands.Run(line);
    }

    protected static IEnumerable<GameObject> All(string name) =>
        Engine.Objects.Where(g => g.name == name && g.activeInHierarchy);
    protected static GameObject Obj(string name) => All(name).FirstOrDefault();
    protected static bool Shown(string name) => Obj(name) != null;
    protected static string Text(string name) => Obj(name).GetComponent<TextMesh>().text;
    protected static string Sprite(string name) => Obj(name).GetComponent<SpriteRenderer>().sprite.name;
    protected static int Saved(string key) => Saving.GetValue(key);
    protected static GameObject Player => Obj("Player(Clone)");
    protected static bool InMenu => GameController.State == GameController.EState.Menu;

    // Play from the main menu through the tutorial into a run.
    protected static void StartRun() => Play("tap PlayButton", "wait 1", "tap");

    // No more taps: the character falls onto the border; back in the main menu.
    protected static void Die()
    {
        for (int i = 0; i < 600 && !InMenu; i++)
            Play("wait 0.1");
        Play("wait 0.5");
    }

    protected static void PlayGames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            StartRun();
            Die();
        }
    }

    private const float G = 9.81f * 2.5f, JumpSpeed = 10f;

    // Plays a run as a player watching the screen: taps so that the character drops through the next closed
    // ring (or, when asked, touches the next mushroom), until done() or the run ends.
    protected static void PlayUntil(Func<bool> done, bool mushrooms = false)
    {
        Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
        for (int frame = 0; frame < 9000 && !done() && !InMenu; frame++)
            Play(Tap(Player.transform.position.y, body.velocity.y, mushrooms) ? "tap" : "wait 0.0167");
    }

    private static bool Tap(float y, float vy, bool mushrooms)
    {
        Vector3? next = Engine.Objects.Where(g => g.activeInHierarchy && (mushrooms && g.name == "Mushroom" ||
                g.name == "Door" && g.GetComponent<Collider2D>().enabled))
            .Select(g => g.name == "Door" ? g.transform.parent.position : g.transform.position + Vector3.forward)
            .Where(p => p.x > (p.z > 0 ? -3f : -2.5f)).OrderBy(p => p.x).Select(p => (Vector3?)p).FirstOrDefault();
        if (next == null)
            return vy < 0 && y < 0;
        Vector3 t = next.Value;
        bool ring = t.z == 0;
        float speed = -GameController.GameplayVelocity, level = ring ? t.y - 0.1f : t.y;
        float xa = ring ? -2f : -2.1f, xb = ring ? -2.5f : -2.9f;
        if (t.x - xa > 0.9f * speed) // far: keep a little under its height
            return vy < (y < level - 2f ? 3f : 0f) && y < level - 1f;
        // near: score plans "tap at frame k" (none for k < 0) by where the fall crosses its height
        Func<int, float> score = k =>
        {
            float py = y, pv = vy, top = y;
            for (int f = 0; f < 120; f++)
            {
                if (f == k)
                    pv = JumpSpeed;
                float x = t.x - speed * f / 60f, ny = py + pv / 60f - G / 7200f;
                pv -= G / 60f;
                if (ny < -8f || ny > 8.2f)
                    return 2000;
                if (ring && x < -0.54f && x > -1.66f && Math.Abs(ny - t.y) < 0.56f) // on the rim: pass or fall
                    return (pv > 0 ? ny + pv * pv / 2 / G > t.y + 0.15f : ny > t.y + 0.1f) ? 1 : 500;
                if (py >= level && ny < level && (ring || top > level))
                    return x > xa ? x - xa : x < xb ? xb - x : -Math.Min(xa - x, x - xb);
                if (x < xb)
                    return ny > level ? 100 + ny : 1000 + (k < 0 ? 1 : k / 100f);
                py = ny;
                top = Math.Max(top, ny);
            }
            return 3000;
        };
        float best = score(-1);
        int bestK = -1;
        if (best > 0)
            for (int k = 0; k < 60; k++)
            {
                float s = score(k);
                if (s < best - 0.001f)
                {
                    best = s;
                    bestK = k;
                }
            }
        return bestK == 0;
    }
}
