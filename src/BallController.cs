/*
 * Moves the ball from platform to platform during a round. Platforms are queued as the spawner
 * announces them, and once two are queued, Update takes them as current and next. The ball rides
 * the current platform until a swipe arrives. A swipe toward the next platform's side starts a
 * timed arc jump, while any other swipe, or losing the current platform, raises OnLost. Landing
 * makes next the current one, dequeues a new next and raises OnJumpPerformed.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class BallController : MonoBehaviour
{
    private Queue<Transform> plattforms = new Queue<Transform>();
    [SerializeField][Min(0)] private float height = 0.5f;
    [SerializeField][Range(0f,1f)] private float jumpLengthFactor = 0.5f;
    [SerializeField][Min(0)] private float gravity = 9.81f;
    private Vector3 originalPos = Vector3.zero;
    public UnityEvent OnLost = new UnityEvent();
    public  UnityEvent OnJumpPerformed = new UnityEvent();
    private PlattformSpawner plattformSpawner;
    private Swipe swipe;
    private GameManager gameManager;
    private Transform currentPlattform;
    private Transform nextPlattform;

    private void Awake() 
    {
        originalPos = transform.position;    
    }

    private void Start()
    {
        plattformSpawner = PlattformSpawner.instance;
        swipe = Swipe.instance;
        gameManager = GameManager.instance;
        plattformSpawner.OnPlattformSpawn += (Transform plattform) => {plattforms.Enqueue(plattform);};
        swipe.OnTouchEnd += (Swipe.Direction direction) => {checkInput(direction); }; 
        
    }

    private void Update() 
    {
        if (!(GameManager.instance.gameState == GameManager.GameState.InGame)) { return;}
        // With no next platform the pair has not been taken yet, and fewer than two queued
        // platforms means waiting.
        if(nextPlattform == null)
        {
            if (plattforms.Count < 2) {return;}
            else { initialize();}
        }
        else if(currentPlattform == null)
        {
            // Unity's null check also matches a destroyed object, so removing the platform under
            // the ball raises OnLost.
            getLost();
        }
        else if(isJumping) 
        {
            doJump();
        }
        else
        {
            transform.position = currentPlattform.position + new Vector3(0,height,0);
        }    
    }

    public void resetToOriginalPosition()
    {
        transform.position = originalPos;
        // The destroyed platforms of the last round must not be paired again.
        plattforms.Clear();
        isJumping = false;
    }

    private void doJump()
    {
        startJumpTime += Time.deltaTime;
        // Parabolic lift over the jump time T = spawnTimeCooldown * jumpLengthFactor, zero at t =
        // 0 and t = T and peaking at gravity*(T/2)²/2 halfway; e.g. T = 0.4 and gravity 9.81 give
        // about 0.196 at t = 0.2.
        float additionalHeight = gravity * (Mathf.Pow(plattformSpawner.spawnTimeCooldown * jumpLengthFactor/2,2) - Mathf.Pow(startJumpTime - plattformSpawner.spawnTimeCooldown * jumpLengthFactor/2,2))/2;
        // Both platforms keep moving, so the ground point is re-interpolated between their present
        // positions each frame; Vector3.Lerp clamps the fraction at 1.
        transform.position = new Vector3(0,height + additionalHeight,0) + Vector3.Lerp(currentPlattform.position,nextPlattform.position,startJumpTime/(plattformSpawner.spawnTimeCooldown * jumpLengthFactor));
        
        if(plattformSpawner.spawnTimeCooldown * jumpLengthFactor <= startJumpTime)
        {
            jumpEnd();
        }
    }

    private void jumpEnd()
    {
        isJumping = false;
        currentPlattform = nextPlattform;
        // Throws if the queue is empty, so startJump waits until the spawner has queued the platform
        // after the next.
        nextPlattform = plattforms.Dequeue();
        OnJumpPerformed.Invoke();
    }

    private void initialize()
    {
        currentPlattform = plattforms.Dequeue();
        nextPlattform = plattforms.Dequeue();
    }

    private void checkInput(Swipe.Direction direction)
    {
        // Ignored until the ball stands on its first platform with the next known, and during a jump.
        if(gameManager.gameState!=GameManager.GameState.InGame || nextPlattform == null || isJumping) {return;}
        // An offset of exactly zero matches neither side, so any swipe then reaches getLost.
        float nextToCurrent = nextPlattform.position.x - currentPlattform.position.x;
        if(nextToCurrent < 0)
        {
            // Only a left or up-left swipe counts; a swipe with a Down part does not.
            if(direction == (Swipe.Direction.Up | Swipe.Direction.Left) || direction == Swipe.Direction.Left)
            {
                startJump();
                return;
            }  
        }
        if(nextToCurrent > 0)
        {
            if(direction == (Swipe.Direction.Up | Swipe.Direction.Right) || direction == Swipe.Direction.Right)
            {
                startJump();
                return;
            }
        }
        getLost();
    }
    
    private  bool isJumping = false;
    private float startJumpTime;
    private void startJump()
    {
        if (plattforms.Count == 0) {return;}
        startJumpTime = 0;
        isJumping = true;
    }

    private void getLost()
    {
        Debug.Log("Lost");
        OnLost.Invoke();
    }
}
