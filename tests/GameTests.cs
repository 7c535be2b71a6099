/*
 * xUnit tests that drive Game.Start and Game.Command as a player would, then inspect scene objects
 * found by tag. PlayerLoop.objects, Input, GlobalStorage and Application.quitCalled are static, so
 * state set by one test is visible in the next, and each test begins with Game.Start to rebuild
 * intro. Play prepares maingame so that outcomes depend only on what a test sets. Frame counts are
 * in 0.02 s steps.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    static GameObject Find(string tag) => GameObject.FindWithTag(tag);
    static float Volume() => Find("MainCamera").GetComponent<AudioSource>().volume;
    /// <summary>
    /// Only scene objects are searched, so the emitter template kept out of the scene is never
    /// counted.
    /// </summary>
    static GameObject[] Emitters() => PlayerLoop.objects.Where(o => o.GetComponent<hopeEmitter>() != null).ToArray();

    static void Place(person p, Vector3 position)
    {
        p.transform.position = position;
        // Clearing the velocity keeps the physics step from carrying the person away from the
        // chosen spot.
        p.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
    }

    // Starts maingame with every person red and none moving or spreading hope at random, then waits for them to land.
    static person[] Play()
    {
        Game.Start();
        Game.Command("play");
        var people = GameObject.FindGameObjectsWithTag("Person").Select(p => p.GetComponent<person>()).ToArray();
        foreach (var p in people) {
            p.useRandomValues = false;
            p.hope = 0;
        }
        // 150 frames, or 3 simulated seconds, for the spawned people to settle.
        Game.Command("wait 150");
        return people;
    }

    [Fact]
    public void IntroShowsStoredSettingsAndStopsPeople()
    {
        // All three values are set to true first, so the assertions show that intro reads Music
        // and Effects and sets DoPeopleCalculations to false.
        GlobalStorage.Music = GlobalStorage.Effects = GlobalStorage.DoPeopleCalculations = true;
        Game.Start();
        Assert.True(Find("MusicToggle").GetComponent<Toggle>().isOn);
        Assert.True(Find("EffectsToggle").GetComponent<Toggle>().isOn);
        Assert.False(GlobalStorage.DoPeopleCalculations);
    }

    [Fact]
    public void MusicOffMutesEveryCameraAndEffectsOffIsKept()
    {
        GlobalStorage.Effects = true;
        Game.Start();
        Game.Command("music on");
        Assert.Equal(1, Volume());
        Game.Command("music off");
        Game.Command("effects off");
        Assert.Equal(0, Volume());
        // maingame builds a new camera, so its volume of 0 has to come from the stored setting.
        Game.Command("play");
        Assert.Equal(0, Volume());
        Assert.Contains("music toggle off, effects toggle off", Game.Command("menu"));
    }

    [Fact]
    public void PlayOpensMaingameMenuReturnsToIntroAndQuitEnds()
    {
        Game.Start();
        Assert.StartsWith("maingame:", Game.Command("play"));
        Assert.True(GlobalStorage.DoPeopleCalculations);
        Assert.StartsWith("intro:", Game.Command("menu"));
        Game.Command("quit");
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void PeopleSpawnAtSpawnDistance()
    {
        Game.Start();
        Game.Command("play");
        var people = GameObject.FindGameObjectsWithTag("Person");
        Assert.Equal(Find("GameController").GetComponent<spawnPeople>().spawnCount, people.Length);
        // spawnDistance is 6, so every person starts 6 from the origin, within 0.1.
        Assert.All(people, p => Assert.Equal(6, p.transform.position.magnitude, 0.1));
    }

    [Fact]
    public void PeopleRestOnThePlanetFacingIt()
    {
        foreach (var p in Play()) {
            // 3.2 is the planet radius of 3 plus the body radius of 0.2.
            Assert.Equal(3.2, p.transform.position.magnitude, 0.05);
            // A dot product near −1 means forward points back along the outward direction, toward
            // the centre.
            Assert.True(Vector3.Dot(p.transform.forward, p.transform.position.normalized) < -0.99f);
        }
    }

    [Fact]
    public void ArrowsAndSwipeTurnTheRigAndGretaFollowsTheCamera()
    {
        Play();
        var camera = Find("MainCamera").transform;
        // Horizontal is held at 1 for 45 frames, then one swipe frame follows; together they must
        // turn the camera from (0, 0, −4.5) to (−4.5, 0, 0), a quarter turn about the vertical.
        Game.Command("right 45");
        Game.Command("swipe 450 0");
        Assert.Equal(-4.5, camera.position.x, 0.05);
        Assert.Equal(0, camera.position.z, 0.05);
        // 400 frames, or 8 s, for Greta to come within 0.3 of the camera.
        Game.Command("wait 400");
        Assert.True(Vector3.Distance(Find("Player").transform.position, camera.position) < 0.3f);
    }

    [Fact]
    public void JumpOrTapEmitsHopeOnceInAWhileAndFivefoldAtTheBooster()
    {
        Play();
        Game.Command("jump");
        // A tap straight after a jump must not add a second emitter.
        Game.Command("tap");
        Assert.Single(Emitters());
        Assert.Equal(1, Emitters()[0].transform.localScale.x);
        Assert.Equal(Find("Player").transform.position, Emitters()[0].transform.position);
        // After 40 frames, or 0.8 s, a tap adds a second emitter.
        Game.Command("wait 40");
        Game.Command("tap");
        Assert.Equal(2, Emitters().Length);
        Game.Command("down 90");
        // After 300 frames both earlier emitters must be gone, so Single sees only the one emitted
        // at the booster.
        Game.Command("wait 300");
        Game.Command("jump");
        Game.Command("wait");
        Assert.Equal(5, Emitters().Single().transform.localScale.x);
    }

    [Fact]
    public void HopeReachesPeopleInsideTheEmitterOnce()
    {
        var people = Play();
        var inside = people[0];
        var outside = people[1];
        var eager = people[2];
        Place(inside, new Vector3(0, 0, -3.2f));
        Place(eager, new Vector3(0, 0, -3.2f));
        // Placed on the far side of the planet, out of reach of the radius-2 trigger around the
        // emitter.
        Place(outside, new Vector3(0, 0, 3.2f));
        inside.incentive = 0.5f;
        eager.incentive = 1.05f;
        Game.Command("jump");
        Game.Command("wait 5");
        Assert.Equal(1, inside.hope);
        // With hope 1, incentive rises by 0.1, from 0.5 to 0.6, while incentive that is already
        // above 1 stays the same.
        Assert.Equal(0.6f, inside.incentive);
        Assert.Equal(1.05f, eager.incentive);
        Assert.Equal(0, outside.hope);
        Assert.Equal(1, Find("Player").GetComponent<person>().incentive);
        Game.Command("wait 50");
        // 55 frames, or 1.1 s, after the jump the emitter must have been destroyed.
        Assert.Empty(Emitters());
    }

    [Fact]
    public void ScoreColoursPeopleAndBlueFollowTheNearestLeader()
    {
        var people = Play();
        var follower = people[0];
        var leader = people[1];
        Place(follower, new Vector3(3.2f, 0, 0));
        Place(leader, new Vector3(0, 0, 3.2f));
        follower.ability = follower.hope = leader.ability = leader.incentive = leader.hope = 1;
        follower.incentive = 0.5f;
        Game.Command("wait");
        // Segment 1 is blue and segment 2 is green, as in Game's status line.
        Assert.Equal(1, follower.getSegment());
        Assert.Equal(follower.blue, follower.GetComponent<MeshRenderer>().material);
        Assert.Equal(follower.ding, follower.GetComponent<AudioSource>().clip);
        Assert.Equal(2, leader.getSegment());
        Assert.Equal(leader.aha, leader.GetComponent<AudioSource>().clip);
        Assert.True(leader.GetComponent<AudioSource>().isPlaying);
        float before = Vector3.Distance(follower.transform.position, leader.transform.position);
        Game.Command("wait 100");
        // Over 100 frames the follower must close in on the leader by more than 0.01.
        Assert.True(Vector3.Distance(follower.transform.position, leader.transform.position) < before - 0.01f);
        follower.hope = 0.1f;
        Game.Command("wait");
        Assert.Equal(follower.red, follower.GetComponent<MeshRenderer>().material);
    }

    [Fact]
    public void ClockWarnsAtSevenSecondsAndEndsBadly()
    {
        Play();
        var state = Find("GameController").GetComponent<gameState>();
        // The warning must still be off after the 2490 frames and turn on within the next 10
        // frames, or 0.2 s.
        Game.Command("wait 2490");
        Assert.False(Find("Planet").GetComponent<AudioSource>().isPlaying);
        // The bar's x scale is the remaining share of the total time, compared exactly.
        Assert.Equal(state.timeLeft / state.timeTotal, Find("timeLeft").GetComponent<RectTransform>().localScale.x);
        Game.Command("wait 10");
        Assert.True(Find("Planet").GetComponent<AudioSource>().isPlaying);
        // 350 frames is the 7 s the warning announces.
        Assert.StartsWith("badend:", Game.Command("wait 350"));
    }

    [Fact]
    public void ScoreShowsTheHopefulShareAndNinetyPercentEndsWell()
    {
        var people = Play();
        var score = Find("Score").GetComponent<TextMeshProUGUI>();
        foreach (var p in people.Take(89)) {
            p.ability = p.hope = 1;
            p.incentive = 0.5f;
        }
        Game.Command("wait 2");
        // 89 of the 100 spawned people are hopeful, so the score shows 89%.
        Assert.Equal("World Hope: 89%", score.text);
        people[89].ability = people[89].incentive = people[89].hope = 1;
        // The ninetieth hopeful person brings the share to 90%, which must lead to goodend within
        // 2 frames.
        Assert.StartsWith("goodend:", Game.Command("wait 2"));
    }
}
