/*
 * Gives each barrier a random health shown in its Text. Each DecreaseHealth lowers it, then either
 * pops the number for 0.1 s or, at zero, hides the barrier and restarts every pool at speed 12
 * unless ColliderDetect.isOnSpeedSnake is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BarrierDestroy : MonoBehaviour
{
    public int barrierHealth;
    public bool isRunningScaleNumberFunction;
    public Text healthText;

    private void OnEnable()
    {
        // A pop cut short by deactivation would otherwise leave the barrier unbreakable.
        isRunningScaleNumberFunction = false;
        // Random.Range with ints excludes its max, so the +1 gives min+1 to max: min 1 and max 5
        // give 2 to 5.
        barrierHealth = Random.Range(LevelDesign.minBarrierHealth, LevelDesign.maxBarrierHealth) + 1;
        healthText.text = barrierHealth.ToString();
    }

    public void DecreaseHealth()
    {
        barrierHealth--;
        healthText.text = barrierHealth.ToString();

        if (barrierHealth <= 0)
        {
            gameObject.SetActive(false);

            // A deactivated collider sends no OnTriggerExit, so the pools are restarted here.
            if (!ColliderDetect.isOnSpeedSnake)
            {
                WallsPooling.speed = 12;
                BarriersPooling.speed = 12;
                InBarriersPooling.speed = 12;
                HealthPooling.speed = 12;
                PowerPooling.speed = 12;
            }
            return;
        }

        StartCoroutine(ScaleNumber());
    }

    IEnumerator ScaleNumber()
    {
        isRunningScaleNumberFunction = true;
        healthText.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);

        yield return new WaitForSeconds(0.1f);

        healthText.transform.localScale = Vector3.one;
        isRunningScaleNumberFunction = false;
    }
}
