/*
 * Holds the cost filter as one MaskButton per cost, where a button whose mask is active counts as
 * selected. Awake sizes costFlags to the button count, wires each cost button to Pushed and hooks
 * up the all and random buttons. Every change goes through a mask update and then
 * MainSceneController.OnOptionChanged, and IsInclude lets the card filter ask whether a cost is
 * selected.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// コスト、選択肢を持っているクラス
/// </summary>
public class CostButtonManager : MonoBehaviour
{
    public static CostButtonManager instance;

    [SerializeField] private List<MaskButton> numButtons = new List<MaskButton>();
    //コストのフラグ
    private bool[] costFlags;
    [SerializeField] private Button allOnButton;
    [SerializeField] private Button allOffButton;
    [SerializeField] private Button randomOnButton;
    [SerializeField] private Button randomOffButton;


    /// <summary>
    /// 指定したコストで設定を行っているか
    /// </summary>
    /// <param name="cost">コスト／num</param>
    public bool IsInclude(int cost)
    {
        if (cost < numButtons.Count)
        {
            return numButtons[cost].IsMaskActive;
        }
        else
        {
            return numButtons[numButtons.Count - 1].IsMaskActive;
        }
    }

    private void Awake()
    {
        instance = this;
        // Flags start all true, one per button, in the same index order as numButtons.
        costFlags = new bool[numButtons.Count];
        for (int i = 0; i < costFlags.Length; i++)
        {
            costFlags[i] = true;
        }
        SetButtonProperty();
        allOnButton.onClick.AddListener(() => AllOn());
        allOffButton.onClick.AddListener(() => AllOff());
        randomOnButton.onClick.AddListener(() => RandomOn());
        randomOffButton.onClick.AddListener(() => RandomOff());
    }
    private void SetButtonProperty()
    {
        for (int i = 0; i < numButtons.Count; i++)
        {
            var numButton = numButtons[i];
            // The loop counter is copied into a fresh local so each lambda keeps its own index;
            // capturing i directly would leave every button using the counter's final value.
            var pushedNum = i;
            numButton.Button.onClick.AddListener(()=>Pushed(pushedNum));
            // Tags the GameObject name with its cost index, e.g. a button at index 3 gets " p:3"
            // appended.
            numButton.gameObject.name += " p:" + pushedNum;
        }
    }
    private void Pushed(int num)
    {
        numButtons[num].SetMaskActive(!numButtons[num].IsMaskActive);
        // The flag is read back from the mask after the toggle rather than flipped separately, so
        // the two cannot drift apart here.
        costFlags[num] = numButtons[num].IsMaskActive;
        MainSceneController.instance.OnOptionChanged();
    }
    private void AllOn()
    {
        for (int i = 0; i < numButtons.Count; i++)
        {
            numButtons[i].SetMaskActive(true);
            costFlags[i] = true;
        }
        MainSceneController.instance.OnOptionChanged();
    }
    private void AllOff()
    {
        for (int i = 0; i < numButtons.Count; i++)
        {
            numButtons[i].SetMaskActive(false);
            costFlags[i] = false;
        }
        MainSceneController.instance.OnOptionChanged();
    }
    private void RandomOn()
    {
        var falseList = new List<int>();
        for (int i = 0; i < numButtons.Count; i++)
        {
            if (!numButtons[i].IsMaskActive)
            {
                falseList.Add(i);
            }
        }
        if (falseList.Count == 0) {return; }
        var index = UnityEngine.Random.Range(0, falseList.Count);
        // Going through Pushed turns on one unselected cost at random and also notifies
        // MainSceneController; with every cost already on, the method returns earlier and nothing
        // happens.
        Pushed(falseList[index]);
    }
    private void RandomOff()
    {
        var trueList = new List<int>();
        for (int i = 0; i < numButtons.Count; i++)
        {
            if (numButtons[i].IsMaskActive)
            {
                trueList.Add(i);
            }
        }
        if (trueList.Count == 0) { return; }
        var index = UnityEngine.Random.Range(0, trueList.Count);
        // Mirror of RandomOn: turns off one selected cost at random, doing nothing if none are
        // selected.
        Pushed(trueList[index]);
    }
}
