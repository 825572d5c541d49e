/*
 * Keeps one instance across scene loads, sets up Google Play Games as the Social platform in Start
 * and signs in. Leaderboard score reports and the leaderboard screen go through Unity's Social
 * API; the result callbacks do nothing.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PlayServices : MonoBehaviour
{
    public static PlayServices instance;

    private void Awake()
    {
        instance = this;
        // Kept across scene loads, so instance stays valid after the scene changes.
        DontDestroyOnLoad(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        SignIn();
    }

    void SignIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {

        });
    }

    public void AddScoreToLeaderboard(string leaderboardId, long score)
    {
        Social.ReportScore(score, leaderboardId, (bool success) =>
        {

        });
    }

    public void ShowLeaderboardsUI()
    {
        Social.ShowLeaderboardUI();
    }
}
