/*
 * Drives spawned platforms during a round. It queues each one from the spawner's event, moves all
 * of them toward negative z every frame and removes the front one once it passes z = 0. It also
 * raises the speed by acceleration per second. The spawner reads this speed to time its spawns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlattformManager : MonoBehaviour
{
    [SerializeField][Min(0)] private float initialSpeed = 5;
    [SerializeField][Min(0)] private float acceleration = 0.1f;
    private float speed;
    public float getSpeed {get{ return speed;} }
    private Queue<Transform> plattforms = new Queue<Transform>();
    public static PlattformManager instance;
    private PlattformSpawner plattformSpawner;
    private GameManager gameManager;

    void Awake()
    {
        instance = this;
        resetSpeed();
    }

    void Start()
    {
        plattformSpawner=PlattformSpawner.instance;
        gameManager = GameManager.instance;
        plattformSpawner.OnPlattformSpawn += (Transform plattform) => {plattforms.Enqueue(plattform);};
    }


    void Update()
    {
        if (gameManager.gameState == GameManager.GameState.InGame)
        {
        MovePlattforms();
        // Only the oldest platform is checked, and at most one is removed per frame.
        updateQueue();
        accelerate();
        }
    }

    public void resetSpeed() { speed=initialSpeed; }

    public void destroyAllPlattforms()
    {
        while (plattforms.Count > 0)
        {
           Destroy(plattforms.Dequeue().gameObject);
        }
    }

    private void accelerate()
    {
        // Linear growth: initialSpeed 5 and acceleration 0.1 give speed 6 after ten seconds in
        // game.
        speed += acceleration * Time.deltaTime;
    }

    private void MovePlattforms()
    {
        foreach (var plattform in plattforms) 
        {
            plattform.Translate(new Vector3(0,0,-1) * speed * Time.deltaTime);
        }  
    }
    private void updateQueue()
    {
        if (plattforms.Count <= 0) {return;}
        if(plattforms.Peek().position.z < 0)
        {
            Destroy(plattforms.Dequeue().gameObject);
        }
    }

    
}
