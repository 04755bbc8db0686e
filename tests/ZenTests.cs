/*
 * End-to-end tests of zen mode that run the example process through Play and read its state lines.
 * ZenRound switches to zen mode, plays, and taps until a lose, and Commands.Concat appends further
 * commands to it as a new array.
 */
using Xunit;
using static Start;

public class ZenTests
{
    /// <summary>
    /// The final wait of 3 seconds must end the round in a lose, with a zen score of 4.
    /// </summary>
    private static readonly string[] ZenRound = { "click mode", "click play", "tap", "wait 0.3", "tap", "wait 0.3", "tap", "wait 0.1", "tap", "wait 0.1", "wait 3" };

    [Fact]
    public void AZenRoundCountsAScoreUntilALoseAndKeepsTheBest()
    {
        // seen[^3] is the lose state. The next two mode clicks switch to level mode and back to
        // zen, where the best score of 4 must still show.
        var seen = SeenAll(Play(ZenRound.Concat("click mode", "click mode")));
        Assert.StartsWith("state Menu | \"\" | mode \"LEVEL MODE\" | panel ZenMode | count 2 1 0 _ _ | score _ _ 0 1 2 | zen 0", seen[1]);
        Assert.Contains("count hidden | score _ _ 0 1 2", seen[2]);
        Assert.Contains("state Lose | \"\" | mode \"LEVEL MODE\" | panel ZenMode | count hidden | score 2 3 4 5 6 | zen 4", seen[^3]);
        Assert.Contains("\"Level 1\" | mode \"ZEN MODE\" | panel Logo", seen[^2]);
        Assert.Contains("panel ZenMode | count hidden | score 2 3 4 5 6 | zen 4", seen[^1]);
    }

    [Fact]
    public void GoingBackToLevelModePlaysALevel()
    {
        // After a zen round, by the mode button.
        Assert.Contains("\"Level 1\" | mode \"ZEN MODE\" | panel Game | count 18 17 16 15 14 | score hidden",
            Seen(Play(ZenRound.Concat("click mode", "click play"))));
        // By choosing a level from the zen panel.
        var seen = SeenAll(Play("click mode", "click level 1", "click play"));
        Assert.Contains("\"Level 1\" | mode \"ZEN MODE\" | panel Logo", seen[2]);
        Assert.Contains("count 18 17 16 15 14 | score hidden", seen[3]);
        // By the back key in a zen round.
        seen = SeenAll(Play("click mode", "click play", "key Escape", "click play"));
        Assert.Contains("state Pause | \"Level 1\" | mode \"ZEN MODE\" | panel Logo", seen[3]);
        Assert.Contains("count 18 17 16 15 14 | score hidden", seen[4]);
    }
}

internal static class Commands
{
    /// <summary>
    /// Enumerable is named in full because this file has no System.Linq import.
    /// </summary>
    public static string[] Concat(this string[] first, params string[] more) => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(first, more));
}
