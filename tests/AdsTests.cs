using GoogleMobileAds.Api;
using Xunit;

public class AdsTests
{
    private readonly AdmobAds ads;

    public AdsTests()
    {
        // Reading Scene.started runs Scene's static constructor the first time, so the scene and
        // its Start methods run once before any test.
        Assert.Contains("Mobile Ads initialized for YOUR_ADMOB_APP_ID", Scene.started);
        ads = AdmobAds.admobAds;
    }

    [Fact]
    public void RewardedVideoPaysFiveThousandOnceAndRequestsTheNext()
    {
        Scene.Frame(1);
        int coins = GameInterface.gameInterface.coins;
        Assert.True(ads.ShowAdMobRewardVideo());
        Assert.Equal(coins + 5000, GameInterface.gameInterface.coins);
        Assert.False(ads.ShowAdMobRewardVideo());
        Assert.Equal(coins + 5000, GameInterface.gameInterface.coins);
        // Passes only if AdmobAds requested a new video after the first show, since this test
        // makes no load call.
        Scene.Frame(1);
        Assert.True(ads.ShowAdMobRewardVideo());
        Assert.Equal(coins + 10000, GameInterface.gameInterface.coins);
    }

    [Fact]
    public void RewardPaysOnceAfterTheVideoIsLoadedAgain()
    {
        ads.loadAdMobRewardVideo();
        // Two requests before the fill just set the same load time again, so the reward is 5000
        // once, not 10000.
        ads.loadAdMobRewardVideo();
        Scene.Frame(1);
        int coins = GameInterface.gameInterface.coins;
        Assert.True(ads.ShowAdMobRewardVideo());
        Assert.Equal(coins + 5000, GameInterface.gameInterface.coins);
    }

    [Fact]
    public void BannerShowsAtTheBottomAndHidesAndShowsAgain()
    {
        Assert.Contains("Banner YOUR_ADMOB_BANNER_ID loaded at Bottom", Scene.Log(ads.showBanner));
        Assert.Contains("Banner YOUR_ADMOB_BANNER_ID hidden", Scene.Log(ads.hideAdmobBanner));
        Assert.Contains("Banner YOUR_ADMOB_BANNER_ID shown at Bottom", Scene.Log(ads.displayAdmobBanner));
    }

    [Fact]
    public void InterstitialActionRunsOnceWhenClosed()
    {
        ads.loadAdmob();
        Scene.Frame(1);
        Assert.True(ads.CheckInterstitialLoaded());
        int runs = 0;
        Assert.True(ads.showAdMobInterstitial(() => runs++));
        Assert.Equal(0, runs);
        InterstitialAd.CloseOnScreen();
        Assert.Equal(1, runs);
        // Two and a half seconds pass the two-second wait tested next, so the close and the wait
        // together still run the action once.
        Scene.Frame(2.5f);
        Assert.Equal(1, runs);
    }

    [Fact]
    public void InterstitialActionRunsOnceAfterTwoSecondsWithoutAClose()
    {
        ads.loadAdmob();
        Scene.Frame(1);
        int runs = 0;
        Assert.True(ads.showAdMobInterstitialOnly(() => runs++));
        // After 1.5 seconds the wait is not over; the extra 0.5 brings it to two seconds, when the
        // action runs.
        Scene.Frame(1.5f);
        Assert.Equal(0, runs);
        Scene.Frame(0.5f);
        Assert.Equal(1, runs);
        Scene.Frame(2);
        Assert.Equal(1, runs);
    }

    [Fact]
    public void InterstitialActionRunsAtOnceWhenNoneIsLoaded()
    {
        int runs = 0;
        // Showing until a call returns false uses up whatever interstitial earlier tests left
        // loaded; only that failing call's action has run.
        while (ads.showAdMobInterstitial(() => runs++))
        {
        }
        Assert.Equal(1, runs);
        Assert.False(ads.CheckInterstitialLoaded());
        Scene.Frame(3);
        Assert.Equal(1, runs);
        // No load call is made in this test, so this checks that AdmobAds requests another
        // interstitial by itself.
        Assert.True(ads.CheckInterstitialLoaded());
    }
}
