using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SocialTests
{
    private readonly SocialAndroid social;

    public SocialTests()
    {
        // A zero-second frame adds no time; touching Scene makes sure the shared scene and its
        // Start methods have run.
        Scene.Frame(0);
        social = SocialAndroid.socialAndroid;
    }

    /// <summary>
    /// Play Games set up again by SocialAndroid, with no player signed in.
    /// </summary>
    private PlayGamesPlatform SignedOut()
    {
        social.SetPlayGame();
        return PlayGamesPlatform.Instance;
    }

    [Fact]
    public void StartActivatesPlayGamesAsTheSocialPlatform()
    {
        Assert.NotNull(PlayGamesPlatform.Instance);
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
    }

    [Fact]
    public void SignInSignsThePlayerIn()
    {
        PlayGamesPlatform games = SignedOut();
        social.SignIn();
        Assert.True(games.IsAuthenticated());
    }

    [Fact]
    public void LeaderboardSignsInPostsTheScoreAndOpens()
    {
        PlayGamesPlatform games = SignedOut();
        // The request signs in by itself. The score is stored before the leaderboard screen is
        // written, since the log lists it.
        string log = Scene.Log(() => social.ShowLeaderboardsRequested(42, 1));
        Assert.True(games.IsAuthenticated());
        Assert.Equal(42, games.scores["YOUR_LEADERBOARD_ID"]);
        Assert.Contains("Leaderboards: YOUR_LEADERBOARD_ID=42", log);
        social.ShowLeaderboardsRequested(50, 1);
        Assert.Equal(50, games.scores["YOUR_LEADERBOARD_ID"]);
    }

    [Fact]
    public void LeaderboardTypeZeroPostsNothing()
    {
        PlayGamesPlatform games = SignedOut();
        social.ShowLeaderboardsRequested(7, 0);
        // Type 0 still goes through SocialAndroid, but no score reaches the platform.
        Assert.Empty(games.scores);
    }

    [Fact]
    public void AchievementsReportTheThresholdsPassedAndOpen()
    {
        PlayGamesPlatform games = SignedOut();
        social.ShowAchievementsRequested(25);
        Assert.Equal(25, games.progress["YOUR_ACHIEVEMENT_ID_1"]);
        Assert.Equal(25, games.progress["YOUR_ACHIEVEMENT_ID_2"]);
        Assert.Equal(25, games.progress["YOUR_ACHIEVEMENT_ID_3"]);
        Assert.Equal(3, games.progress.Count);

        games = SignedOut();
        // With 5 no achievement is reported, yet the achievements screen still opens.
        Assert.Contains("Achievements:", Scene.Log(() => social.ShowAchievementsRequested(5)));
        Assert.Empty(games.progress);
    }
}
