/*
 * Shows one card entry in the UI: SetData copies a CardData's cost and name into the labels and
 * colours the frame and rarity image from MasterData lookups, and ButtonActivate wires the card's
 * button to a caller's action.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI cost;
    [SerializeField] private TextMeshProUGUI name;
    [SerializeField] private Image rarity;
    [SerializeField] private Image frame;
    [SerializeField] private Button button;
    private CardData data;
    public CardData Data { get => data; }
    public void SetData(CardData data)
    {
        this.data = data;
        cost.text = data.Cost.ToString();
        name.text = data.Name;
        // Both lookups throw KeyNotFoundException if MasterData has no colour for the card's Kind
        // or Rarity.
        frame.color = MasterData.kindToColorDic[data.Kind];
        rarity.color = MasterData.rarityToColorDic[data.Rarity];
    }
    public void ButtonActivate(System.Action callBack) {
        // Each call adds one more listener, so every registered callback runs on a click.
        button.onClick.AddListener(() => callBack.Invoke());
    }
}
