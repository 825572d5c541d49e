/*
 * Moves inner barriers between an idle list (allInBarriers) and an active list
 * (allInActiveBarriers). Start activates the first one. Up to 8 are activated, one each time the
 * first active barrier falls another distance below y 80. After that, any active barrier below the
 * bottom line is reset to local y 80, returned to the idle list, and replaced by a random idle
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

public class InBarriersPooling : MonoBehaviour
{
    public List<GameObject> allInBarriers = new List<GameObject>();
    public List<GameObject> allInActiveBarriers = new List<GameObject>();

    public static float speed = 12f;

    public float distance = 10f;

    int barriersCount = 1;

    void Start()
    {
        allInBarriers[0].SetActive(true);
        allInActiveBarriers.Add(allInBarriers[0]);
        allInBarriers.RemoveAt(0);
    }

    void Update()
    {
        if (!SnakeMovement.isStartGame)
        {
            speed = 0;
        }

        for (int i = 0; i < allInActiveBarriers.Count; i++)
        {
            allInActiveBarriers[i].transform.Translate(Vector3.down * speed * Time.deltaTime);

            string txt = allInActiveBarriers[i].name;
            // The name's last character must be a digit, or int.Parse throws FormatException; a
            // name ending in 3 is odd and spins at maxDifficults * -10 degrees per second.
            if (int.Parse(txt.Substring(txt.Length - 1)) % 2 == 0)
                allInActiveBarriers[i].transform.Rotate(new Vector3(0, LevelDesign.maxDifficults * 10 * Time.deltaTime, 0));
            else
                allInActiveBarriers[i].transform.Rotate(new Vector3(0, LevelDesign.maxDifficults * -10 * Time.deltaTime, 0));

        }

        if (barriersCount < 8)
        {
            // With distance 10 and barriersCount 3, the first active barrier must be below y 50
            // before the next is activated.
            if (allInActiveBarriers[0].transform.position.y < 80 - distance * barriersCount)
            {
                allInBarriers[0].SetActive(true);

                // Random.Range(1, 18) gives 1 to 17, so each new barrier turns by 10 to 170
                // degrees.
                allInBarriers[0].transform.Rotate(new Vector3(0, Random.Range(1, 18) * 10, 0));

                allInActiveBarriers.Add(allInBarriers[0]);
                allInBarriers.RemoveAt(0);

                barriersCount++;
            }
        }
        else
        {
            for (int i = 0; i < allInActiveBarriers.Count; i++)
            {
                // With the default distance of 10 the bottom line is y 0.
                if (allInActiveBarriers[i].transform.position.y < 80f - distance * 8)
                {
                    allInActiveBarriers[i].transform.localPosition = new Vector3(0, 80f, 0);
                    allInActiveBarriers[i].SetActive(false);

                    allInBarriers.Add(allInActiveBarriers[i]);
                    allInActiveBarriers.RemoveAt(i);

                    // The barrier just returned is already in the idle list, so it can be picked
                    // again at once.
                    int number = Random.Range(0, allInBarriers.Count);

                    allInBarriers[number].SetActive(true);
                    allInBarriers[number].transform.Rotate(new Vector3(0, Random.Range(1, 18) * 10, 0));
                    allInActiveBarriers.Add(allInBarriers[number]);
                    allInBarriers.RemoveAt(number);

                }
            }
        }
    }
}
