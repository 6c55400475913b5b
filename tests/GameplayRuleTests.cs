// Rules of a run: ring layout, ring triggers, scoring and record, speed, colours, landing on a rim.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives runs through the GameTest helpers and checks the rules from what the scene shows: ring
/// positions read off the transforms, the Score text, audio and speed lines in the output, and
/// saved values. PlaySpawns records ring placements by watching each ring's x jump forward.
/// ThroughRing forces a single crossing with the world paused. The speed and colour tests call the
/// controllers' OnHit directly, so they count hits without flying.
/// </summary>
public class GameplayRuleTests : GameTest
{
    /// <summary>
    /// A Score text that is not a number makes int.Parse throw, which fails the test.
    /// </summary>
    private int Score => int.Parse(Text("Score"));

    private struct Spawn
    {
        /// <summary>
        /// Mushroom is the position of the ring's child named Mushroom; it is read even when that
        /// child is inactive.
        /// </summary>
        public Vector3 At, Mushroom, Last; // Last: the rightmost other ring then
        public bool WithMushroom;
    }

    // Every ring placed while a run goes on, in order: the three laid out at launch, then each respawn.
    private static List<Spawn> PlaySpawns(int count)
    {
        // Collected once, before the run, so only rings that exist now are watched; a ring created
        // later would never be seen.
        List<GameObject> rings = Engine.Objects.Where(g => g.name == "Ring(Clone)").ToList();
        Spawn Of(GameObject ring)
        {
            GameObject mushroom = ring.transform.Cast<Transform>().First(t => t.name == "Mushroom").gameObject;
            return new Spawn
            {
                At = ring.transform.position,
                Last = rings.Where(r => r != ring).OrderBy(r => r.transform.position.x).Last().transform.position,
                WithMushroom = mushroom.activeSelf,
                Mushroom = mushroom.transform.position,
            };
        }
        // The launch rings are recorded left to right, so spawns[0..2] are the launch layout and
        // spawns[3] is the first respawn.
        var spawns = rings.OrderBy(r => r.transform.position.x).Select(Of).ToList();
        float[] xs = rings.Select(r => r.transform.position.x).ToArray();
        StartRun();
        PlayUntil(() =>
        {
            for (int i = 0; i < rings.Count; i++)
            {
                // Scrolling moves rings left, so a jump of more than one unit to the right since
                // the last frame counts as a new placement: x going 3.0, then 2.95, then 12.1 adds
                // a spawn on the last step.
                if (rings[i].transform.position.x > xs[i] + 1)
                    spawns.Add(Of(rings[i]));
                // Updated every frame, so the next comparison is made against the previous frame
                // and not against the start.
                xs[i] = rings[i].transform.position.x;
            }
            return spawns.Count >= count;
        });
        // Fails if more than count placements were seen before PlayUntil returned, which happens
        // when several rings respawn in the same frame.
        Assert.Equal(count, spawns.Count);
        return spawns;
    }

    [Fact]
    public void RingsAlternateInHeightWithinTheTeethAndKeepTheirGap()
    {
        // The teeth limits are the lower edge of the top floor sprite and the upper edge of the
        // bottom one, taken from the SpriteRenderer bounds.
        float top = Obj("FloorTop").GetComponent<SpriteRenderer>().bounds.min.y;
        float bottom = Obj("FloorBottom").GetComponent<SpriteRenderer>().bounds.max.y;
        List<Spawn> spawns = PlaySpawns(12);
        for (int i = 1; i < spawns.Count; i++)
        {
            float last = spawns[i - 1].At.y, y = spawns[i].At.y;
            // After a low ring (y < 0) the next one is at least 0.95 higher and stays 3.54 below
            // the top teeth; after a high ring it drops at least 0.95 and stays 4.22 above the
            // bottom. For example, last = -1 allows y from -0.05 to top - 3.54.
            if (last < 0)
                Assert.InRange(y, last + 0.95f, top - 3.54f);
            else
                Assert.InRange(y, bottom + 4.22f, last - 0.95f);
        }
        // The launch rings are skipped. For a respawn, the centre distance minus 3.4 must lie
        // between 4.32 and 5, with 1e-3 for float error: At.x 12.1 and Last.x 3.9 give 8.2 - 3.4 =
        // 4.8.
        foreach (Spawn s in spawns.Skip(3))
            Assert.InRange(s.At.x - s.Last.x - 3.4f, 4.32f - 1e-3f, 5f + 1e-3f);
    }

    [Fact]
    public void AMushroomSitsOnEveryThirdRingBetweenItAndThePreviousRing()
    {
        List<Spawn> spawns = PlaySpawns(10);
        // the ring placed after 3, 6, 9 others
        Assert.Equal(Enumerable.Range(0, 10).Select(n => n > 0 && n % 3 == 0), spawns.Select(s => s.WithMushroom));
        foreach (int i in new[] { 3, 6, 9 })
        {
            Vector3 ring = spawns[i].At, previous = spawns[i].Last, m = spawns[i].Mushroom;
            // The mushroom sits 35% of the way back toward the previous ring, to two decimals:
            // ring.x 10 and previous.x 2 give 10 - 8 * 0.35 = 7.2.
            Assert.Equal(ring.x - (ring.x - previous.x) * 0.35f, m.x, 2);
            // The allowed height runs from 1.33 inside the previous ring to a unit past the new
            // one, with 0.3 slack: previous.y -1 and ring.y 1.5 allow 0.03 to 2.8.
            if (previous.y < 0)
                Assert.InRange(m.y, previous.y + 1.33f - 0.3f, ring.y + 1f + 0.3f);
            else
                Assert.InRange(m.y, ring.y - 1f - 0.3f, previous.y - 1.33f + 0.3f);
        }
    }

    // The world stopped, one ring put around the character, which then moves through it on its own.
    private static void ThroughRing(int ring, float ringY, float velocityY)
    {
        MonoSingleton<GameController>.Instance.SuspendGameplay(true);
        // ElementAt follows the order of Engine.Objects, so the index picks a ring by creation
        // order and not by position.
        Engine.Objects.Where(g => g.name == "Ring(Clone)").ElementAt(ring).transform.position = new Vector3(-2.5f, ringY);
        Player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, velocityY);
        Play("wait 0.5");
    }

    [Fact]
    public void ARingCountsTwoFallingThroughThreeJumpingUpAndNothingTurningBack()
    {
        StartRun();
        float y = Player.transform.position.y;
        // With zero start velocity, gravity alone carries the character down through a ring placed
        // 1.5 below it.
        ThroughRing(0, y - 1.5f, 0);
        Assert.Equal(2, Score);
        Assert.Equal(1, Count("[Audio] play TopHit"));
        Assert.Equal(0, Count("[Audio] play BottomHit"));
        // The character is reset to y 0 before each crossing, so the ring heights below are
        // measured from a known start.
        Player.transform.position = new Vector3(-2.5f, 0);
        ThroughRing(1, 1.6f, 10);
        Assert.Equal(5, Score);
        Assert.Equal(1, Count("[Audio] play BottomHit"));
        Player.transform.position = new Vector3(-2.5f, 0);
        ThroughRing(2, 1.2f, 5.5f); // up into the ring and back down
        Assert.Equal(5, Score);
        // Only the two passes that scored played OpenDoor; the turn-back pass adds none.
        Assert.Equal(2, Count("[Audio] play OpenDoor"));
    }

    [Fact]
    public void LandingOnARimPausesTheScrollAndATapQueuesTheJumpForTheHit()
    {
        StartRun();
        Play("wait 0.3");
        float y = Player.transform.position.y;
        Transform ring = Obj("Ring(Clone)").transform;
        // The ring is put just below the character and slightly to the side, so that a slow fall
        // of 0.5 lands on the rim instead of passing through.
        ring.position = new Vector3(-0.47f, y - 0.3f);
        Player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -0.5f);
        // Steps about one 60 Hz frame at a time, at most 10 steps, and stops as soon as the state
        // leaves Gameplay.
        for (int i = 0; i < 10 && GameController.State == GameController.EState.Gameplay; i++)
            Play("wait 0.0167");
        Assert.Equal(GameController.EState.SuspendedGameplay, GameController.State);
        Assert.Contains("[Audio] play Bounce", Lines);
        float x = ring.position.x;
        ClearOutput();
        // While the scroll is paused, a tap neither moves the ring nor plays Jump straight away.
        Play("tap");
        Assert.Equal(x, ring.position.x);
        Assert.DoesNotContain("[Audio] play Jump", Lines);
        Play("wait 0.3");
        Assert.Equal(2, Score);
        // TopHit must come before Jump, which shows that the queued jump fires on the hit.
        Assert.Equal(new[] { "[Audio] play TopHit", "[Audio] play Jump" }, Lines.Where(l => l.Contains("TopHit") || l.Contains("Jump")));
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y > 0);
        // Scrolling has resumed, so the ring has moved left of where the tap left it.
        Assert.True(ring.position.x < x);
    }

    [Fact]
    public void ALowerScoreKeepsTheRecord()
    {
        StartRun();
        PlayUntil(() => Score >= 4);
        int record = Score;
        Die();
        // Dying straight after StartRun ends the second run with a lower score, so the record must
        // stay.
        StartRun();
        Assert.Equal("BEST: " + record, Text("Record"));
        Die();
        Assert.Equal(record, Saved("Record"));
        Assert.Equal("RECORD: " + record, Text("MenuRecord"));
        // MenuRecord stays enabled across the next 0.35 s, unlike the blinking new-record text of
        // Job04, and NewRecord was played only for the first run.
        Assert.True(Obj("MenuRecord").GetComponent<MeshRenderer>().enabled);
        Play("wait 0.35");
        Assert.True(Obj("MenuRecord").GetComponent<MeshRenderer>().enabled);
        Assert.Equal(1, Count("[Audio] play NewRecord"));
        Assert.Single(Lines, l => l.StartsWith("[Leaderboard]"));
    }

    [Fact]
    public void SpeedRisesEveryTwoHitsUpToItsMaximum()
    {
        StartRun();
        // Each hit is counted by calling OnHit directly. Speed changes are printed as lines
        // starting with '-', one for every two hits, which gives 15 lines.
        for (int i = 0; i < 30; i++)
            GameController.OnHit();
        float[] speeds = Lines.Where(l => l.StartsWith("-")).Select(float.Parse).ToArray();
        Assert.Equal(15, speeds.Length);
        for (int i = 0; i < 15; i++)
            Assert.Equal(System.Math.Max(-3.3f - 0.1f * i, -4.5f), speeds[i], 3);
        Transform ring = Obj("Ring(Clone)").transform;
        float x = ring.position.x;
        Play("wait 1");
        // After one second at top speed, the ring has moved 4.5 to the left, to one decimal.
        Assert.Equal(-4.5f, ring.position.x - x, 1);
    }

    [Fact]
    public void ColoursChangeOnTheFifthHitThenEveryFourthWrapAroundAndAreKept()
    {
        SpriteRenderer logo = Obj("Logo").GetComponent<SpriteRenderer>();
        var colours = new List<Color> { logo.color };
        var changes = new List<int>();
        for (int hit = 1; hit <= 25; hit++)
        {
            MonoSingleton<ColorController>.Instance.OnHit();
            // A change is recorded only when the logo colour differs from the last recorded one.
            if (!logo.color.Equals(colours.Last()))
            {
                colours.Add(logo.color);
                changes.Add(hit);
            }
        }
        // Changes come at hits 5, 9, 13, 17, 21 and 25: six changes over five colours, so
        // colours[5] equals colours[0] and the cycle has wrapped.
        Assert.Equal(new[] { 5, 9, 13, 17, 21, 25 }, changes);
        Assert.Equal(5, colours.Distinct().Count());
        Assert.Equal(colours[0], colours[5]);
        Assert.Equal(logo.color, Obj("FloorTop").GetComponent<SpriteRenderer>().color);
        // Six changes over five colours leave the saved index at 1, so a fresh Launch starts from
        // colours[1].
        Assert.Equal(1, Saved("ColorNumber"));
        Launch();
        Assert.Equal(colours[1], Obj("Logo").GetComponent<SpriteRenderer>().color);
    }
}
