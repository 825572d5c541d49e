/*
 * Steers and grows the snake and switches it between the two wall sides. Move turns only the head,
 * BodyParts[0], from keyboard or touch input, and each later part eases its rotation toward the
 * part ahead. ChangePositionBalls flips the static isSnakeOnInofWall, and several things depend on
 * it: steering direction, pool speeds, the camera animation in ChangePositionCamera, and which
 * obstacle groups are parked out of view. When the size reaches 0, RestartGame freezes time and
 * then reloads scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SnakeMovement : MonoBehaviour
{
    /// <summary>
    /// Static count shown in snakeSizeText. It can exceed the number of entries in BodyParts, which
    /// stop at 29.
    /// </summary>
    public static int snakeSize = 1;
    public int beginsize;
    public float mindistance = 0.25f;
    public float speed = 1;
    public float rotationspeed = 50;
    public bool isReadyForChangePositionSnake = true;
    public bool isCameraOnInofWall = true;
    public static bool isSnakeOnInofWall = true;
    public GameObject bodyprefab;
    public float dis;
    private Transform curBodyPart;
    private Transform prevBodyPart;
    /// <summary>
    /// BodyParts[0] is the head and must be assigned before Start, since AddBodyPart copies the
    /// position of the last entry.
    /// </summary>
    public List<Transform> BodyParts = new List<Transform>();
    public Text snakeSizeText;
    [HideInInspector]
    public bool stopLeftMoving;
    [HideInInspector]
    public bool stopRightMoving;
    public bool isControl;
    public static bool isStartGame;
    private float rotateValue;
    private float rotateMultiple = 3.25f;
    public AudioSource music;

    public AdmobSystem admobSystem;
    /// <summary>
    /// Seconds since the last wall switch; passing 1 re-enables ChangePositionBalls.
    /// </summary>
    private float WaitForChangePositionSnake;
    public Transform snakeCamera;
    public Transform rotation1;
    public Transform rotation2;
    public bool isCameraChange;
    public bool isChangedRotationCamera;
    [HideInInspector]
    public float counterChangeRotation;
    public Transform allBarriers;
    public Transform allInBarriers;
    public Transform healths;
    public Transform powers;




    //System
    void Start()
    {
        // Reset because the static survives the reload. The loop then raises it to beginsize,
        // creating beginsize - 1 parts.
        snakeSize = 1;

        for (int i = 0; i < beginsize - 1; i++)
        {
            AddBodyPart();
        }

        DoInvisibleBarriers();
    }

    void Update()
    {
        if (isStartGame)
        {
            Move();
        }

        if (!isReadyForChangePositionSnake)
        {
            WaitForChangePositionSnake += Time.deltaTime;

            if (WaitForChangePositionSnake > 1f)
            {
                WaitForChangePositionSnake = 0;
                isReadyForChangePositionSnake = true;
            }
        }

        print(isCameraOnInofWall);
        // Called every frame, but it returns at once unless isCameraChange is set.
        ChangePositionCamera();

    }

    //Functions
    public void Move()
    {
        float curSpeed = speed;

        //Editor Version
        if (isControl)
        {
            // With stopRightMoving set, only positive axis input turns the head; with
            // stopLeftMoving set, only negative input does.
            if (stopRightMoving)
            {
                if (Input.GetAxis("Horizontal") > 0)
                {
                    BodyParts[0].Rotate(Vector3.up, rotationspeed * Time.deltaTime * Input.GetAxis("Horizontal"));
                }
            }
            else if (stopLeftMoving)
            {
                if (Input.GetAxis("Horizontal") < 0)
                {
                    BodyParts[0].Rotate(Vector3.up, rotationspeed * Time.deltaTime * Input.GetAxis("Horizontal"));
                }
            }
            else
            {
                if (Input.GetAxis("Horizontal") != 0)
                {
                    if (isSnakeOnInofWall)
                    {
                        BodyParts[0].Rotate(Vector3.up, rotationspeed * Time.deltaTime * Input.GetAxis("Horizontal"));
                    }
                    else
                    {
                        // Steering is mirrored on the other side, matching the camera's 180-degree
                        // roll in ChangePositionCamera.
                        BodyParts[0].Rotate(Vector3.up, rotationspeed * Time.deltaTime * Input.GetAxis("Horizontal") * -1);
                    }
                }
            }
        }


        //Mobile Version
        if (isControl)
        {
            // When isControl is true, this block and the keyboard block both run in the same
            // frame.
            if (stopRightMoving)
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.position.x > Screen.width / 2)
                    {
                        // rotateValue ramps at rotateMultiple per second, so at 3.25 a full turn
                        // takes about 0.31 s. In these branches the rotation is applied once per
                        // qualifying touch.
                        rotateValue -= Time.smoothDeltaTime * rotateMultiple;

                        rotateValue = Mathf.Clamp(rotateValue, -1, 0);


                        BodyParts[0].Rotate(Vector3.up, rotationspeed * Time.smoothDeltaTime * rotateValue);
                    }
                }
            }
            else if (stopLeftMoving)
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.position.x < Screen.width / 2)
                    {
                        rotateValue += Time.smoothDeltaTime * rotateMultiple;
                        rotateValue = Mathf.Clamp(rotateValue, 0, 1);

                        BodyParts[0].Rotate(Vector3.up, rotationspeed * Time.smoothDeltaTime * rotateValue);
                    }
                }
            }
            else
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.position.x < Screen.width / 2)
                    {
                        if (isSnakeOnInofWall)
                        {
                            // Clamping to one half before stepping drops an opposite turn to 0 at
                            // once. At 0.8, a right-side touch clamps to 0 and then steps to about
                            // -0.054 at 60 fps.
                            rotateValue = Mathf.Clamp(rotateValue, 0, 1);
                            rotateValue += Time.smoothDeltaTime * rotateMultiple;
                        }
                        else
                        {
                            rotateValue = Mathf.Clamp(rotateValue, -1, 0);
                            rotateValue -= Time.smoothDeltaTime * rotateMultiple;
                        }
                    }
                    else if (touch.position.x > Screen.width / 2)
                    {
                        if (isSnakeOnInofWall)
                        {
                            rotateValue = Mathf.Clamp(rotateValue, -1, 0);
                            rotateValue -= Time.smoothDeltaTime * rotateMultiple;
                        }
                        else
                        {
                            rotateValue = Mathf.Clamp(rotateValue, 0, 1);
                            rotateValue += Time.smoothDeltaTime * rotateMultiple;
                        }
                    }
                }

                if (Input.touchCount == 0)
                {
                    // With no touch, the turn eases back toward 0 at twice the ramp rate.
                    rotateValue = Mathf.Lerp(rotateValue, 0, Time.smoothDeltaTime * rotateMultiple * 2);
                }

                BodyParts[0].Rotate(Vector3.up, rotationspeed * Time.smoothDeltaTime * rotateValue);
            }
        }

        for (int i = 1; i < BodyParts.Count; i++)
        {
            curBodyPart = BodyParts[i];
            prevBodyPart = BodyParts[i - 1];

            dis = Vector3.Distance(prevBodyPart.position, curBodyPart.position);

            //Rotate Settings
            float t = Time.deltaTime * dis / mindistance * curSpeed;
            // t grows with the gap to the part ahead: dt 0.016, dis 0.5, mindistance 0.25 and
            // speed 1 give 0.032. The cap keeps a part from covering more than half the remaining
            // angle in one frame.
            if (t > 0.5f)
            {
                t = 0.5f;
            }

            curBodyPart.rotation = Quaternion.Slerp(curBodyPart.rotation, prevBodyPart.rotation, t);
        }
    }

    public void AddBodyPart()
    {
        // The count and the record in Menu.maxSnakeSize keep rising past 29, but no object is
        // created beyond that point.
        snakeSize++;
        snakeSizeText.text = snakeSize.ToString();

        if (snakeSize > Menu.maxSnakeSize)
        {
            Menu.maxSnakeSize = snakeSize;
        }


        if (snakeSize > 29)
        {
            return;
        }

        // Placed a third of a unit below the last part, with its rotation, so the new part joins
        // the chain already aligned.
        Transform newpart = (Instantiate(bodyprefab, BodyParts[BodyParts.Count - 1].position + Vector3.down / 3f, BodyParts[BodyParts.Count - 1].rotation)).transform;

        newpart.SetParent(transform);

        BodyParts.Add(newpart);
    }

    public void DeleteLastBodyPart()
    {
        snakeSize -= 1;
        snakeSizeText.text = snakeSize.ToString();

        // Mirrors the cap in AddBodyPart. Going from 35 to 34 removes nothing, because BodyParts
        // holds only 29; going from 29 to 28 removes one.
        if (snakeSize > 28)
        {
            return;
        }

        // At 0 the head is kept and the run ends instead.
        if (snakeSize <= 0)
        {
            StartCoroutine(RestartGame());

            return;
        }


        Destroy(BodyParts[BodyParts.Count - 1].gameObject);
        BodyParts.RemoveAt(BodyParts.Count - 1);
    }

    public void MoveRightLeft(bool isRight)
    {
        if (isRight)
        {
            // Turns at a quarter of rotationspeed; right is a negative angle about the up axis.
            BodyParts[0].Rotate(Vector3.up, rotationspeed * Time.deltaTime * -1 / 4f);
        }
        if (!isRight)
        {
            BodyParts[0].Rotate(Vector3.up, rotationspeed * Time.deltaTime * 1 / 4f);
        }


    }

    IEnumerator RestartGame()
    {
        music.volume = 0;
        GetComponent<AudioSource>().Play();
        // With timeScale at 0, scaled waits never finish, so the pause uses
        // WaitForSecondsRealtime.
        Time.timeScale = 0;
        yield return new WaitForSecondsRealtime(1.75f);

        // isSnakeOnInofWall is static and timeScale is global, so both persist across the reload.
        // isStartGame stays true so that Menu.Start shows the finish screen.
        isSnakeOnInofWall = true;
        Time.timeScale = 1;

        admobSystem.AddStartCount();

        SceneManager.LoadScene(0);
    }

    public void ChangePositionBalls(float ballPositionY)
    {
        // Ignored during the one-second cooldown, so one contact cannot flip the snake twice.
        if (!isReadyForChangePositionSnake)
        {
            return;
        }

        if (isSnakeOnInofWall)
        {
            isSnakeOnInofWall = false;

        }
        else
        {
            isSnakeOnInofWall = true;
        }

        isCameraOnInofWall = isSnakeOnInofWall;
        ChangeSpeedOnInWall();

        BodyParts[0].GetChild(0).GetChild(0).transform.Rotate(Vector3.forward, 180f);

        // Each part's first child moves to a side-specific z offset, 5.25 or 4.6.
        for (int i = 0; i < BodyParts.Count; i++)
        {
            if (isSnakeOnInofWall)
            {
                BodyParts[i].GetChild(0).localPosition = new Vector3(0, 0.5f, 5.25f);
            }
            else
            {
                BodyParts[i].GetChild(0).localPosition = new Vector3(0, 0.5f, 4.6f);
            }
        }
        isReadyForChangePositionSnake = false;

        // Started after the toggle, so the coroutine acts on the side just switched to.
        StartCoroutine(DoInvisibleNextBarrierandInBarrier(ballPositionY));
    }

    private void ChangePositionCamera()
    {
        if (!isCameraChange) return;

        // Advances by the fixed timestep each frame, not by frame time. With fixedDeltaTime 0.02,
        // the roll happens on the eleventh frame and the animation ends after about fifty.
        counterChangeRotation += Time.fixedDeltaTime;


        // The roll happens once, guarded by isChangedRotationCamera. This method never clears that
        // flag or the counter, so both must be reset before another roll can happen.
        if (counterChangeRotation > 0.2f && counterChangeRotation < 0.45f && !isChangedRotationCamera)
        {
            rotation1.transform.Rotate(new Vector3(0, 0, 180));
            rotation2.transform.Rotate(new Vector3(0, 0, 180));

            snakeCamera.transform.Rotate(new Vector3(0, 0, 180));
            DoInvisibleBarriers();

            isChangedRotationCamera = true;
        }
        else if (counterChangeRotation > 1f)
        {
            counterChangeRotation = 1;
            isCameraChange = false;
        }

        if (!isCameraOnInofWall)
        {
            // The counter serves as t, so when it reaches 1 the camera lands exactly on the
            // target.
            snakeCamera.transform.localPosition = Vector3.Lerp(snakeCamera.transform.localPosition, new Vector3(0, -6.75f, -1f), counterChangeRotation);
            snakeCamera.transform.rotation = Quaternion.Lerp(snakeCamera.transform.rotation, rotation2.transform.rotation, counterChangeRotation);
        }
        else
        {
            snakeCamera.transform.localPosition = Vector3.Lerp(snakeCamera.transform.localPosition, new Vector3(0, -6.75f, 13.03f), counterChangeRotation);
            snakeCamera.transform.rotation = Quaternion.Lerp(snakeCamera.transform.rotation, rotation1.transform.rotation, counterChangeRotation);
        }

    }

    /// <summary>
    /// Groups for the inactive side are moved to (-100, 0, -100) instead of being disabled, so
    /// their scripts keep running.
    /// </summary>
    private void DoInvisibleBarriers()
    {
        if (isSnakeOnInofWall)
        {
            allBarriers.position = new Vector3(0, 0, 0);
            allInBarriers.position = new Vector3(-100, 0, -100);
            healths.position = new Vector3(0, 0, 0);
            powers.position = new Vector3(0, 0, 0);

        }
        else
        {
            allBarriers.position = new Vector3(-100, 0, -100);
            allInBarriers.position = new Vector3(0, 0, 0);
            healths.position = new Vector3(-100, 0, -100);
            powers.position = new Vector3(-100, 0, -100);

        }
    }

    private IEnumerator DoInvisibleNextBarrierandInBarrier(float positionY)
    {
        if (isSnakeOnInofWall)
        {
            BarriersPooling barriersPooling = allBarriers.GetComponent<BarriersPooling>();

            print("asd");
            for (int i = 0; i < barriersPooling.allBarriers.Count; i++)
            {
                // Matches barriers strictly between 8 and 12 units above positionY; with positionY
                // 0, that means y in (8, 12).
                if (barriersPooling.allBarriers[i].transform.position.y < positionY + 12)
                {
                    if (barriersPooling.allBarriers[i].transform.position.y > positionY + 8)
                    {

                        print("detected");
                        Transform nextBarrier = barriersPooling.allBarriers[i].transform;

                        // Translate works in local space, and the opposite Translate later undoes
                        // it. The yield pauses the scan for 3 seconds per match, and the remaining
                        // entries are then checked at their new positions.
                        nextBarrier.Translate(new Vector3(-100, 0, -100));

                        yield return new WaitForSeconds(3f);

                        nextBarrier.Translate(new Vector3(100, 0, 100));



                    }
                }
            }

        }
        else
        {
            InBarriersPooling inBarriersPooling = allInBarriers.GetComponent<InBarriersPooling>();

            for (int i = 0; i < inBarriersPooling.allInActiveBarriers.Count; i++)
            {
                if (inBarriersPooling.allInActiveBarriers[i].transform.position.y < positionY + 12)
                {
                    if (inBarriersPooling.allInActiveBarriers[i].transform.position.y > positionY + 8)
                    {
                        Transform nextInBarrier = inBarriersPooling.allInActiveBarriers[i].transform;

                        nextInBarrier.transform.Translate(new Vector3(-100, 0, -100));

                        yield return new WaitForSeconds(3f);

                        nextInBarrier.transform.Translate(new Vector3(100, 0, 100));


                    }
                }
            }

        }
    }

    private void ChangeSpeedOnInWall()
    {
        // The other side scrolls at 18, one and a half times the usual 12.
        if (isSnakeOnInofWall)
        {
            WallsPooling.speed = 12;
            InBarriersPooling.speed = 12;
            BarriersPooling.speed = 12;
            HealthPooling.speed = 12;
            PowerPooling.speed = 12;
        }
        else
        {
            WallsPooling.speed = 18;
            InBarriersPooling.speed = 18;
            BarriersPooling.speed = 18;
            HealthPooling.speed = 18;
            PowerPooling.speed = 18;
        }
    }

}
