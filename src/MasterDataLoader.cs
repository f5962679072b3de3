/*
 * Reads card and pack master data from two CSV files in streaming assets when the scene starts,
 * fills MasterData, then runs callbacks that other code queued. Other code registers through
 * AddOnLoadedAction on the static instance; an action added after loading finishes runs at once.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class MasterDataLoader : MonoBehaviour
{
    private const string SHEET_ID = "YOUR_SHEET_ID";

    private const string CARD_SHEET_NAME = "Card";
    private const string PACK_SHEET_NAME = "Pack";

    public static MasterDataLoader instance;

    private void Awake()
    {
        // Awake runs before Start, so the shared instance is set before loading begins.
        instance = this;
    }

    private bool loaded = false;
    private System.Collections.Generic.List<System.Action> OnLoadedActions =
        new System.Collections.Generic.List<System.Action>();

    public void AddOnLoadedAction(System.Action action)
    {
        // Late registrations run immediately; earlier ones wait and run in the order they were
        // added.
        if (loaded)
        {
            action();
            return;
        }

        OnLoadedActions.Add(action);
    }

    private void Start()
    {
        StartCoroutine(Load());
    }

    private IEnumerator Load()
    {
        var dataTable = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "CardDataTable.csv"));

        // Starts at 1 to skip the header row; each row needs at least nine comma-separated fields.
        for (int i = 1; i < dataTable.Length; i++)
        {
            var card = dataTable[i].Split(',');
            var pack = card[0].Replace("\"", "");
            var classType = card[1].Replace("\"", "");
            var kind = card[2].Replace("\"", "");
            var rarity = card[3].Replace("\"", "");
            var cost = card[4].Replace("\"", "");
            var name = card[5].Replace("\"", "");
            var hash = card[6].Replace("\"", "");
            var id = card[7].Replace("\"", "");
            // A card counts as resurgent when its ninth column holds anything once the quotes are
            // removed.
            var isResurgent = card[8].Replace("\"", "") != "";
            // The constructor takes name before rarity and kind after cost, so arguments are not in
            // column order.
            MasterData.AddCardData(new CardData(pack, classType, name, rarity, cost, kind, hash, id, isResurgent));
        }
        
        var packTable = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "PackDataTable.csv"));

        for (int i = 1; i < packTable.Length; i++)
        {
            // Each line is taken whole as a pack name, without splitting or quote removal.
            var pack = packTable[i];
            MasterData.AddPackName(pack);
        }
        
        // Waiting one frame lets other Start methods queue their actions before they are invoked.
        yield return null;

        loaded = true;
        foreach (var action in OnLoadedActions)
        {
            action?.Invoke();
        }
    }
}
