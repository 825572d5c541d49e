/*
 * Sets difficulty ranges and a colour scheme from a play timer. Awake restores the static ranges,
 * and each frame Update overwrites them from the tier the elapsed time falls in. Other components
 * read them; PowerPooling, for example, uses maxPowerChance. The timer only advances while
 * SnakeMovement.isStartGame and SnakeMovement.isSnakeOnInofWall are both true. The chosen tier
 * also picks palette indices, and ChangeColors eases the camera, ball and wall colours toward
 * them, or cycles the ball through a gradient while ColliderDetect.isOnSpeedSnake is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDesign : MonoBehaviour
{
    //Difficults
    public static int maxBarrierHealth; //2
    public static int minBarrierHealth; //0
    public static int maxPassiveObstacleCount;
    public static int minHealthSnake; //0
    public static int maxHealthSnake;//2
    public static int maxDifficults = 2;//2
    public static int minDifficults = 1;//1
    public static int maxPowerChance;

    //Levels
    private Gradient gradient;
    /// <summary>
    /// Indexed by selectedCameraColor. The tiers use indices 0 to 4, so each of the three colour
    /// arrays needs at least five entries.
    /// </summary>
    public Color[] cameraColors;
    public Color[] wallColors;
    public Color[] ballColors;
    public int selectedWallColor;
    public int selectedBallColor;
    public int selectedCameraColor;
    public Material wallMaterial;
    public Material ballMaterial;
    private bool isChangeColor;

    /// <summary>
    /// Seconds of play counted only on the isSnakeOnInofWall side. Nothing here resets it, so it
    /// starts from zero only when this component is created again.
    /// </summary>
    public float levelTimer;

    //System
    private void Awake()
    {
        // Builds the gradient before any Update can call ChangeColors.
        GradientFunction();

        // Statics survive a scene reload, so they are restored here to the first tier's values,
        // the same ones the levelTimer > 0 branch sets.
        maxBarrierHealth = 2;
        minBarrierHealth = 0;
        maxPassiveObstacleCount = 30;
        minHealthSnake = 0;
        maxHealthSnake = 2;
        maxDifficults = 2;
        minDifficults = 1;
        maxPowerChance = 6;

    }

    private void Update()
    {
        if (SnakeMovement.isStartGame && SnakeMovement.isSnakeOnInofWall)
        {
            levelTimer += Time.deltaTime;
        }


        // Tiers are tested from the highest threshold down, so the first match wins. At levelTimer
        // 50 the > 45 branch runs: barrier health 3 to 20, snake health 8 to 15, palette index 4.
        // At exactly 0 no branch runs and the Awake values stay.
        if (levelTimer > 120f)
        {
            // Palette indices go 0, 1, 2, 3, 4 and repeat across the tiers, so this last tier
            // reuses index 1.
            selectedCameraColor = 1;
            selectedWallColor = 1;
            selectedBallColor = 1;
            // Called every frame within a tier, so the colours keep easing toward the target
            // instead of changing once.
            ChangeColors();

            maxBarrierHealth = 50;
            minBarrierHealth = 15;
            maxPassiveObstacleCount = 0;
            minHealthSnake = 19;
            maxHealthSnake = 20;
            maxPowerChance = 10;
            maxDifficults = 6;
            minDifficults = 4;
        }
        else if (levelTimer > 105f)
        {
            selectedCameraColor = 0;
            selectedWallColor = 0;
            selectedBallColor = 0;
            ChangeColors();

            maxBarrierHealth = 50;
            minBarrierHealth = 10;
            maxPassiveObstacleCount = 0;
            minHealthSnake = 19;
            maxHealthSnake = 20;
            maxPowerChance = 9;
            maxDifficults = 5;
            minDifficults = 4;
        }
        else if (levelTimer > 95f)
        {
            selectedCameraColor = 4;
            selectedWallColor = 4;
            selectedBallColor = 4;
            ChangeColors();

            maxBarrierHealth = 50;
            minBarrierHealth = 8;
            maxPassiveObstacleCount = 0;
            minHealthSnake = 15;
            maxHealthSnake = 20;
            maxPowerChance = 9;
            maxDifficults = 5;
            minDifficults = 3;
        }
        else if (levelTimer > 85f)
        {
            selectedCameraColor = 3;
            selectedWallColor = 3;
            selectedBallColor = 3;
            ChangeColors();

            maxBarrierHealth = 50;
            minBarrierHealth = 7;
            maxPassiveObstacleCount = 0;
            minHealthSnake = 14;
            maxHealthSnake = 20;
            maxPowerChance = 9;
            maxDifficults = 5;
            minDifficults = 3;
        }
        else if (levelTimer > 75f)
        {
            selectedCameraColor = 2;
            selectedWallColor = 2;
            selectedBallColor = 2;
            ChangeColors();

            maxBarrierHealth = 45;
            minBarrierHealth = 6;
            maxPassiveObstacleCount = 0;
            minHealthSnake = 14;
            maxHealthSnake = 20;
            maxPowerChance = 9;
            maxDifficults = 5;
            minDifficults = 3;
        }
        else if (levelTimer > 65f)
        {
            selectedCameraColor = 1;
            selectedWallColor = 1;
            selectedBallColor = 1;
            ChangeColors();

            maxBarrierHealth = 35;
            minBarrierHealth = 5;
            maxPassiveObstacleCount = 1;
            minHealthSnake = 12;
            maxHealthSnake = 20;
            maxPowerChance = 9;
            maxDifficults = 4;
            minDifficults = 3;
        }
        else if (levelTimer > 55f)
        {
            selectedCameraColor = 0;
            selectedWallColor = 0;
            selectedBallColor = 0;
            ChangeColors();

            maxBarrierHealth = 25;
            minBarrierHealth = 4;
            maxPassiveObstacleCount = 2;
            minHealthSnake = 10;
            maxHealthSnake = 20;
            maxPowerChance = 9;
            maxDifficults = 4;
            minDifficults = 3;
        }
        else if (levelTimer > 45f)
        {
            selectedCameraColor = 4;
            selectedWallColor = 4;
            selectedBallColor = 4;
            ChangeColors();

            maxBarrierHealth = 20;
            minBarrierHealth = 3;
            maxPassiveObstacleCount = 4;
            minHealthSnake = 8;
            maxHealthSnake = 15;
            maxPowerChance = 9;
            maxDifficults = 4;
            minDifficults = 2;
        }
        else if (levelTimer > 30f)
        {
            selectedCameraColor = 3;
            selectedWallColor = 3;
            selectedBallColor = 3;
            ChangeColors();

            maxBarrierHealth = 12;
            minBarrierHealth = 2;
            maxPassiveObstacleCount = 6;
            minHealthSnake = 6;
            maxHealthSnake = 10;
            maxPowerChance = 9;
            maxDifficults = 3;
            minDifficults = 2;
        }
        else if (levelTimer > 20f)
        {
            selectedCameraColor = 2;
            selectedWallColor = 2;
            selectedBallColor = 2;
            ChangeColors();

            maxBarrierHealth = 8;
            minBarrierHealth = 1;
            maxPassiveObstacleCount = 8;
            minHealthSnake = 4;
            maxHealthSnake = 7;
            maxPowerChance = 8;
            maxDifficults = 3;
            minDifficults = 1;
        }
        else if (levelTimer > 7f)
        {
            selectedCameraColor = 1;
            selectedWallColor = 1;
            selectedBallColor = 1;
            ChangeColors();

            maxBarrierHealth = 5;
            minBarrierHealth = 0;
            maxPassiveObstacleCount = 10;
            minHealthSnake = 2;
            maxHealthSnake = 5;
            maxPowerChance = 7;
            maxDifficults = 2;
            minDifficults = 1;
        }
        else if (levelTimer > 0f)
        {
            selectedCameraColor = 0;
            selectedWallColor = 0;
            selectedBallColor = 0;
            ChangeColors();

            maxBarrierHealth = 2;
            minBarrierHealth = 0;
            maxPassiveObstacleCount = 12;
            minHealthSnake = 0;
            maxHealthSnake = 2;
            maxPowerChance = 6;
            maxDifficults = 2;
            minDifficults = 1;
        }
    }

    //Functions
    private void ChangeColors()
    {
        // Lerp with t = Time.deltaTime closes a frame-rate-dependent share of the remaining gap.
        // At 60 fps that is about 1.7% per frame, so the colour approaches the target gradually
        // without overshooting.
        Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, cameraColors[selectedCameraColor], Time.deltaTime);

        if (!ColliderDetect.isOnSpeedSnake)
        {
            // Writing to these Material objects recolours every renderer that shares them.
            ballMaterial.color = Color.Lerp(ballMaterial.color, ballColors[selectedBallColor], Time.deltaTime);
        }
        else
        {
            // PingPong(Time.time, 1) runs from 0 to 1 and back every two seconds, sweeping the
            // ball across the whole gradient instead of easing toward one colour.
            ballMaterial.color = gradient.Evaluate(Mathf.PingPong(Time.time, 1));
        }

        wallMaterial.color = Color.Lerp(wallMaterial.color, wallColors[selectedWallColor], Time.deltaTime);
    }

    private void GradientFunction()
    {
        // Three colour keys at 0, 0.5 and 1, with full alpha at both ends. Evaluate blends between
        // neighbouring keys.
        gradient = new Gradient();

        GradientColorKey[] colorKey = new GradientColorKey[3];
        GradientAlphaKey[] alphaKey = new GradientAlphaKey[2];

        colorKey[0].color = new Color32(255, 13, 8, 255);
        colorKey[0].time = 0.0f;

        colorKey[1].color = new Color32(255, 255, 0, 255);
        colorKey[1].time = 0.5f;

        colorKey[2].color = new Color32(88, 155, 204, 255);
        colorKey[2].time = 1.000f;


        alphaKey[0].alpha = 1.0f;
        alphaKey[0].time = 0.0f;

        alphaKey[1].alpha = 1.0f;
        alphaKey[1].time = 1.0f;

        gradient.SetKeys(colorKey, alphaKey);
    }
}
