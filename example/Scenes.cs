/*
 * Builds the game's scenes by creating objects through Host and filling in the fields that the
 * scripts read. MainScene places waves, the boat, hearts, a score display, the kraken, several
 * prefabs, a GameManager and a MasterController. The kraken and the manager start inactive and are
 * handed to the controller. GameOver holds a single GameOver script, and GameCompleted builds
 * nothing.
 */
using UnityEngine;

// The game's three scenes, built in code from the project's own scripts as the Unity editor
// would have wired them; no art, sound or rendering.
public static class Scenes
{
    public static void Register()
    {
        // Register only stores the builder. Host runs it again on every load of that name, so each
        // load starts with new objects.
        Host.Register("MainScene", MainScene);
        Host.Register("GameOver", () => Host.Create(new Vector3(0, 0, 0), typeof(GameOver)));
        // With no objects, no script runs in this scene, so once it is loaded the game stays
        // there.
        Host.Register("GameCompleted", () => { });
    }

    static void MainScene()
    {
        // Three waves, from the front (low and near) to the back.
        for (int i = 0; i < 3; i++)
        {
            // For example, i = 0 gives y -3 and z 0, i = 1 gives y -1.5 and z 1, and i = 2 gives y
            // 0 and z 2. FindGameObjectsWithTag returns them in creation order, so index 0 is the
            // front wave.
            GameObject wave = Host.Create(new Vector3(0, -3 + 1.5f * i, i), typeof(Wave));
            wave.tag = "Wave";
            wave.GetComponent<Wave>().positionScaleX = 10;
            wave.GetComponent<Wave>().positionScaleY = 10;
            wave.GetComponent<Wave>().rotationScale = 3;
        }

        // A Prefab is never added to the scene's objects, so its scripts get no Start or Update
        // and Touch never sees it. Only copies made by Instantiate take part.
        GameObject splash = Host.Prefab(typeof(Animator), typeof(splashy), typeof(Splash));
        AudioSource music = Host.Create(new Vector3(0, 0, 0), typeof(AudioSource)).GetComponent<AudioSource>();
        // The start spot sits on the front wave: y is -3 plus waveTopOffset 0.5, and z is the
        // wave's 0 plus 0.01. AssertOnWave in the tests expects that same 0.01 depth offset.
        GameObject boatObject = Host.Create(new Vector3(0, -2.5f, 0.01f), typeof(Boat), typeof(Animator), typeof(Rigidbody2D), typeof(Collider2D));
        boatObject.GetComponent<Rigidbody2D>().gravityScale = 0;
        Boat boat = boatObject.GetComponent<Boat>();
        boat.splash = splash;
        boat.music = music;
        boat.deathSound = Host.Create(new Vector3(0, 0, 0), typeof(AudioSource)).GetComponent<AudioSource>();
        // The curve rises and falls back linearly. For example, Evaluate(0.25) is 0.25,
        // Evaluate(0.5) is 0.5 and Evaluate(1) is 0, so it ends where it began.
        boat.positionTransitionCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.5f), new Keyframe(1, 0));
        boat.waveTransitionCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        boat.positionModifier = 10;
        boat.rotationScale = 5;
        boat.waveTopOffset = 0.5f;
        boat.transitionTime = 1;
        boat.positionTransitionTime = 0.3f;

        // The hearts go at x -3, -2 and -1 and y 4, each anchored one unit above itself. The tests
        // sort them by x and expect the rightmost one to be the first to drop.
        for (int i = 0; i < 3; i++)
        {
            GameObject heart = Host.Create(new Vector3(-3 + i, 4, 0), typeof(Rigidbody2D), typeof(SpringJoint2D), typeof(LineRenderer), typeof(Dingy));
            heart.tag = "Heart";
            heart.GetComponent<Rigidbody2D>().gravityScale = 0;
            heart.GetComponent<SpringJoint2D>().connectedAnchor = new Vector2(-3 + i, 5);
        }

        Number number = Host.Create(new Vector3(3, 4, 0), typeof(Number), typeof(SpriteRenderer)).GetComponent<Number>();
        // There are 11 sprites, named "0" to "10". The tests expect the shown sprite's name to
        // equal the score, so the score is used as the index.
        number.sprites = new Sprite[11];
        for (int i = 0; i <= 10; i++)
        {
            number.sprites[i] = new Sprite(i.ToString());
        }
        number.boat = boat;

        // The body waits off to the left and destroys what enters it; when the kraken is in, its
        // tentacle reaches the boat's starting spot on the front wave.
        GameObject krakenObject = Host.Create(new Vector3(-12, -2.5f, 0), typeof(Kraken), typeof(Collider2D));
        // The body is a 2 by 5 box centered on x -12. The tentacle sits 3 units to its right, so
        // with the body at finalX -3 the tentacle is at x 0, y -2.5, where the boat starts.
        krakenObject.GetComponent<Collider2D>().size = new Vector2(2, 5);
        GameObject tentacle = Host.Create(new Vector3(-9, -2.5f, 0), typeof(Collider2D));
        tentacle.tag = "Kraken";
        // The parent is set after the position, and the parent setter keeps the world position.
        // The tentacle therefore stays at x -9 and stores a local offset of +3, which it keeps as
        // the body moves.
        tentacle.transform.parent = krakenObject.transform;
        tentacle.GetComponent<Collider2D>().size = new Vector2(2, 1);
        Kraken kraken = krakenObject.GetComponent<Kraken>();
        kraken.finalX = -3;
        kraken.positionScaleX = 4;
        kraken.spawnTime = 6;
        kraken.transitionTime = 2;
        kraken.attackTime = 3;
        // Host skips inactive objects for Start, Update and contacts. Through activeInHierarchy,
        // the child tentacle is skipped as well.
        krakenObject.SetActive(false);

        GameObject rock = Host.Prefab(typeof(Entity), typeof(Collider2D));
        // connectToWave is what the tests use to tell spawned rocks from chests and whales.
        rock.GetComponent<Entity>().connectToWave = true;
        rock.GetComponent<Entity>().waveOffset = 0.5f;
        rock.GetComponent<Entity>().rotationSpeed = 30;
        GameObject chest = Host.Prefab(typeof(Entity), typeof(Collider2D));
        chest.tag = "Chest";
        chest.GetComponent<Entity>().waveOffset = 0.5f;
        GameObject cloud = Host.Prefab(typeof(Cloud), typeof(SpriteRenderer));
        cloud.GetComponent<Cloud>().speed = -0.01f;
        cloud.GetComponent<Cloud>().clouds = new[] { new Sprite("cloud 1"), new Sprite("cloud 2") };
        GameObject whale = Host.Prefab(typeof(Entity), typeof(Whale), typeof(Wobble));
        whale.GetComponent<Entity>().speed = -0.5f;
        whale.GetComponent<Entity>().waveOffset = -1;
        whale.GetComponent<Wobble>().rotationScale = 5;
        whale.GetComponent<Wobble>().rotationSpeed = 1;

        GameObject managerObject = Host.Create(new Vector3(0, 0, 0), typeof(GameManager));
        GameManager manager = managerObject.GetComponent<GameManager>();
        manager.obstructions = new[] { rock.GetComponent<Entity>() };
        manager.chest = chest.GetComponent<Entity>();
        manager.cloud = cloud.GetComponent<Cloud>();
        manager.foregroundObjects = new[] { whale.GetComponent<Entity>() };
        manager.startingx = 10;
        manager.spawnRate = 3;
        manager.deviation = 1;
        manager.cloudrange = new Vector2(2, 4);
        // The manager stays idle until it is activated. The tests show this happens on the first
        // key press.
        managerObject.SetActive(false);

        GameObject start = Host.Create(new Vector3(0, 1, 0), typeof(Rigidbody2D), typeof(Wobble));
        start.GetComponent<Rigidbody2D>().gravityScale = 0;
        start.GetComponent<Wobble>().rotationScale = 5;
        start.GetComponent<Wobble>().rotationSpeed = 2;
        MasterController controller = Host.Create(new Vector3(0, 0, 0), typeof(MasterController)).GetComponent<MasterController>();
        controller.kraken = krakenObject;
        controller.gameManager = managerObject;
        controller.music = music;
        controller.start = start;
        controller.waves = Host.Create(new Vector3(0, 0, 0), typeof(AudioSource)).GetComponent<AudioSource>();
        // This audio starts while the scene is built, before any key. The tests expect its object
        // to be gone after the first key.
        controller.waves.Play();
    }
}
