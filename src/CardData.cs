/*
 * Builds an immutable card record from text fields, parsing the numeric fields and mapping the
 * class, rarity and kind strings onto MasterData enums.
 */
using System;
using UnityEngine;
using static MasterData;

public class CardData
{
    private int _packId;
    private MasterData.ClassType _classId;
    private string name;
    private MasterData.Rarity _rarity;
    private int cost;
    private MasterData.Kind _kind;
    private string hash;

    //手違い防止用の自然数
    private int id;
    private bool isResurgent;

    public string Name { get => name; }
    public int PackId { get => _packId; }
    public MasterData.ClassType ClassId { get => _classId; }
    public MasterData.Rarity Rarity { get => _rarity; }
    public int Cost { get => cost; }

    public Kind Kind { get => _kind; }

    public int Id { get => id; }

    public string Hash { get => hash; }

    public bool IsResurgent { get => isResurgent; }

    public CardData(string packId, string classId, string name, string rarity, string cost, string kind, string hash, string id, bool isResurgent)
    {
        // int.Parse throws FormatException on non-numeric text, so packId, cost and id must be
        // plain integers.
        _packId = int.Parse(packId);
        // If TryParse fails, the out field is set to the enum's default (value 0) and no error is
        // raised, so a misspelt class, rarity or kind quietly becomes the first enum member.
        Enum.TryParse(classId, out _classId);
        this.name = name;
        Enum.TryParse(rarity, out _rarity);
        this.cost = int.Parse(cost);
        Enum.TryParse(kind, out _kind);
        this.hash = hash;
        this.id = int.Parse(id);
        this.isResurgent = isResurgent;
    }
}
