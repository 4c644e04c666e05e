/*
 * Turns a mouse drag or first-finger touch into a swipe direction. A press stores its start point,
 * and each following frame the drag from it is measured. Once the drag exceeds deadzone pixels,
 * the direction flags are set, OnTouchEnd fires and the start is cleared. So one press yields at
 * most one swipe, fired mid-drag rather than on release. The direction stays readable through
 * getDirection until the next Update.
 */
using System; 
using UnityEngine;

public class Swipe : MonoBehaviour
{
    /// <summary>
    /// Flags, so a diagonal swipe combines one horizontal and one vertical value.
    /// </summary>
    [Flags]
    public enum Direction 
    {
        None = 0,
        Up = 1 << 0,
        Right = 1 << 1,
        Down = 1 << 2,
        Left = 1 << 3,
    }
    /// <summary>
    /// Minimum drag length in pixels before a swipe fires; each axis then needs directionThreshold of
    /// it, e.g. 25 pixels for 125 at 0.2.
    /// </summary>
    [SerializeField] private int deadzone = 125;
    [SerializeField][Range(0,1)]private float directionThreshold = 0.2f;
    private Vector2 startTouch, endTouch, swipeDelta;
    private bool isDragging = false;
    public static Swipe instance;
    public event Action<Direction> OnTouchEnd;
    private bool tap;
    private Direction direction;
    public Direction getDirection {get { return direction;} }
    
    void Awake()
    {
        instance = this;    
    }

    // Update is called once per frame
    void Update()
    {
        tap = false;
        // Cleared every frame, so a swipe's direction is visible only in the frame it fires.
        direction = Direction.None;
        
        standAloneInput();
        touchInput();
    
        swipeDelta = Vector2.zero;
        // A zero start point marks that no press is active, so a press at screen point (0,0) is
        // ignored.
        if(startTouch != Vector2.zero) checkSwipe();
        
    }

    private void checkSwipe()
    {

        // A touch takes precedence over the mouse; with neither held, the delta stays zero.
        if (Input.touches.Length != 0) swipeDelta = Input.touches[0].position - startTouch;
        else if (Input.GetMouseButton(0)) swipeDelta = (Vector2)Input.mousePosition - startTouch;
        if (swipeDelta.magnitude > deadzone)
        {   
        // which direction?
            float x = swipeDelta.x;
            float y = swipeDelta.y;
            direction = Direction.None;
            // E.g. a drag of (130, 10) passes the deadzone and gives only Right, while (100, 100)
            // has length about 141 and gives Up | Right.
            if (x < -deadzone * directionThreshold)
                direction |= Direction.Left;
            else if (x > deadzone * directionThreshold)
                direction |= Direction.Right;
            if (y < -deadzone * directionThreshold)
                direction |= Direction.Down;
            else if (y > deadzone * directionThreshold)
                direction |= Direction.Up;
            
             OnTouchEnd?.Invoke(direction);
             reset();
        }
        
    }

    private void touchInput()
    {
        if (Input.touches.Length != 0)
        {
            if(Input.touches[0].phase == TouchPhase.Began )
            {
                isDragging = true;
                tap = true;
                startTouch = Input.touches[0].position;
            }
            else if(Input.touches[0].phase == TouchPhase.Canceled || Input.touches[0].phase == TouchPhase.Ended)
            {
               reset();
            }
        }
    }

    private void standAloneInput()
    {
        if(Input.GetMouseButtonDown(0))
        {
            startTouch = Input.mousePosition;
            tap = true;
            isDragging = true;
        }

        if(Input.GetMouseButtonUp(0))
        {
            reset();
        }
    }

    private void reset()
    {
        isDragging = false;
        startTouch = Vector2.zero;
        swipeDelta = Vector2.zero;
    }

    
}
