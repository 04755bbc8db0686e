/*
 * xUnit facts that drive the game through Start.Play with a list of commands (clicks, taps, keys
 * and waits in seconds) and check the text it returns. Some checks search the whole output for
 * sound, ad and loading-bar lines. Others match the state summaries picked out by Seen and
 * SeenAll, whose fields give state, level name, mode, panel, counters, pin count and pin colours.
 * The last fact calls PrefsController directly, without playing.
 */
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Core.InternalControllers;
using Xunit;
using static Start;

public class LevelTests
{
    [Fact]
    public void StartFillsTheBarAndOpensOnTheLogoPanel()
    {
        var output = Play();
        // Each loading-bar line carries its fill after the 13-character prefix "loading: bar ", so
        // Substring(13) leaves only the number for float.Parse.
        var bar = output.Split('\n').Where(l => l.StartsWith("loading: bar ")).Select(l => float.Parse(l.Substring(13))).ToList();
        Assert.True(bar.Count > 5 && bar.Last() > bar.First());
        // Comparing the list with its sorted copy checks that the bar never goes back between two
        // reports.
        Assert.Equal(bar.OrderBy(b => b), bar);
        Assert.Contains("[ads] 320x50 banner at Bottom loaded", output);
        Assert.StartsWith("state Menu | \"Level 1\" | mode \"ZEN MODE\" | panel Logo | count 2 1 0 _ _ | score _ _ 0 1 2", Seen(output));
    }

    [Fact]
    public void PlayThenTapSticksAPinAndCounts()
    {
        var output = Play("click play", "tap", "tap", "wait 1");
        var seen = SeenAll(output);
        Assert.Contains("panel Game | count 18 17 16 15 14 | score hidden", seen[1]);
        Assert.Contains("help on", seen[1]);
        Assert.Contains("pins 0", seen[1]);
        // The second tap comes while the first pin flies: no shot.
        Assert.Single(output.Split('\n'), "[sound] CorrectPick");
        Assert.Contains("count 17 16 15 14 13", seen[4]);
        Assert.EndsWith("pins 1 #CCCCCC #FF9933", seen[4]);
    }

    [Fact]
    public void ATapFromTheMenuStartsTheGame()
    {
        Assert.Contains("[sound] CorrectPick", Play("tap", "wait 1"));
    }

    [Fact]
    public void SixteenPinsWinSaveTheLevelAndMoveOn()
    {
        // Sixteen copies of the pair tap, wait 0.3, flattened by SelectMany into 32 commands.
        var taps = Enumerable.Repeat(new[] { "tap", "wait 0.3" }, 16).SelectMany(c => c);
        var output = Play(new[] { "click play" }.Concat(taps).Concat(new[] { "wait 3", "click level 2", "click level 3" }).ToArray());
        // ^3 counts from the end, so this is the third-last summary that SeenAll returns.
        var won = SeenAll(output)[^3];
        Assert.Contains("[sound] Win", output);
        Assert.StartsWith("state Win | \"Level 2\" | mode \"ZEN MODE\" | panel Success", won);
        Assert.EndsWith("#00FF00 | pins 16 #00FF00", won);
        Assert.Contains("\"Level 2\"", SeenAll(output)[^2]);
        Assert.Contains("\"Level 2\"", Seen(output));
    }

    [Fact]
    public void AHeadOnAnotherHeadLosesTheRound()
    {
        var output = Play("click play", "tap", "wait 0.1", "tap", "wait 0.1", "wait 3");
        Assert.Contains("#FF0000", SeenAll(output)[^2]);
        Assert.Contains("[sound] Lose", output);
        Assert.Contains("state Lose | \"Level 1\" | mode \"ZEN MODE\" | panel Losing \"Tap here to skip the level\"", Seen(output));
        Assert.Contains("pins 0", Seen(output));
    }

    [Fact]
    public void ChooseALevelWithinTheProgress()
    {
        var seen = SeenAll(Play("click level 2", "click level 0", "click level", "click current", "click skip", "click level 3", "click level 1", "click current"));
        // Split('"')[1] is the text inside the first pair of quotes, which is the level name, and
        // Skip(1) drops the first summary.
        Assert.Equal(new[] { "Level 1", "Level 1", "Level 1", "Level 1", "Level 2", "Level 2", "Level 1", "Level 2" },
            seen.Skip(1).Select(s => s.Split('"')[1]));
    }

    [Fact]
    public void TheBackKeyPausesOnTheLosePanel()
    {
        var seen = Seen(Play("click play", "key Escape"));
        Assert.StartsWith("state Pause | \"Level 1\" | mode \"ZEN MODE\" | panel Losing", seen);
    }

    [Fact]
    public void ALaterLevelHasMoreShotsPrespawnedPinsAndNoHelp()
    {
        var output = Play("click play", "tap", "wait 0.5", "click skip", "click play", "wait 0.3", "wait 5");
        var seen = SeenAll(output);
        Assert.Contains("\"Level 2\" | mode \"ZEN MODE\" | panel Game | count 19 18 17 16 15", seen[5]);
        Assert.Contains("help off", seen[5]);
        // The pin shot at level 1 is gone; each sphere gets 2 pins that fly to it and stick.
        Assert.Contains("pins 2 ", seen[6]);
        Assert.Contains("speed 1.04", seen[7]);
    }

    [Fact]
    public void KeptProgressIsTheHighestValue()
    {
        // Runs without Play; the second SimpleMode call with 2 must leave the stored 5, while
        // ZenMode keeps its own 7.
        PrefsController.SetScoreForGameType(CONSTANTS.GameType.SimpleMode, 5);
        PrefsController.SetScoreForGameType(CONSTANTS.GameType.SimpleMode, 2);
        PrefsController.SetScoreForGameType(CONSTANTS.GameType.ZenMode, 7);
        Assert.Equal(5, PrefsController.GetScoreForGameType(CONSTANTS.GameType.SimpleMode));
        Assert.Equal(7, PrefsController.GetScoreForGameType(CONSTANTS.GameType.ZenMode));
    }
}
