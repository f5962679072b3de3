/*
 * Keeps the four rarity filter toggles, where a rarity is selected while its button's mask image
 * is active. Clicks on a rarity button, the all-on and all-off buttons and the two random buttons
 * all end in Pushed. Pushed flips exactly one mask and asks MainSceneController to refresh the
 * options, so a bulk action refreshes once per rarity it changes. Awake publishes Instance, which
 * MasterData.CreateOptionedCardList uses through IsContains.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RarityButtonManager : MonoBehaviour
{
    public static RarityButtonManager Instance;

    [SerializeField]
    private Button allOnButton;
    [SerializeField]
    private Button allOffButton;
    [SerializeField]
    private Button randomOnButton;
    [SerializeField]
    private Button randomOffButton;

    [SerializeField]
    private MaskButton bronzeButton;
    [SerializeField]
    private MaskButton silverButton;
    [SerializeField]
    private MaskButton goldButton;
    [SerializeField]
    private MaskButton legendButton;



    /// <summary>
    /// Maps each rarity to its button's state. Any other value logs a message and counts as not
    /// selected.
    /// </summary>
    public bool IsContains(MasterData.Rarity rarity)
    {
        switch (rarity)
        {
            case MasterData.Rarity.Bronze:
                return bronzeButton.IsMaskActive;
            case MasterData.Rarity.Silver:
                return silverButton.IsMaskActive;
            case MasterData.Rarity.Gold:
                return goldButton.IsMaskActive;
            case MasterData.Rarity.Legend:
                return legendButton.IsMaskActive;
            default:
                Debug.Log("RarityButtonManager.IsContains 不正なrarityを検知 return false");
                break;
        }
        return false;
    }

    void Awake()
    {
        Instance = this;
        SetButtonProperty();
    }

    /// <summary>
    /// Listeners are added here, once per Awake. A second call would run each action twice per
    /// click.
    /// </summary>
    private void SetButtonProperty()
    {
        allOnButton.onClick.AddListener(AllOn);
        allOffButton.onClick.AddListener(AllOff);
        randomOnButton.onClick.AddListener(RandomOn);
        randomOffButton.onClick.AddListener(RandomOff);

        bronzeButton.Button.onClick.AddListener(() =>
        {
            Pushed(bronzeButton);
        });
        silverButton.Button.onClick.AddListener(() =>
        {
            Pushed(silverButton);
        });
        goldButton.Button.onClick.AddListener(() =>
        {
            Pushed(goldButton);
        });
        legendButton.Button.onClick.AddListener(() =>
        {
            Pushed(legendButton);
        });
    }

    /// <summary>
    /// Pushes only the buttons still off, so from an all-off start this refreshes four times, and
    /// from all-on not at all.
    /// </summary>
    private void AllOn()
    {
        if (!bronzeButton.IsMaskActive)
        {
            Pushed(bronzeButton);
        }
        if (!silverButton.IsMaskActive)
        {
            Pushed(silverButton);
        }
        if (!goldButton.IsMaskActive)
        {
            Pushed(goldButton);
        }
        if (!legendButton.IsMaskActive)
        {
            Pushed(legendButton);
        }
    }

    /// <summary>
    /// Counterpart of AllOn that pushes only the buttons that are on.
    /// </summary>
    private void AllOff()
    {
        if (bronzeButton.IsMaskActive)
        {
            Pushed(bronzeButton);
        }
        if (silverButton.IsMaskActive)
        {
            Pushed(silverButton);
        }
        if (goldButton.IsMaskActive)
        {
            Pushed(goldButton);
        }
        if (legendButton.IsMaskActive)
        {
            Pushed(legendButton);
        }
    }

    /// <summary>
    /// The candidates are the unselected rarities, and MyRandom.LotteryT picks the one to turn on.
    /// When every rarity is already on, the method returns without a refresh.
    /// </summary>
    private void RandomOn()
    {
        List<MaskButton> buttons = new List<MaskButton>();

        if (!bronzeButton.IsMaskActive)
        {
            buttons.Add(bronzeButton);
        }
        if (!silverButton.IsMaskActive)
        {
            buttons.Add(silverButton);
        }
        if (!goldButton.IsMaskActive)
        {
            buttons.Add(goldButton);
        }
        if (!legendButton.IsMaskActive)
        {
            buttons.Add(legendButton);
        }
        if (buttons.Count == 0)
        {
            return;
        }
        var target = MyRandom.LotteryT<MaskButton>(buttons);
        this.Pushed(target);
    }

    /// <summary>
    /// Same as RandomOn but for selected rarities: one is turned off, or nothing happens when none
    /// is selected.
    /// </summary>
    private void RandomOff()
    {
        List<MaskButton> buttons = new List<MaskButton>();

        if (bronzeButton.IsMaskActive)
        {
            buttons.Add(bronzeButton);
        }
        if (silverButton.IsMaskActive)
        {
            buttons.Add(silverButton);
        }
        if (goldButton.IsMaskActive)
        {
            buttons.Add(goldButton);
        }
        if (legendButton.IsMaskActive)
        {
            buttons.Add(legendButton);
        }
        if (buttons.Count == 0)
        {
            return;
        }
        var target = MyRandom.LotteryT<MaskButton>(buttons);
        this.Pushed(target);
    }

    /// <summary>
    /// The only place where rarity state changes, so every change is followed by a refresh.
    /// </summary>
    private void Pushed(MaskButton button)
    {
        button.SetMaskActive(!button.IsMaskActive);
        MainSceneController.instance.OnOptionChanged();
    }
}
