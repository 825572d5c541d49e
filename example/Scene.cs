/*
 * Creates every object of scene 0 with the Make, Box and Label helpers. It wires the components to
 * each other and to the objects the pools move, and keeps the main ones in static fields that
 * Program reads. Counts and child order follow what the pooling scripts index, so adding or
 * reordering children changes what they show. Engine.LoadScene runs Build and wakes the new roots
 * only after Build returns.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 0 built in code and wired as the inspector wires it. The wall's axis is the world's y
/// axis; the snake's head stays at the origin while the pools bring the world down past it.
/// </summary>
public static class Scene
{
    public static Menu menu;
    public static SnakeMovement snake;
    public static ColliderDetect head;
    public static LevelDesign levelDesign;
    public static BarriersPooling barriers;
    public static InBarriersPooling inBarriers;
    public static HealthPooling healths;
    public static PowerPooling powers;
    public static Transform walls;

    /// <summary>
    /// Thin along y, the wall axis, and 12 wide across it, so a Floor or ColliderD box spans the
    /// whole ring around the snake.
    /// </summary>
    static readonly Vector3 Ring = new Vector3(12, 0.2f, 12);

    public static void Build()
    {
        GameObject camera = Make("Main Camera", null, new Vector3(0, -6.75f, 13.03f), 180, "MainCamera");
        camera.AddComponent<Camera>();

        levelDesign = Make("LevelDesign", null, Vector3.zero).AddComponent<LevelDesign>();
        levelDesign.cameraColors = Palette(0.1f);
        levelDesign.wallColors = Palette(0.5f);
        levelDesign.ballColors = Palette(0.9f);
        levelDesign.wallMaterial = new Material();
        levelDesign.ballMaterial = new Material();

        Make("PlayServices", null, Vector3.zero).AddComponent<PlayServices>();
        Make("IAPManager", null, Vector3.zero).AddComponent<IAPManager>();
        AdmobSystem admob = Make("AdmobSystem", null, Vector3.zero).AddComponent<AdmobSystem>();

        GameObject canvas = Make("Menu", null, Vector3.zero);
        menu = canvas.AddComponent<Menu>();
        canvas.AddComponent<AudioSource>();
        menu.Music = Make("Music", null, Vector3.zero).AddComponent<AudioSource>();
        menu.MenuObj = Make("MenuObj", canvas.transform, Vector3.zero);
        menu.ScoreObj = Make("ScoreObj", canvas.transform, Vector3.zero);
        menu.FinishObj = Make("FinishObj", canvas.transform, Vector3.zero);
        // Only MenuObj starts active, so the first Status shows the menu and only the menu buttons
        // can be clicked.
        menu.ScoreObj.SetActive(false);
        menu.FinishObj.SetActive(false);
        menu.bestScore = Label(menu.MenuObj, "BestScore");
        menu.TaptoStart = Label(menu.MenuObj, "TaptoStart");
        menu.Right = Label(menu.MenuObj, "Right");
        menu.Left = Label(menu.MenuObj, "Left");
        menu.Max = Label(menu.FinishObj, "Max");
        menu.HitBox = Label(menu.FinishObj, "HitBox");
        menu.SnakeSize = Label(menu.FinishObj, "SnakeSize");
        menu.PassedFloor = Label(menu.FinishObj, "PassedFloor");
        menu.maxHitBox_Text = Label(menu.FinishObj, "maxHitBox");
        menu.maxSnakeSize_Text = Label(menu.FinishObj, "maxSnakeSize");
        menu.maxPassedLadder_Text = Label(menu.FinishObj, "maxPassedLadder");
        menu.TaptoReturn = Label(menu.FinishObj, "TaptoReturn");

        GameObject snakeObj = Make("Snake", null, Vector3.zero);
        snake = snakeObj.AddComponent<SnakeMovement>();
        snakeObj.AddComponent<AudioSource>();
        snake.beginsize = 5;
        snake.music = menu.Music;
        snake.admobSystem = admob;
        snake.snakeCamera = camera.transform;
        snake.rotation1 = Make("Rotation1", null, Vector3.zero, 180).transform;
        snake.rotation2 = Make("Rotation2", null, Vector3.zero).transform;
        GameObject headObj = Make("Head", snakeObj.transform, Vector3.zero);
        snake.BodyParts.Add(headObj.transform);
        // The ball sits 5.25 out along z, the same radius OnRing uses for barriers, healths and
        // powers, so it lies on the ring of the objects the pools bring down.
        GameObject ball = Make("Ball", headObj.transform, new Vector3(0, 0.5f, 5.25f));
        snake.snakeSizeText = Label(headObj, "Size");
        head = ball.AddComponent<ColliderDetect>();
        head.snakeMovement = snake;
        head.scoreText = Label(menu.ScoreObj, "Score");
        ball.AddComponent<ParticleSystem>();
        ball.AddComponent<AudioSource>();
        Box(ball, new Vector3(0.5f, 0.5f, 0.5f));
        Make("Face", ball.transform, Vector3.zero);
        GameObject marks = Make("Marks", ball.transform, Vector3.zero);
        Make("BreakAll", marks.transform, Vector3.zero).SetActive(false);
        Make("MultipleHealth", marks.transform, Vector3.zero).SetActive(false);
        // The body prefab is a template that gets no messages; its Ball child repeats the head
        // ball's offset, so copied body parts line up with the head.
        snake.bodyprefab = Engine.Prefab("Body");
        Make("Ball", snake.bodyprefab.transform, new Vector3(0, 0.5f, 5.25f));

        GameObject wallObj = Make("Walls", null, Vector3.zero);
        WallsPooling wallsPooling = wallObj.AddComponent<WallsPooling>();
        walls = wallObj.transform;
        // With WallsPooling's distance of 10, the twenty walls stand at y -15, -5, … 175;
        // WallsPooling sends each one that drops under -25 back to the top.
        for (int i = 0; i < 20; i++)
        {
            GameObject wall = Make("Wall" + i, walls, new Vector3(0, -15 + wallsPooling.distance * i, 0));
            Box(Make("Floor", wall.transform, Vector3.zero, 0, "Floor"), Ring);
            // Only walls 10 and 14 carry a ColliderD, 5 above the wall: at y 90 and 130.
            if (i == 10 || i == 14)
                Box(Make("ColliderD", wall.transform, new Vector3(0, 5, 0), 0, "ColliderD"), Ring);
        }

        GameObject barrierObj = Make("Barriers", null, Vector3.zero);
        barriers = barrierObj.AddComponent<BarriersPooling>();
        for (int r = 0; r < 6; r++)
        {
            // Six rows 25 apart, at y 80, 105, … 205.
            GameObject row = Make("Row" + r, barrierObj.transform, new Vector3(0, 80 + barriers.distance * r, 0));
            barriers.allBarriers.Add(row);
            for (int i = 0; i < 8; i++)
            {
                // Eight barriers at 45° steps on radius 5.25, each turned by its own angle, come
                // first in the row, and the Obstacles holder is added last, as
                // BarriersPooling.LayOut expects.
                GameObject barrier = Make("Barrier", row.transform, OnRing(45 * i, 5.25f), 45 * i, "Barrier");
                Box(barrier, new Vector3(4, 1, 0.6f));
                barrier.AddComponent<BarrierDestroy>().healthText = Label(barrier, "Number");
            }
            GameObject obstacles = Make("Obstacles", row.transform, Vector3.zero);
            for (int i = 0; i < 8; i++)
                Box(Make("Obstacle", obstacles.transform, OnRing(45 * i + 22.5f, 5.25f) + new Vector3(0, -1.5f, 0), 45 * i + 22.5f, "Obstacle"), new Vector3(0.3f, 3, 0.6f));
        }

        GameObject inBarrierObj = Make("InBarriers", null, Vector3.zero);
        inBarriers = inBarrierObj.AddComponent<InBarriersPooling>();
        for (int i = 0; i < 10; i++)
        {
            GameObject inBarrier = Make("InBarrier" + i, inBarrierObj.transform, new Vector3(0, 80, 0));
            inBarrier.AddComponent<InBarrierDestroy>();
            // The whole in-barrier lies at radius 4.6, inside the 5.25 ring of the barriers.
            Box(Make("Whole", inBarrier.transform, OnRing(0, 4.6f), 0, "InBarrier"), new Vector3(3, 0.5f, 0.6f));
            GameObject pieces = Make("Pieces", inBarrier.transform, Vector3.zero);
            for (int p = -1; p <= 1; p++)
            {
                GameObject piece = Make("Piece", pieces.transform, Vector3.zero);
                // Three solid 1-wide pieces, with Rigidbodies and centers shifted by -1, 0 and 1
                // along x, cover the 3-wide whole; they start hidden under the inactive Pieces
                // holder.
                Box(piece, new Vector3(1, 0.5f, 0.6f), false).center = OnRing(0, 4.6f) + new Vector3(p, 0, 0);
                piece.AddComponent<Rigidbody>();
            }
            pieces.SetActive(false);
            // All ten in-barriers start inactive at y 80.
            inBarrier.SetActive(false);
            inBarriers.allInBarriers.Add(inBarrier);
        }

        GameObject healthObj = Make("Healths", null, Vector3.zero);
        healths = healthObj.AddComponent<HealthPooling>();
        // The template goes to HealthPooling while a second, live copy is placed under Healths;
        // HealthHolder puts both at y 40.
        healths.healthPrefab = HealthHolder(Engine.Prefab("HealthHolder"));
        HealthHolder(Make("HealthHolder", healthObj.transform, Vector3.zero));

        GameObject powerObj = Make("Powers", null, Vector3.zero);
        powers = powerObj.AddComponent<PowerPooling>();
        // Same pattern for powers, with both holders at y 60.
        powers.powerPrefab = PowerHolder(Engine.Prefab("PowerHolder"));
        PowerHolder(Make("PowerHolder", powerObj.transform, Vector3.zero));

        snake.allBarriers = barrierObj.transform;
        snake.allInBarriers = inBarrierObj.transform;
        snake.healths = healthObj.transform;
        snake.powers = powerObj.transform;
    }

    /// <summary>A health object whose child(0) holds the numbers 1 to 20, one shown at a time.</summary>
    static GameObject HealthHolder(GameObject holder)
    {
        holder.transform.localPosition = new Vector3(0, 40, 0);
        // Angle 0 and radius 5.25 give local (0, 0, 5.25), the head ball's z.
        GameObject health = Make("Health", holder.transform, OnRing(0, 5.25f), 0, "Health");
        Box(health, new Vector3(1, 0.5f, 0.6f));
        GameObject numbers = Make("Numbers", health.transform, Vector3.zero);
        for (int i = 1; i <= 20; i++)
            Make(i.ToString(), numbers.transform, Vector3.zero).SetActive(false);
        health.AddComponent<HealthDestroy>();
        return holder;
    }

    static GameObject PowerHolder(GameObject holder)
    {
        holder.transform.localPosition = new Vector3(0, 60, 0);
        // Turning the holder 180° about y maps its child at local z 5.25 to z -5.25, the side of
        // the ring opposite the head ball.
        holder.transform.localEulerAngles = new Vector3(0, 180, 0);
        GameObject power = Make("Power", holder.transform, OnRing(0, 5.25f), 0, "Power");
        Box(power, new Vector3(1, 1, 0.6f));
        power.SetActive(false);
        Make("Mark", holder.transform, OnRing(0, 5.25f)).SetActive(false);
        return holder;
    }

    public static GameObject Make(string name, Transform parent, Vector3 position, float angle = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.localPosition = position;
        go.transform.localEulerAngles = new Vector3(0, angle, 0);
        return go;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool isTrigger = true)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    public static Vector3 OnRing(float angle, float radius) =>
        new Vector3(radius * (float)System.Math.Sin(angle * System.Math.PI / 180), 0, radius * (float)System.Math.Cos(angle * System.Math.PI / 180));

    static Text Label(GameObject parent, string name) => Make(name, parent.transform, Vector3.zero).AddComponent<Text>();

    /// <summary>
    /// Five colors from blue to red, with green fixed at the shade: i = 0 gives (0, shade, 1), i =
    /// 2 gives (0.5, shade, 0.5), i = 4 gives (1, shade, 0).
    /// </summary>
    static Color[] Palette(float shade) => Enumerable.Range(0, 5).Select(i => new Color(i / 4f, shade, 1 - i / 4f)).ToArray();
}
