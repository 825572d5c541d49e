/*
 * Drives the game's menu through Play's scene and frame loop and checks what it does: the
 * game-over pause and finish screen, the music and sound toggles, captions picked by the current
 * culture, the best score reported on each menu load, the no-ads purchase, and the limits the
 * level design moves to as its timer passes each tier. Several tests read console output captured
 * by Printed. All figures rest on the fresh scene, statics and seed 1 that Play's constructor sets
 * before each test.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void GameOverPausesReloadsAndShowsTheRunsFigures()
    {
        StartGame();
        // A barrier of health 20 in the ball's lane ends the run against it. By frame 60 the game
        // is expected to be paused with timeScale at zero.
        LaneBarrier(20);
        Frames(60);
        Assert.Equal(0, Time.timeScale);

        // After 110 more frames the game must be running again at timeScale 1, with the finish
        // panel shown in place of the menu.
        Frames(110);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Scene.menu.FinishObj.activeSelf);
        Assert.False(Scene.menu.MenuObj.activeSelf);
        // The finish texts must show this seeded run's figures, 5 and 10, plus the ladder count
        // exactly as Menu's static holds it.
        Assert.Equal(new[] { "5", "10" }, new[] { Scene.menu.maxHitBox_Text.text, Scene.menu.maxSnakeSize_Text.text });
        Assert.Equal(Menu.maxPassedLadder.ToString(), Scene.menu.maxPassedLadder_Text.text);
        Assert.Equal(1, AdmobSystem.startCount);

        // Going back to the menu must reset the three statics to 0, 0 and 10, the values Play's
        // constructor also sets.
        Scene.menu.ReturnMenu();
        Assert.True(Scene.menu.MenuObj.activeSelf);
        Assert.Equal(new[] { 0, 0, 10 }, new[] { Menu.maxHitBox, Menu.maxPassedLadder, Menu.maxSnakeSize });
    }

    [Fact]
    public void MusicAndSoundButtonsToggle()
    {
        // Each button flips its volume between 0 and 1, so the second pair of presses ends where
        // the test began.
        Scene.menu.OpenCloseMusic();
        Scene.menu.OpenCloseSound();
        Assert.Equal(new[] { 0f, 0f }, new[] { Scene.menu.Music.volume, AudioListener.volume });
        Scene.menu.OpenCloseMusic();
        Scene.menu.OpenCloseSound();
        Assert.Equal(new[] { 1f, 1f }, new[] { Scene.menu.Music.volume, AudioListener.volume });
    }

    [Theory]
    [InlineData("tr-TR", "Baslamak icin Tikla")]
    [InlineData("en-US", "Tap to Start")]
    public void CaptionsFollowTheSystemLanguage(string culture, string caption)
    {
        // The culture is restored in finally so that a failing load cannot leave later tests in
        // Turkish. The stub's Application.systemLanguage reads this culture, which is how the
        // scene picks its caption.
        CultureInfo before = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        try
        {
            Engine.LoadScene(0);
            Frames(1);
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }
        Assert.Equal(caption, Scene.menu.TaptoStart.text);
    }

    [Fact]
    public void EachMenuLoadReportsTheBestScore()
    {
        // Set before the load so that ShowLeaderboard's console output must carry the stored 4242.
        PlayerPrefs.SetInt("BestScore", 4242);
        Engine.LoadScene(0);
        Frames(1);
        Assert.Contains("LEADERBOARD_ID_PLACEHOLDER: 4242", Printed(Scene.menu.ShowLeaderboard));
    }

    [Fact]
    public void NoAdsStaysUnpaidUntilTheStorePaysThenNoInterstitialShows()
    {
        // Each call adds one start and returns whatever AdmobSystem printed for it.
        string Ad() => Printed(Scene.snake.admobSystem.AddStartCount);

        Scene.menu.NoAds();
        Assert.Equal(0, PlayerPrefs.GetInt("NoADS"));
        // Unpaid, an interstitial shows on the third and sixth of six starts, that is, on every
        // third start.
        Assert.Equal(new[] { false, false, true, false, false, true }, Enumerable.Range(0, 6).Select(_ => Ad().Contains("Interstitial")));

        // Paying lets the purchase store NoADS as 1. Resetting it in finally keeps later tests
        // facing an unpaid store.
        UnityPurchasing.SetPaying(true);
        try
        {
            Scene.menu.NoAds();
        }
        finally
        {
            UnityPurchasing.SetPaying(false);
        }
        Assert.Equal(1, PlayerPrefs.GetInt("NoADS"));
        // Once NoADS is paid, three starts print nothing at all.
        Assert.Empty(string.Concat(Enumerable.Range(0, 3).Select(_ => Ad())));
    }

    [Fact]
    public void PastATiersTimeTheLimitsColoursAndSpawnersFollow()
    {
        StartGame();
        // A timer of 45.5 puts the level design past a tier boundary, so 40 frames later that
        // tier's limits must hold.
        Scene.levelDesign.levelTimer = 45.5f;
        Frames(40);
        Assert.Equal((3, 20, 4, 8, 15, 2, 4), (LevelDesign.minBarrierHealth, LevelDesign.maxBarrierHealth, LevelDesign.maxPassiveObstacleCount,
            LevelDesign.minHealthSnake, LevelDesign.maxHealthSnake, LevelDesign.minDifficults, LevelDesign.maxDifficults));
        Assert.True(Scene.levelDesign.wallMaterial.color.r > 0.3f);
        Assert.InRange(Scene.healths.allHealths.Last().transform.GetChild(0).GetComponent<HealthDestroy>().randomHealth, 8, 14);

        Transform row = Scene.barriers.allBarriers[0].transform;
        // Dropping row 0 to -20 makes its pool recycle it on the next frame, refilled under the
        // new tier: 2 to 4 visible barriers of health 4 to 20, and the first four of its eight
        // obstacles shown.
        row.localPosition = new Vector3(0, -20, 0);
        Frames(1);
        BarrierDestroy[] shown = Enumerable.Range(0, 8).Select(row.GetChild).Where(b => b.gameObject.activeSelf).Select(b => b.GetComponent<BarrierDestroy>()).ToArray();
        Assert.InRange(shown.Length, 2, 4);
        Assert.All(shown, barrier => Assert.InRange(barrier.barrierHealth, 4, 20));
        Transform obstacles = row.GetChild(8);
        Assert.Equal(new[] { 0, 1, 2, 3 }, Enumerable.Range(0, 8).Where(i => obstacles.GetChild(i).gameObject.activeSelf));

        // At 121 the next tier's limits must apply after a single frame: health 15 to 50 and
        // difficulty 4 to 6.
        Scene.levelDesign.levelTimer = 121;
        Frames(1);
        Assert.Equal((15, 50, 4, 6), (LevelDesign.minBarrierHealth, LevelDesign.maxBarrierHealth, LevelDesign.minDifficults, LevelDesign.maxDifficults));
    }
}
