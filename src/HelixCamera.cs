/*
 * Follows the ball downward only, keeping the camera's height at most heightOffset above the ball.
 */
using UnityEngine;

public class HelixCamera : MonoBehaviour 
{
    public static HelixCamera Instance;

    public Transform ball;

    public float heightOffset;

    Vector3 tempPos;

    Vector3 startPos;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        startPos = transform.localPosition;
    }

    public void Reset()
    {
        transform.localPosition = startPos;
    }

    void Update()
    {
        // Example: with offset 2, a ball at 5 and the camera at 8, the camera moves to 7; a rising
        // ball leaves the camera where it is.
        if (transform.position.y >= ball.transform.position.y + heightOffset)
        {
            tempPos = transform.position;
            tempPos.y = ball.transform.position.y + heightOffset;
            transform.position = tempPos;
        }
    }
}
