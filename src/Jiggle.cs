/*
 * Moves the object each frame by a small random step in x and y, kept within jiggleRadius of its
 * starting position, and leaves z untouched. The generator is seeded from the object's name hash.
 */
using System;
using UnityEngine;

public class Jiggle : MonoBehaviour
{
    [SerializeField][Min(0.001f)]private float jiggleFactor = 0.1f;
    [SerializeField] private int jiggleRadius = 10;
    private Vector3 startPosition = Vector3.zero;
    private System.Random random;
    private void Awake()
    {
        startPosition = transform.position;
        random = new System.Random(gameObject.name.GetHashCode());
    }

    private void Update()
    {
        var currentPos = transform.position;
        var nextPos = currentPos;
        // Steps of up to ±jiggleFactor are added until the coordinate has changed and lies within
        // the radius.
        while(nextPos.x == currentPos.x || Mathf.Abs(nextPos.x - startPosition.x) > jiggleRadius )
        {
            nextPos.x += (float)(random.NextDouble() * 2 - 1) * jiggleFactor;
        }
        while(nextPos.y == currentPos.y || Mathf.Abs(nextPos.y - startPosition.y) > jiggleRadius )
        {
            nextPos.y += (float)(random.NextDouble() * 2 - 1) * jiggleFactor;
        }
        transform.position = nextPos;
    }
}
