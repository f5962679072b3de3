/*
 * Holds the on/off filter for each card class and keeps every class's MaskButton mask in step with
 * a flag in TypeToBoolDic. Awake registers the instance and wires each class button plus the
 * all-on, all-off and random-on buttons. Each handler changes masks and flags, then calls
 * MainSceneController.OnOptionChanged so the filtered card list is rebuilt. GetCurrentType is the
 * read side, returning the classes currently switched on.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClassButtonManager : MonoBehaviour
{
    [SerializeField] private MaskButton neutral;
    [SerializeField] private MaskButton elf;
    [SerializeField] private MaskButton loyal;
    [SerializeField] private MaskButton witch;
    [SerializeField] private MaskButton dragon;
    [SerializeField] private MaskButton necro;
    [SerializeField] private MaskButton vamp;
    [SerializeField] private MaskButton bishop;
    [SerializeField] private MaskButton nemeshis;
    [SerializeField] private Button allOnButton;
    [SerializeField] private Button allOffButton;
    [SerializeField] private Button randomOnButton;

    public static ClassButtonManager instance;

    /// <summary>
    /// Filled in Awake by SetButtonProperty; AllOn and AllOff walk this map, so only classes
    /// registered here are changed by them.
    /// </summary>
    private Dictionary<MasterData.ClassType, MaskButton> TypeToClassButtonDic = new Dictionary<MasterData.ClassType, MaskButton>();

    /// <summary>
    /// Starting selection: only Neutral is on, so GetCurrentType returns just Neutral until a
    /// button is pressed.
    /// </summary>
    private Dictionary<MasterData.ClassType, bool> TypeToBoolDic = new Dictionary<MasterData.ClassType, bool>
    {
        { MasterData.ClassType.Neutral, true },
        { MasterData.ClassType.Elf, false },
        { MasterData.ClassType.Loyal, false },
        { MasterData.ClassType.Witch, false },
        { MasterData.ClassType.Dragon, false },
        { MasterData.ClassType.Necro, false },
        { MasterData.ClassType.Vamp, false },
        { MasterData.ClassType.Bishop, false },
        { MasterData.ClassType.Nemeshis, false },
    };

    /// <summary>
    /// Returns the enabled classes in the dictionary's enumeration order; an empty list means no
    /// class is selected.
    /// </summary>
    public List<MasterData.ClassType> GetCurrentType()
    {
        var result = new List<MasterData.ClassType>();
        foreach (var (key, value) in TypeToBoolDic)
        {
            if (TypeToBoolDic[key])
            {
                result.Add(key);
            }
        }
        return result;
    }

    private void Awake()
    {
        // Other scripts reach this component through the static field, so it must be set before
        // any of them call GetCurrentType.
        instance = this;
        SetButtonsProperty();
    }
    private void SetButtonsProperty()
    {
        SetButtonProperty(MasterData.ClassType.Neutral, neutral);
        SetButtonProperty(MasterData.ClassType.Elf, elf);
        SetButtonProperty(MasterData.ClassType.Loyal, loyal);
        SetButtonProperty(MasterData.ClassType.Witch, witch);
        SetButtonProperty(MasterData.ClassType.Dragon, dragon);
        SetButtonProperty(MasterData.ClassType.Necro, necro);
        SetButtonProperty(MasterData.ClassType.Vamp, vamp);
        SetButtonProperty(MasterData.ClassType.Bishop, bishop);
        SetButtonProperty(MasterData.ClassType.Nemeshis, nemeshis);
        allOnButton.onClick.AddListener(AllOn);
        allOffButton.onClick.AddListener(AllOff);
        randomOnButton.onClick.AddListener(RandomOn);

        allOnButton.onClick.AddListener(() => { 

          
        });
    }
    private void SetButtonProperty(MasterData.ClassType type, MaskButton classButton)
    {
        // Dictionary.Add throws ArgumentException if the same class is registered twice.
        TypeToClassButtonDic.Add(type, classButton);
        // The lambda captures the method parameter type, so each button toggles its own class.
        classButton.Button.onClick.AddListener(() => {
            Pushed(type);
        });
    }


    /// <summary>
    /// 選ばれている選択肢の状態の切り替え
    /// </summary>
    /// <param name="type"></param>
    private void Pushed(MasterData.ClassType type)
    {
        //フィルタを切り替えて
        TypeToClassButtonDic[type].SetMaskActive(!TypeToClassButtonDic[type].IsMaskActive);
        //選択肢を更新
        TypeToBoolDic[type] = !TypeToBoolDic[type];
        MainSceneController.instance.OnOptionChanged();
    }
    private void AllOn()
    {
        foreach (var (key,value) in TypeToClassButtonDic)
        {
            value.SetMaskActive(true);
            TypeToBoolDic[key] = true;

        }
        MainSceneController.instance.OnOptionChanged();
    }
    private void AllOff()
    {
        foreach (var (key, value) in TypeToClassButtonDic)
        {
            value.SetMaskActive(false);
            TypeToBoolDic[key] = false;
        }
        MainSceneController.instance.OnOptionChanged();
    }
    private void RandomOn()
    {
        // Candidates come from the flags, not the masks; a class already on is never picked.
        var falseList = new List<MasterData.ClassType>();
        foreach (var (key, value) in TypeToBoolDic)
        {
            if (!value)
            {
                falseList.Add(key);
            }
        }
        // When every class is already on, nothing changes and OnOptionChanged is not called.
        if (falseList.Count == 0) { return; }
        var randType = MyRandom.LotteryT(falseList);
        TypeToClassButtonDic[randType].SetMaskActive(true);
        TypeToBoolDic[randType] = true;

        MainSceneController.instance.OnOptionChanged();
    }



}
