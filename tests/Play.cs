using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public record Row(int Pack, string Class, string Kind, string Rarity, int Cost, string Name, string Hash, bool Resurgent);

/// <summary>
/// Starts a scene as the example does, once the previous scene is destroyed and MasterData's static
/// tables are empty again, then drives it with the example's commands.
/// </summary>
public class Play
{
    private static Session last;
    public readonly Session Session;

    public static readonly List<Row> Rows = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "CardDataTable.csv")).Skip(1)
        .Select(l => l.Split(',')).Select(p => new Row(int.Parse(p[0]), p[1], p[2], p[3], int.Parse(p[4]), p[5], p[6], p[8] != "")).ToList();
    public static readonly int PackCount = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "PackDataTable.csv")).Length - 1;

    public Play(string scene = null)
    {
        if (last != null)
        {
            Object.Destroy(last.Root);
            Host.Frame();
        }
        ClearTables();
        GUIUtility.systemCopyBuffer = "";
        Session = last = new Session(scene);
    }

    /// <summary>Empties MasterData's static tables, which the program fills once.</summary>
    public static void ClearTables()
    {
        foreach (var name in new[] { "cardDataList", "optionedCardDataList", "packNameList" })
        {
            ((IList)typeof(MasterData).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }
    }

    public static bool InRotation(Row row)
    {
        return row.Pack == 0 || row.Pack >= PackCount - MasterData.RotationPackCount;
    }

    public void Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            Session.Run(line);
        }
    }

    public GameObject Find(string name)
    {
        return Session.Active(Session.Root.transform).FirstOrDefault(o => o.name == name);
    }

    public string Text(string name)
    {
        return Find(name).GetComponent<TextMeshProUGUI>().text;
    }

    public int Count
    {
        get { return int.Parse(Text("CandidateCount")); }
    }

    public bool Masked(string button)
    {
        return Find(button).transform.GetChild(0).gameObject.activeSelf;
    }

    /// <summary>The texts shown by the objects called NAME under PARENT: by default the cards, in order.</summary>
    public List<string> Cards(string parent, string name = "Name")
    {
        return Session.Active(Find(parent).transform).Where(o => o.name == name).Select(o => o.GetComponent<TextMeshProUGUI>().text).ToList();
    }

    public List<string> Deck
    {
        get { return Cards("Cells"); }
    }

    /// <summary>Starts and stops the roulette with Space until the deck holds COUNT cards.</summary>
    public void Fill(int count)
    {
        for (int i = 0; i < 400 && Deck.Count < count; i++)
        {
            Do("key space", "key space");
        }
    }

    public static Row Card(string name)
    {
        return Rows.Single(r => r.Name == name);
    }
}
