/*
 * Handles the snake head's trigger contacts with barriers, health pickups, obstacles, powers,
 * floors, camera-switch colliders and inner barriers. Each contact can change the static speed
 * shared by the five pooling scripts, the score with its saved best, and the snake's body through
 * SnakeMovement. Update gives steering back 0.15 s after an obstacle stops pushing and ends the
 * speed power after 3.25 s. The static power flags and timer are set by Power pickups, read by
 * OnTriggerEnter and cleared by ColliderD contacts.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public class ColliderDetect : MonoBehaviour
{
    public SnakeMovement snakeMovement;

    /// <summary>
    /// Seconds spent inside a Barrier trigger since the last hit; once past 0.025 s a hit is
    /// counted and it resets, so at 60 fps (about 0.0167 s a frame) a hit lands every second frame.
    /// </summary>
    float timer;
    /// <summary>
    /// Counts how long snakeMovement.isControl has been false; steering is given back once this
    /// passes 0.15 s and no obstacle is touched.
    /// </summary>
    float timerControl;

    /// <summary>
    /// True while an Obstacle trigger is being touched; it holds back the control restore in
    /// Update.
    /// </summary>
    bool isTouchObstacle;
    bool isScaleBarrier;

    ParticleSystem ballParticle;
    AudioSource ballSound;

    bool isSnakeOnInofWall = true;
    public Text scoreText;
    public int score;

    public Transform obstacleTransform;
    public Transform barrierTransform;

    //Powers
    public static bool isOnPowerBreakAll;
    /// <summary>
    /// Static, so these power flags are shared by every instance and keep their values until code
    /// resets them.
    /// </summary>
    public static bool isOnSpeedSnake;
    public static float speedSnakeTimer;


    private void Start()
    {
        scoreText.text = score.ToString();
        ballParticle = GetComponent<ParticleSystem>();
        ballSound = GetComponent<AudioSource>();

    }

    private void Update()
    {
        if (!snakeMovement.isControl)
            timerControl += Time.deltaTime;

        // Both conditions are needed: the delay lets an obstacle push finish, and isTouchObstacle
        // keeps control away until OnTriggerExit clears it.
        if (timerControl > 0.15f && !isTouchObstacle)
        {
            snakeMovement.isControl = true;
            timerControl = 0;
        }

        if (isOnSpeedSnake)
            speedSnakeTimer += Time.deltaTime;

        // Ends the speed power 3.25 s after pickup by setting all five pool speeds back to 12, the
        // starting value of their speed fields.
        if (speedSnakeTimer > 3.25f)
        {
            WallsPooling.speed = 12;
            InBarriersPooling.speed = 12;
            BarriersPooling.speed = 12;
            PowerPooling.speed = 12;
            HealthPooling.speed = 12;
            speedSnakeTimer = 0;
            isOnSpeedSnake = false;
        }
    }
    /// <summary>
    /// While the head rests on a barrier, all scrolling is held at 0 and a hit is counted each time
    /// timer passes 0.025 s.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Barrier")
        {
            barrierTransform = col.transform;

            WallsPooling.speed = 0;
            InBarriersPooling.speed = 0;

            BarriersPooling.speed = 0;
            PowerPooling.speed = 0;
            HealthPooling.speed = 0;

            timer = timer + Time.deltaTime;
        }
        if (col.gameObject.tag == "Barrier" && timer > 0.025f)
        {
            // No hit is counted while the barrier's isRunningScaleNumberFunction is set, but timer
            // is still reset below.
            if (!col.GetComponent<BarrierDestroy>().isRunningScaleNumberFunction)
            {
                if (obstacleTransform)
                {
                    // InverseTransformDirection applies only the obstacle's rotation, so the two
                    // results match only when both world positions match; otherwise no hit is
                    // counted while an obstacle is touched.
                    if (obstacleTransform.InverseTransformDirection(transform.position) != obstacleTransform.InverseTransformDirection(barrierTransform.position))
                        return;
                }
                AddScore();
                ballParticle.Play();
                ballSound.Play();


                col.GetComponent<BarrierDestroy>().DecreaseHealth();
                snakeMovement.DeleteLastBodyPart();
            }

            timer = 0;
        }

        // relativePoint is the obstacle's world position rotated into the head's frame; its x sign
        // decides which side is blocked and which way MoveRightLeft pushes.
        if (col.gameObject.tag == "Obstacle")
        {
            Vector3 relativePoint = transform.InverseTransformDirection(col.transform.position);
            obstacleTransform = col.transform;

            snakeMovement.stopLeftMoving = false;
            snakeMovement.stopRightMoving = false;

            isTouchObstacle = true;

            if (relativePoint.x < 0.0)
            {
                snakeMovement.stopRightMoving = true;
                snakeMovement.MoveRightLeft(false);

                // Taking control away here starts timerControl in Update, which gives it back 0.15
                // s after the obstacle is left.
                snakeMovement.isControl = false;
            }

            else if (relativePoint.x > 0.0)
            {
                snakeMovement.stopLeftMoving = true;
                snakeMovement.MoveRightLeft(true);

                snakeMovement.isControl = false;
            }
            else
                print("Object is directly ahead");
        }
    }
    private void OnTriggerExit(Collider col)
    {
        // Scrolling resumes at 12 on leaving a barrier, except during the speed power, whose speed
        // of 23 is left for Update to end.
        if (col.gameObject.tag == "Barrier" && !isOnSpeedSnake)
        {
            WallsPooling.speed = 12;
            BarriersPooling.speed = 12;
            InBarriersPooling.speed = 12;
            HealthPooling.speed = 12;
            PowerPooling.speed = 12;
        }
        if (col.gameObject.tag == "Obstacle")
        {
            obstacleTransform = null;
            snakeMovement.stopLeftMoving = false;
            snakeMovement.stopRightMoving = false;
            isTouchObstacle = false;
        }
    }
    /// <summary>
    /// First contact counts one hit at once and resets timer, so OnTriggerStay waits another 0.025
    /// s before its next hit.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Barrier")
        {
            barrierTransform = col.transform;
            AddScore();
            ballParticle.Play();
            ballSound.Play();

            timer = 0;


            // Break-all is checked first and is used up on one barrier; the speed power stays on,
            // so each barrier met during it is scored by SpeedSnake and skips the normal damage
            // below.
            if (isOnPowerBreakAll)
            {
                BreakAllBarriers(col.gameObject);
            }
            else if (isOnSpeedSnake)
            {
                SpeedSnake(col.gameObject);
            }

            if (isOnPowerBreakAll)
            {
                isOnPowerBreakAll = false;
                return;
            }
            else if (isOnSpeedSnake)
            {
                return;
            }



            if (!col.GetComponent<BarrierDestroy>().isRunningScaleNumberFunction)
            {

                if (obstacleTransform)
                {

                    if (obstacleTransform.InverseTransformDirection(transform.position) != obstacleTransform.InverseTransformDirection(barrierTransform.position))
                        return;
                }
                col.GetComponent<BarrierDestroy>().DecreaseHealth();
                snakeMovement.DeleteLastBodyPart();
            }

        }
        else if (col.gameObject.tag == "Health")
        {
            // Hides the number child chosen by randomHealth and adds randomHealth + 1 body parts,
            // so randomHealth 2 gives 3 parts.
            col.transform.GetChild(0).GetChild(col.GetComponent<HealthDestroy>().randomHealth).gameObject.SetActive(false);

            ballSound.PlayOneShot((AudioClip)Resources.Load("Coin"));
            for (int i = 0; i < col.GetComponent<HealthDestroy>().randomHealth + 1; i++)
            {
                snakeMovement.AddBodyPart();
            }
            // Deactivating the pickup lets HealthDestroy.OnEnable roll a new value when the pool
            // turns it back on.
            col.gameObject.SetActive(false);
        }
        // Entering only blocks the side; taking control and setting isTouchObstacle happen in
        // OnTriggerStay.
        if (col.gameObject.tag == "Obstacle")
        {
            Vector3 relativePoint = transform.InverseTransformDirection(col.transform.position);
            obstacleTransform = col.transform;

            snakeMovement.stopLeftMoving = false;
            snakeMovement.stopRightMoving = false;

            if (relativePoint.x < 0.0)
            {
                snakeMovement.stopRightMoving = true;
            }

            else if (relativePoint.x > 0.0)
            {
                snakeMovement.stopLeftMoving = true;
            }
            else
                print("Object is directly ahead");
        }

        if (col.gameObject.tag == "Power")
        {
            // The int overload excludes the maximum, so randomPower is 1, 2 or 3 with equal
            // chance.
            int randomPower = Random.Range(1, 4);


            switch (randomPower)
            {
                case 1:
                    col.transform.parent.GetChild(1).gameObject.SetActive(true);
                    isOnPowerBreakAll = true;
                    transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
                    ballSound.PlayOneShot((AudioClip)Resources.Load("BreakAll"));
                    break;
                case 2:
                    col.transform.parent.GetChild(1).gameObject.SetActive(true);
                    // Resetting the timer means a second speed pickup restarts the full 3.25 s
                    // window.
                    speedSnakeTimer = 0;

                    PowerPooling.speed = 23;
                    WallsPooling.speed = 23;
                    BarriersPooling.speed = 23;
                    HealthPooling.speed = 23;
                    InBarriersPooling.speed = 23;

                    isOnSpeedSnake = true;
                    ballSound.PlayOneShot((AudioClip)Resources.Load("SpeedSnake"));
                    break;
                case 3:
                    col.transform.parent.GetChild(1).gameObject.SetActive(true);
                    ballSound.PlayOneShot((AudioClip)Resources.Load("MultipleHealth"));

                    MultipleHealth();
                    break;
            }
            col.gameObject.SetActive(false);
        }

        if (col.gameObject.tag == "Floor")
        {
            Menu.maxPassedLadder++;
        }

        // Resets camera-rotation state, moves the balls to this collider's height and turns off
        // both powers and the break-all indicator.
        if (col.gameObject.tag == "ColliderD")
        {
            snakeMovement.isChangedRotationCamera = false;
            snakeMovement.counterChangeRotation = 0;
            snakeMovement.isCameraChange = true;
            snakeMovement.ChangePositionBalls(col.transform.position.y);
            ballSound.PlayOneShot((AudioClip)Resources.Load("SpeedSnake"));
            speedSnakeTimer = 0;
            isOnSpeedSnake = false;
            isOnPowerBreakAll = false;
            transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        }

        // Removes half the snake, rounded up, and adds that many points: size 7 gives 4, size 8
        // gives 4.
        if (col.gameObject.tag == "InBarrier")
        {
            col.transform.parent.GetComponent<InBarrierDestroy>().FractureActive(transform.position);

            int barrierScore;
            if (SnakeMovement.snakeSize % 2 == 1)
                barrierScore = (SnakeMovement.snakeSize + 1) / 2;
            else
                barrierScore = SnakeMovement.snakeSize / 2;

            // barrierScore is fixed before the loop, so the count of removals does not change as
            // the snake shrinks.
            for (int i = 0; i < barrierScore; i++)
            {
                snakeMovement.DeleteLastBodyPart();
            }
            ballSound.PlayOneShot((AudioClip)Resources.Load("BreakInBarrier"));
            score += barrierScore;
            Menu.maxHitBox = score;
            scoreText.text = score.ToString();

            if (score > PlayerPrefs.GetInt("BestScore"))
                PlayerPrefs.SetInt("BestScore", score);
        }

    }

    /// <summary>
    /// Adds one point, copies the score to Menu.maxHitBox and the label, and saves it as BestScore
    /// when higher; GetInt gives 0 for a missing key, so the first positive score is saved.
    /// </summary>
    void AddScore()
    {
        score++;
        Menu.maxHitBox = score;
        scoreText.text = score.ToString();

        if (score > PlayerPrefs.GetInt("BestScore"))
            PlayerPrefs.SetInt("BestScore", score);
    }
    /// <summary>
    /// Scores the health of every active sibling of the touched barrier except the parent's last
    /// child, e.g. active barriers with 2, 5 and 1 health give 8 points, then hides the break-all
    /// indicator.
    /// </summary>
    void BreakAllBarriers(GameObject touchedBarrier)
    {
        if (isOnPowerBreakAll)
        {
            int barrierScore = 0;
            for (int i = 0; i < touchedBarrier.transform.parent.childCount - 1; i++)
            {
                BarrierDestroy barrier = null;
                if (touchedBarrier.transform.parent.GetChild(i).gameObject.activeInHierarchy)
                {
                    barrier = touchedBarrier.transform.parent.GetChild(i).GetComponent<BarrierDestroy>();
                    barrierScore += barrier.barrierHealth;
                    // DecreaseHealth is called with health at 0, and the old value is put back on
                    // the component afterwards.
                    int healthTemp = barrier.barrierHealth;
                    barrier.barrierHealth = 0;
                    barrier.DecreaseHealth();
                    barrier.barrierHealth = healthTemp;
                }

                // Sits outside the active check, so the Hit clip plays once per child looked at,
                // active or not.
                ballSound.PlayOneShot((AudioClip)Resources.Load("Hit"));
            }
            score += barrierScore;
            Menu.maxHitBox = score;
            scoreText.text = score.ToString();

            if (score > PlayerPrefs.GetInt("BestScore"))
                PlayerPrefs.SetInt("BestScore", score);

            transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Scores the touched barrier's whole health at once, using the same zero-then-restore call to
    /// DecreaseHealth.
    /// </summary>
    void SpeedSnake(GameObject touchedBarrier)
    {
        if (isOnSpeedSnake)
        {
            BarrierDestroy barrier = touchedBarrier.transform.GetComponent<BarrierDestroy>();
            score += barrier.barrierHealth;
            scoreText.text = score.ToString();
            Menu.maxHitBox = score;

            if (score > PlayerPrefs.GetInt("BestScore"))
                PlayerPrefs.SetInt("BestScore", score);

            int healthTemp = barrier.barrierHealth;
            barrier.barrierHealth = 0;
            barrier.DecreaseHealth();
            barrier.barrierHealth = healthTemp;
        }
    }
    /// <summary>
    /// Doubles the snake: below 30 it adds snakeSize parts (12 becomes 24 through 12 AddBodyPart
    /// calls); from 30 up it only doubles the counter (30 becomes 60) and raises Menu.maxSnakeSize
    /// if passed.
    /// </summary>
    void MultipleHealth()
    {
        int snakeSize = SnakeMovement.snakeSize;
        if (snakeSize < 30)
        {
            for (int i = 0; i < snakeSize; i++)
            {
                snakeMovement.AddBodyPart();
            }
        }
        else
        {
            SnakeMovement.snakeSize = snakeSize * 2;

            if (SnakeMovement.snakeSize > Menu.maxSnakeSize)
                Menu.maxSnakeSize = SnakeMovement.snakeSize;
        }
        snakeMovement.snakeSizeText.text = SnakeMovement.snakeSize.ToString();
        transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
    }
}
