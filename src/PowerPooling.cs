/*
 * Scrolls a column of power-up objects downward and keeps it filled. Update first grows the pool
 * by instantiating copies until there are eight, then moves any object that falls far enough back
 * up instead of creating more. Each placement rolls against LevelDesign.maxPowerChance to decide
 * whether the object's first child is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerPooling : MonoBehaviour
{
    public GameObject powerPrefab;
    public List<GameObject> allPowers = new List<GameObject>();
    public float distance = 20f;
    public int powersCount = 1;
    public static float speed = 12;

    private void Start()
    {
        // The first child is the seed that spawn positions are measured from, so this object needs
        // at least one child.
        allPowers.Add(transform.GetChild(0).gameObject);
    }

    private void Update()
    {
        if (!SnakeMovement.isStartGame)
        {
            speed = 0;
        }

        for (int i = 0; i < allPowers.Count; i++)
        {
            allPowers[i].transform.Translate(Vector3.down * speed * Time.deltaTime);

        }

        if (powersCount < 8)
        {
            // With distance 20: at count 1 a copy spawns once the seed is 20 below the prefab and
            // is placed 20 above the seed. At count 2 it waits for 40 and places the copy 40
            // above. Copies stay 20 apart; seven are made.
            if (allPowers[0].transform.position.y < powerPrefab.transform.position.y - distance * powersCount)
            {
                float rotate = UnityEngine.Random.Range(0, 359);

                var power = Instantiate(powerPrefab, allPowers[0].transform.position + new Vector3(0, distance * powersCount, 0), allPowers[0].transform.rotation);

                // Integer Random.Range excludes its upper bound. At maxPowerChance 6 it returns 1
                // to 5, so the child shows one time in five.
                if (UnityEngine.Random.Range(1, LevelDesign.maxPowerChance) == 3)
                {
                    power.transform.GetChild(0).gameObject.SetActive(true);
                }

                power.transform.eulerAngles = new Vector3(0, rotate, 0);
                power.transform.SetParent(transform);
                allPowers.Add(power);
                powersCount++;
            }
        }
        else
        {
            for (int i = 0; i < allPowers.Count; i++)
            {
                if (allPowers[i].transform.position.y < powerPrefab.transform.position.y - distance * 8)
                {
                    allPowers[i].transform.localPosition = powerPrefab.transform.localPosition + new Vector3(0, 20, 0);
                    // Hidden first, so a reused object shows the child only if its new roll
                    // succeeds.
                    allPowers[i].transform.GetChild(0).gameObject.SetActive(false);

                    if (UnityEngine.Random.Range(1, LevelDesign.maxPowerChance) == 3)
                    {
                        allPowers[i].transform.GetChild(0).gameObject.SetActive(true);
                    }
                }
            }

        }
    }
}
