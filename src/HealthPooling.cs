/*
 * Scrolls health pickups down at the shared static speed, held at 0 until the game starts. It
 * keeps adding copies of the prefab, one each time the first pickup has fallen another distance,
 * until there are 24. After that, any pickup that falls far enough is moved back above the one
 * before it in the list and its children are switched off and on again.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealthPooling : MonoBehaviour
{
    public GameObject healthPrefab;

    public List<GameObject> allHealths = new List<GameObject>();

    public static float speed = 12f;

    public float distance = 3.75f;
    public int healthsCount = 1;

    void Start()
    {
        allHealths.Add(transform.GetChild(0).gameObject);
    }

    void Update()
    {
        if (!SnakeMovement.isStartGame)
        {
            speed = 0;
        }
        for (int h = 0; h < allHealths.Count; h++)
        {
            allHealths[h].transform.Translate(Vector3.down * speed * Time.deltaTime);
        }

        if (healthsCount < 24)
        {
            // A copy is added each time the first pickup falls one more distance below the
            // prefab's height: with distance 3.75 and healthsCount 2, it must be 7.5 units down.
            if (allHealths[0].transform.position.y < healthPrefab.transform.position.y - distance * healthsCount)
            {
                float randomRotate = Random.Range(0, 359);
                GameObject health = Instantiate(healthPrefab, allHealths[0].transform.position + new Vector3(0, distance * healthsCount, 0), allHealths[0].transform.rotation);
                health.transform.eulerAngles = new Vector3(0, randomRotate, 0);
                health.transform.SetParent(transform);

                allHealths.Add(health);

                healthsCount++;
            }
        }
        else
        {
            for (int i = 0; i < allHealths.Count; i++)
            {
                // With the default distance of 3.75 the recycle line is 90 units below the
                // prefab's height.
                if (allHealths[i].transform.position.y < healthPrefab.transform.position.y - distance * 24)
                {
                    int previous;
                    // Index 0 is placed above the last item, so the list is used as a ring.
                    if (i == 0)
                        previous = allHealths.Count - 1;
                    else
                        previous = i - 1;


                    allHealths[i].transform.localPosition = allHealths[previous].transform.localPosition + new Vector3(0, 10f, 0);

                    // Switching each child off and on makes their OnEnable handlers run again for
                    // the reused pickup.
                    for (int q = 0; q < allHealths[i].transform.childCount; q++)
                    {
                        allHealths[i].transform.GetChild(q).gameObject.SetActive(false);
                        allHealths[i].transform.GetChild(q).gameObject.SetActive(true);
                    }
                }
            }
        }

    }
}
