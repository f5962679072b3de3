/*
 * Checks StateMachene's transition order and CardData's field parsing directly, without starting a
 * scene.
 */
using System.Collections.Generic;
using Xunit;

public class RuleTests
{
    private enum State
    {
        First,
        Second,
    }

    [Fact]
    public void StateMacheneRunsEndThenBeginAndIgnoresTheCurrentState()
    {
        var log = new List<string>();
        var sm = new StateMachene<State>(new Dictionary<State, StateMacheneTask>
        {
            { State.First, new StateMacheneNormalTask().Begin(() => log.Add("begin 1")).End(() => log.Add("end 1")) },
            { State.Second, new StateMacheneNormalTask().Begin(() => log.Add("begin 2")).End(() => log.Add("end 2")) },
        });
        sm.ChangeState(State.First);
        sm.ChangeState(State.Second);
        // The first change runs no end, because nothing was current before it; changing to the
        // current state runs nothing, so the log stays at three entries.
        sm.ChangeState(State.Second);
        Assert.Equal(new[] { "begin 1", "end 1", "begin 2" }, log);
        Assert.Equal(State.Second, sm.CurrState);
    }

    [Fact]
    public void CardDataFallsBackToTheDefaultForAnUnknownEnumName()
    {
        // Mage, Card and Trap match no enum name and fall back to Neutral, Bronze and Follower,
        // while the numeric strings are still parsed.
        var data = new CardData("3", "Mage", "Card", "Rare", "2", "Trap", "h", "1", false);
        Assert.Equal((MasterData.ClassType.Neutral, MasterData.Rarity.Bronze, MasterData.Kind.Follower), (data.ClassId, data.Rarity, data.Kind));
        Assert.Equal((3, 2), (data.PackId, data.Cost));
    }
}
