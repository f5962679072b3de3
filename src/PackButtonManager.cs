/*
 * Builds one toggle per loaded pack name and turns the pack selection into the index list that
 * MasterData filters on. A switch button chooses between showing every pack and a rotation view of
 * pack 0 plus the last five. In the rotation view the other packs are hidden and GetCurrentOption
 * ignores them. Setup waits on MasterDataLoader: once the data is loaded, the buttons are created,
 * the rotation preset is applied, the view switch is pushed once, and the scroll range is computed
 * from the pack count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PackButtonManager : MonoBehaviour
{
    [SerializeField]
    private GameObject PackButtonPrefab;
    [SerializeField]
    private VerticalLayoutGroup contentsParent;
    [SerializeField]
    private Button allOnButton;
    [SerializeField]
    private Button allOffButton;
    [SerializeField]
    private Button randomOnButton;
    [SerializeField]
    private Button allRotationOnButton;

    [SerializeField]
    private Scrollbar scrollbar;
    [SerializeField]
    private ToggleButton unlimitedButton;

    public static PackButtonManager instance;

    List<PackButton> packButtonList = new List<PackButton>();

    const int windowChildCount = 9;

    float scrollMinY;
    float scrollMaxY;
    float scrollRange;

    /// <summary>
    /// Rotation mode is on while the switch's mask is active. MasterData treats the opposite state
    /// as unlimited.
    /// </summary>
    public bool IsRotation { get { return unlimitedButton.IsMaskActive; } }

    /// <summary>
    /// MasterDataLoader.instance must already exist here, because both this method and SetUpScroll
    /// register load callbacks on it.
    /// </summary>
    void Awake()
    {
        instance = this;
        SetGeneralButtonCallBack();
        SetUpScroll();

        MasterDataLoader.instance.AddOnLoadedAction(() =>
        {
            CreateChildren();
            AllRotationOn();
            PushedUnlimitedButton();
        });

    }
    public void CreateChildren()
    {
        for (int i = 0; i < MasterData.PackNameList.Count; i++)
        {
            var item = Instantiate(this.PackButtonPrefab, contentsParent.gameObject.transform).GetComponent<PackButton>();
            item.SetParam(i, MasterData.PackNameList[i]);
            packButtonList.Add(item);
        }
    }

    public List<int> GetCurrentOption()
    {
        List<int> res = new List<int>();
        // Pack 0 is checked in both modes, so the list must hold at least one button.
        if (packButtonList[0].IsMaskActive)
        {
            res.Add(packButtonList[0].Index);
        }
        // Example with 12 packs: after pack 0, rotation scans indices 7 to 11, otherwise 1 to 11.
        int start = IsRotation ? packButtonList.Count - MasterData.RotationPackCount : 1;
        for (int i = start; i < packButtonList.Count; i++)
        {
            if (packButtonList[i].IsMaskActive)
            {
                res.Add(packButtonList[i].Index);
            }
        }
        return res;
    }

    private void SetGeneralButtonCallBack()
    {
        allOnButton.onClick.AddListener(AllOn);
        allOffButton.onClick.AddListener(AllOff);
        randomOnButton.onClick.AddListener(RandomOn);
        allRotationOnButton.onClick.AddListener(AllRotationOn);
        unlimitedButton.Button.onClick.AddListener(PushedUnlimitedButton);
    }

    private void AllOn()
    {
        foreach (var packButton in packButtonList)
        {
            packButton.SetMaskActive(true);
        }
        // Hidden packs are switched too, and a single refresh follows the whole batch.
        MainSceneController.instance.OnOptionChanged();
    }

    private void AllOff()
    {
        foreach (var packButton in packButtonList)
        {
            packButton.SetMaskActive(false);
        }
        MainSceneController.instance.OnOptionChanged();
    }

    private void RandomOn()
    {
        List<PackButton> falseList = new List<PackButton>();
        foreach (var packButton in packButtonList)
        {
            if (!packButton.IsMaskActive)
            {
                falseList.Add(packButton);
            }
        }
        if (falseList.Count == 0)
        {
            return;
        }
        // Random.Range with ints never returns falseList.Count, so the pick is always in range.
        falseList[Random.Range(0, falseList.Count)].SetMaskActive(true);
        MainSceneController.instance.OnOptionChanged();
    }

    private void AllRotationOn()
    {
        // AllOff already triggers a refresh, so this preset refreshes twice.
        AllOff();
        packButtonList[0].SetMaskActive(true);
        for (int i = MasterData.PackNameList.Count - 1; i >= MasterData.PackNameList.Count - MasterData.RotationPackCount; i--)
        {
            packButtonList[i].SetMaskActive(true);
        }
        MainSceneController.instance.OnOptionChanged();
    }

    private void PushedUnlimitedButton()
    {
        // Flips the mode first, because the branch below reads the new state.
        unlimitedButton.SetMaskActive(!unlimitedButton.IsMaskActive);

        if (IsRotation)
        {
            foreach (var item in this.packButtonList)
            {
                item.gameObject.SetActive(false);
            }
            packButtonList[0].gameObject.SetActive(true);
            for (int i = packButtonList.Count - 1; i >= packButtonList.Count - MasterData.RotationPackCount; i--)
            {
                packButtonList[i].gameObject.SetActive(true);
            }
        }
        else
        {
            foreach (var item in this.packButtonList)
            {
                item.gameObject.SetActive(true);
            }
        }
        // Resets the list to the top and hides the scrollbar in rotation mode.
        scrollbar.value = 0;
        scrollbar.gameObject.SetActive(!IsRotation);

        MainSceneController.instance.OnOptionChanged();
    }

    private void SetUpScroll()
    {
        scrollbar.onValueChanged.AddListener(Scroll);
        scrollMinY = contentsParent.transform.localPosition.y;
        MasterDataLoader.instance.AddOnLoadedAction(() =>
        {
            // Scroll travel is one row height plus spacing for each pack beyond nine. For example,
            // rows 40 high with spacing 10 and 15 packs give 50 × 6 = 300.
            scrollMaxY = scrollMinY + (PackButtonPrefab.GetComponent<RectTransform>().sizeDelta.y + contentsParent.GetComponent<VerticalLayoutGroup>().spacing) * (MasterData.PackNameList.Count - windowChildCount);
            scrollRange = scrollMaxY - scrollMinY;
        });
    }
    private void Scroll(float value)
    {
        // Moves the content across the range in proportion to value: value 0.5 with a range of 300
        // sits 150 above scrollMinY.
        contentsParent.transform.localPosition = new Vector3(contentsParent.transform.localPosition.x, scrollMinY + scrollRange * value, contentsParent.transform.localPosition.z);
    }
}
