/*
 * Spawns obstacles, chests, clouds and foreground props on separate timers measured with
 * Time.time. The boat's score raises obstacle speed and shortens the gaps between obstacles. Each
 * frame it polls the boat's dead and win flags to load the matching scene. Obstacles and chests
 * take the current speed only when they spawn.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private Boat boat;
    public Entity[] obstructions;
    private float speed = 1;
    public float spawnRate;
    public float deviation;
    public float spawnrfrequency;
    /// <summary>
    /// Holds the index of the wave used last. SpawnEntity and SpawnChest share it, and each rerolls
    /// once on a repeat, so the same wave can still come up twice.
    /// </summary>
    private float lastdepth;
    public Entity chest;
    public float chestSpawnRate;
    private float lastchestspawn;
    public float startingx;
    public float startingy;
    public Cloud[] backgroundObjects;
    public Cloud cloud;
    public Vector2 cloudrange;
    public Entity[] foregroundObjects;
    public bool rockspawn = true;

    private float lastspawn;
    private float lastcloudspawn;
    private float spawnOffset;
    private float cloudOffset;

    void Start()
    {
        boat = FindObjectOfType<Boat>();
        Debug.Log(boat);
        // The first obstacle comes 0.5 to 6 s after start.
        spawnOffset = Random.Range(0.5f, 6);
        // The first chest comes after 10 s.
        chestSpawnRate = 10f;
    }

    void Update()
    {
        if (Time.time - lastspawn > spawnOffset && rockspawn)
        {
            SpawnEntity();
            lastspawn = Time.time;
            // The range shrinks as the score rises, and Abs keeps a negative result usable as a
            // delay. For example, with spawnRate 3, deviation 1 and score 2: Random.Range(1.6, 3.8)
            // picks a value between 1.6 and 3.8.
            spawnOffset = Mathf.Abs(Random.Range(spawnRate - deviation - boat.score*0.2f, spawnRate + deviation- boat.score * 0.1f)) ;
            Debug.Log(new Vector2(spawnRate - deviation - boat.score * 0.2f, spawnRate + deviation - boat.score * 0.1f));
            Debug.Log(spawnOffset);
        }

        if (boat.dead)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("GameOver");
        }

        if (boat.win)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("GameCompleted");
        }

        // cloudOffset starts at 0, so a cloud and a prop spawn on an early frame.
        if (Time.time - lastcloudspawn > cloudOffset)
        {
            SpawnCloud();
            SpawnForegroundObject();
            lastcloudspawn = Time.time;
            cloudOffset = Random.Range(15f, 30f);
        }

        if (Time.time - lastchestspawn > chestSpawnRate)
        {
            SpawnChest();
            // Each chest picks the delay to the next one, 10 to 15 seconds.
            chestSpawnRate = Random.Range(10f, 15f);
            lastchestspawn = Time.time;
        }

        // At score 2 the speed is -2, so new spawns move left faster. Objects already spawned keep
        // their speed.
        speed = -(boat.score * 0.5f + 1.0f);
    }

    void SpawnEntity()
    {
        int numberWaves = boat.waves.Length;
        int randomNumber = UnityEngine.Random.Range(0, numberWaves);
        // Only one reroll, so a repeat of the last depth is less likely but still possible.
        if (randomNumber == lastdepth)
        {
            randomNumber = UnityEngine.Random.Range(0, numberWaves);
        }
        Transform wave = boat.waves[randomNumber].transform;
        Entity obstruction = obstructions[(int)Random.Range(0f, obstructions.Length)];
        // The copy takes the position written to the prefab just before Instantiate.
        obstruction.transform.position = new Vector3(startingx, wave.position.y + startingy, wave.position.z + 0.01f);

        Entity instantiatedObject = Instantiate(obstruction);
        instantiatedObject.speed = speed;
        // Only entities flagged connectToWave follow the wave. Others keep their spawn height.
        if (instantiatedObject.connectToWave)
        {
            instantiatedObject.waveTransform = wave;
        }
        lastdepth = randomNumber;
    }

    void SpawnChest()
    {
        int numberWaves = boat.waves.Length;
        int randomNumber = UnityEngine.Random.Range(0, numberWaves);
        if (randomNumber == lastdepth)
        {
            randomNumber = UnityEngine.Random.Range(0, numberWaves);
        }
        Transform wave = boat.waves[randomNumber].transform;
        
        Entity instantiatedObject = Instantiate(chest);
        instantiatedObject.transform.position = new Vector3(startingx, wave.position.y + startingy, wave.position.z + 0.01f);
        instantiatedObject.speed = speed;
        // Chests always ride their wave.
        instantiatedObject.waveTransform = wave;
        lastdepth = randomNumber;
    }

    void SpawnForegroundObject()
    {
        Entity foregroundObject = foregroundObjects[(int)Random.Range(0f, foregroundObjects.Length)];
        // Props use the first wave's height, the one with the lowest z after sorting, at a fixed z
        // of -2.
        Transform waveTransform = boat.waves[0].transform;
        foregroundObject.transform.position = new Vector3(startingx, waveTransform.position.y + foregroundObject.waveOffset, -2);
        Instantiate(foregroundObject);
    }


    void SpawnCloud()
    {
        Cloud instantiatedCloud = Instantiate(cloud);
        // This gives a random size for each cloud
        float size = Random.Range(1.0f, 1.5f);
        // x grows with size, so size 1.2 places the cloud at x 12. z 9 puts it behind the waves.
        instantiatedCloud.transform.position = new Vector3(10 * size, Random.Range(cloudrange.x, cloudrange.y), 9);
        instantiatedCloud.transform.localScale = new Vector3(size, size, 0);
    }
}
