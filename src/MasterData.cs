/*
 * Holds the card catalogue and the pack names loaded from CSV text, plus enums, colors and
 * constants shared by the UI. CreateOptionedCardList filters the full catalogue through the five
 * filter managers into the candidate list and reports its size. GetCardData and
 * OptionedCardDataCount read only that candidate list, so it must be rebuilt after each option
 * change.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public static class MasterData
{
    #region 列挙体
    public enum AnimationNames
    {
        SlideIn_Top,
        SlideOut_Top,
    }

    public enum ClassType
    {
        Neutral,
        Elf,
        Loyal,
        Witch,
        Dragon,
        Necro,
        Vamp,
        Bishop,
        Nemeshis,
    }
    public enum Kind
    {
        Follower,
        Spel,
        Amulet
    }
    public enum Rarity
    {
        Bronze,
        Silver,
        Gold,
        Legend
    }
    #endregion
    #region 変数
    private static List<CardData> cardDataList = new List<CardData>();
    private static List<CardData> optionedCardDataList = new List<CardData>();

    private static List<string> packNameList = new List<string>();
    /// <summary>
    /// A read-only view over the live list, so packs added later still show through. List positions
    /// serve as the pack indices that the pack buttons report and that cards' PackId is matched
    /// against.
    /// </summary>
    public static ReadOnlyCollection<string> PackNameList { get { return packNameList.AsReadOnly(); } }


    /// <summary>
    /// The rotation view covers pack 0 plus the last five packs in the list.
    /// </summary>
    public const int RotationPackCount = 5;

    public const string UnlimitedText = "アンリミテッド";
    public const string RotationText = "ローテーション";

    public static Color ToggleColor_On = new Color(0.43137255f, 0.8627451f, 0.37254903f);
    public static Color ToggleColor_Off = new Color(0.8666667f, 0.8666667f, 0.8666667f);



    public static readonly Dictionary<MasterData.Kind, Color> kindToColorDic = new Dictionary<MasterData.Kind, Color>() {
        {MasterData.Kind.Follower, Color.white},
        {MasterData.Kind.Spel, new Color(0.8235294f, 0.7411765f, 1f) },
        {MasterData.Kind.Amulet, new Color(0.7372549f, 1f, 0.83137256f) },
    };

    public static readonly Dictionary<MasterData.Rarity, Color> rarityToColorDic = new Dictionary<MasterData.Rarity, Color>() {
        {MasterData.Rarity.Bronze, new Color(0.76862746f, 0.4392157f, 0.13333334f)},
        {MasterData.Rarity.Silver, new Color(0.7529412f, 0.7529412f, 0.7529412f)},
        {MasterData.Rarity.Gold, new Color(1f, 0.84313726f, 0f)},
        {MasterData.Rarity.Legend, new Color(1f, 0f, 1f)},
    };



    #endregion
    #region 関数

    #region PublicMethod
    public static int OptionedCardDataCount()
    {
        return optionedCardDataList.Count;
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so every index it returns is valid. With an
    /// empty list the indexing throws, which is why Roulette checks OptionedCardDataCount first.
    /// </summary>
    public static CardData GetCardData()
    {
        var index = Random.Range(0, optionedCardDataList.Count);
        return optionedCardDataList[index];
    }

    /// <summary>
    /// Parses CSV text. The first line is skipped as a header, and every later line must have at
    /// least nine comma-separated fields, which are read by position after double quotes are
    /// stripped.
    /// </summary>
    public static void AddCardData(string str)
    {
        Debug.Log(str);
        string[] split = str.Split('\n');
        bool b = false;
        foreach (var item in split)
        {
            if (!b)
            {
                b = true;
                continue;
            }

            string[] param = item.Split(',');
            var packStr = param[0].Replace("\"", "");
            var classStr = param[1].Replace("\"", "");
            var kindStr = param[2].Replace("\"", "");
            var rarityStr = param[3].Replace("\"", "");
            var costStr = param[4].Replace("\"", "");
            var name = param[5].Replace("\"", "");
            var hash = param[6].Replace("\"", "");
            var id = param[7].Replace("\"", "");
            // Any non-empty ninth column marks the card resurgent, whatever its text.
            var isResurgent = param[8].Replace("\"", "") != "";

            // The column order is pack, class, kind, rarity, cost, name, hash, id, but the
            // constructor takes the name before the rarity and the kind after the cost.
            CardData data = new CardData(packStr, classStr, name, rarityStr, costStr, kindStr, hash, id, isResurgent);
            cardDataList.Add(data);
        }
    }
    public static void AddCardData(CardData data)
    {
        cardDataList.Add(data);
    }

    /// <summary>
    /// Skips the header line and adds every later line, with quotes removed, as one pack name in
    /// file order.
    /// </summary>
    public static void AddPackNames(string str)
    {
        Debug.Log(str);
        string[] split = str.Split('\n');
        bool b = false;
        foreach (var item in split)
        {
            if (!b)
            {
                b = true;
                continue;
            }

            string name = item.Replace("\"", "");
            packNameList.Add(name);
        }
    }
    public static void AddPackName(string str)
    {
        packNameList.Add(str);
    }

    public static void CreateOptionedCardList()
    {
        // A new list on each call, so no earlier candidates carry over.
        optionedCardDataList = new List<CardData>();

        List<ClassType> typeList = ClassButtonManager.instance.GetCurrentType();
        List<int> packList = PackButtonManager.instance.GetCurrentOption();
        // Unlimited mode leaves resurgent cards out.
        bool isUnlimited = !PackButtonManager.instance.IsRotation;
        foreach (CardData data in cardDataList)
        {
            // A card must pass all five filters: class, pack index, cost, rarity and kind.
            if (typeList.Contains(data.ClassId) &&
                packList.Contains(data.PackId) &&
                CostButtonManager.instance.IsInclude(data.Cost) &&
               RarityButtonManager.Instance.IsContains(data.Rarity) &&
                KindButtonManager.Instance.IsContains(data.Kind)
            )
            {
                if (isUnlimited && data.IsResurgent)
                {
                    continue;
                }
                optionedCardDataList.Add(data);
            }
        }

        // The size is reported on every rebuild, including when it is zero.
        MainSceneController.instance.SetCandidateCount(optionedCardDataList.Count);
    }

    #endregion

    #endregion
}
