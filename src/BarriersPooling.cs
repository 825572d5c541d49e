/*
 * Moves every barrier row down at the shared static speed each frame. Once a row passes below
 * bottom, it is lifted one distance above the highest row and laid out again. Start lays out each
 * row once.
 */
using System.Collections.Generic;
using UnityEngine;

public class BarriersPooling : MonoBehaviour
{
    public List<GameObject> allBarriers = new List<GameObject>();

    public static float speed = 12;

    public float distance = 25f;
    public float bottom = -20f;

    void Start()
    {
        for (int i = 0; i < allBarriers.Count; i++)
        {
            LayOut(allBarriers[i].transform);
        }
    }

    void Update()
    {
        if (!SnakeMovement.isStartGame)
        {
            // The speed is static, so this halts every row before the game starts, and nothing
            // here sets it back.
            speed = 0;
        }

        for (int i = 0; i < allBarriers.Count; i++)
        {
            allBarriers[i].transform.Translate(Vector3.down * speed * Time.deltaTime);
        }

        for (int i = 0; i < allBarriers.Count; i++)
        {
            if (allBarriers[i].transform.localPosition.y < bottom)
            {
                // Starting from bottom: for example, rows at -21, 30 and 55 send the -21 row to 55
                // + 25 = 80.
                float highest = bottom;
                for (int r = 0; r < allBarriers.Count; r++)
                {
                    if (allBarriers[r].transform.localPosition.y > highest)
                        highest = allBarriers[r].transform.localPosition.y;
                }
                allBarriers[i].transform.localPosition = new Vector3(0, highest + distance, 0);

                LayOut(allBarriers[i].transform);
            }
        }
    }

    /// <summary>
    /// Every child but the last is a barrier, and a random set of them is shown; activating one
    /// re-rolls its health. The last child holds the row's passive obstacles.
    /// </summary>
    void LayOut(Transform row)
    {
        List<GameObject> hidden = new List<GameObject>();
        for (int i = 0; i < row.childCount - 1; i++)
        {
            row.GetChild(i).gameObject.SetActive(false);
            hidden.Add(row.GetChild(i).gameObject);
        }

        // The count runs from minDifficults to maxDifficults inclusive, and each pick is removed
        // from hidden so that no barrier is chosen twice.
        int count = Random.Range(LevelDesign.minDifficults, LevelDesign.maxDifficults + 1);
        for (int i = 0; i < count; i++)
        {
            int number = Random.Range(0, hidden.Count);
            hidden[number].SetActive(true);
            hidden.RemoveAt(number);
        }

        Transform obstacles = row.GetChild(row.childCount - 1);
        for (int i = 0; i < obstacles.childCount; i++)
        {
            // Only the first maxPassiveObstacleCount obstacles show; a value of 3 shows children 0
            // to 2.
            obstacles.GetChild(i).gameObject.SetActive(i < LevelDesign.maxPassiveObstacleCount);
        }
    }
}
