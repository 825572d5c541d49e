/*
 * Plays the snake through Play's scene and frame loop and checks its behaviour: the start burst of
 * pool speed, steering by axis and touch, an obstacle blocking a turn, barrier hits, health
 * pickups, the three powers, the flip inside the wall and back, in-barriers, floor counting and
 * pool recycling. Rather than waiting for pooled things to arrive, the tests move them onto the
 * head with Meet, LaneBarrier and Flip. TakePower reseeds Random so the power taken is the one
 * asked for, and every other figure rests on the seed 1 that Play sets before the scene is built.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SnakeTests : Play
{
    /// <summary>
    /// The x part of the given body part's forward direction: positive when it turns toward +x,
    /// negative toward -x, zero when heading straight along z.
    /// </summary>
    static float Heading(int part) => (Scene.snake.BodyParts[part].rotation * Vector3.forward).x;

    [Fact]
    public void StartHidesTheMenuAndRunsThePoolsFastForTwoSeconds()
    {
        StartGame();
        Assert.False(Scene.menu.MenuObj.activeSelf);
        Assert.True(Scene.menu.ScoreObj.activeSelf);
        // Right after start every pool runs at 30. After 125 frames the burst is over, speed has
        // settled at 12, row 0 has fallen more than 60 units and the level timer is past 2.
        Assert.All(Speeds, speed => Assert.Equal(30, speed));
        float rowHeight = Scene.barriers.allBarriers[0].transform.position.y;

        Frames(125);
        Assert.All(Speeds, speed => Assert.Equal(12, speed));
        Assert.True(rowHeight - Scene.barriers.allBarriers[0].transform.position.y > 60);
        Assert.True(Scene.levelDesign.levelTimer > 2);
    }

    [Fact]
    public void AxisAndTouchTurnTheHeadAndTheBodyFollows()
    {
        StartGame();
        // Holding the axis at 1 for 20 frames must turn both the head and the part behind it
        // toward +x.
        Input.axes["Horizontal"] = 1;
        Frames(20);
        // Input is static, so axes and touches are cleared after use; otherwise they would keep
        // steering in later frames and later tests.
        Input.axes.Clear();
        Assert.True(Heading(0) > 0);
        Assert.True(Heading(1) > 0);

        // A touch at the right edge, x equal to Screen.width (1080 in the stub), must swing the
        // heading to -x within 40 frames.
        Input.touches = new[] { new Touch { position = new Vector2(Screen.width, 0) } };
        Frames(40);
        Input.touches = new Touch[0];
        Assert.True(Heading(0) < 0);
    }

    [Fact]
    public void AnObstacleStopsSteeringTowardIt()
    {
        // An Obstacle-tagged box is built beside the head before the start. Holding the axis at -1
        // for 60 frames must still leave the heading positive.
        Scene.Box(Scene.Make("Obstacle", null, Scene.OnRing(-3, 5.25f) + new Vector3(0, 0.5f, 0), -3, "Obstacle"), new Vector3(0.3f, 3, 0.6f));
        StartGame();
        Input.axes["Horizontal"] = -1;
        Frames(60);
        Input.axes.Clear();
        Assert.True(Heading(0) > 0);
    }

    [Fact]
    public void ABarrierHitScoresAndCostsAPartUntilItBreaks()
    {
        StartGame();
        // Health 3 means the first frame scores 1, shows 2 left, cuts the size from 5 to 4 and
        // saves BestScore 1. Two frames later every pool has stopped against the barrier.
        BarrierDestroy barrier = LaneBarrier(3);
        Frames(1);
        Assert.Equal("1", Scene.head.scoreText.text);
        Assert.Equal("2", barrier.healthText.text);
        Assert.Equal(4, SnakeMovement.snakeSize);
        Assert.Equal(1, PlayerPrefs.GetInt("BestScore"));
        Frames(2);
        Assert.All(Speeds, speed => Assert.Equal(0, speed));

        // Thirty frames on, three hits have broken it: score 3, size 2, and the pools back at 12.
        Frames(30);
        Assert.False(barrier.gameObject.activeSelf);
        Assert.Equal(3, Scene.head.score);
        Assert.Equal(2, SnakeMovement.snakeSize);
        Assert.All(Speeds, speed => Assert.Equal(12, speed));
    }

    [Fact]
    public void AHealthPickupGrowsTheSnakeByTheNumberShown()
    {
        StartGame();
        Transform holder = Scene.healths.allHealths[0].transform;
        Transform numbers = holder.GetChild(0).GetChild(0);
        // Exactly one number child is active and its name is the value; Single throws if none or
        // several are shown.
        int shown = int.Parse(Enumerable.Range(0, numbers.childCount).Select(numbers.GetChild).Single(n => n.gameObject.activeSelf).name);
        Meet(holder, numbers);
        Frames(1);
        Assert.Equal(5 + shown, SnakeMovement.snakeSize);
        Assert.False(holder.GetChild(0).gameObject.activeSelf);
    }

    /// <summary>
    /// Zeroing the holder's rotation and activating its first child sets up a whole pickup to meet.
    /// The loop then finds the first seed whose initial Range(1, 4) equals the wanted power (1, 2
    /// or 3, since 4 is excluded) and reseeds with it before the pickup frame.
    /// </summary>
    static void TakePower(int power)
    {
        Transform holder = Scene.powers.transform.GetChild(0);
        holder.localEulerAngles = Vector3.zero;
        holder.GetChild(0).gameObject.SetActive(true);
        Meet(holder, holder.GetChild(0));
        int seed = 0;
        do
            Random.InitState(++seed);
        while (Random.Range(1, 4) != power);
        Random.InitState(seed);
        Frames(1);
    }

    [Fact]
    public void BreakAllBreaksTheWholeRowAndScoresItsNumbers()
    {
        StartGame();
        TakePower(1);
        Transform row = Scene.barriers.allBarriers[0].transform;
        // The other seven barriers' healths are summed before the hit, because breaking the row
        // hides them. The expected score is 1 for the hit, 4 for the lane barrier and that sum,
        // and the size stays at 5.
        int numbers = Enumerable.Range(1, 7).Select(row.GetChild).Where(b => b.gameObject.activeSelf).Sum(b => b.GetComponent<BarrierDestroy>().barrierHealth);
        LaneBarrier(4);
        Frames(1);
        Assert.All(Enumerable.Range(0, 8), i => Assert.False(row.GetChild(i).gameObject.activeSelf));
        Assert.Equal(1 + 4 + numbers, Scene.head.score);
        Assert.Equal(5, SnakeMovement.snakeSize);
    }

    [Fact]
    public void SpeedBreaksBarriersAtOnceAndKeepsTheSpeedForItsTime()
    {
        StartGame();
        // Waiting 125 frames lets the start burst end first, so the 23 seen comes from the power
        // and is not the burst's 30.
        Frames(125);
        TakePower(2);
        Assert.All(Speeds, speed => Assert.Equal(23, speed));
        BarrierDestroy barrier = LaneBarrier(4);
        Frames(1);
        Assert.False(barrier.gameObject.activeSelf);
        Assert.All(Speeds, speed => Assert.Equal(23, speed));

        // Hiding the flip triggers of segments 10 and 14 keeps the snake from flipping during the
        // 195 frames, since a flip sets its own speed. By the end the power has run out and speed
        // is back at 12.
        Scene.walls.GetChild(10).GetChild(1).gameObject.SetActive(false);
        Scene.walls.GetChild(14).GetChild(1).gameObject.SetActive(false);
        Frames(195);
        Assert.All(Speeds, speed => Assert.Equal(12, speed));
    }

    [Fact]
    public void MultipleHealthDoublesTheSnake()
    {
        StartGame();
        TakePower(3);
        // Doubling takes the starting size of 5 to 10, and a second body part becomes visible.
        Assert.Equal(10, SnakeMovement.snakeSize);
        Assert.True(Scene.head.transform.GetChild(1).GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void AColliderDFlipsTheSnakeInsideAndTheNextOneBack()
    {
        StartGame();
        Frames(125);
        Flip(10);
        Assert.False(SnakeMovement.isSnakeOnInofWall);
        // Inside, each part's ball sits at z 4.6 and the pools run at 18. Twenty frames later the
        // outer barriers are parked at (-100, 0, -100) and the inner ones at the origin; flipping
        // back restores 5.25 and 12 and swaps the parking.
        Assert.All(Scene.snake.BodyParts, part => Assert.Equal(4.6f, part.GetChild(0).localPosition.z));
        Assert.All(Speeds, speed => Assert.Equal(18, speed));
        Frames(20);
        Assert.Equal(new Vector3(-100, 0, -100), Scene.barriers.transform.position);
        Assert.Equal(Vector3.zero, Scene.inBarriers.transform.position);

        Frames(61);
        Flip(14);
        Assert.True(SnakeMovement.isSnakeOnInofWall);
        Assert.All(Scene.snake.BodyParts, part => Assert.Equal(5.25f, part.GetChild(0).localPosition.z));
        Assert.All(Speeds, speed => Assert.Equal(12, speed));
        Frames(20);
        Assert.Equal(Vector3.zero, Scene.barriers.transform.position);
        Assert.Equal(new Vector3(-100, 0, -100), Scene.inBarriers.transform.position);
    }

    [Fact]
    public void AnInBarrierFracturesAndTakesHalfTheSnakeIntoTheScore()
    {
        StartGame();
        Frames(125);
        Flip(10);
        Frames(20);
        Transform inBarrier = Scene.inBarriers.allInActiveBarriers[0].transform;
        inBarrier.localEulerAngles = Vector3.zero;
        Meet(inBarrier, inBarrier.GetChild(0));
        int size = SnakeMovement.snakeSize, score = Scene.head.score;
        Frames(1);
        Assert.False(inBarrier.GetChild(0).gameObject.activeSelf);
        Assert.True(inBarrier.GetChild(1).gameObject.activeSelf);
        // Half the size, rounded up, leaves the snake and goes to the score. For example, from
        // size 7, (7 + 1) / 2 = 4 parts go and 3 remain.
        Assert.Equal(size - (size + 1) / 2, SnakeMovement.snakeSize);
        Assert.Equal(score + (size + 1) / 2, Scene.head.score);
    }

    [Fact]
    public void EachFloorPassedCounts()
    {
        StartGame();
        Frames(120);
        // 120 frames from the start pass six floors.
        Assert.Equal(6, Menu.maxPassedLadder);
    }

    [Fact]
    public void PoolsPutWhatFallsBelowTheBottomBackOnTop()
    {
        StartGame();
        Transform wall = Scene.walls.GetChild(0), row = Scene.barriers.allBarriers[0].transform;
        // Both are moved below the bottom. After one frame each must sit on top of its pool: the
        // wall 10 above the highest other segment, the row 25 above the highest other row, to
        // three decimals.
        wall.localPosition = new Vector3(0, -25.5f, 0);
        row.localPosition = new Vector3(0, -20f, 0);
        Frames(1);
        Assert.Equal(Enumerable.Range(1, 19).Max(i => Scene.walls.GetChild(i).localPosition.y) + 10, wall.localPosition.y, 3);
        Assert.Equal(Scene.barriers.allBarriers.Skip(1).Max(r => r.transform.localPosition.y) + 25, row.localPosition.y, 3);
    }
}
