/*
 * Holds the deck being built as a list of Card objects, placed in UI containers of five cards
 * each, with a 40-card limit and a per-card copy cap. Add instantiates the card prefab, and each
 * card's own button removes it again; both paths end in OnCardsChanged, which works out the deck
 * class and enables the link button only for a full, single-class deck. Sort reorders the list,
 * and MoveOver then reparents the cards to match. CreateUrl joins the class number and the card
 * hashes into a string copied to the clipboard.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Deck : MonoBehaviour
{
    [SerializeField] private GameObject cardPrefab;
    private List<Card> cards = new List<Card>();
    [SerializeField] private GameObject[] contents = new GameObject[0];
    [SerializeField]
    private Button sortButton;
    [SerializeField] private MaskButton highlanderButton;
    [SerializeField] private MaskButton createUrlButton;
    /// <summary>
    /// Deck size limit: Add refuses cards past 40, and CreateUrl and OnCardsChanged need exactly
    /// 40.
    /// </summary>
    const int maxCount = 40;
    /// <summary>
    /// Cards per container; card index i goes into contents[i / 5].
    /// </summary>
    const int oneCellMaxCount = 5;
    int maxSameCardCount
    {
        // Read again on every Add, so toggling the highlander button changes the cap for later
        // additions only; cards already in the deck stay.
        get => GetMaxSameCardCount();
    }
    int GetMaxSameCardCount()
    {
        if (highlanderButton.IsMaskActive)
        {
            return 1;
        }
        else
        {
            return 3;
        }
    }

    public static Deck instance;
    MasterData.ClassType deckClass;

    private void Awake()
    {
        instance = this;
        SetButtonCallBack();
    }
    private void Update()
    {
        // Keyboard shortcut for the same sort and re-layout as the sort button.
        if (Input.GetKeyDown(KeyCode.S))
        {
            Sort();
            MoveOver();
        }
    }
    private void SetButtonCallBack()
    {
        sortButton.onClick.AddListener(() => { Sort(); MoveOver(); });
        highlanderButton.SetSelfToggle();
        createUrlButton.Button.onClick.AddListener(CreateUrl);
        // The link button starts disabled until OnCardsChanged finds a full, buildable deck.
        createUrlButton.Button.enabled = false;
    }
    public void Add(CardData data)
    {
        // A full deck ignores further adds with no message.
        if (cards.Count >= maxCount) { return; }
        //入ってるやつは弾く処理
        int sameCount = 0;

        foreach (var card in cards)
        {
            // Copies are matched by Id, not by name or hash. With the cap at 3, the loop returns
            // on the third match, so at most three copies get in; in highlander mode the first
            // match already returns.
            if (card.Data.Id == data.Id)
            {
                sameCount++;
                if (sameCount >= maxSameCardCount)
                {
                    Debug.Log("もうあるね:" + data.Name);
                    return;
                }

            }
        }

        // The container is chosen from the count before this card is added: with 12 cards the new
        // one goes into contents[2].
        var obj = Instantiate(cardPrefab, ContentTransform());
        var card2 = obj.GetComponent<Card>();
        card2.SetData(data);
        // The removal closure captures card2, removes that exact instance, then MoveOver packs the
        // rest down so no container is left with a gap.
        card2.ButtonActivate(() => {
            cards.Remove(card2);
            Destroy(card2.gameObject);
            MoveOver();
            OnCardsChanged();
        });
        cards.Add(card2);
        OnCardsChanged();
    }
    /// <summary>
    /// 空いているコンテンツを返す
    /// </summary>
    private Transform ContentTransform()
    {
        // contents needs at least 8 entries to hold 40 cards.
        return contents[cards.Count / oneCellMaxCount].transform;
    }
    public void AllDelete()
    {
        // Walks backwards so RemoveAt does not shift the indices still to be visited.
        for (int i = cards.Count - 1; i >= 0; i--)
        {
            Destroy(cards[i].gameObject);
            cards.RemoveAt(i);
        }
        OnCardsChanged();
        Debug.Log("デッキ削除");
    }
    private void CreateUrl()
    {
        // Returns quietly unless exactly 40 cards are present; the button is also disabled
        // otherwise.
        if (cards.Count < maxCount) { return; }
        var urlBase = "https://shadowverse-portal.com/deck/3.";
        StringBuilder sb = new StringBuilder("");

        sb.Append(urlBase);
        Debug.Log("classCode: " + ((int)deckClass).ToString());
        // The class is written as its enum integer, followed by one "."-separated hash per card in
        // current list order, so sorting changes the string.
        sb.Append((int)deckClass);
        for (int i = 0; i < cards.Count; i++)
        {
            sb.Append(".");
            sb.Append(cards[i].Data.Hash);
        }
        sb.Append("?lang=ja");
        GUIUtility.systemCopyBuffer = sb.ToString();
    }
    /// <summary>
    /// Sets deckClass to the first non-neutral class met and marks the deck unbuildable if a
    /// second, different non-neutral class appears. For example, one Elf card plus one Witch card
    /// leaves deckClass as Elf and buildable false.
    /// </summary>
    public void OnCardsChanged()
    {
        var buildable = true;
        deckClass = MasterData.ClassType.Neutral;
        foreach (var c in cards)
        {
            if (c.Data.ClassId != MasterData.ClassType.Neutral)
            {
                if (deckClass == MasterData.ClassType.Neutral)
                {
                    deckClass = c.Data.ClassId;
                    continue;
                }
                else
                {
                    if(deckClass != c.Data.ClassId)
                    {
                        buildable = false;
                    }
                }
            }
        }

        #region ニュートラルデッキ
        if (deckClass == MasterData.ClassType.Neutral)
        {
            // With only neutral cards, a class is picked at random from the enum values after
            // Neutral.
            int count = System.Enum.GetValues(typeof(MasterData.ClassType)).Length;
            // The int overload of Random.Range excludes its upper bound, so index runs from 1 to
            // count - 1 and the value 0 is never chosen.
            int index = UnityEngine.Random.Range(1, count);
            MasterData.ClassType heroClass = (MasterData.ClassType)index;
            Debug.Log("クラスランダム追加" + heroClass.ToString());
            // Because this is random, an all-neutral deck can get a different class on each call.
            deckClass = heroClass;

        }
        #endregion

        // Any count other than 40 makes the deck unbuildable, whatever the classes are.
        if (cards.Count != maxCount) { buildable = false; }
        createUrlButton.Button.enabled = buildable;
        // The mask is shown when the button is unusable.
        createUrlButton.SetMaskActive(!buildable);
        if ( cards.Count == maxCount)
        {
            foreach (var c in cards)
            {
                if (c.Data.ClassId == MasterData.ClassType.Neutral) { continue; }
                if (deckClass == MasterData.ClassType.Neutral)
                {
                    deckClass = c.Data.ClassId;
                    continue;
                }
                else
                {
                    if(deckClass != c.Data.ClassId)
                    {
                        return;
                    }
                }
            }
        }
        else
        {
            createUrlButton.Button.enabled = false;
            createUrlButton.SetMaskActive(true);
        }
    }

    private void Sort()
    {
        {
            // Five bubble sorts in a row, each on one key (pack, rarity, kind, class, cost).
            // Strict > only swaps out-of-order pairs, so each pass keeps the previous order among
            // equal keys; the last pass, cost, becomes the main order, with ties broken by class,
            // then kind, rarity and pack.
            var swapped = true;
            while (swapped)
            {
                swapped = false;
                for (int i = 0; i < cards.Count - 1; i++)
                {
                    if (cards[i].Data.PackId > cards[i + 1].Data.PackId)
                    {
                        var temp = cards[i];
                        cards[i] = cards[i + 1];
                        cards[i + 1] = temp;
                        swapped = true;
                    }
                }
            }
        }
        //レアリティ
        {
            var swapped = true;
            while (swapped)
            {
                swapped = false;
                for (int i = 0; i < cards.Count - 1; i++)
                {
                    if (cards[i].Data.Rarity > cards[i + 1].Data.Rarity)
                    {
                        var temp = cards[i];
                        cards[i] = cards[i + 1];
                        cards[i + 1] = temp;
                        swapped = true;
                    }
                }
            }
        }
        //種類
        {
            var swapped = true;
            while (swapped)
            {
                swapped = false;
                for (int i = 0; i < cards.Count - 1; i++)
                {
                    if (cards[i].Data.Kind > cards[i + 1].Data.Kind)
                    {
                        var temp = cards[i];
                        cards[i] = cards[i + 1];
                        cards[i + 1] = temp;
                        swapped = true;
                    }
                }
            }
        }

        {
            var swapped = true;
            while (swapped)
            {
                swapped = false;
                for (int i = 0; i < cards.Count - 1; i++)
                {
                    if (cards[i].Data.ClassId > cards[i + 1].Data.ClassId)
                    {
                        var temp = cards[i];
                        cards[i] = cards[i + 1];
                        cards[i + 1] = temp;
                        swapped = true;
                    }
                }
            }
        }
        {
            var swapped = true;
            while (swapped)
            {
                swapped = false;
                for (int i = 0; i < cards.Count - 1; i++)
                {
                    if (cards[i].Data.Cost > cards[i + 1].Data.Cost)
                    {
                        var temp = cards[i];
                        cards[i] = cards[i + 1];
                        cards[i + 1] = temp;
                        swapped = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only changes transforms; the list order set by Sort is what decides placement.
    /// </summary>
    private void MoveOver()
    {
        for (int i = 0; i < cards.Count; i++)
        {
            // Detaching every card first means each later SetParent appends the card as the last
            // child, so the order inside each container follows list order.
            cards[i].transform.SetParent(transform, false);
        }
        for (int i = 0; i < cards.Count; i++)
        {
            // Cards 0 to 4 go to contents[0], cards 5 to 9 to contents[1], and so on.
            var contentNum = i / oneCellMaxCount;
            var containerTransform = contents[contentNum].transform;
            cards[i].transform.SetParent(containerTransform, false);
        }
    }
    private void OnGUI()
    {
        // OnGUI can run several times per frame, and each run passes the live card list to
        // AnalysGraph.
        AnalysGraph.instance.Draw(cards);
    }

}
