/*
 * On each enable, hides the number child shown before, picks a new randomHealth from
 * LevelDesign.minHealthSnake up to but not including maxHealthSnake, and shows that child.
 */
using UnityEngine;

public class HealthDestroy : MonoBehaviour
{
    public int randomHealth;

    private void OnEnable()
    {
        transform.GetChild(0).GetChild(randomHealth).gameObject.SetActive(false);
        randomHealth = Random.Range(LevelDesign.minHealthSnake, LevelDesign.maxHealthSnake);
        transform.GetChild(0).GetChild(randomHealth).gameObject.SetActive(true);
    }
}
