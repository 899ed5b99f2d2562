/*
 * Reports scores and achievement progress to Google Play Games through Unity's Social API, signing
 * the player in first when needed. Start stores the instance in a static field and activates the
 * Play Games platform, so later Social calls go to Play Games. The two request methods save their
 * arguments in public fields and set showType. After authentication finishes, SignInCallback reads
 * showType to decide whether to submit the score or the achievements. Each path ends by opening
 * the matching Play Games screen.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class SocialAndroid : MonoBehaviour
{
    /// <summary>
    /// Shared handle for other scripts; it stays null until Start has run.
    /// </summary>
    public static SocialAndroid socialAndroid = null;
    public int tmpscore = 0;
    public int tmptype = 0;
    public int cjmaxLevel = 0;
    /// <summary>
    /// 0 means a leaderboard request and 1 an achievements request, read by SignInCallback once
    /// sign-in completes.
    /// </summary>
    public int showType = 0;

    void Start()
    {
        socialAndroid = this;
        SetPlayGame();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetPlayGame()
    {
        // Activate makes Social.* calls go to Play Games, so this must run before any report or
        // show call.
        PlayGamesClientConfiguration config = new
            PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// On a failed sign-in nothing is submitted, and the saved request stays in the fields.
    /// </summary>
    public void SignInCallback(bool success)
    {
        if (success)
        {
            if (showType == 0)
            {
                submitScore();
            }
            else
            {
                SubmitAchievements();
            }
        }
    }

    public void SignIn()
    {
        Debug.Log("clicked:SignIn");

        PlayGamesPlatform.Instance.Authenticate(SignInCallback);
    }

    public void DoPostScore(int score, string gpgid)
    {
        // The leaderboard opens whatever the report result is, since success is ignored.
        Social.ReportScore(score, gpgid, success => {
            DoLeaderboardUI();
        });
    }

    public void DoLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }

    public void DoAchievementUnlock(string gpdid, float score)
    {
        Social.ReportProgress(gpdid, score, success => {
        });
    }

    public void DoAchievementUI()
    {
        Social.ShowAchievementsUI();
    }


    public void ShowLeaderboardsRequested(int maxlevel, int type)
    {
        showType = 0;

        tmpscore = maxlevel;
        tmptype = type;
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            submitScore();
        }
        else
        {
            PlayGamesPlatform.Instance.Authenticate(SignInCallback);
        }

    }

    private void submitScore()
    {
        // Only type 1 posts a score; type 0 and any other value send nothing.
        switch (tmptype)
        {
            case 0:

                break;

            case 1:
                DoPostScore(tmpscore, "YOUR_LEADERBOARD_ID");
                break;
        }
    }

    public void ShowAchievementsRequested(int maxLevel)
    {
        showType = 1;
        cjmaxLevel = maxLevel;
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            SubmitAchievements();
        }
        else
        {
            PlayGamesPlatform.Instance.Authenticate(SignInCallback);
        }
    }

    public void SubmitAchievements()
    {
        // Thresholds are strict and cumulative: cjmaxLevel 25 reports to the first three ids
        // (above 5, 10 and 20) but not to the 30 or 50 ones. The level itself is passed as the
        // progress value.
        if (cjmaxLevel > 5)
            DoAchievementUnlock("YOUR_ACHIEVEMENT_ID_1", cjmaxLevel);
        if (cjmaxLevel > 10)
            DoAchievementUnlock("YOUR_ACHIEVEMENT_ID_2", cjmaxLevel);
        if (cjmaxLevel > 20)
            DoAchievementUnlock("YOUR_ACHIEVEMENT_ID_3", cjmaxLevel);
        if (cjmaxLevel > 30)
            DoAchievementUnlock("YOUR_ACHIEVEMENT_ID_4", cjmaxLevel);
        if (cjmaxLevel > 50)
            DoAchievementUnlock("YOUR_ACHIEVEMENT_ID_5", cjmaxLevel);

        DoAchievementUI();
    }
}
