/*
 * Logs the sibling Swipe's direction in LateUpdate, after all Update calls of the frame, and
 * invokes eve every frame.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Swipe))]
public class SwipeTest : MonoBehaviour
{
    public UnityEvent eve = new UnityEvent();
    private Swipe swipe;
    private void LateUpdate()
    {
        if(swipe.getDirection != Swipe.Direction.None)
        {
            Debug.Log(swipe.getDirection);
        }
    }

    private void Awake()
    {
        swipe = GetComponent<Swipe>();
    }

    private void Update()
    {
        eve.Invoke();
    }
}
