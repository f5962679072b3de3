/*
 * Checks the main scene's filters, roulette, deck grid, sorting, deck link, cost curve and delete
 * dialog by sending clicks and keys through Play. Results are read from the CandidateCount text,
 * the Cells grid and the clipboard, then compared with counts and orders worked out from
 * Play.Rows. A new Play starts with only Neutral selected and only Basic plus the rotation packs
 * listed. Masked reports whether a button's first child is active: for filter toggles this picks
 * out the selected values, and for LinkButton it shows the link is unusable.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainSceneTests
{
    /// <summary>
    /// Candidates are counted against rotation rows, since the default pack selection covers only
    /// Basic and the rotation sets.
    /// </summary>
    private static int Expected(Func<Row, bool> filter)
    {
        return Play.Rows.Count(r => Play.InRotation(r) && filter(r));
    }

    [Fact]
    public void StartShowsRotationPacksAndNeutralCandidates()
    {
        var play = new Play();
        // childCount counts every pack entry, hidden ones included, while Cards reads only the six
        // shown entries.
        Assert.Equal(Play.PackCount, play.Find("PackList").transform.childCount);
        Assert.Equal(new[] { "Basic", "Set 6", "Set 7", "Set 8", "Set 9", "Set 10" }, play.Cards("PackList", "Text"));
        Assert.Equal(Expected(r => r.Class == "Neutral"), play.Count);
    }

    [Fact]
    public void ClassFilter()
    {
        var play = new Play();
        play.Do("click Elf");
        Assert.Equal(Expected(r => r.Class == "Neutral" || r.Class == "Elf"), play.Count);
        play.Do("click ClassAllOff");
        Assert.Equal(0, play.Count);
        play.Do("click ClassRandomOn");
        // After ClassAllOff, RandomOn turns exactly one class on; Single throws if more or fewer
        // are masked.
        var on = Enum.GetNames(typeof(MasterData.ClassType)).Single(c => play.Masked("Class" + c));
        Assert.Equal(Expected(r => r.Class == on), play.Count);
        play.Do("click ClassAllOn");
        Assert.Equal(Expected(r => true), play.Count);
        // RandomOn with every class already on changes nothing.
        play.Do("click ClassRandomOn");
        Assert.Equal(Expected(r => true), play.Count);
    }

    [Fact]
    public void CostFilter()
    {
        var play = new Play();
        // The 7+ button covers every cost of 7 or more, so turning it off leaves costs below 7.
        play.Do("click 7+");
        Assert.Equal(Expected(r => r.Class == "Neutral" && r.Cost < 7), play.Count);
        play.Do("click CostAllOff", "click CostRandomOn");
        // Cost buttons are named Cost{i} p:{i}; index 7 stands for 7 and above, which Math.Min
        // matches.
        var on = Enumerable.Range(0, 8).Single(i => play.Masked("Cost" + i + " p:" + i));
        Assert.Equal(Expected(r => r.Class == "Neutral" && Math.Min(r.Cost, 7) == on), play.Count);
        play.Do("click CostAllOn", "click CostRandomOff");
        // RandomOff from all on turns exactly one of the eight costs off.
        Assert.Equal(7, Enumerable.Range(0, 8).Count(i => play.Masked("Cost" + i + " p:" + i)));
    }

    [Theory]
    [InlineData("Rarity", typeof(MasterData.Rarity))]
    [InlineData("Kind", typeof(MasterData.Kind))]
    public void RarityAndKindFilters(string filter, Type values)
    {
        string Of(Row r) => filter == "Rarity" ? r.Rarity : r.Kind;
        var names = Enum.GetNames(values);
        var play = new Play();
        // names[1] is the second enum name; rarity and kind start all on, so one click removes
        // that value.
        play.Do("click " + names[1]);
        Assert.Equal(Expected(r => r.Class == "Neutral" && Of(r) != names[1]), play.Count);
        play.Do("click " + filter + "AllOff");
        Assert.Equal(0, play.Count);
        play.Do("click " + filter + "RandomOn");
        var on = names.Single(c => play.Masked(filter + c));
        Assert.Equal(Expected(r => r.Class == "Neutral" && Of(r) == on), play.Count);
        play.Do("click " + filter + "AllOn", "click " + filter + "RandomOff");
        Assert.Equal(names.Length - 1, names.Count(c => play.Masked(filter + c)));
    }

    [Fact]
    public void PackFilterAndUnlimited()
    {
        var play = new Play();
        play.Do("click Basic");
        Assert.Equal(Expected(r => r.Class == "Neutral" && r.Pack != 0), play.Count);
        play.Do("click PackAllOff");
        Assert.Equal(0, play.Count);
        // Unlimited lists every pack with a scrollbar and hides resurgent rows; with only rotation
        // packs selected, the count stays within rotation rows.
        play.Do("click PackRotationOn", "click Unlimited");
        Assert.Equal(Play.PackCount, play.Cards("PackList", "Text").Count);
        Assert.NotNull(play.Find("PackScrollbar"));
        Assert.Equal(Expected(r => r.Class == "Neutral" && !r.Resurgent), play.Count);
        play.Do("click PackAllOn");
        // With every pack on, the count spans all rows, not just rotation ones.
        Assert.Equal(Play.Rows.Count(r => r.Class == "Neutral" && !r.Resurgent), play.Count);
        play.Do("click PackAllOff", "click PackRandomOn");
        Assert.Equal(1, Session.Active(play.Find("PackList").transform).Count(o => o.name == "Mask"));
        // A second Unlimited click returns to the short list, and the scrollbar goes with it.
        play.Do("click Unlimited");
        Assert.Null(play.Find("PackScrollbar"));
        Assert.Equal(1 + MasterData.RotationPackCount, play.Cards("PackList", "Text").Count);
    }

    [Fact]
    public void PackListScrolls()
    {
        var play = new Play();
        play.Do("click Unlimited", "wheel 1");
        // For 20 packs the range is 50 × 11 = 550, so one wheel step moves the list 55.
        var range = (40 + 10) * (Play.PackCount - 9);
        Assert.Equal(0.1f * range, play.Find("PackList").transform.localPosition.y, 3);
        // Scrolling past either end is clamped at the full range and at zero.
        play.Do("wheel 20");
        Assert.Equal(1f, play.Find("PackScrollbar").GetComponent<Scrollbar>().value);
        Assert.Equal(range, play.Find("PackList").transform.localPosition.y, 3);
        play.Do("wheel -20");
        Assert.Equal(0f, play.Find("PackList").transform.localPosition.y, 3);
    }

    [Fact]
    public void RouletteAddsTheCardShown()
    {
        var play = new Play();
        // The roulette spins for five frames; the second click stops it and adds exactly the card
        // shown.
        play.Do("click Roulette", "frames 5");
        var shown = play.Cards("RouletteCard").Single();
        Assert.Equal("Neutral", Play.Card(shown).Class);
        play.Do("click Roulette");
        Assert.Equal(new[] { shown }, play.Deck);
        // Each pair of Space presses starts and stops the roulette, adding one card.
        play.Do("key space", "key space");
        Assert.Equal(2, play.Deck.Count);
        // Holding Space for a second adds several cards.
        play.Do("click ClassAllOn", "hold space 1");
        Assert.True(play.Deck.Count > 4);
        // With no class selected, both the roulette button and its card are removed.
        play.Do("click ClassAllOff");
        Assert.Null(play.Find("RouletteButton"));
        Assert.Null(play.Find("RouletteCard"));
    }

    [Fact]
    public void DeckCellsCopiesAndRemoval()
    {
        var play = new Play();
        // Cell0 shows five cards, so the sixth card goes to Cell1.
        play.Fill(6);
        Assert.Equal(5, play.Cards("Cell0").Count);
        Assert.Single(play.Cards("Cell1"));
        var before = play.Deck;
        // Removing the first card shifts the later cards forward, so Cell0 still shows five.
        play.Do("click " + before[0]);
        before.RemoveAt(0);
        Assert.Equal(before, play.Deck);
        Assert.Equal(5, play.Cards("Cell0").Count);
        play.Do("click CostAllOff", "click 1");
        Assert.Equal(1, play.Count);
        var only = Play.Rows.Single(r => Play.InRotation(r) && r.Class == "Neutral" && r.Cost == 1).Name;
        // Four start and stop pairs try to add the single candidate four times, but the deck keeps
        // three copies.
        play.Do("key space", "key space", "key space", "key space", "key space", "key space", "key space", "key space");
        Assert.Equal(3, play.Deck.Count(n => n == only));
        // With Highlander on, the deck ends with a single copy even after another roulette add.
        play.Do("click HighlanderButton", "click " + only, "click " + only, "key space", "key space");
        Assert.Single(play.Deck, n => n == only);
    }

    [Fact]
    public void SortByCostClassKindRarityPack()
    {
        var play = new Play();
        play.Do("click ClassAllOn");
        play.Fill(15);
        play.Do("click SortButton");
        Assert.Equal(Sorted(play), play.Deck);
        play.Fill(30);
        play.Do("key s");
        Assert.Equal(Sorted(play), play.Deck);
    }

    /// <summary>
    /// Enum.Parse orders class, kind and rarity by enum value, not by name, after cost; pack breaks
    /// the remaining ties.
    /// </summary>
    private static string[] Sorted(Play play)
    {
        return play.Deck.Select(Play.Card).OrderBy(r => r.Cost).ThenBy(r => Enum.Parse<MasterData.ClassType>(r.Class))
            .ThenBy(r => Enum.Parse<MasterData.Kind>(r.Kind)).ThenBy(r => Enum.Parse<MasterData.Rarity>(r.Rarity)).ThenBy(r => r.Pack).Select(r => r.Name).ToArray();
    }

    [Fact]
    public void DeckLinkForFortyCardsOfOneClass()
    {
        var play = new Play();
        // Neutral is turned off and Elf on, so every candidate is an Elf card.
        play.Do("click Neutral", "click Elf");
        play.Fill(40);
        Assert.False(play.Masked("LinkButton"));
        play.Do("click Link");
        // The link ends with the 3.1 prefix and each card's hash in deck order.
        Assert.EndsWith("/deck/3.1." + string.Join(".", play.Deck.Select(n => Play.Card(n).Hash)) + "?lang=ja", GUIUtility.systemCopyBuffer);
        GUIUtility.systemCopyBuffer = "";
        // The frames give the confirm button time to enable before it is clicked.
        play.Do("click Delete", "frames 1", "click 削除する", "frames 1", "click Link");
        // On an empty deck the link stays masked and the clipboard is left empty.
        Assert.True(play.Masked("LinkButton"));
        Assert.Equal("", GUIUtility.systemCopyBuffer);
        play.Do("click Loyal");
        play.Fill(40);
        // Up to 100 times the last card is removed and the deck refilled, until a Loyal card mixes
        // two classes into the deck.
        for (int i = 0; i < 100 && !play.Deck.Any(n => Play.Card(n).Class == "Loyal"); i++)
        {
            play.Do("click " + play.Deck.Last());
            play.Fill(40);
        }
        Assert.Equal(40, play.Deck.Count);
        Assert.True(play.Masked("LinkButton"));
        play.Do("click Link");
        Assert.Equal("", GUIUtility.systemCopyBuffer);
    }

    [Fact]
    public void CostCurveAndKindCounts()
    {
        var play = new Play();
        play.Do("click ClassAllOn", "click Unlimited", "click PackAllOn");
        play.Fill(30);
        var columns = play.Find("Columns").transform;
        // Nine active objects under Columns are not cards, leaving the 30 deck cards.
        Assert.Equal(30, Session.Active(columns).Count() - 9);
        for (int i = 0; i < 8; i++)
        {
            // Skip(1) drops the column's own object; costs are clamped to 1–8, so column 0 holds
            // cost 0 and 1 and column 7 holds 8 and above.
            var costs = Session.Active(columns.GetChild(i)).Skip(1).Select(o => Math.Clamp(Play.Card(o.name).Cost, 1, 8) - 1);
            Assert.All(costs, c => Assert.Equal(i, c));
        }
        Assert.Equal(play.Deck.Count(n => Play.Card(n).Kind == "Follower"), int.Parse(play.Text("FollowerCount")));
        // Spell counts match rows whose kind is named Spel.
        Assert.Equal(play.Deck.Count(n => Play.Card(n).Kind == "Spel"), int.Parse(play.Text("SpellCount")));
        Assert.Equal(play.Deck.Count(n => Play.Card(n).Kind == "Amulet"), int.Parse(play.Text("AmuletCount")));
    }

    [Fact]
    public void DeleteDialogConfirmsAndCancels()
    {
        var play = new Play();
        play.Fill(3);
        play.Do("key d");
        Assert.NotNull(play.Find("BlackMask"));
        // The dialog button is still disabled on the frame the dialog opens.
        Assert.False(play.Find("DialogButton(Clone)").GetComponent<Button>().enabled);
        play.Do("frames 1", "click キャンセル", "frames 2");
        Assert.Null(play.Find("DialogWindow(Clone)"));
        Assert.Null(play.Find("BlackMask"));
        Assert.Equal(3, play.Deck.Count);
        play.Do("click Delete", "click 削除する", "frames 2");
        Assert.Empty(play.Deck);
        Assert.Null(play.Find("DialogWindow(Clone)"));
        // While the dialog opened by w is up, Space leaves the roulette button unmasked; after q,
        // Space masks it.
        play.Do("key w", "key space");
        Assert.NotNull(play.Find("DialogWindow(Clone)"));
        Assert.False(play.Masked("RouletteButton"));
        play.Do("key q", "key space");
        Assert.True(play.Masked("RouletteButton"));
        var output = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // The log checks that cancelling with a dialog already open writes no exception.
        play.Do("key d", "click キャンセル", "frames 2");
        Console.SetOut(output);
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.Null(play.Find("DialogWindow(Clone)"));
    }
}
