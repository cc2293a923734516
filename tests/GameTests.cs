/*
 * Checks the game's rules by playing registered scenes in fixed 0.05-second frames. Key presses go
 * through Key, and the tests then read script fields, positions and whether objects are still in
 * Host.Objects. Host and Time are static and shared. Each test therefore begins with Play, which
 * sets time to 0 and rebuilds the scene, so no objects carry over between tests. Helpers such as
 * Place and RunUntil let a test put a prefab copy at a chosen spot or wait, within a limit, for a
 * condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Each test builds a scene as example/ registers it and plays it through the stand-in's frames.
public class GameTests
{
    /// <summary>
    /// At 20 frames per second, each timing check can be off by up to one 0.05-second frame, which
    /// is why many ranges are 0.1 to 0.2 seconds wide.
    /// </summary>
    const float Dt = 0.05f;

    static void Play(string scene)
    {
        Scenes.Register();
        Host.Play(scene);
    }

    /// <summary>
    /// The first key press activates the kraken and the manager, so a test that starts here begins
    /// in play at time 0.05.
    /// </summary>
    static Boat Start()
    {
        Play("MainScene");
        Key();
        return Object.FindObjectOfType<Boat>();
    }

    static void Key(params KeyCode[] keys)
    {
        Host.Press(keys);
        Host.Step(Dt);
    }

    static void Run(float seconds)
    {
        // The step count is rounded because seconds / Dt in float can land just under a whole
        // number. For example, 2.9 / 0.05 may give 57.99…, and rounding makes it 58 steps.
        for (int i = 0; i < Math.Round(seconds / Dt); i++)
        {
            Host.Step(Dt);
        }
    }

    static bool RunUntil(Func<bool> done, float seconds)
    {
        // This stops on the first frame where done holds and takes at most about seconds / Dt
        // steps. The final call returns false if the limit ran out first.
        for (int i = 0; i < seconds / Dt && !done(); i++)
        {
            Host.Step(Dt);
        }
        return done();
    }

    static Entity Place(Entity prefab, Vector3 position)
    {
        // The copy starts with started set to false. The single Step below runs its Start and
        // Update and then the contact check, so any hit at the given position is settled before
        // Place returns.
        Entity placed = Object.Instantiate(prefab);
        placed.transform.position = position;
        Host.Step(Dt);
        return placed;
    }

    static List<Entity> Spawned(Func<Entity, bool> which)
    {
        // Prefabs are never in Host.Objects, so only copies and built entities are counted here.
        return Host.Objects.Select(o => o.GetComponent<Entity>()).Where(e => e != null && which(e)).ToList();
    }

    [Fact]
    public void FirstKeyStartsPlay()
    {
        Play("MainScene");
        MasterController controller = Object.FindObjectOfType<MasterController>();
        Assert.False(controller.kraken.activeSelf || controller.gameManager.activeSelf);
        Key();
        Assert.True(controller.kraken.activeSelf && controller.gameManager.activeSelf);
        Assert.True(controller.music.isPlaying);
        Assert.DoesNotContain(controller.waves.gameObject, Host.Objects);
        Assert.DoesNotContain(controller.gameObject, Host.Objects);
        // The Rigidbody2D stub moves nothing, so gravityScale is only checked as a value that a
        // script has set.
        Assert.Equal(0.5f, controller.start.GetComponent<Rigidbody2D>().gravityScale);
        Run(2.9f);
        Assert.Contains(controller.start, Host.Objects);
        Run(0.2f);
        Assert.DoesNotContain(controller.start, Host.Objects);
    }

    [Fact]
    public void ArrowsHopAlongTheWave()
    {
        Play("MainScene");
        Transform boat = Object.FindObjectOfType<Boat>().transform;
        Key(KeyCode.RightArrow);
        Key(KeyCode.LeftArrow);
        Run(0.5f);
        // Assert.Equal on floats needs the hop to end at an exact x. The position curve's value of
        // 0 at time 1 leaves no leftover offset.
        Assert.Equal(1f, boat.position.x);
        Key(KeyCode.LeftArrow);
        Run(0.5f);
        Assert.Equal(0f, boat.position.x);
    }

    static void AssertOnWave(Boat boat, int index)
    {
        Vector3 wave = boat.waves[index].transform.position;
        Assert.Equal(index, boat.currentWave);
        Assert.Equal(wave.z + 0.01f, boat.transform.position.z);
        // The boat must sit exactly 0.01 in front of the wave and about waveTopOffset (0.5) above
        // it, within 0.2 either way.
        Assert.InRange(boat.transform.position.y - wave.y, 0.3f, 0.7f);
    }

    [Fact]
    public void UpAndDownSwitchWaves()
    {
        Boat boat = Start();
        // Each switch gets 1.5 seconds, more than the boat's one-second transitionTime. The third
        // Up leaves the boat on wave 2, so there is no wave above the back.
        Key(KeyCode.UpArrow);
        Run(1.5f);
        AssertOnWave(boat, 1);
        Key(KeyCode.UpArrow);
        Run(1.5f);
        Key(KeyCode.UpArrow);
        Run(1.5f);
        AssertOnWave(boat, 2);
        Key(KeyCode.DownArrow);
        Run(1.5f);
        AssertOnWave(boat, 1);
    }

    [Fact]
    public void RocksAndChestsComeAlongTheWave()
    {
        Play("MainScene");
        GameObject[] waves = GameObject.FindGameObjectsWithTag("Wave");
        // With only the front wave active, spawns can land only there. Setting deviation to 0 and
        // startingx to 100 makes the spawn x predictable.
        waves[1].SetActive(false);
        waves[2].SetActive(false);
        GameManager manager = Object.FindObjectOfType<MasterController>().gameManager.GetComponent<GameManager>();
        manager.deviation = 0;
        manager.startingx = 100;
        Boat boat = Object.FindObjectOfType<Boat>();
        Key();
        Assert.True(RunUntil(() => Spawned(e => e.connectToWave).Any(), 7));
        Entity rock = Spawned(e => e.connectToWave)[0];
        Assert.Equal(100f, rock.transform.position.x);
        Assert.Equal(waves[0].transform.position.z + 0.01f, rock.transform.position.z);
        Assert.Equal(-1f, rock.speed);
        Run(1);
        Assert.InRange(rock.transform.position.x, 98.9f, 99.1f);
        // Raising the score is expected to speed up later rocks, from -1 to -3.
        boat.score = 4;
        Assert.True(RunUntil(() => Spawned(e => e.connectToWave).Count == 2, 3.1f));
        Assert.Equal(-3f, Spawned(e => e.connectToWave)[1].speed);

        Assert.True(RunUntil(() => Spawned(e => e.tag == "Chest").Any(), 11));
        float first = Time.time;
        Entity chest = Spawned(e => e.tag == "Chest")[0];
        // Time.time includes the one starting step, so a spawn at 10 seconds of play reads between
        // 10 and 10.1.
        Assert.InRange(first, 10f, 10.1f);
        Assert.Same(waves[0].transform, chest.waveTransform);
        Assert.Equal(waves[0].transform.position.z + 0.01f, chest.transform.position.z);
        int rocks = Spawned(e => e.connectToWave).Count;
        Assert.True(RunUntil(() => Spawned(e => e.connectToWave).Count > rocks, 3.1f));
        Assert.True(RunUntil(() => Spawned(e => e.tag == "Chest").Count == 2, 16));
        Assert.InRange(Time.time - first, 10f, 15.1f);
    }

    [Fact]
    public void ChestsScoreAndWinConditionWinsTheGame()
    {
        Boat boat = Start();
        GameManager manager = Object.FindObjectOfType<GameManager>();
        for (int score = 1; score <= boat.winCondition; score++)
        {
            Entity chest = Place(manager.chest, boat.transform.position);
            Assert.DoesNotContain(chest.gameObject, Host.Objects);
            Assert.Equal(score, boat.score);
            Assert.Equal(score.ToString(), Object.FindObjectOfType<Number>().GetComponent<SpriteRenderer>().sprite.name);
        }
        Run(1.9f);
        Assert.Equal("MainScene", Host.scene);
        Run(0.2f);
        Assert.Equal("GameCompleted", Host.scene);
    }

    [Fact]
    public void RockAtTheBoatsDepthCostsALife()
    {
        Boat boat = Start();
        Entity rock = Object.FindObjectOfType<GameManager>().obstructions[0];
        GameObject[] hearts = GameObject.FindGameObjectsWithTag("Heart").OrderBy(h => h.transform.position.x).ToArray();
        Vector3 at = boat.transform.position;
        // Touch ignores z, so this rock behind the boat still makes contact. It survives, and
        // lives stay at 3, only because the scripts compare depths.
        Entity behind = Place(rock, new Vector3(at.x, at.y, at.z + 1));
        Assert.Equal(3, boat.lives);
        Assert.Contains(behind.gameObject, Host.Objects);
        Entity hit = Place(rock, at);
        Assert.Equal(2, boat.lives);
        Assert.DoesNotContain(hit.gameObject, Host.Objects);
        // The rightmost heart, hearts[2] at x -1, is the first lost.
        Assert.Equal(1f, hearts[2].GetComponent<Rigidbody2D>().gravityScale);
        Assert.False(hearts[2].GetComponent<SpringJoint2D>().enabled || hearts[2].GetComponent<LineRenderer>().enabled);
        Assert.Equal(0f, hearts[1].GetComponent<Rigidbody2D>().gravityScale);
        Run(2.1f);
        Assert.DoesNotContain(hearts[2], Host.Objects);
    }

    [Fact]
    public void ThirdHitSinksTheBoatAndEndsTheGame()
    {
        Boat boat = Start();
        Entity rock = Object.FindObjectOfType<GameManager>().obstructions[0];
        // The starting z is recorded so the test can show that the sinking boat moves to a smaller
        // z.
        float z = boat.transform.position.z;
        for (int i = 0; i < 3; i++)
        {
            Place(rock, boat.transform.position);
        }
        Assert.Equal(0, boat.lives);
        Assert.False(boat.music.isPlaying);
        Assert.True(boat.deathSound.isPlaying);
        Assert.Equal(0.03f, boat.GetComponent<Rigidbody2D>().gravityScale);
        Assert.True(boat.transform.position.z < z);
        Run(4.9f);
        Assert.Equal("MainScene", Host.scene);
        // GameOver must load between 4.9 and 5.2 seconds after the third hit.
        Run(0.3f);
        Assert.Equal("GameOver", Host.scene);
    }

    [Fact]
    public void KrakenComesInGoesBackAndRetreatsWhenItHits()
    {
        Play("MainScene");
        // Turning off rock spawns keeps rocks from costing lives, so only the kraken can change
        // them.
        Object.FindObjectOfType<MasterController>().gameManager.GetComponent<GameManager>().rockspawn = false;
        Key();
        Boat boat = Object.FindObjectOfType<Boat>();
        Kraken kraken = Object.FindObjectOfType<Kraken>();
        // On wave 1 the boat is out of the tentacle's reach, so the first pass of the kraken must
        // leave all three lives.
        Key(KeyCode.UpArrow);
        Run(5.8f);
        Assert.InRange(kraken.transform.position.x, -12.3f, -11.7f);
        Run(2.3f);
        Assert.InRange(kraken.transform.position.x, -3.3f, -2.7f);
        Run(2.5f);
        Assert.InRange(kraken.transform.position.x, -3.3f, -2.7f);
        Run(2.8f);
        Assert.InRange(kraken.transform.position.x, -12.3f, -11.7f);
        Assert.Equal(3, boat.lives);

        Run(8);
        Assert.InRange(kraken.transform.position.x, -3.3f, -2.7f);
        // Back on the front wave, the boat is where the extended tentacle reaches, so a life
        // should go within a second.
        Key(KeyCode.DownArrow);
        Assert.True(RunUntil(() => boat.lives == 2, 1));
        Run(2.5f);
        Assert.InRange(kraken.transform.position.x, -12.3f, -11.7f);
        Entity rock = Place(Object.FindObjectOfType<GameManager>().obstructions[0], kraken.transform.position);
        Assert.DoesNotContain(rock.gameObject, Host.Objects);
    }

    [Fact]
    public void AnyKeyInGameOverPlaysAgain()
    {
        Play("GameOver");
        // A step without a key first shows that GameOver does not leave on its own.
        Host.Step(Dt);
        Assert.Equal("GameOver", Host.scene);
        Key();
        Assert.Equal("MainScene", Host.scene);
    }

    [Fact]
    public void CloudsAndSplashes()
    {
        Boat boat = Start();
        Host.Step(Dt);
        GameManager manager = Object.FindObjectOfType<GameManager>();
        Cloud cloud = Object.FindObjectOfType<Cloud>();
        float size = cloud.transform.localScale.x;
        Assert.InRange(size, 1f, 1.5f);
        Assert.Equal(size, cloud.transform.localScale.y);
        // Cloud x and scale are tied: for example, a scale of 1.2 gives x 12.
        Assert.Equal(10 * size, cloud.transform.position.x);
        Assert.InRange(cloud.transform.position.y, manager.cloudrange.x, manager.cloudrange.y);
        Host.Step(Dt);
        Assert.Contains(cloud.GetComponent<SpriteRenderer>().sprite, cloud.clouds);

        Place(manager.chest, boat.transform.position);
        GameObject splash = Object.FindObjectOfType<splashy>().gameObject;
        // The splash copy must last between 0.9 and 1.1 seconds after the chest is caught.
        Run(0.9f);
        Assert.Contains(splash, Host.Objects);
        Run(0.2f);
        Assert.DoesNotContain(splash, Host.Objects);
    }
}
