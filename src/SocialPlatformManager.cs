using UnityEngine;

/// <summary>
/// A plain C# singleton like DataManager. Creating it signs the player in; achievements, the
/// leaderboard score and the platform screens all go through Social.
/// </summary>
public class SocialPlatformManager
{
    private const string LEADERBOARD_ID = "LEADERBOARD_ID_RADIUS";

    private static SocialPlatformManager instance = null;
    public static SocialPlatformManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SocialPlatformManager();
            }
            return instance;
        }
    }

    private bool isAuthenticated = false;

    public SocialPlatformManager()
    {
        Social.localUser.Authenticate(success => isAuthenticated = success);
    }

    public void ReportAchievementProgress(string _id, double _progress)
    {
        Social.ReportProgress(_id, _progress, success => { if (!success) Debug.Log("Achievement report failed: " + _id); });
    }

    public void ReportLeaderBoardScore(long _score)
    {
        Social.ReportScore(_score, LEADERBOARD_ID, success => { if (!success) Debug.Log("Score report failed: " + _score); });
    }

    public void ShowLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowAchivements()
    {
        Social.ShowAchievementsUI();
    }
}
