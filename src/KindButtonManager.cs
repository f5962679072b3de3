/*
 * Keeps the follower, spell and amulet filter toggles, where a kind counts as selected while its
 * button's mask image is active. Every change, whether a direct click or a bulk action, goes
 * through Pushed, which flips one mask and asks MainSceneController to refresh the options. Bulk
 * actions therefore trigger one refresh per button they change. MasterData.CreateOptionedCardList
 * reads the state back through IsContains via the static Instance, which Awake sets along with all
 * click listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KindButtonManager : MonoBehaviour
{
    public static KindButtonManager Instance;

    [SerializeField]
    private Button allOnButton;
    [SerializeField]
    private Button allOffButton;
    [SerializeField]
    private Button randomOnButton;
    [SerializeField]
    private Button randomOffButton;

    [SerializeField]
    private MaskButton followerButton;
    [SerializeField]
    private MaskButton spelButton;
    [SerializeField]
    private MaskButton amuletButton;

    /// <summary>
    /// Returns whether cards of this kind pass the filter. A value outside the three cases logs a
    /// message and counts as excluded.
    /// </summary>
    public bool IsContains(MasterData.Kind kind)
    {
        switch (kind)
        {
            case MasterData.Kind.Follower:
                return followerButton.IsMaskActive;
            case MasterData.Kind.Spel:
                return spelButton.IsMaskActive;
            case MasterData.Kind.Amulet:
                return amuletButton.IsMaskActive;
            default:
                Debug.Log("KindButtonManager.IsContains 不正なrarityを検知 return false");
                break;
        }
        return false;
    }

    void Awake()
    {
        Instance = this;
        SetButtonProperty();
    }

    private void SetButtonProperty()
    {
        allOnButton.onClick.AddListener(AllOn);
        allOffButton.onClick.AddListener(AllOff);
        randomOnButton.onClick.AddListener(RandomOn);
        randomOffButton.onClick.AddListener(RandomOff);

        followerButton.Button.onClick.AddListener(() =>
        {
            Pushed(followerButton);
        });
        spelButton.Button.onClick.AddListener(() =>
        {
            Pushed(spelButton);
        });
        amuletButton.Button.onClick.AddListener(() =>
        {
            Pushed(amuletButton);
        });
    }

    /// <summary>
    /// Pushes only the buttons that are off, so if one of the three is already on, OnOptionChanged
    /// fires twice.
    /// </summary>
    private void AllOn()
    {
        if (!followerButton.IsMaskActive)
        {
            Pushed(followerButton);
        }
        if (!spelButton.IsMaskActive)
        {
            Pushed(spelButton);
        }
        if (!amuletButton.IsMaskActive)
        {
            Pushed(amuletButton);
        }
    }

    private void AllOff()
    {
        if (followerButton.IsMaskActive)
        {
            Pushed(followerButton);
        }
        if (spelButton.IsMaskActive)
        {
            Pushed(spelButton);
        }
        if (amuletButton.IsMaskActive)
        {
            Pushed(amuletButton);
        }
    }

    /// <summary>
    /// Turns on one of the unselected kinds, picked by MyRandom.LotteryT. Does nothing when all
    /// three are already on.
    /// </summary>
    private void RandomOn()
    {
        List<MaskButton> buttons = new List<MaskButton>();

        if (!followerButton.IsMaskActive)
        {
            buttons.Add(followerButton);
        }
        if (!spelButton.IsMaskActive)
        {
            buttons.Add(spelButton);
        }
        if (!amuletButton.IsMaskActive)
        {
            buttons.Add(amuletButton);
        }
        if (buttons.Count == 0)
        {
            return;
        }
        var target = MyRandom.LotteryT<MaskButton>(buttons);
        this.Pushed(target);
    }

    /// <summary>
    /// Mirror of RandomOn: turns off one selected kind, or does nothing when none is selected.
    /// </summary>
    private void RandomOff()
    {
        List<MaskButton> buttons = new List<MaskButton>();

        if (followerButton.IsMaskActive)
        {
            buttons.Add(followerButton);
        }
        if (spelButton.IsMaskActive)
        {
            buttons.Add(spelButton);
        }
        if (amuletButton.IsMaskActive)
        {
            buttons.Add(amuletButton);
        }
        if (buttons.Count == 0)
        {
            return;
        }
        var target = MyRandom.LotteryT<MaskButton>(buttons);
        this.Pushed(target);
    }

    /// <summary>
    /// The single path for state changes, which keeps the mask flip and the option refresh
    /// together.
    /// </summary>
    private void Pushed(MaskButton button)
    {
        button.SetMaskActive(!button.IsMaskActive);
        MainSceneController.instance.OnOptionChanged();
    }
}
