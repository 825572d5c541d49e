/*
 * Scrolls every child wall down by speed × deltaTime each frame, with the static speed forced to 0
 * until the game starts, and moves each wall that falls below the bottom back on top.
 */
using UnityEngine;

public class WallsPooling : MonoBehaviour
{
    public static float speed = 12;

    public float distance = 10f;
    public float bottom = -25f;

    void Update()
    {
        if (!SnakeMovement.isStartGame)
        {
            speed = 0;
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).Translate(Vector3.down * speed * Time.deltaTime);
        }

        // A segment that falls below the bottom goes back on top of the highest one.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform wall = transform.GetChild(i);
            if (wall.localPosition.y < bottom)
            {
                float highest = bottom;
                for (int w = 0; w < transform.childCount; w++)
                {
                    if (transform.GetChild(w).localPosition.y > highest)
                        highest = transform.GetChild(w).localPosition.y;
                }
                // With distance 10 and twenty walls, a wall found at -25.1 while the highest is at
                // 164.9 moves to 174.9.
                wall.localPosition = new Vector3(0, highest + distance, 0);
            }
        }
    }
}
