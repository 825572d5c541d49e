using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from scene 0 freshly loaded as example/ builds it, with the statics that a new
/// process starts with, and its first frame run.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        SnakeMovement.isStartGame = false;
        SnakeMovement.isSnakeOnInofWall = true;
        ColliderDetect.isOnPowerBreakAll = false;
        ColliderDetect.isOnSpeedSnake = false;
        ColliderDetect.speedSnakeTimer = 0;
        Menu.maxHitBox = 0;
        Menu.maxPassedLadder = 0;
        Menu.maxSnakeSize = 10;
        LevelDesign.maxDifficults = 2;
        LevelDesign.minDifficults = 1;
        AdmobSystem.startCount = 0;
        Time.timeScale = 1;
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
        Engine.scenes[0] = Scene.Build;
        Engine.LoadScene(0);
        Engine.Frame();
    }

    protected static float[] Speeds => new[] { WallsPooling.speed, BarriersPooling.speed, InBarriersPooling.speed, HealthPooling.speed, PowerPooling.speed };

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    protected static void StartGame()
    {
        Scene.menu.StartButton();
        Frames(1);
    }

    /// <summary>Moves a pooled thing up or down so that its part touches the head's ball.</summary>
    protected static void Meet(Transform thing, Transform part) =>
        thing.position = thing.position + new Vector3(0, Scene.head.transform.position.y - part.position.y, 0);

    /// <summary>The active barrier of row 0 that lies in the ball's lane, with the given health.</summary>
    protected static BarrierDestroy LaneBarrier(int health)
    {
        Transform row = Scene.barriers.allBarriers[0].transform;
        BarrierDestroy barrier = row.GetChild(0).GetComponent<BarrierDestroy>();
        barrier.gameObject.SetActive(true);
        barrier.barrierHealth = health;
        Meet(row, barrier.transform);
        return barrier;
    }

    protected static void Flip(int wall)
    {
        Transform segment = Scene.walls.GetChild(wall);
        Meet(segment, segment.GetChild(1));
        Frames(1);
    }

    protected static string Printed(System.Action action)
    {
        TextWriter console = System.Console.Out;
        var printed = new StringWriter();
        System.Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return printed.ToString();
    }
}
