/*
 * End-to-end tests that run the example as a separate process through Play and PlayIn and check
 * its printed log and state lines. They cover skipping a level with its video ad and timer,
 * interstitials after loses, share text chosen by language, and the store links.
 */
using System.Linq;
using Xunit;
using static Start;

public class SocialTests
{
    [Fact]
    public void SkipWinsTheLevelThenWaitsThirtySeconds()
    {
        // The waits straddle thirty seconds: after 29.9 the timer still shows "0", and the extra
        // 0.2 passes the end, turning skip on with empty text. The second skip click moves on to
        // Level 2 without a second video, which Single checks.
        var output = Play("click play", "key Escape", "click skip", "click skip", "wait 29.9", "wait 0.2");
        var seen = SeenAll(output);
        Assert.Single(output.Split('\n'), "[video ads] video shown");
        Assert.Contains("[sound] Win", output);
        Assert.StartsWith("state Win | \"Level 2\" | mode \"ZEN MODE\" | panel Success \"Tap here to skip the level\"", seen[3]);
        Assert.Contains("skip off \"29\"/\"29\"", seen[3]);
        Assert.Contains("\"Level 2\"", seen[4]);
        Assert.Contains("skip off \"0\"/\"0\"", seen[5]);
        Assert.Contains("skip on \"\"/\"\"", seen[6]);
    }

    [Fact]
    public void EverySecondLoseShowsALoadedInterstitialElseLoadsOne()
    {
        // Each round presses play, taps six times 0.1 apart and waits 3 seconds, which must end in
        // a lose. Over four rounds the interstitial lines must alternate loaded and shown, read as
        // the third word of each ads line.
        var round = new[] { "click play" }.Concat(Enumerable.Repeat(new[] { "tap", "wait 0.1" }, 6).SelectMany(c => c)).Concat(new[] { "wait 3" });
        var output = Play(Enumerable.Repeat(round, 4).SelectMany(r => r).ToArray());
        Assert.Equal(4, output.Split('\n').Count(l => l == "[sound] Lose"));
        Assert.Equal(new[] { "loaded", "shown", "loaded", "shown" },
            output.Split('\n').Where(l => l.StartsWith("[ads] interstitial")).Select(l => l.Split(' ')[2]));
    }

    [Fact]
    public void ShareSendsTheTextInTheDevicesLanguage()
    {
        // The LANG value given to the process picks the share text: English for en_US and Russian
        // for ru_RU.
        var english = PlayIn("en_US.UTF-8", "click share");
        Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent" +
                        ".setAction(ACTION_SEND).setType(text/plain).putExtra(EXTRA_SUBJECT, ", english);
        Assert.Contains(").putExtra(EXTRA_TEXT, Enjoy cool addictive game", english);
        Assert.Contains(").putExtra(EXTRA_TEXT, Сколько палок ты сможешь", PlayIn("ru_RU.UTF-8", "click share"));
    }

    [Fact]
    public void RateAndMoreOpenTheStorePages()
    {
        var output = Play("click rate", "click more");
        // The trailing newline checks that the market URL ends right after the package id.
        Assert.Contains("[open url] market://details?id=" + SocialController.packageId + "\n", output);
        Assert.Contains("[open url] https://play.google.com/store/apps/developer?id=", output);
    }
}
