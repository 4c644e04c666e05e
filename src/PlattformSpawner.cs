/*
 * While a round runs, spawns a platform at the spawner's position every gap/speed seconds, shifted
 * sideways by a bounded random walk. Each new platform is announced through OnPlattformSpawn,
 * where the manager and the ball queue it.
 */
using UnityEngine;
using System;

class PlattformSpawner : MonoBehaviour
{
    public static PlattformSpawner instance;

    [SerializeField] private GameObject prefab_plattform;
    [SerializeField][Min(0)] private int maxOffset = 1;
    [SerializeField] private float gap = 1f;
    /// <summary>
    /// E.g. gap 1 and speed 5 give 0.2 seconds; at speed 0 the cooldown is infinite and nothing
    /// spawns.
    /// </summary>
    public float spawnTimeCooldown { get { return 1f / plattformManager.getSpeed * gap;} }
    private int position = 0;
    private System.Random random = new System.Random();
    private float timeSinceLastSpawn = 0;
    private Transform lastPlattform;
    public event Action<Transform> OnPlattformSpawn;
    private PlattformManager plattformManager;
    private GameManager gameManager;


    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        plattformManager = PlattformManager.instance;
        gameManager = GameManager.instance;
    }

    private void Update()
    {
        if (gameManager.gameState == GameManager.GameState.InGame)
        {checkSpawn();} 
    }

    private void checkSpawn()
    {
        timeSinceLastSpawn+=Time.deltaTime;
        if(timeSinceLastSpawn >= spawnTimeCooldown)
        {
            spawn();
            timeSinceLastSpawn=0;
        }
    }

    private void spawn()
    {
        lastPlattform = spawnZickZack();
        OnPlattformSpawn?.Invoke(lastPlattform);
    }

    private Transform spawnZickZack()
    {
        int direction = random.Next(0,2) * 2 -1;
        // position stays within ±maxOffset: at a bound it steps back toward zero, otherwise it
        // moves one step in the random direction.
        if (position >= maxOffset) 
        {
            position--;
        }
        else if (position <= -maxOffset )
        {
            position++;
        }
        else if (direction == -1)
        {
            position--;
        }
        else if (direction == 1)
        { 
            position++; 
        }
        else
        {
            Debug.LogError($"invalid Spawn position ({direction})" );
        }
        float distance;
        // Unity's null check also matches a destroyed last platform, and in either case the spawn
        // is centred at step 0.
        if (lastPlattform == null)
        {
            position = 0;
            distance = position;
        }
        else
        { 
            // The x offset is the step times the z gap between the spawner and the last platform,
            // so sideways spacing scales with forward spacing.
            distance = position * (transform.position.z - lastPlattform.position.z);
        }
        return Instantiate(prefab_plattform, new Vector3(distance,0,0) + transform.position, Quaternion.identity, transform).transform; //muss nach der iteration gesetzt werden, da wir ansonsten den letzen ort verlieren
    }
}
